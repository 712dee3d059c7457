// Stand-in for the phone's platform (the Android/iOS head): the pages on the phone's screen.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// What the phone shows of an application: its top modal page, or else its main page, and
    /// within that each container's current page. After every change the phone draws (main page
    /// set, push, pop, pop to root, modal push or pop, tab change) the pages that left the screen
    /// get Disappearing and then those that came onto it get Appearing, as the phone's renderers
    /// send them. A shown page is platform-enabled, so alerts raised on it are answered.
    /// </summary>
    internal sealed class Screen
    {
        private readonly Xamarin.Forms.Application _app;
        private readonly ConditionalWeakTable<Page, object> _hooked = new ConditionalWeakTable<Page, object>();
        private List<Page> _shown = new List<Page>();
        private bool _clearingModals;

        public Screen(Xamarin.Forms.Application app)
        {
            _app = app;
            _app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage))
                {
                    OnMainPageChanged();
                }
            };
            _app.ModalPushed += (sender, e) => Refresh();
            _app.ModalPopped += (sender, e) => Refresh();
            Refresh();
        }

        /// <summary>
        /// A new main page replaces the whole screen, modal pages included.
        /// </summary>
        private void OnMainPageChanged()
        {
            _clearingModals = true;
            while (_app.NavigationProxy.ModalStack.Count > 0)
            {
                _app.NavigationProxy.PopModalAsync(false);
            }

            _clearingModals = false;
            Refresh();
        }

        private void Refresh()
        {
            if (_clearingModals)
            {
                return;
            }

            var shown = new List<Page>();
            var page = _app.NavigationProxy.ModalStack.LastOrDefault() ?? _app.MainPage;
            while (page != null)
            {
                shown.Add(page);
                Hook(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }

            foreach (var gone in _shown.Except(shown).Reverse())
            {
                ((IPageController)gone).SendDisappearing();
            }

            var before = _shown;
            _shown = shown;
            foreach (var come in shown.Except(before))
            {
                ((IVisualElementController)come).IsPlatformEnabled = true;
                ((IPageController)come).SendAppearing();
            }
        }

        private void Hook(Page page)
        {
            if (_hooked.TryGetValue(page, out _))
            {
                return;
            }

            _hooked.Add(page, null);
            if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed += (sender, e) => Refresh();
                navigationPage.Popped += (sender, e) => Refresh();
                navigationPage.PoppedToRoot += (sender, e) => Refresh();
            }
            else if (page is MultiPage<Page> multiPage)
            {
                multiPage.CurrentPageChanged += (sender, e) => Refresh();
            }
        }
    }
}
