/*
 * Shows one product across four tabbed page views and, on submit, returns it to the flow that
 * opened this page. ConfigureView stores the product, selection mode, scan flag and project id,
 * and picks the submit label. LoadPages builds the details, documents, manufacturer and dealers
 * views the first time the page appears. Submit either messages the product to the add-products
 * screen, or to the check screen, and navigates back there. User actions start from the login
 * state and are narrowed by the product's own flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models;
using TortaTra.Mobile.PRO.Application.Models.Entities;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Check;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms;
using ProductsSelectionMode = TortaTra.Mobile.PRO.Application.Models.Enums.ProductsSelectionMode;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
	public class ProductAggregateViewModel :
		ViewModelBase,
		IParameterizedViewModel<ProductAggregateParameter>
	{
		/// <summary>
		/// Forwarded as the scan flag in both outgoing messages.
		/// </summary>
		private bool _navigatedFromScan;
		
		private readonly IViewFactory _viewFactory;
		private readonly INavigationService _navigationService;
		private readonly IMessagingService _messagingService;
		private readonly IAppSettingsService _appSettingsService;

		private int? _projectId;
		private ProductsSelectionMode _productsSelectionMode;
		private MessagedObservableProduct _product;
		private IList<PageView> _pages;
		private string _submitButtonText;
		private bool _allowUserActions;
		
		#region Observable Properties
		
		public MessagedObservableProduct Product
		{
			get => _product;
			set => SetProperty(ref _product, value);
		}

		public IList<PageView> Pages
		{
			get => _pages;
			set => SetProperty(ref _pages, value);
		}
		
		public ProductsSelectionMode ProductsSelectionMode
		{
			get => _productsSelectionMode;
			set => SetProperty(ref _productsSelectionMode, value);
		}
		
		public string SubmitButtonText
		{
			get => _submitButtonText;
			set => SetProperty(ref _submitButtonText, value);
		}
		
		public bool AllowUserActions
		{
			get => _allowUserActions;
			set => SetProperty(ref _allowUserActions, value);
		}

		#endregion

		public override string PageTitle => Resources.Resources.ProductOverview;
		public override string BackButtonTitle => Resources.Resources.Back;

		/// <summary>
		/// The page opens without login. Actions stay disabled then, because AllowUserActions
		/// starts from UserIsLoggedIn.
		/// </summary>
		public override bool RequiresAuthentication => false;

		#region Commands

		public ICommand CancelCommand => new AsyncCommand(CancelAsync);
		public ICommand SubmitCommand => new AsyncCommand(SubmitProductAsync);

		#endregion

		public ProductAggregateViewModel(IViewFactory viewFactory,
		                                 INavigationService navigationService,
		                                 IMessagingService messagingService,
		                                 IAppSettingsService appSettingsService)
		{
			_viewFactory = viewFactory;
			_navigationService = navigationService;
			_messagingService = messagingService;
			_appSettingsService = appSettingsService;
			
			AllowUserActions = _appSettingsService.UserIsLoggedIn();
		}
		
		#region IParameterizedViewModel

		public void ConfigureView(ProductAggregateParameter productAggregateParameter)
		{
			Product = productAggregateParameter.Product;
			// Combines with the login value set in the constructor: actions are allowed only if
			// the user is logged in and the product allows them.
			AllowUserActions = AllowUserActions && Product.AllowActions;
			ProductsSelectionMode = productAggregateParameter.ProductsSelectionMode;
			_navigatedFromScan = productAggregateParameter.NavigatingFromScan;
			_projectId = productAggregateParameter.ProjectId;

			// AddProduct and any unlisted mode both get the OK label. Only CheckProduct gets its
			// own text.
			switch (ProductsSelectionMode)
			{
				case ProductsSelectionMode.AddProduct:
					SubmitButtonText = Resources.Resources.OK;
					break;
				case ProductsSelectionMode.CheckProduct:
					SubmitButtonText = Resources.Resources.CheckProduct;
					break;
				default:
					SubmitButtonText = Resources.Resources.OK;
					break;
			}
		}

		#endregion

		public override void OnViewAppearing(object sender, EventArgs e)
		{
			LoadPages();
		}
		
		private void LoadPages()
		{
			// Pages are built once, so returning to this page keeps the existing views.
			if (Pages != null && Pages.Any())
				return;

			var list = new List<PageView>();

			// With no product, Pages stays unset, and the next appearance tries again.
			if (Product == null)
				return;

			// The details and documents views share this one parameter object. The manufacturer
			// and dealers views receive only the distributor id.
			var productDetailsParameter = new ProductDetailsParameter
			{
				Product = Product,
				ProjectId = _projectId,
			};
			
			var productDetailsPageView = _viewFactory.ResolveView<ProductDetailsViewModel, ProductDetailsParameter>(productDetailsParameter);
			list.Add(productDetailsPageView);

			var productDocumentsPageView = _viewFactory.ResolveView<ProductDocumentsViewModel, ProductDetailsParameter>(productDetailsParameter);
			list.Add(productDocumentsPageView);

			var productManufacturerPageView = _viewFactory.ResolveView<ProductManufacturerViewModel, int>(Product.ProductDistributorId);
			list.Add(productManufacturerPageView);

			var productDealersPageView = _viewFactory.ResolveView<ProductDealersViewModel, int>(Product.ProductDistributorId);
			list.Add(productDealersPageView);

			Pages = list;
		}
		
		async Task CancelAsync()
		{
			await _navigationService.PopAsync();
		}

		async Task SubmitProductAsync()
		{
			// Any mode other than these two makes submit do nothing.
			switch (ProductsSelectionMode)
			{
				case ProductsSelectionMode.AddProduct:
					await AddProductAsync();
					break;
				case ProductsSelectionMode.CheckProduct:
					await CheckProductAsync();
					break;
			}
		}
		
		private async Task AddProductAsync()
		{
			var addedProductsParameter = new ProductsAddedParameter
			{
				Products = new List<MessagedObservableProduct> { Product },
				ProductsAddedFromScan = _navigatedFromScan,
			};

			// Sent before navigating, so an AddProductsViewModel already on the stack and
			// subscribed to this key receives the product.
			_messagingService.Send<ViewModelBase, ProductsAddedParameter>(this, "products_selected_for_add_product", addedProductsParameter);
			
			var isPopped = await _navigationService.PopToAsync<AddProductsViewModel>();

			// When no AddProductsViewModel was on the stack, one is pushed and gets the product
			// through ConfigureView, which also marks products as selected.
			if (!isPopped)
			{
				var addProductParameter = new AddProductParameter
				{
					Products = new List<MessagedObservableProduct> { Product },
				};
            
				await _navigationService.NavigateToAsync<AddProductsViewModel, AddProductParameter>(addProductParameter, false);
			}
		}
		
		private async Task CheckProductAsync()
		{
			var parameter = new ProductSelectedParameter
			{
				Product = Product,
				ProductAddedFromScan = _navigatedFromScan
			};

			// The check screen gets the product only through this message. The result of the pop
			// that follows is not checked.
			_messagingService.Send<ViewModelBase, ProductSelectedParameter>(this, "product_selected_for_check_product", parameter);

			await _navigationService.PopToAsync<CheckViewModel>();
		}
	}
}
