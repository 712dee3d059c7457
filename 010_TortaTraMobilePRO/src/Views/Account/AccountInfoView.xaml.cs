/*
 * Shows an account and tracks whether its logo document exists. Assigning Account fires a change
 * callback that asks the resolved document service about the logo URI and stores the answer in
 * AccountLogoIsAvailable, whose change notification refreshes bindings.
 */
namespace TortaTra.Mobile.PRO.Views.Account
{
	using System;
	using System.Threading.Tasks;
	using Business.Models;
	using DependencyResolution;
	using Extensions;
	using Services.Documents;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using Resources;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccountInfoView
	{
		public static readonly BindableProperty AccountProperty =
			BindableProperty.Create("Account", typeof(Account), typeof(AccountInfoView), propertyChanged: AccountPropertyChanged);

		private readonly IDocumentService _documentService;

		private bool _accountLogoIsAvailable;

		public AccountInfoView()
		{
			InitializeComponent();

			_documentService = DependencyResolver.Resolve<IDocumentService>();

			// Binding only the inner content to the view lets XAML reach these properties while
			// the view's own BindingContext stays free for a parent to bind Account.
			Content.BindingContext = this;
		}

		public Account Account
		{
			get => this.GetValue<Account>(AccountProperty);
			set => SetValue(AccountProperty, value);
		}

		public bool AccountLogoIsAvailable
		{
			get => _accountLogoIsAvailable;
			set
			{
				_accountLogoIsAvailable = value;
				OnPropertyChanged(nameof(AccountLogoIsAvailable));
			}
		}

		private static async void AccountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			await (bindable as AccountInfoView)?.CheckIfAccountLogoIsAvailableAsync();
		}

		private async Task CheckIfAccountLogoIsAvailableAsync()
		{
			// Returning early keeps a blank Logo from reaching the Uri constructor.
			if (Account == null || string.IsNullOrWhiteSpace(Account.Logo))
				return;

			// Logo must be an absolute URI string, or the Uri constructor throws.
			AccountLogoIsAvailable = await _documentService.DocumentExistsAsync(new Uri(Account.Logo));
		}
	}
}
