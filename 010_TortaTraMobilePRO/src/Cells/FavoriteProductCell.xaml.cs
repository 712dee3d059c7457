/*
 * Shows one favorite product in a list and lets the user open its overview, add it to a project,
 * or see it dim while its favorite status changes. The constructor resolves services, wires each
 * command to a private method, and binds the inner grid to the cell itself. StartLoadingAsync sets
 * IsBusy and ToggleFavorites clears it. While it is set, taps on the cell are ignored.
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

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TortaTra.Mobile.PRO.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteProductCell : ExtendedViewCell
    {
        /// <summary>
        /// Bindable so the list's item template can supply each row's product. It defaults to null,
        /// and opening the overview throws until it is set.
        /// </summary>
        public static readonly BindableProperty ProductProperty =
            BindableProperty.Create(nameof(Product), typeof(MessagedObservableProduct), typeof(FavoriteProductCell), default(MessagedObservableProduct), BindingMode.OneWay);

        public MessagedObservableProduct Product { get => this.GetValue<MessagedObservableProduct>(ProductProperty); set => SetValue(ProductProperty, value); }
        public IAsyncCommand ToggleFavoritesChangingCommand { get; set; }
        public ICommand ToggleFavoritesChangedCommand { get; set; }
        public ICommand AddToProjectCommand { get; set; }
        public ICommand ProductBitsCommand { get; set; }

        private readonly INavigationService _navigationService;
        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;

        public FavoriteProductCell()
        {
            InitializeComponent();

            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _productService = DependencyResolver.Resolve<IProductService>();
            _appSettingsService = DependencyResolver.Resolve<IAppSettingsService>();

            // StartLoadingAsync receives the command's bool parameter.
            // ToggleFavoritesChangedCommand later restores the cell through ToggleFavorites.
            ToggleFavoritesChangingCommand = new AsyncCommand<bool>(StartLoadingAsync);
            ToggleFavoritesChangedCommand = new Command(ToggleFavorites);
            AddToProjectCommand = new AsyncCommand(AddProductToProjectAsync);
            ProductBitsCommand = new AsyncCommand(NavigateToProductOverviewAsync);

            // Only MainGrid gets the cell as its context, so its XAML bindings reach Product and
            // the command properties without this code replacing the cell's own binding context.
            MainGrid.BindingContext = this;
        }

        public async void OnProductTapped(object sender, EventArgs e)
        {
            // Skips navigation while a favorite change is under way, which StartLoadingAsync marks
            // by setting IsBusy.
            if (IsBusy)
            {
                return;
            }

            await NavigateToProductOverviewAsync();
        }

        async Task StartLoadingAsync(bool status)
        {
            IsBusy = true;

            // Only a false status fades the content to opacity 0 over 250 ms. A true status leaves
            // it visible but still marks the cell busy.
            if (!status)
            {
                await MainContentGrid.FadeTo(0, 250);
            }
        }

        public async void ToggleFavorites()
        {
            // Reverses StartLoadingAsync by clearing busy so taps work again, and resets opacity
            // in case it was faded out.
            IsBusy = false;
            MainContentGrid.Opacity = 1;
        }

        async Task NavigateToProductOverviewAsync()
        {
            if (Product == null)
            {
                throw new ArgumentNullException(nameof(Product));
            }

            // Opens the overview in base selection mode and marks it as not coming from a scan.
            ProductAggregateParameter productAggregateParameter = new ProductAggregateParameter
            {
                Product = Product,
                ProductsSelectionMode = ProductsSelectionMode.Base,
                NavigatingFromScan = false
            };

            await _navigationService.NavigateToAsync<ProductAggregateViewModel, ProductAggregateParameter>(productAggregateParameter, false);
        }

        async Task AddProductToProjectAsync()
        {
            // The add screen takes a collection, so the single product is wrapped in a one-item
            // list.
            AddProductParameter addProductParameter = new AddProductParameter
            {
                Products = new List<MessagedObservableProduct>
                {
                    Product
                }
            };

            await _navigationService.NavigateToAsync<AddProductsViewModel, AddProductParameter>(addProductParameter, false);
        }
    }
}
