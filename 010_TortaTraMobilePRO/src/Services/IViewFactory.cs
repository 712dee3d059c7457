using System;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Services
{
    /// <summary>
    /// Builds the page or sub-view registered for a view model, with the view model as its
    /// binding context.
    /// </summary>
    public interface IViewFactory
    {
        void RegisterConnections();

        /// <summary>
        /// setStateAction, when given, runs on the page just built, e.g. to configure its view model.
        /// </summary>
        Page Resolve<TViewModel>(Action<Page> setStateAction = null)
            where TViewModel : ViewModelBase;

        Page Resolve<TViewModel, TParameter>(TParameter viewModelArgument)
            where TViewModel : ViewModelBase, IParameterizedViewModel<TParameter>;

        /// <summary>
        /// setStateAction, when given, runs on the view just built, e.g. to configure its view model.
        /// </summary>
        PageView ResolveView<TViewModel>(Action<PageView> setStateAction = null)
            where TViewModel : ViewModelBase;

        PageView ResolveView<TViewModel, TParameter>(TParameter viewModelArgument)
            where TViewModel : ViewModelBase, IParameterizedViewModel<TParameter>;

        TViewModel GetPageViewViewModel<TViewModel>(PageView pageView)
            where TViewModel : ViewModelBase;

        Type ResolveType<TViewModel>()
            where TViewModel : ViewModelBase;

        Page ResolveRootPage<TViewModel>()
            where TViewModel : ViewModelBase;

        Page ResolveRootPage<TViewModel, TParameter>(TParameter viewModelArgument)
            where TViewModel : ViewModelBase, IParameterizedViewModel<TParameter>;
    }
}
