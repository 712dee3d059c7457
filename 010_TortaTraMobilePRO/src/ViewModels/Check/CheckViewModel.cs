/*
 * Checks whether one product belongs to a chosen project and lets the user add it, send feedback
 * or see delivery information. The project and product arrive through messaging subscriptions or
 * through ConfigureView, and products are stored as a one-item list. Setting ProjectIsSelected or
 * ProductIsSelected runs CheckSelection, and once both are true the product service is asked
 * whether the project contains the product; the answer shows one of two result frames. The
 * distributor id from that check is kept for the feedback and info navigation. The cancel and
 * new-check commands clear all or part of the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using ResourcesStrings = TortaTra.Mobile.PRO.Resources.Resources;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Check
{
    public class CheckViewModel : ViewModelBase, IParameterizedViewModel<CheckProductParameter>, IMessagingReceiver
    {
        private IEnumerable<MessagedObservableProduct> _products;
        private readonly INavigationService _navigationService;
        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IMessagingService _messagingService;
        private readonly IAlertService _alertService;
        /// <summary>
        /// Null until a project is chosen; CheckProductAsync and AddProductAsync throw
        /// ArgumentNullException while it is null.
        /// </summary>
        private int? _projectId;
        private bool _projectIsSelected;
        private bool _selectionIsCompleted;
        private bool _productsAreSelected;
        /// <summary>
        /// Taken from the product message and passed as is to AddProductsToProjectAsync.
        /// </summary>
        private bool _productAddedFromScan;
        private bool _showProductExistsFrame;
        private bool _showProductNotFoundFrame;
        /// <summary>
        /// Set only by CheckProductAsync and reused by the feedback and info commands; it stays 0
        /// until a check has run.
        /// </summary>
        private int _productDistributorId;

        public override string PageTitle => ResourcesStrings.Check;
        public override AppIcon? PageIcon => AppIcon.checkbox;
        /// <summary>
        /// These expression-bodied command properties build a new command on each read.
        /// </summary>
        public ICommand CancelCommand => new Command(CancelSelection);
        public ICommand NewCheckCommand => new Command(ResetProductSelection);
        public IAsyncCommand AddProductToProjectCommand => new AsyncCommand(AddProductAsync);
        public IAsyncCommand FeedbackCommand => new AsyncCommand(NavigateToFeedbackAsync);
        public IAsyncCommand InfoCommand => new AsyncCommand(NavigateInfoAsync);
        /// <summary>
        /// A fresh Guid for each instance identifies this receiver.
        /// </summary>
        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Key for project-selected messages; product messages use a separate literal key in
        /// SubscribeForMessages.
        /// </summary>
        public string MessageKey => "project_selected_for_check_product";

        public bool ShowProductExistsFrame
        {
            get => _showProductExistsFrame;
            set => SetProperty(ref _showProductExistsFrame, value);
        }

        public bool ShowProductNotFoundFrame
        {
            get => _showProductNotFoundFrame;
            set => SetProperty(ref _showProductNotFoundFrame, value);
        }

        public override string BackButtonTitle => ResourcesStrings.Back;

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

        public bool ProductIsSelected
        {
            get => _productsAreSelected;
            // SetProperty is given CheckSelection as a callback for both selection flags, so the
            // check is re-evaluated from either one.
            set => SetProperty(ref _productsAreSelected, value, CheckSelection);
        }

        public bool ProjectIsSelected
        {
            get => _projectIsSelected;
            set => SetProperty(ref _projectIsSelected, value, CheckSelection);
        }

        public CheckViewModel(INavigationService navigationService,
            IProductService productService,
            IAppSettingsService appSettingsService,
            IMessagingService messagingService,
            IAlertService alertService)
        {
            _navigationService = navigationService;
            _productService = productService;
            _appSettingsService = appSettingsService;
            _messagingService = messagingService;
            _alertService = alertService;
        }

        public void ConfigureView(CheckProductParameter checkProductParameter)
        {
            // Only the fields present in the parameter overwrite state, so a parameter without a
            // product or project keeps the current value.
            if (checkProductParameter.Product != null)
            {
                Products = new List<MessagedObservableProduct> { checkProductParameter.Product };
            }

            if (checkProductParameter.ProjectId.HasValue)
            {
                ProjectId = checkProductParameter.ProjectId;
            }
        }

        /// <summary>
        /// Two overloads let the same message key be handled whether it comes from a view model or
        /// from a CheckProductCell; both replace the selection with the mapped product.
        /// </summary>
        private void ProductsSelected(ViewModelBase viewModelBase, ProductSelectedParameter productSelectedParameter)
        {
            ParseProductsAddedParameter(productSelectedParameter);
        }

        private void ProductsSelected(CheckProductCell cell, ProductSelectedParameter productSelectedParameter)
        {
            ParseProductsAddedParameter(productSelectedParameter);
        }

        private void ParseProductsAddedParameter(ProductSelectedParameter productSelectedParameter)
        {
            // AutoMapper's static Mapper converts the message product, and the result replaces any
            // earlier product instead of being added to it.
            var product = Mapper.Map<MessagedObservableProduct>(productSelectedParameter.Product);
            Products = new List<MessagedObservableProduct> {product};
            _productAddedFromScan = productSelectedParameter.ProductAddedFromScan;
        }

        private void ProjectsSelected(ViewModelBase viewModelBase, int projectId)
        {
            // Only ProjectId is set here; ProjectIsSelected is not changed, so this message alone
            // does not start a check.
            ProjectId = projectId;
        }

        /// <summary>
        /// async void, so exceptions are caught here. Example: with ProjectIsSelected true and
        /// ProductIsSelected going from false to true, SelectionIsCompleted becomes true and the
        /// check runs. Setting either flag back to false makes it false, and nothing is requested.
        /// </summary>
        private async void CheckSelection()
        {
            SelectionIsCompleted = ProjectIsSelected && ProductIsSelected;
            if (SelectionIsCompleted)
            {
                try
                {
                    await CheckProductAsync();
                }
                catch (Exception)
                {
                    // The check could not be made; the frames keep their state.
                }
            }
        }

        private async Task CheckProductAsync()
        {
            if (ProjectId == null)
            {
                throw new ArgumentNullException(nameof(ProjectId));
            }

            if (Products == null || !Products.Any())
            {
                throw new ArgumentNullException(nameof(Products));
            }

            IsBusy = true;
            try
            {
                var accessToken = _appSettingsService.GetAccessToken();

                // Only the first product's distributor id is used; after the Any check above, at
                // least one product exists.
                _productDistributorId = Products.Select(p => p.ProductDistributorId).FirstOrDefault();
                var projectContainsProduct = await _productService.CheckProductInProjectAsync(_productDistributorId, ProjectId.Value, accessToken);
                // After a check, one frame is on and the other is off: a true result shows the
                // exists frame, and false shows the not-found frame.
                ShowProductExistsFrame = projectContainsProduct;
                ShowProductNotFoundFrame = !projectContainsProduct;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// ProjectId.Value throws InvalidOperationException if no project is set; the first product
        /// is passed along with the id.
        /// </summary>
        private async Task NavigateToProjectsDeliveryInformationPageAsync(int productDistributorId, bool projectContainsProduct)
        {
            var parameter = new ProjectsDeliveryInformationParameter
            {
                ProductDistributorId = productDistributorId,
                ProjectId = ProjectId.Value,
                ProjectContainsProduct = projectContainsProduct,
                Product = Products.FirstOrDefault()
            };

            await _navigationService.NavigateToAsync<ProjectsDeliveryInformationViewModel, ProjectsDeliveryInformationParameter>(parameter);
        }

        private async Task AddProductAsync()
        {
            if (ProjectId == null)
            {
                throw new ArgumentNullException(nameof(ProjectId));
            }

            if (Products == null || !Products.Any())
            {
                throw new ArgumentNullException(nameof(Products));
            }

            IsBusy = true;
            try
            {
                var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();
                var accessToken = _appSettingsService.GetAccessToken();
                // Read again from the products rather than from _productDistributorId, so the add
                // uses the current product even if no check has run.
                var productDistributorId = Products.Select(p => p.ProductDistributorId).FirstOrDefault();
                var productWasAdded = await _productService.AddProductsToProjectAsync(
                    currentUserUniqueId,
                    ProjectId.Value,
                    new List<int> {productDistributorId},
                    _productAddedFromScan,
                    accessToken);

                // A false result shows no message and raises no error.
                if (productWasAdded)
                {
                    _alertService.DisplaySnackbar(ResourcesStrings.CheckProductAddedToProject);
                }
            }
            finally
            {
                IsBusy = false;
                // The result frames are hidden after every attempt, whether it succeeded or threw.
                ClearProductCheckResults();
            }
        }

        public void SubscribeForMessages()
        {
            _messagingService.Subscribe<ViewModelBase, int>(this, MessageKey, ProjectsSelected);
            // Both product subscriptions share one key but differ in sender type, one for view
            // models and one for CheckProductCell.
            _messagingService.Subscribe<ViewModelBase, ProductSelectedParameter>(this, "product_selected_for_check_product", ProductsSelected);
            _messagingService.Subscribe<CheckProductCell, ProductSelectedParameter>(this, "product_selected_for_check_product", ProductsSelected);
        }

        private void CancelSelection(object obj)
        {
            // Clears project and product. Setting the flags to false also reruns CheckSelection,
            // which marks the selection incomplete.
            ProjectId = null;
            Products = null;
            ProjectIsSelected = false;
            ProductIsSelected = false;
            ClearProductCheckResults();
        }

        private void ResetProductSelection(object obj)
        {
            // Keeps the project, so a new product can be checked against the same project.
            ClearProductCheckResults();
            Products = null;
            ProductIsSelected = false;
        }

        private async Task NavigateToFeedbackAsync()
        {
            // Feedback sends ProjectContainsProduct false and Info sends true, both using the id
            // from the last check.
            await NavigateToProjectsDeliveryInformationPageAsync(_productDistributorId, false);
        }

        private async Task NavigateInfoAsync()
        {
            await NavigateToProjectsDeliveryInformationPageAsync(_productDistributorId, true);
        }

        private void ClearProductCheckResults()
        {
            ShowProductExistsFrame = false;
            ShowProductNotFoundFrame = false;
        }
    }
}
