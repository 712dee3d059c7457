/*
 * Hosts two child pages, a project list and a project map, and sends one search box to both. The
 * pages and their view models are resolved once, on first appearance, through the view factory.
 * SearchCommand then passes SearchText to each child whose SearchCommand accepts it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.Views.Base;
using System;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectsViewModel : ViewModelBase
    {
        /// <summary>
        /// Kept so that searches can reach the child view models; both stay null until LoadPages
        /// runs.
        /// </summary>
        private ProjectsListViewModel _projectsListViewModel;
        private ProjectsMapViewModel _projectsMapViewModel;
        private readonly IViewFactory _viewFactory;
        private IList<PageView> _pages;
        private string _searchText;

        public override string PageTitle => Resources.Resources.Projects;

        public override AppIcon? PageIcon => AppIcon.Project;

        public override string BackButtonTitle => Resources.Resources.Back;

        public IList<PageView> Pages
        {
            get => _pages;
            set => SetProperty(ref _pages, value);
        }

        public ProjectsViewModel(IViewFactory viewFactory)
        {
            _viewFactory = viewFactory;
        }

        public override void OnViewAppearing(object sender, EventArgs e)
        {
            LoadPages();
        }

        private void LoadPages()
        {
            // Pages are built only once, so later appearances keep the same page and view model
            // instances.
            if (Pages != null && Pages.Any())
            {
                return;
            }

            var pages = new List<PageView>();

            var projectsListPage = _viewFactory.ResolveView<ProjectsListViewModel>();
            // The view model comes from the resolved page itself, so searches reach the instance
            // bound to the page being shown.
            _projectsListViewModel = _viewFactory.GetPageViewViewModel<ProjectsListViewModel>(projectsListPage);
            pages.Add(projectsListPage);

            var projectsMapPage = _viewFactory.ResolveView<ProjectsMapViewModel>();
            _projectsMapViewModel = _viewFactory.GetPageViewViewModel<ProjectsMapViewModel>(projectsMapPage);
            pages.Add(projectsMapPage);

            Pages = pages;
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Only a changed value is stored.
                if (_searchText != value)
                {
                    SetProperty(ref _searchText, value);
                }
            }
        }

        public ICommand SearchCommand => new Command(SearchProjects);

        private void SearchProjects()
        {
            // Each child is checked on its own. A missing command or one that refuses the text
            // skips that child, and the other is still searched.
            if (_projectsListViewModel != null && _projectsListViewModel.SearchCommand != null &&
                _projectsListViewModel.SearchCommand.CanExecute(SearchText))
            {
                _projectsListViewModel.SearchCommand.Execute(SearchText);
            }

            if (_projectsMapViewModel != null && _projectsMapViewModel.SearchCommand != null &&
                _projectsMapViewModel.SearchCommand.CanExecute(SearchText))
            {
                _projectsMapViewModel.SearchCommand.Execute(SearchText);
            }
        }
    }
}
