using System;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Services
{
    /// <summary>
    /// Builds pages and sub-views from the container, with their view models bound.
    /// </summary>
    public partial class ViewFactory
    {
        /// <summary>
        /// Resolve a page given a view model
        /// </summary>
        /// <typeparam name="TViewModel">The type of view model</typeparam>
        /// <param name="setStateAction">Runs on the page once its view model is bound</param>
        /// <returns>The page</returns>
        public Page Resolve<TViewModel>(Action<Page> setStateAction = null)
            where TViewModel : ViewModelBase
        {
            var page = (Page)DependencyResolver.Resolve(ResolveType<TViewModel>());
            page.BindingContext = DependencyResolver.Resolve<TViewModel>();
            RegisterViewForViewModel<TViewModel>(page);
            setStateAction?.Invoke(page);
            return page;
        }

        /// <summary>
        /// Resolve a sub-view given a view model
        /// </summary>
        /// <typeparam name="TViewModel">The type of view model</typeparam>
        /// <param name="setStateAction">Runs on the view once its view model is bound</param>
        /// <returns>The view</returns>
        public PageView ResolveView<TViewModel>(Action<PageView> setStateAction = null)
            where TViewModel : ViewModelBase
        {
            var view = (PageView)DependencyResolver.Resolve(ResolveTypeView<TViewModel>());
            // Also on the content, as the rest of the factory reads it: the tab view moves the
            // content into a view of its own, whose binding context is the page view.
            view.BindingContext = view.Content.BindingContext = DependencyResolver.Resolve<TViewModel>();
            RegisterViewForViewModel<TViewModel>(view);
            setStateAction?.Invoke(view);
            return view;
        }
    }
}
