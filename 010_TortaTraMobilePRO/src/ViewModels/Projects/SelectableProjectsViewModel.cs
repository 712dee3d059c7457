/*
 * Hosts project selection as two page views, a list and a map, and sends one search text to both.
 * ConfigureView must run before the page appears, because LoadPages copies the stored parameter's
 * project id, message and selection mode into the list view's parameter. LoadPages keeps both
 * child view models, so SearchProjects can run each one's SearchCommand with the current
 * SearchText.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
	public class SelectableProjectsViewModel :
		ViewModelBase,
		IParameterizedViewModel<SelectableProjectsParameter>
	{
		private readonly IViewFactory _viewFactory;

		private SelectableProjectsListViewModel _selectableProjectsListViewModel;
		private ProjectsMapViewModel _projectsMapViewModel;

		/// <summary>
		/// Set only by ConfigureView. LoadPages reads it without a null check.
		/// </summary>
		private SelectableProjectsParameter _selectedProjectParameter;

		private IList<PageView> _pages;
		private string _searchText;

		public override string PageTitle => Resources.Resources.SelectProject;
		
		#region Observable Properties

		public IList<PageView> Pages
		{
			get => _pages;
			set => SetProperty(ref _pages, value);
		}
		
		public string SearchText
		{
			get => _searchText;
			set
			{
				if (_searchText != value)
					SetProperty(ref _searchText, value);
			}
		}

		#endregion
		
		#region Commands
		public ICommand SearchCommand => new Command(SearchProjects);

		#endregion

		public SelectableProjectsViewModel(IViewFactory viewFactory)
		{
			_viewFactory = viewFactory;
		}

		#region IParameterizedViewModel

		public void ConfigureView(SelectableProjectsParameter parameter)
		{
			_selectedProjectParameter = parameter;
		}

		#endregion

		public override void OnViewAppearing(object sender, System.EventArgs e)
		{
			LoadPages();
		}

		private void LoadPages()
		{
			// Pages and both child view model references are set once, on the first appearance.
			if (Pages != null && Pages.Any())
				return;

			var list = new List<PageView>();
			
			var selectableProjectListParameter = new SelectableProjectsListParameter
			{
				ProjectId = _selectedProjectParameter.ProjectId,
				Message = _selectedProjectParameter.Message,
				SelectionMode = _selectedProjectParameter.SelectionMode,
			};
			var listPageView = _viewFactory.ResolveView<SelectableProjectsListViewModel, SelectableProjectsListParameter>(selectableProjectListParameter);
			// Kept so SearchProjects can reach the list's command. It stays null until the page
			// has appeared.
			_selectableProjectsListViewModel = _viewFactory.GetPageViewViewModel<SelectableProjectsListViewModel>(listPageView);
			list.Add(listPageView);
			
			// The map view is resolved without a parameter, so it does not see the selected
			// project or selection mode.
			var projectMapPageView = _viewFactory.ResolveView<ProjectsMapViewModel>();
			_projectsMapViewModel = _viewFactory.GetPageViewViewModel<ProjectsMapViewModel>(projectMapPageView);
			list.Add(projectMapPageView);

			Pages = list;
		}

		private void SearchProjects()
		{
			// Each child is searched only if it exists, has a command and its CanExecute accepts
			// the text. A child that refuses is skipped, and the other is still searched.
			if (_selectableProjectsListViewModel != null &&
			    _selectableProjectsListViewModel.SearchCommand != null &&
			    _selectableProjectsListViewModel.SearchCommand.CanExecute(SearchText))
			{
				_selectableProjectsListViewModel.SearchCommand.Execute(SearchText);
			}
			
			if (_projectsMapViewModel != null &&
			    _projectsMapViewModel.SearchCommand != null &&
			    _projectsMapViewModel.SearchCommand.CanExecute(SearchText))
			{
				_projectsMapViewModel.SearchCommand.Execute(SearchText);
			}
		}
	}
}
