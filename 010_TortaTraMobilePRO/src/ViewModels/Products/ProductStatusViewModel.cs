/*
 * Backs a product status page: it holds the product passed in through ConfigureView, a fixed set
 * of deviation description texts built from resources in the constructor, and a list of
 * non-compliance descriptions fetched from the product service. When the view appears, the list is
 * loaded once, and only for a product flagged as non-compliant with filters. The call uses the
 * access token, user id and language country index from app settings. Four bool commands let the
 * view report whether each deviation section is shown, and each call stores a flag and re-raises
 * change notifications for the three derived LastNItemsAreVisible properties. ConfigureView must
 * run before the view appears, because the load step reads Product.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using TortaTra.Mobile.PRO.ViewModels.Base;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using PRO.NavigationParameters;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class ProductStatusViewModel : ViewModelBase, IParameterizedViewModel<ProductStatusParameter>
    {
        #region "Fields"

        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;
       
        /// <summary>
        /// Nullable and set only by ConfigureView; it is passed unchanged to the non-compliance
        /// lookup, so a null project id is forwarded as null.
        /// </summary>
        private int? _projectId;

        private MessagedObservableProduct _product;

        /// <summary>
        /// Null means the list has not been loaded yet, and OnViewAppearing checks this to decide
        /// whether a fetch is still needed.
        /// </summary>
        private IEnumerable<DeviationDescription> _nonCompliantDescriptions;
        private DeviationDescription _positiveDopDescription;
        private DeviationDescription _negativeDopDescription;
        private DeviationDescription _ecoLabelDescription;
        private DeviationDescription _assemblyInstructionDescription;
        private DeviationDescription _positiveSdsDescription;
        private DeviationDescription _negativeSdsDescription;

        #endregion

        #region Properties

        #region Bindable
        public MessagedObservableProduct Product
        {
            get => _product;
            set => SetProperty(ref _product, value);
        }

        public IEnumerable<DeviationDescription> NonCompliantDescriptions
        {
            get => _nonCompliantDescriptions;
            set => SetProperty(ref _nonCompliantDescriptions, value);
        }
        public DeviationDescription PositiveDopDescription
        {
            get => _positiveDopDescription;
            set => SetProperty(ref _positiveDopDescription, value);
        }
        public DeviationDescription NegativeDopDescription
        {
            get => _negativeDopDescription;
            set => SetProperty(ref _negativeDopDescription, value);
        }
        public DeviationDescription EcoLabelDescription
        {
            get => _ecoLabelDescription;
            set => SetProperty(ref _ecoLabelDescription, value);
        }
        public DeviationDescription AssemblyInstructionDescription
        {
            get => _assemblyInstructionDescription;
            set => SetProperty(ref _assemblyInstructionDescription, value);
        }
        public DeviationDescription PositiveSdsDescription
        {
            get => _positiveSdsDescription;
            set => SetProperty(ref _positiveSdsDescription, value);
        }
        public DeviationDescription NegativeSdsDescription
        {
            get => _negativeSdsDescription;
            set => SetProperty(ref _negativeSdsDescription, value);
        }

        #endregion

        #region Commands

        public ICommand DopDeviationVisiblityChangedCommand { get; set; }
        public ICommand SdsDeviationVisiblityChangedCommand { get; set; }
        public ICommand AssemblyInstructionsDeviationVisiblityChangedCommand { get; set; }
        public ICommand EcoLabelDeviationVisiblityChangedCommand { get; set; }

        #endregion

        /// <summary>
        /// Each derived flag widens the one before it. With only the DoP section visible, LastTwo
        /// and LastThree are false while LastFour is true. With only the eco label visible, all
        /// three are true.
        /// </summary>
        public bool LastTwoItemsAreVisible
            => _ecoLabelIsVisible || _assemblyInstructionsIsVisible;

        public bool LastThreeItemsAreVisible
            => LastTwoItemsAreVisible || _sdsIsVisible;

        public bool LastFourItemsAreVisible
            => LastThreeItemsAreVisible || _dopIsVisible;

        public override string PageTitle => Resources.Resources.ProductStatus;

        public override bool RequiresAuthentication => false;

        /// <summary>
        /// All four flags start true, so every derived flag is true until a command reports a
        /// section as hidden.
        /// </summary>
        private bool _ecoLabelIsVisible = true;
        private bool _assemblyInstructionsIsVisible = true;
        private bool _sdsIsVisible = true;
        private bool _dopIsVisible = true;

        #endregion
        #region Constructors
        public ProductStatusViewModel(
            IProductService productService,
            IAppSettingsService appSettingsService)
        {
            _productService = productService;
            _appSettingsService = appSettingsService;
            // The default texts come only from resources and do not depend on the product, so they
            // are set here before any product is known.
            AddDefaultDescriptions();
            // Each command takes the new visibility as a bool parameter and forwards it to the
            // matching private handler.
            DopDeviationVisiblityChangedCommand = new Command<bool>(DopDeviationVisiblityChanged);
            SdsDeviationVisiblityChangedCommand = new Command<bool>(SdsDeviationVisiblityChanged);
            AssemblyInstructionsDeviationVisiblityChangedCommand = new Command<bool>(AssemblyInstructionsDeviationVisiblityChanged);
            EcoLabelDeviationVisiblityChangedCommand = new Command<bool>(EcoLabelDeviationVisiblityChanged);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Stores the product and project id from the navigation parameter; nothing is loaded here,
        /// because the fetch waits for OnViewAppearing.
        /// </summary>
        public void ConfigureView(ProductStatusParameter paramenter)
        {
            Product = paramenter.Product;
            _projectId = paramenter.ProjectId;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // Skips the fetch when a list is already held or the product is not flagged, so later
            // appearances do not call the service again after a successful load.
            if (NonCompliantDescriptions != null || !Product.NonCompliantWithFilters) return;
            try
            {
                // IsBusy is raised before the settings reads and the service call, and it is
                // cleared in finally so it resets on success and on failure alike.
                IsBusy = true;
                var accessToken = _appSettingsService.GetAccessToken();
                var userId = _appSettingsService.GetCurrentUserUniqueId();
                var country = _appSettingsService.GetCurrentApplicationLanguageCountryIndex();
                // The result is assigned through SetProperty, which raises the change
                // notification. If the service returns null, the guard above lets the next
                // appearance try again.
                NonCompliantDescriptions = await _productService.GetNonComplianceDetailsForProductAsync(Product.ProductDistributorId, userId, country, accessToken, _projectId);
            }
            catch (Exception)
            {
                // NonCompliantDescriptions stays null, so the next appearance tries again.
            }
            finally
            {
                IsBusy = false;
            }
        }

        #region Private Helper Methods

        private void AddDefaultDescriptions()
        {
            PositiveDopDescription = new DeviationDescription()
            {
                Value = Resources.Resources.GreenDopDescription
            };
            NegativeDopDescription = new DeviationDescription()
            {
                Value = Resources.Resources.RedDopDescription
            };
            EcoLabelDescription = new DeviationDescription()
            {
                Value = Resources.Resources.EcoLabelDescription
            };
            AssemblyInstructionDescription = new DeviationDescription()
            {
                Value = Resources.Resources.AssemblyInstructionDescription
            };
            PositiveSdsDescription = new DeviationDescription()
            {
                Value = Resources.Resources.PositiveSdsDescription
            };
            NegativeSdsDescription = new DeviationDescription()
            {
                Value = Resources.Resources.NegativeSdsDescription
            };
        }

        /// <summary>
        /// The derived properties have no setters, so their change notifications are raised by
        /// hand. All three are raised because an eco label or assembly change affects each of them.
        /// </summary>
        private void UpdateItemsVisiblity()
        {
            OnPropertyChanged(nameof(LastTwoItemsAreVisible));
            OnPropertyChanged(nameof(LastThreeItemsAreVisible));
            OnPropertyChanged(nameof(LastFourItemsAreVisible));
        }

        private void EcoLabelDeviationVisiblityChanged(bool isVisible)
        {
            _ecoLabelIsVisible = isVisible;
            UpdateItemsVisiblity();
        }

        private void AssemblyInstructionsDeviationVisiblityChanged(bool isVisible)
        {
            _assemblyInstructionsIsVisible = isVisible;
            UpdateItemsVisiblity();
        }

        private void SdsDeviationVisiblityChanged(bool isVisible)
        {
            _sdsIsVisible = isVisible;
            UpdateItemsVisiblity();
        }

        private void DopDeviationVisiblityChanged(bool isVisible)
        {
            _dopIsVisible = isVisible;
            UpdateItemsVisiblity();
        }
        #endregion
        #endregion

    }
}
