/*
 * Collects a target project and a set of products, then posts the products to that project through
 * the product service. ConfigureView seeds both from the navigation parameter and sets the
 * selection flags. SubscribeForMessages lets other screens replace ProjectId or Products later
 * through messages. AddProductAsync needs both values. It sends the products' distributor ids with
 * the scan flag, and on success shows a snackbar whose action opens the project aggregate view,
 * then clears the selection. The project id and id string used by that action are kept in separate
 * fields, so clearing ProjectId does not affect them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models;
using TortaTra.Mobile.PRO.Application.Models.Entities;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
	public class AddProductsViewModel :
		ViewModelBase,
		IParameterizedViewModel<AddProductParameter>,
		IMessagingReceiver
	{
		/// <summary>
		/// Replaced as a whole by ConfigureView, incoming messages or ResetSelectedItems; null
		/// after a reset.
		/// </summary>
		private IEnumerable<MessagedObservableProduct> _products;
		
		private readonly INavigationService _navigationService;
		private readonly IProductService _productService;
		private readonly IApiConnectService _apiConnectService;
		private readonly IAppSettingsService _appSettingsService;
		private readonly IMessagingService _messagingService;
		private readonly IAlertService _alertService;

		/// <summary>
		/// Copy of ProjectId kept after a successful post, because ResetSelectedItems sets
		/// ProjectId to null before the snackbar action can run.
		/// </summary>
		private int _addedProjectId;
		/// <summary>
		/// Id string returned by GetProjectIds for the posted project, handed to the aggregate view
		/// together with _addedProjectId.
		/// </summary>
		private string _addedProjectIds;
		
		private int? _projectId;
		private bool _projectIsSelected;
		/// <summary>
		/// Scan flag from the last ProductsAddedParameter message, passed to
		/// AddProductsToProjectAsync; ConfigureView does not change it.
		/// </summary>
		private bool _productsAddedFromScan;
		private bool _selectionIsCompleted;
		private bool _productsAreSelected;
				
		public override string PageTitle => Resources.Resources.AddProduct;
		public override AppIcon? PageIcon => AppIcon.Plus;
		public override string BackButtonTitle => Resources.Resources.Back;

		#region Observable Properties

		public IEnumerable<MessagedObservableProduct> Products
		{
			get => _products;
			set => SetProperty(ref _products, value);
		}

		public int? ProjectId
		{
			get => _projectId;
			set => SetProperty(ref _projectId, value);
		}

		public bool SelectionIsCompleted
		{
			get => _selectionIsCompleted;
			set => SetProperty(ref _selectionIsCompleted, value);
		}

		public bool ProductsAreSelected
		{
			get => _productsAreSelected;
			// CheckSelection is passed to SetProperty, so SelectionIsCompleted and
			// ProductsOrProjectAreSelected are recomputed from both flags.
			set => SetProperty(ref _productsAreSelected, value, CheckSelection);
		}
		
		public bool ProjectsAreSelected
		{
			get => _projectIsSelected;
			set
			{
				if (SetProperty(ref _projectIsSelected, value, CheckSelection))
				{
					// OnlyProjectIsSelected is computed, so it is raised by hand when this flag
					// changes.
					OnPropertyChanged(nameof(OnlyProjectIsSelected));
				}
			}
		}
        
		public bool ProductsOrProjectAreSelected => ProjectsAreSelected || ProductsAreSelected;
		public bool OnlyProjectIsSelected => ProjectsAreSelected && !ProductsAreSelected;

        #endregion

		#region Commands

		/// <summary>
		/// Each read of these properties builds a new command object around the same method.
		/// </summary>
		public ICommand CancelCommand => new Command(ResetSelectedItems);
		public ICommand AddProductCommand => new AsyncCommand(AddProductAsync);

		#endregion
		
		// Messaging
		public Guid ReceiverId { get; set; } = Guid.NewGuid();
		/// <summary>
		/// Key for project id messages; product messages use the literal key in
		/// SubscribeForMessages.
		/// </summary>
		public string MessageKey => "projects_selected_for_add_product";

		public AddProductsViewModel(INavigationService navigationService,
		                            IProductService productService,
		                            IApiConnectService apiConnectService,
		                            IAppSettingsService appSettingsService,
		                            IMessagingService messagingService,
		                            IAlertService alertService)
		{
			_navigationService = navigationService;
			_productService = productService;
			_apiConnectService = apiConnectService;
			_appSettingsService = appSettingsService;
			
			_messagingService = messagingService;
			_alertService = alertService;

		}
		
		#region Messaging Methods

		private void ProductsSelected(ViewModelBase viewModelBase, ProductsAddedParameter productsAddedParameter)
		{
			ParseProductsAddedParameter(productsAddedParameter);
		}
		
		private void ProductsSelected(SelectableProductCell cell, ProductsAddedParameter productsAddedParameter)
		{
			ParseProductsAddedParameter(productsAddedParameter);
		}
		
		private void ProductsSelected(SelectedProductCell cell, ProductsAddedParameter productsAddedParameter)
		{
			ParseProductsAddedParameter(productsAddedParameter);
		}

		private void ParseProductsAddedParameter(ProductsAddedParameter productsAddedParameter)
		{
			// OfType drops any item that is not a MessagedObservableProduct. ProductsAreSelected
			// is not changed here, unlike in ConfigureView.
			Products = productsAddedParameter.Products.OfType<MessagedObservableProduct>().ToList();
			_productsAddedFromScan = productsAddedParameter.ProductsAddedFromScan;
		}
		
		private void ProjectsSelected(ViewModelBase viewModelBase, int projectId)
		{
			ProjectId = projectId;
			// Raised explicitly, whatever SetProperty did, so bound views refresh even when the
			// same id arrives again.
			OnPropertyChanged(nameof(ProjectId));
		}

		#endregion

		private void CheckSelection()
		{
			// Example: project chosen and products chosen gives true, and either one alone gives
			// false. Both derived properties are refreshed together.
			SelectionIsCompleted = ProjectsAreSelected && ProductsAreSelected;
			OnPropertyChanged(nameof(ProductsOrProjectAreSelected));
		}
		
		#region Methods

		private async Task AddProductAsync()
		{
			// Both checks run before IsBusy is set, so a missing project or an empty or null
			// product list throws without touching the busy state.
			if (!ProjectId.HasValue)
				throw new ArgumentNullException(nameof(ProjectId));
			if (Products == null || !Products.Any())
				throw new ArgumentNullException(nameof(Products));

			// Cleared in finally, so the busy state ends even when a service call throws.
			IsBusy = true;

			try
			{
				var accessToken = _appSettingsService.GetAccessToken();
                var userId = _appSettingsService.GetCurrentUserUniqueId();

				var productIds = Products.Select(p => p.ProductDistributorId).ToList();

				// When this returns false, nothing is shown and the selection stays as it was, so
				// the user can try again.
				var productsPosted = await _productService.AddProductsToProjectAsync(userId, ProjectId.Value, productIds, _productsAddedFromScan, accessToken);
				if (productsPosted)
				{
					var projectIds = await _apiConnectService.GetProjectIds(userId, ProjectId.Value, accessToken);

					_addedProjectIds = projectIds;
                    // The snackbar callback reads _addedProjectId and _addedProjectIds when it
                    // runs, not when the snackbar is shown.
                    _alertService.DisplaySnackbar(Resources.Resources.ProductsAddedSuccessfully,
                                                  Resources.Resources.ViewProject, NavigateToProjectAsync);

					_addedProjectId = ProjectId.Value;
					
					ResetSelectedItems();
				}
			}
			finally
			{
				IsBusy = false;
			}
		}

		private void ResetSelectedItems()
		{
			ProjectId = null;
			Products = null;

			// Setting both flags to false runs CheckSelection, so SelectionIsCompleted also
			// becomes false.
			ProjectsAreSelected = false;
			ProductsAreSelected = false;
		}
		
		/// <summary>
		/// Returns void so it can be passed as a plain callback. Exceptions after the await do not
		/// reach the snackbar caller.
		/// </summary>
		private async void NavigateToProjectAsync()
		{
			var aggregateParameter = new ProjectAggregateParameter
			{
				ProjectId = _addedProjectId,
				ProjectIds = _addedProjectIds,
			};

			await _navigationService.NavigateToAsync<ProjectAggregateViewModel, ProjectAggregateParameter>(aggregateParameter, false);
		}

		#endregion

		#region IParameterizedViewModel

		public void ConfigureView(AddProductParameter addProductParameter)
		{
			// A null list leaves the product flag untouched. An empty list still marks products as
			// selected.
			if (addProductParameter.Products != null)
			{
				Products = addProductParameter.Products.OfType<MessagedObservableProduct>().ToList();
				ProductsAreSelected = true;
			}

			// Example: a ProjectId of 42 with a product list sets both flags, and CheckSelection
			// then marks the selection completed.
			if (addProductParameter.ProjectId.HasValue)
			{
				ProjectId = addProductParameter.ProjectId;
				ProjectsAreSelected = true;
			}
		}

		#endregion
		
		#region IMessagingReceiver

		public void SubscribeForMessages()
		{
			_messagingService.Subscribe<ViewModelBase, int>(
				this,
				MessageKey, 
				ProjectsSelected);

			// Three subscriptions share one key and differ only by sender type, so the product
			// list can come from a view model or from either kind of product cell.
			_messagingService.Subscribe<ViewModelBase, ProductsAddedParameter>(
				this,
				"products_selected_for_add_product", 
				ProductsSelected);
			
			_messagingService.Subscribe<SelectableProductCell, ProductsAddedParameter>(
				this,
				"products_selected_for_add_product", 
				ProductsSelected);
			
			_messagingService.Subscribe<SelectedProductCell, ProductsAddedParameter>(
				this,
				"products_selected_for_add_product", 
				ProductsSelected);
		}

		#endregion
		
	}
}
