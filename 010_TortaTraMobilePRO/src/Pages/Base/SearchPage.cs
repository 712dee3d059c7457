/*
 * Lets a page bind its search bar's text, placeholder, commands and cancellation source to its
 * view model, and starts a search whenever the text changes. The SearchText callback hands the new
 * text to SearchAsync, which applies the empty-query rule and then takes one of two paths. The
 * plain path executes SearchCommand. The async path cancels the bound CancellationTokenSource,
 * puts a new one in its place and awaits SearchAsyncCommand. The callback does not wait, so
 * searches can overlap, and the replaced source is what tells older ones to stop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Pages.Base
{
    /// <summary>
    /// A page with a search bar. Each change of SearchText runs the search: SearchAsyncCommand in
    /// AsyncMode, otherwise SearchCommand with the text as its parameter.
    /// </summary>
    public class SearchPage : ContentPage
    {
        /// <summary>
        /// TwoWay so text typed into the bar flows back to the view model; every change, including
        /// one to null or empty, goes through SearchTextChanged.
        /// </summary>
        public static readonly BindableProperty SearchTextProperty = BindableProperty.Create("SearchText", typeof(string), typeof(SearchPage), default(string), BindingMode.TwoWay, propertyChanged: SearchTextChanged);

        public string SearchText
        {
            get => this.GetValue<string>(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        public static readonly BindableProperty SearchPlaceHolderTextProperty = BindableProperty.Create("SearchPlaceHolderText", typeof(string), typeof(SearchPage), default(string));

        public string SearchPlaceHolderText
        {
            get => this.GetValue<string>(SearchPlaceHolderTextProperty);
            set => SetValue(SearchPlaceHolderTextProperty, value);
        }

        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create("SearchCommand", typeof(ICommand), typeof(SearchPage), default(ICommand));

        public ICommand SearchCommand
        {
            get => this.GetValue<ICommand>(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        public static readonly BindableProperty SearchAsyncCommandProperty = BindableProperty.Create("SearchAsyncCommand", typeof(IAsyncCommand), typeof(SearchPage), default(IAsyncCommand));

        public IAsyncCommand SearchAsyncCommand
        {
            get => this.GetValue<IAsyncCommand>(SearchAsyncCommandProperty);
            set => SetValue(SearchAsyncCommandProperty, value);
        }

        /// <summary>
        /// Chooses which command runs; with the default false, SearchAsyncCommand and
        /// CancellationTokenSource are ignored.
        /// </summary>
        public static readonly BindableProperty AsyncModeProperty = BindableProperty.Create("AsyncMode", typeof(bool), typeof(SearchPage), false);

        public bool AsyncMode
        {
            get => this.GetValue<bool>(AsyncModeProperty);
            set => SetValue(AsyncModeProperty, value);
        }

        /// <summary>
        /// Two-way, so the fresh source made for each search goes back to the binding context.
        /// </summary>
        public static readonly BindableProperty CancellationTokenSourceProperty = BindableProperty.Create("CancellationTokenSource", typeof(CancellationTokenSource), typeof(SearchPage), default(CancellationTokenSource), BindingMode.TwoWay);

        public CancellationTokenSource CancellationTokenSource
        {
            get => this.GetValue<CancellationTokenSource>(CancellationTokenSourceProperty);
            set => SetValue(CancellationTokenSourceProperty, value);
        }

        /// <summary>
        /// When false, clearing the text leaves the shown results as they are.
        /// </summary>
        public static readonly BindableProperty ResetIfEmptyQueryProperty = BindableProperty.Create("ResetIfEmptyQuery", typeof(bool), typeof(SearchPage), true);

        public bool ResetIfEmptyQuery
        {
            get => this.GetValue<bool>(ResetIfEmptyQueryProperty);
            set => SetValue(ResetIfEmptyQueryProperty, value);
        }

        /// <summary>
        /// Property-changed callbacks return nothing, hence async void: the setter returns as soon
        /// as the search starts, not when it finishes.
        /// </summary>
        private static async void SearchTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SearchPage searchPage)
            {
                await searchPage.SearchAsync((string)newValue);
            }
        }

        /// <summary>
        /// A new search cancels the source of the one before and installs a fresh one, as
        /// AsyncEntry does, so a search still running for older text sees cancellation.
        /// </summary>
        private async Task SearchAsync(string searchText)
        {
            // Null or empty text still searches, so the command can reset its results, unless
            // ResetIfEmptyQuery is false. For example, clearing "abc" with the default true
            // executes the command with an empty string.
            if (string.IsNullOrEmpty(searchText) && !ResetIfEmptyQuery)
            {
                return;
            }

            // Synchronous path: there is no cancellation, and a command whose CanExecute rejects
            // the text is skipped without notice.
            if (!AsyncMode)
            {
                if (SearchCommand != null && SearchCommand.CanExecute(searchText))
                {
                    SearchCommand.Execute(searchText);
                }

                return;
            }

            // Only an existing source that can be cancelled is replaced; when none is bound, no
            // source is created and the search runs without one. Cancelling before replacing means
            // the earlier search's token is already cancelled when the new source is in place for
            // the command that follows.
            if (CancellationTokenSource != null && CancellationTokenSource.Token.CanBeCanceled)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource = new CancellationTokenSource();
            }

            if (SearchAsyncCommand != null && SearchAsyncCommand.CanExecute(searchText))
            {
                // AsyncCommand lets OperationCanceledException through, so a search stopped by a
                // newer one ends quietly in this catch instead of escaping the async void
                // callback.
                try
                {
                    await SearchAsyncCommand.ExecuteAsync(searchText);
                }
                catch (OperationCanceledException)
                {
                }
            }
        }
    }
}
