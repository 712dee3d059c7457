/*
 * Collects a request for a product that could not be found: a project, a name, a supplier and two
 * photos, which it then sends to the product service. Each input is a ValidatableObject with one
 * required-field rule. Every value change re-runs a check that keeps SelectionIsComplete in step
 * with the inputs. The project id arrives by message once SubscribeForMessages has run, and an
 * optional scanned search result arrives through ConfigureView. On send, all rules are checked
 * again, a temporary product is created and its two photos are uploaded in turn; on success a
 * snackbar is shown and navigation pops to the root.
 */
using System;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Core.Exceptions;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Validation;
using TortaTra.Mobile.PRO.Validation.Rules;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class ProductRequestFormViewModel : ViewModelBase, IParameterizedViewModel<string>, IMessagingReceiver
    {
        /// <summary>
        /// Photo slots passed with each upload: the product photo goes in slot 0 and the label
        /// photo in slot 1 of the same temporary product.
        /// </summary>
        private const int ProductPhotoIndex = 0;
        private const int LabelPhotoIndex = 1;
        /// <summary>
        /// Scanned search text handed over by ConfigureView; it stays null when none was given and
        /// is sent as it is when the temporary product is created.
        /// </summary>
        private string _searchResultFromScan;

        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;
        private readonly IAlertService _alertService;

        #region Public Properties

        public override string PageTitle => Resources.Resources.ProductRequestFormTitle;

        public override string BackButtonTitle => Resources.Resources.Back;

        public string ProductImageName => "product_image.jpg";

        public string LabelImageName => "product_label.jpg";

        /// <summary>
        /// Each read of this property wraps SendRequestFormAsync in a new AsyncCommand.
        /// </summary>
        public IAsyncCommand SendRequestFormCommand => new AsyncCommand(SendRequestFormAsync);

        private ValidatableObject<ProjectInfo> _project = new ValidatableObject<ProjectInfo>();

        public ValidatableObject<ProjectInfo> Project
        {
            get { return _project; }
            set { SetProperty(ref _project, value); }
        }

        private ValidatableObject<ImageInfo> _productImageInfo = new ValidatableObject<ImageInfo>();

        public ValidatableObject<ImageInfo> ProductImageInfo
        {
            get { return _productImageInfo; }
            set { SetProperty(ref _productImageInfo, value); }
        }

        private ValidatableObject<ImageInfo> _labelImageInfo = new ValidatableObject<ImageInfo>();

        public ValidatableObject<ImageInfo> LabelImageInfo
        {
            get { return _labelImageInfo; }
            set { SetProperty(ref _labelImageInfo, value); }
        }

        private ValidatableObject<string> _productName = new ValidatableObject<string>();

        public ValidatableObject<string> ProductName
        {
            get { return _productName; }
            set { SetProperty(ref _productName, value); }
        }

        private ValidatableObject<string> _productSupplier = new ValidatableObject<string>();

        public ValidatableObject<string> ProductSupplier
        {
            get { return _productSupplier; }
            set { SetProperty(ref _productSupplier, value); }
        }

        private bool _selectionIsComplete;

        /// <summary>
        /// True only while every field passes its rule; CheckIfSelectionIsCompleted recomputes it
        /// after each value change and each project message.
        /// </summary>
        public bool SelectionIsComplete
        {
            get { return _selectionIsComplete; }
            set { SetProperty(ref _selectionIsComplete, value); }
        }

        private int? _projectId;

        /// <summary>
        /// Set by ProjectSelected from a message and read as ProjectId.Value when the request is
        /// sent.
        /// </summary>
        public int? ProjectId
        {
            get { return _projectId; }
            set { SetProperty(ref _projectId, value); }
        }

        #endregion

        public ProductRequestFormViewModel(
            IProductService productService,
            IAppSettingsService appSettingsService,
            INavigationService navigationService,
            IMessagingService messagingService,
            IAlertService alertService)
        {
            _productService = productService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;
            _alertService = alertService;

            // Rules and change handlers are attached in the constructor, so they exist before any
            // validation or value change can run.
            AddValidations();
        }

        /// <summary>
        /// A null argument keeps any earlier scan result instead of clearing it.
        /// </summary>
        public void ConfigureView(string searchResultFromScan)
        {
            if (searchResultFromScan != null)
            {
                _searchResultFromScan = searchResultFromScan;
            }
        }

        #region MessagingService

        /// <summary>
        /// Registers ProjectSelected for messages with an int payload sent under MessageKey; until
        /// this runs, nothing in this class sets ProjectId.
        /// </summary>
        public void SubscribeForMessages()
        {
            _messagingService.Subscribe<ViewModelBase, int>(this, MessageKey, ProjectSelected);
        }

        /// <summary>
        /// Stores the chosen project id and re-checks completion, because the project can be the
        /// last missing input.
        /// </summary>
        private void ProjectSelected(ViewModelBase viewModelBase, int projectId)
        {
            ProjectId = projectId;
            CheckIfSelectionIsCompleted();
        }

        #endregion

        #region Properties

        /// <summary>
        /// A fresh Guid per instance, so two forms carry different receiver ids.
        /// </summary>
        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        public string MessageKey => "project_selected_for_product_request";

        #endregion

        /// <summary>
        /// The IsBusy check drops repeated taps while a send is running; the finally block clears
        /// IsBusy on every path, including the early return after failed validation.
        /// </summary>
        private async Task SendRequestFormAsync()
        {
            if(IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Failed validation returns without throwing, so no exception reaches the
                // command's caller in that case.
                if (!ValidateControls())
                    return;

                var accessToken = _appSettingsService.GetAccessToken();
                var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();

                // The temporary product is created first because both uploads below need the id it
                // returns.
                var tempProductId = await _productService.CreateTempProductAsync(currentUserUniqueId, ProjectId.Value, _searchResultFromScan, ProductName.Value, ProductSupplier.Value, accessToken);

                // Uploads run one after the other, and both results must be true for the request
                // to count as sent.
                var mainPictureUploadResult = await _productService.UploadTempProductPhotoAsync(tempProductId, ProductPhotoIndex, ProductImageInfo.Value.FilePath, accessToken);
                var labelPictureUploadResult = await _productService.UploadTempProductPhotoAsync(tempProductId, LabelPhotoIndex, LabelImageInfo.Value.FilePath, accessToken);

                // Example: if the product photo uploads but the label upload returns false, this
                // test fails and control falls through to the throw below.
                if(mainPictureUploadResult && labelPictureUploadResult)
                {
                    _alertService.DisplayIndefiniteSnackbar(Resources.Resources.SuccessfullySentProductRequest);
                    await _navigationService.PopToRootAsync();
                    return;
                }

                // This is thrown inside the try, so the catch below takes it and wraps it again
                // with the same user-facing message.
                throw new AppUserException("Error occured while uploading temp product photo", Resources.Resources.ErrorOccuredWhileSendingProductRequestPleaseTryAgain);
            }
            catch (Exception ex)
            {
                // Every failure, whether from a service call or from the upload check above,
                // leaves this method as an AppUserException carrying the same resource message.
                throw new AppUserException(ex, Resources.Resources.ErrorOccuredWhileSendingProductRequestPleaseTryAgain);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The bool &amp;= operator does not short-circuit, so every field runs Validate(true) even
        /// after an earlier field fails.
        /// </summary>
        private bool ValidateControls()
        {
            var isValid = true;

            isValid &= Project.Validate(true);
            isValid &= ProductName.Validate(true);
            isValid &= ProductSupplier.Validate(true);
            isValid &= ProductImageInfo.Validate(true);
            isValid &= LabelImageInfo.Validate(true);

            return isValid;
        }

        /// <summary>
        /// Runs the same five checks as ValidateControls but passes false to Validate; the combined
        /// result only sets SelectionIsComplete.
        /// </summary>
        private void CheckIfSelectionIsCompleted()
        {
            var isValid = true;

            isValid &= Project.Validate(false);
            isValid &= ProductName.Validate(false);
            isValid &= ProductSupplier.Validate(false);
            isValid &= ProductImageInfo.Validate(false);
            isValid &= LabelImageInfo.Validate(false);

            SelectionIsComplete = isValid;
        }

        /// <summary>
        /// Each field gets one rule with the RequiredWithStar message. Each ValueChanged event goes
        /// to the same handler, so any edit refreshes SelectionIsComplete.
        /// </summary>
        private void AddValidations()
        {
            Project.Validations.Add(new ProjectIsSelectedRule { ValidationMessage = Resources.Resources.RequiredWithStar });
            Project.ValueChanged += ValidationInputValueChanged;

            ProductName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Resources.Resources.RequiredWithStar });
            ProductName.ValueChanged += ValidationInputValueChanged;

            ProductSupplier.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Resources.Resources.RequiredWithStar });
            ProductSupplier.ValueChanged += ValidationInputValueChanged;

            ProductImageInfo.Validations.Add(new ImageSourceOrFilePathNotNull { ValidationMessage = Resources.Resources.RequiredWithStar });
            ProductImageInfo.ValueChanged += ValidationInputValueChanged;

            LabelImageInfo.Validations.Add(new ImageSourceOrFilePathNotNull { ValidationMessage = Resources.Resources.RequiredWithStar });
            LabelImageInfo.ValueChanged += ValidationInputValueChanged;
        }

        void ValidationInputValueChanged(object sender, EventArgs e)
        {
            CheckIfSelectionIsCompleted();
        }
    }
}
