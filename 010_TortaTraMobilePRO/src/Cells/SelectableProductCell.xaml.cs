/*
 * A list cell that shows one selectable product and turns user actions into navigation, adding or
 * a highlight state. Tapping the cell or running ProductBitsCommand opens the product overview
 * page for multiple selection, carrying the bound ProjectId. The internal add command hands the
 * product's distributor id to the AddProductCommand that the parent binds. The checkbox command
 * switches the product's Status between Highlighted and Default.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Products;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableProductCell : Base.ExtendedViewCell
    {
        /// <summary>
        /// The parent binds the wrapped product here; the cell reads both its Data and its Status.
        /// </summary>
        public static readonly BindableProperty ProductProperty = BindableProperty.Create(nameof(Product), typeof(SelectableData<MessagedObservableProduct>), typeof(SelectableProductCell), defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Defaults to null; the value is copied as it is into the navigation parameter.
        /// </summary>
        public static readonly BindableProperty ProjectIdProperty = BindableProperty.Create(nameof(ProjectId), typeof(int?), typeof(SelectableProductCell), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty AddProductCommandProperty = BindableProperty.Create(nameof(AddProductCommand), typeof(ICommand), typeof(SelectableProductCell), defaultBindingMode: BindingMode.OneWay);

        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;

        /// <summary>
        /// XAML inside MainGrid binds to this command, which forwards to the externally bound
        /// AddProductCommand through AddProduct.
        /// </summary>
        public ICommand AddProductCommandInternal => new Command(AddProduct);
        public ICommand CheckboxToggledCommand => new Command<bool>(CheckboxToggled);
        public SelectableData<MessagedObservableProduct> Product { get => this.GetValue<SelectableData<MessagedObservableProduct>>(ProductProperty); set => SetValue(ProductProperty, value); }
        public int? ProjectId { get => this.GetValue<int?>(ProjectIdProperty); set => SetValue(ProjectIdProperty, value); }
        public ICommand AddProductCommand { get => this.GetValue<ICommand>(AddProductCommandProperty); set => SetValue(AddProductCommandProperty, value); }
        public ICommand ProductBitsCommand { get; set; }

        public SelectableProductCell()
        {
            InitializeComponent();

            // Both services are resolved once per cell instance in the constructor, so the
            // navigation and add paths need no lookup later.
            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _messagingService = DependencyResolver.Resolve<IMessagingService>();

            ProductBitsCommand = new Commands.AsyncCommand(NavigateToProductOverviewAsync);

            // Bindings inside MainGrid resolve against the cell itself rather than the inherited
            // context, so XAML can reach Product, ProjectId and the commands.
            MainGrid.BindingContext = this;
        }

        #region Event Handler
        public async void OnProductTapped(object sender, EventArgs e)
        {
            // A tap is ignored while AddProduct has IsBusy set.
            if (IsBusy)
                return;

            await NavigateToProductOverviewAsync();
        }
        #endregion

        #region Private Methods
        private async Task NavigateToProductOverviewAsync()
        {
            // Navigation requires both the wrapper and its Data; without them it throws instead of
            // navigating.
            if (Product == null || Product.Data == null)
                throw new ArgumentNullException(nameof(Product));

            var navigationParameter = new ProductAggregateParameter()
            {
                Product = Product.Data,
                ProductsSelectionMode = ProductsSelectionMode.MultipleSelection,
                NavigatingFromScan = false,
                ProjectId = ProjectId
            };

            // The false argument is passed to the navigation service along with the parameter.
            await _navigationService.NavigateToAsync<ProductAggregateViewModel, ProductAggregateParameter>(navigationParameter, false);
        }

        private void AddProduct()
        {
            if (Product == null || Product.Data == null)
                return;

            IsBusy = true;

            try
            {
                // The parent command receives ProductDistributorId as its parameter and is run
                // only if it reports it can execute with that id.
                if (AddProductCommand != null && AddProductCommand.CanExecute(Product.Data.ProductDistributorId))
                    AddProductCommand.Execute(Product.Data.ProductDistributorId);
            }
            finally
            {
                // Resetting in finally keeps the cell usable for taps even if the parent command
                // throws.
                IsBusy = false;
            }
        }

        private void RefreshProductCellData()
        {
            if (Product != null)
            {
                var product = Product.Data;
            }
        }

        private void CheckboxToggled(bool isChecked)
        {
            // While the product is loading, checkbox changes leave Status unchanged.
            if (Product == null || Product.Status == CellStatus.Loading)
                return;

            // A checked box gives Highlighted and an unchecked one gives Default.
            Product.Status = isChecked ?
                             CellStatus.Highlighted :
                             CellStatus.Default;
        }
        #endregion
    }
}
