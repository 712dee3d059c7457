/*
 * Shows one product in a list and opens its product overview screen when the cell is tapped or
 * when ProductBitsCommand runs. The constructor resolves the navigation service, wraps the
 * navigation method in an async command and binds the inner view to the cell itself. Both paths
 * pass the bound product in list selection mode, marked as not coming from a scan.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.NavigationParameters;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Cells.Base;

namespace TortaTra.Mobile.PRO.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCell : ExtendedViewCell
    {
        readonly INavigationService _navigationService;
        public static readonly BindableProperty ProductProperty = BindableProperty.Create(nameof(Product), typeof(MessagedObservableProduct), typeof(ProductCell));
        public MessagedObservableProduct Product
        {
            get => this.GetValue<MessagedObservableProduct>(ProductProperty);
            set => SetValue(ProductProperty, value);
        }
        public ICommand ProductBitsCommand { get; set; }

        public ProductCell() : base()
        {
            InitializeComponent();

            _navigationService = DependencyResolver.Resolve<INavigationService>();
            ProductBitsCommand = new AsyncCommand(NavigateToProductOverviewAsync);

            // The inner view binds to the cell rather than to the list item, so its XAML can reach
            // Product and ProductBitsCommand.
            MainProductView.BindingContext = this;
        }

        public async void OnProductTapped(object sender, EventArgs e)
        {
            // Taps are ignored while IsBusy is set.
            if (IsBusy)
                return;

            await NavigateToProductOverviewAsync();
        }
        async Task NavigateToProductOverviewAsync()
        {
            // Navigating needs a bound product; an unbound cell throws here instead of opening an
            // empty overview.
            if (Product == null)
                throw new ArgumentNullException(nameof(Product));

            var parameter = new ProductAggregateParameter()
            {
                Product = Product,
                ProductsSelectionMode = ProductsSelectionMode.List,
                NavigatingFromScan = false
            };
            await _navigationService.NavigateToAsync<ProductAggregateViewModel, ProductAggregateParameter>(parameter, false);
        }
    }
}
