/*
 * Search box view that validates its text as the user types. On a button tap or keyboard
 * completion, it either shows the first validation error as a short alert or passes the text to a
 * bound async SearchCommand. Its inner content binds to the view itself, and the text lives in a
 * ValidatableObject that carries a required-value rule.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Validation;
using TortaTra.Mobile.PRO.Validation.Rules;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Res = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Views.Entries
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchEntry : ContentView
    {
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(SearchEntry), default(string));

        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create("SearchCommand", typeof(IAsyncCommand), typeof(SearchEntry), default(IAsyncCommand));

        readonly IAlertService _alertService;

        public SearchEntry()
        {
            InitializeComponent();
            // Binding the inner content to this view lets its controls reach Placeholder,
            // SearchText and SearchButtonTappedCommand. The view's own BindingContext stays with
            // its parent for bindings such as SearchCommand.
            Content.BindingContext = this;
            _alertService = DependencyResolver.Resolve<IAlertService>();
            SearchText.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Res.RequiredWithStar });
        }

        public string Placeholder
        {
            get
            {
                return this.GetValue<string>(PlaceholderProperty);
            }

            set
            {
                SetValue(PlaceholderProperty, value);
            }
        }

        public IAsyncCommand SearchCommand
        {
            get
            {
                return this.GetValue<IAsyncCommand>(SearchCommandProperty);
            }

            set
            {
                SetValue(SearchCommandProperty, value);
            }
        }

        /// <summary>
        /// A new AsyncCommand is built on each read, and each one wraps the same
        /// ExecuteSearchAsync.
        /// </summary>
        public ICommand SearchButtonTappedCommand => new AsyncCommand(ExecuteSearchAsync);

        public ValidatableObject<string> SearchText { get; set; } = new ValidatableObject<string>();

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateEntry();
        }

        private async void OnSearchEntryCompleted(object sender, EventArgs e)
        {
            await ExecuteSearchAsync();
        }

        async Task ExecuteSearchAsync()
        {
            // An empty or null value fails the required rule. The first error message, or null
            // when there is no error list, goes to the alert, and the search is skipped.
            if (!SearchText.Validate(true))
            {
                _alertService.DisplayShortAlert(SearchText.Errors?.FirstOrDefault());
                return;
            }

            var searchValue = SearchText.Value;

            // The validated value is also passed to CanExecute, so the bound command can reject it
            // before running.
            if (SearchCommand != null && SearchCommand.CanExecute(searchValue))
            {
                await SearchCommand.ExecuteAsync(searchValue);
            }
        }

        void ValidateEntry()
        {
            SearchText?.Validate(true);
        }
    }
}
