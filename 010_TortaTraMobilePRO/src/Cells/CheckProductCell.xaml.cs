/*
 * Shows one selectable product in a list and turns two user actions into work. Tapping the cell,
 * or invoking ProductBitsCommand, opens the product aggregate screen for the product.
 * CheckProductCommandInternal passes the product's distributor id to whatever command the host has
 * bound to CheckProductCommand. Product, ProjectId and CheckProductCommand are bindable properties
 * filled by the hosting list, and the services are resolved once in the constructor. Both paths
 * return early when Product or its Data is null, and IsBusy, set while a check runs, makes the tap
 * handler skip navigation.
 */
namespace TortaTra.Mobile.PRO.Cells {
    using System.Threading.Tasks;
    using System.Windows.Input;

    using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
    using TortaTra.Mobile.PRO.Application.Models.Enums;
    using TortaTra.Mobile.PRO.Application.Models.UserInterface;
    using TortaTra.Mobile.PRO.Entities;
    using TortaTra.Mobile.PRO.NavigationParameters;
    using TortaTra.Mobile.PRO.Services;
    using TortaTra.Mobile.PRO.ViewModels.Products;
    using TortaTra.Mobile.PRO.DependencyResolution;
    using TortaTra.Mobile.PRO.Commands;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using TortaTra.Mobile.PRO.Extensions;
    using System;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckProductCell {

    	/// <summary>
    	/// The cell reads only the wrapped Data of this value, and OneWay means the cell never
    	/// pushes a change back to the list item.
    	/// </summary>
    	public static readonly BindableProperty ProductProperty = BindableProperty.Create("Product", typeof(SelectableData<MessagedObservableProduct>), typeof(CheckProductCell), default(SelectableData<MessagedObservableProduct>), BindingMode.OneWay);
        /// <summary>
        /// Copied as is into the navigation parameter, so a cell whose ProjectId is never bound
        /// navigates with a null project.
        /// </summary>
        public static readonly BindableProperty ProjectIdProperty = BindableProperty.Create("ProjectId", typeof(int?), typeof(CheckProductCell), default(int?), BindingMode.OneWay);

        /// <summary>
        /// Set by the host and run with the product's distributor id as its argument, not with the
        /// product object.
        /// </summary>
        public static readonly BindableProperty CheckProductCommandProperty = BindableProperty.Create("CheckProductCommand", typeof(ICommand), typeof(CheckProductCell), default(ICommand), BindingMode.OneWay);
        /// <summary>
        /// The getter creates a new Command on every read, and each one wraps CheckProduct.
        /// </summary>
        public ICommand CheckProductCommandInternal => new Command(this.CheckProduct);

		public SelectableData<MessagedObservableProduct> Product {
            get { return this.GetValue<SelectableData<MessagedObservableProduct>>(ProductProperty); }
        	set { base.SetValue(ProductProperty, value); }
    	}

        public int? ProjectId {
            get { return this.GetValue<int?>(ProjectIdProperty); }
            set { base.SetValue(ProjectIdProperty, value); }
        }

        public ICommand CheckProductCommand {
            get { return this.GetValue<ICommand>(CheckProductCommandProperty); }
            set { base.SetValue(CheckProductCommandProperty, value); }
        }

        /// <summary>
        /// This is a plain property, not a bindable one, and the constructor sets it once.
        /// </summary>
        public ICommand ProductBitsCommand { get; set; }

        readonly INavigationService _navigationService;
        readonly IMessagingService _messagingService;

		public CheckProductCell() {
            this.InitializeComponent();

            // Raises a change notice for ProjectId after the components exist, so bindings on it
            // refresh with its current value, which is null by default.
            this.OnPropertyChanged(nameof(ProjectId));

            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _messagingService = DependencyResolver.Resolve<IMessagingService>();
            ProductBitsCommand = new AsyncCommand(this.NavigateToProductOverviewAsync);

            // Binding the inner grid to the cell lets its XAML reach the cell's own properties and
            // commands, while the cell's binding context stays the list item that feeds Product.
            MainGrid.BindingContext = this;
        }

        /// <summary>
        /// The method is async void because it is an event handler, so the caller gets no result
        /// and cannot catch an exception from navigation.
        /// </summary>
        public async void OnProductTapped(object sender, EventArgs e) {
        	if (this.IsBusy) return;
            await NavigateToProductOverviewAsync();
        }

        async Task NavigateToProductOverviewAsync() {
            // Returns without navigating when a tapped cell has no product data, so the
            // async void tap handler does not fail.
            if (this.Product == null || this.Product.Data == null) {
                return;
            }

            var navigationParameter = new ProductAggregateParameter() {
                Product = this.Product.Data,
                ProductsSelectionMode = ProductsSelectionMode.ProductCatalogueAggregate,
                NavigatingFromScan = false,
                ProjectId = ProjectId,
            };

            await _navigationService.NavigateToAsync<ProductAggregateViewModel, ProductAggregateParameter>(navigationParameter, false);
        }

        void CheckProduct() {
            if (this.Product == null || this.Product.Data == null) return;

            this.IsBusy = true;
            // No command is bound, or the command refuses this id: the check does nothing and
            // IsBusy is reset at once.
            if (CheckProductCommand != null && CheckProductCommand.CanExecute(this.Product.Data.ProductDistributorId)) {
                CheckProductCommand.Execute(this.Product.Data.ProductDistributorId);
            }
            // Reset as soon as Execute returns, so any work that the bound command starts in the
            // background is not covered by the flag.
            this.IsBusy = false;
        }
    }
}
