/*
 * A list cell for a product inside a project: tapping it, or running its product command, opens
 * the product overview page, and its remove command fades the cell out and hands the product's
 * distributor id to a command supplied by the containing list. Services come from the dependency
 * resolver in the constructor. The inner grid binds to the cell itself, so the XAML reads the
 * cell's properties and commands. The inherited IsBusy flag, set during removal, makes taps be
 * ignored until removal ends.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Product;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Cells.Base;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Products;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectProductCell : ExtendedViewCell
    {
        #region BindableProperties

        /// <summary>
        /// Optional project id copied into the navigation parameter, so the overview page knows
        /// which project the product belongs to; null is passed through unchanged.
        /// </summary>
        public int? ProjectId
        {
            get
            {
                return this.GetValue<int?>(ProjectIdProperty);
            }
            set
            {
                SetValue(ProjectIdProperty, value);
            }
        }
        public static readonly BindableProperty ProjectIdProperty =
            BindableProperty.Create(nameof(ProjectId), typeof(int?), typeof(ProjectProductCell),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// The product shown by the cell; navigation throws ArgumentNullException if it is still
        /// null.
        /// </summary>
        public MessagedObservableProjectProduct Product
        {
            get
            {
                return this.GetValue<MessagedObservableProjectProduct>(ProductProperty);
            }
            set
            {
                SetValue(ProductProperty, value);
            }
        }
        public static readonly BindableProperty ProductProperty =
            BindableProperty.Create(nameof(Product), typeof(MessagedObservableProjectProduct), typeof(ProjectProductCell),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Supplied by the owner of the list; receives the product distributor id when the user
        /// removes this product.
        /// </summary>
        public IAsyncCommand RemovedFromProjectCommand
        {
            get
            {
                return this.GetValue<IAsyncCommand>(RemovedFromProjectCommandProperty);
            }
            set
            {
                SetValue(RemovedFromProjectCommandProperty, value);
            }
        }

        public static readonly BindableProperty RemovedFromProjectCommandProperty =
            BindableProperty.Create(nameof(RemovedFromProjectCommand), typeof(IAsyncCommand), typeof(ProjectProductCell),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Plain CLR properties, not bindable, assigned once in the constructor and reached by XAML
        /// through the grid's binding context.
        /// </summary>
        public ICommand RemoveFromProjectCommand { get; set; }
        public ICommand ProductBitsCommand { get; set; }

        #endregion

        #region Services

        private readonly INavigationService _navigationService;

        private readonly IProductService _productService;

        private readonly IAppSettingsService _appSettingsService;

        #endregion

        /// <summary>
        /// InitializeComponent must run first so that MainGrid exists before its binding context is
        /// set at the end.
        /// </summary>
        public ProjectProductCell()
        {
            InitializeComponent();

            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _productService = DependencyResolver.Resolve<IProductService>();
            _appSettingsService = DependencyResolver.Resolve<IAppSettingsService>();

            RemoveFromProjectCommand = new AsyncCommand(RemoveFromProjectAsync);
            ProductBitsCommand = new AsyncCommand(NavigateToProductOverviewAsync);

            // Binding the grid to the cell rather than to the list item lets XAML use the cell's
            // own Product and commands.
            MainGrid.BindingContext = this;
        }

        #region Events

        public async void OnProductTapped(object sender, EventArgs e)
        {
            // A tap during removal is dropped, so navigation cannot start for a product being
            // removed.
            if (IsBusy)
            {
                return;
            }

            await NavigateToProductOverviewAsync();
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// Shared by the tap handler and ProductBitsCommand, so both routes open the same page with
        /// the same parameters.
        /// </summary>
        private async Task NavigateToProductOverviewAsync()
        {
            if (Product == null)
            {
                throw new ArgumentNullException(nameof(Product));
            }

            // Selection is disabled and scanning is marked false; whether actions are allowed is
            // taken from the product itself.
            ProductAggregateParameter productAggregateParameter = new ProductAggregateParameter
            {
                Product = Product,
                ProductsSelectionMode = ProductsSelectionMode.None,
                NavigatingFromScan = false,
                AllowActions = Product.AllowActions,
                ProjectId = ProjectId
            };

            await _navigationService.NavigateToAsync<ProductAggregateViewModel, ProductAggregateParameter>(productAggregateParameter, false);
        }

        /// <summary>
        /// The cell fades to zero opacity over 250 ms before the busy flag is set, so a tap during
        /// the fade still navigates.
        /// </summary>
        private async Task RemoveFromProjectAsync()
        {
            // Fade to minimal opacity
            await CellContentGrid.FadeTo(0, 250);

            // Set busy
            IsBusy = true;

            // The finally block restores full opacity and clears busy even when the owner's
            // command throws, so the cell never stays hidden or locked.
            try
            {
                // The owner's command runs only when it exists and accepts this distributor id;
                // otherwise the cell fades out and back with no other effect.
                if (RemovedFromProjectCommand != null && RemovedFromProjectCommand.CanExecute(Product.ProductDistributorId))
                {
                    await RemovedFromProjectCommand.ExecuteAsync(Product.ProductDistributorId); // Pass the product distributor id
                }
            }
            finally
            {
                // Make the cell opaque
                CellContentGrid.Opacity = 1;

                // Clear busy
                IsBusy = false;
            }
        }

        #endregion
    }
}
