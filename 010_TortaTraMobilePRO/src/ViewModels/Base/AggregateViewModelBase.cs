/*
 * Base for view models of pages that hold child pages. Subclasses supply them through
 * GetChildPages, and Pages notifies bindings when it is replaced.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Base
{
    public abstract class AggregateViewModelBase : ViewModelBase, IPageContainer
    {
        private IList<Page> _pages;

        public abstract IEnumerable<Page> GetChildPages();

        public IList<Page> Pages
        {
            get => _pages;
            set => SetProperty(ref _pages, value);
        }
    }
}
