/*
 * Shows the products a parent page binds into it, and offers commands that open the scan, search,
 * product list, selected-products, single-product and product-status screens. Setting Products
 * runs ProductsChanged and then LoadProducts, which recomputes IsSelected and FirstProduct and
 * raises notifications for the derived count flags. IsSelected is pushed back to the binding
 * source, and every change to it re-raises the three Contains flags that depend on it. Services
 * are resolved once in the constructor, and the inner grid binds to the view itself so the XAML
 * reads these properties directly.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.ViewModels.Scan;
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PRO.NavigationParameters;

namespace TortaTra.Mobile.PRO.Views.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsSelectionView : ContentView
    {
        private readonly INavigationService _navigationService;
        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;

        public ProductsSelectionView()
        {
            InitializeComponent();
            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _productService = DependencyResolver.Resolve<IProductService>();
            _appSettingsService = DependencyResolver.Resolve<IAppSettingsService>();

            // Only MainGrid gets this view as context, so the view's own BindingContext still
            // comes from the parent page and the parent's bindings on Products, SelectionMode and
            // ProjectId resolve against the parent's model.
            MainGrid.BindingContext = this;
        }

        private async Task NavigateToScanAsync()
        {
            // Scanning starts from an empty selection; the products already shown here are not
            // handed over.
            var navigationParameter = new ScanParameter()
            {
                ProductsSelectionMode = SelectionMode,
                SelectedProducts = new List<MessagedObservableProduct>()
            };

            await _navigationService.NavigateToAsync<ScanViewModel, ScanParameter>(navigationParameter);
        }

        private async Task NavigateToSearchAsync()
        {
            // Search likewise starts empty but carries ProjectId so results can be scoped to the
            // current project.
            var navigationParameter = new ProductSearchParameter()
            {
                ProductsSelectionMode = SelectionMode,
                SelectedProducts = new List<MessagedObservableProduct>(),
                ProjectId = ProjectId
            };

            await _navigationService.NavigateToAsync<ProductSearchViewModel, ProductSearchParameter>(navigationParameter);
        }

        private static void ProductsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A bindable that is not this view gives null, and the call is skipped.
            var view = bindable as ProductsSelectionView;
            view?.LoadProducts();
        }

        private void LoadProducts()
        {
            if(Products != null)
            {
                // Products is re-raised so the grid, whose context is this view, re-reads the new
                // collection.
                OnPropertyChanged(nameof(Products));

                // Nulls are skipped when counting, so FirstProduct is only replaced when exactly
                // one non-null entry exists; otherwise it keeps its earlier value.
                if(Products.Count(p => p != null) == 1)
                {
                    IsSelected = false;
                    FirstProduct = Products.FirstOrDefault();
                }

                // Any counts null entries too, so a list holding only nulls still marks the view
                // as selected.
                IsSelected = Products.Any();

                OnPropertyChanged(nameof(ProductsCount));
                OnPropertyChanged(nameof(ContainsOneProduct));
                OnPropertyChanged(nameof(ContainsMultipleProducts));
                OnPropertyChanged(nameof(ContainsOneProductOrMultipleProducts));
            }

            // This final assignment also covers a null Products, leaving IsSelected false; for a
            // non-null list it repeats the result already set above.
            IsSelected = Products != null && Products.Any();
        }

        #region Properties

        /// <summary>
        /// A one-way property with default null; each new value runs ProductsChanged, which in turn
        /// runs LoadProducts.
        /// </summary>
        public static readonly BindableProperty ProductsProperty =
            BindableProperty.Create(nameof(Products), typeof(IEnumerable<MessagedObservableProduct>), typeof(ProductsSelectionView), null, BindingMode.OneWay, propertyChanged: ProductsChanged);

        public IEnumerable<MessagedObservableProduct> Products
        {
            get => this.GetValue<IEnumerable<MessagedObservableProduct>>(ProductsProperty);
            set => SetValue(ProductsProperty, value);
        }

        /// <summary>
        /// When the parent binds no value, navigation targets receive MultipleSelection.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty =
             BindableProperty.Create(nameof(SelectionMode), typeof(ProductsSelectionMode), typeof(ProductsSelectionView), ProductsSelectionMode.MultipleSelection, BindingMode.OneWay);

        public ProductsSelectionMode SelectionMode
        {
            get => this.GetValue<ProductsSelectionMode>(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public static readonly BindableProperty MultipleSelectionEnabledProperty =
             BindableProperty.Create(nameof(MultipleSelectionEnabled), typeof(bool), typeof(ProductsSelectionView), true, BindingMode.OneWay);

        public bool MultipleSelectionEnabled
        {
            get => this.GetValue<bool>(MultipleSelectionEnabledProperty);
            set => SetValue(MultipleSelectionEnabledProperty, value);
        }

        public static readonly BindableProperty ExtendedProperty =
            BindableProperty.Create(nameof(Extended), typeof(bool), typeof(ProductsSelectionView), true, BindingMode.OneWay);

        public bool Extended
        {
            get => this.GetValue<bool>(ExtendedProperty);
            set => SetValue(ExtendedProperty, value);
        }

        /// <summary>
        /// OneWayToSource means the value set in LoadProducts flows out to the parent's model
        /// rather than in from it; IsSelectedChanged runs only when the value actually changes.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(ProductsSelectionView), false, BindingMode.OneWayToSource, propertyChanged: IsSelectedChanged);

        public bool IsSelected
        {
            get => this.GetValue<bool>(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public static readonly BindableProperty ProjectIdProperty =
            BindableProperty.Create(nameof(ProjectId), typeof(int?), typeof(ProductsSelectionView), null, BindingMode.OneWay);

        public int? ProjectId
        {
            get => this.GetValue<int?>(ProjectIdProperty);
            set => SetValue(ProjectIdProperty, value);
        }

        /// <summary>
        /// Set only by LoadProducts, so it stays null until a list with exactly one non-null
        /// product arrives.
        /// </summary>
        private MessagedObservableProduct _firstProduct;
        private bool _isBusy;

        public MessagedObservableProduct FirstProduct
        {
            get { return _firstProduct; }
            set
            {
                _firstProduct = value;
                OnPropertyChanged(nameof(FirstProduct));
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Null when Products is null, which makes each Contains flag below return false; each read
        /// enumerates the collection again.
        /// </summary>
        public int? ProductsCount => Products?.Count();

        /// <summary>
        /// True only for a count of exactly one while IsSelected is true; for example, one product
        /// with IsSelected true gives true, and two products give false.
        /// </summary>
        public bool ContainsOneProduct
        {
            get
            {
                if(ProductsCount.HasValue)
                {
                    return ProductsCount.Value == 1 ? IsSelected : false;
                }

                return false;
            }
        }

        /// <summary>
        /// True for two or more products, and only while IsSelected is true.
        /// </summary>
        public bool ContainsMultipleProducts
        {
            get
            {
                if(ProductsCount.HasValue)
                {
                    return ProductsCount.Value > 1 ? IsSelected : false;
                }

                return false;
            }
        }

        /// <summary>
        /// Covers both cases above: any count of one or more, gated on IsSelected.
        /// </summary>
        public bool ContainsOneProductOrMultipleProducts
        {
            get
            {
                if(ProductsCount.HasValue)
                {
                    return ProductsCount.Value >= 1 ? IsSelected : false;
                }

                return false;
            }
        }

        #endregion
        #region Commands

        /// <summary>
        /// Each read of a command property builds a new AsyncCommand instance.
        /// </summary>
        public ICommand ViewProductCommand => new AsyncCommand(OpenFirstProductAsync);

        public ICommand ViewSelectedProductsCommand => new AsyncCommand(ViewSelectedProductsAsync);

        public ICommand SelectMoreProductsCommand => new AsyncCommand(SelectMoreProductsAsync);

        public ICommand NavigateToScanCommand => new AsyncCommand(NavigateToScanAsync);

        public ICommand NavigateToSearchCommand => new AsyncCommand(NavigateToSearchAsync);

        public ICommand ProductBitsCommand => new AsyncCommand(NavigateToProductStatusAsync);

        private async Task OpenFirstProductAsync()
        {
            // An empty or null list throws here instead of navigating, so the bound control should
            // be shown only when a product exists.
            if (Products == null || !Products.Any())
            {
                throw new ArgumentNullException("Products");
            }

            // The first element is sent, not FirstProduct; NavigatingFromScan is false because
            // this path starts from this view.
            var navigationParameter = new ProductAggregateParameter()
            {
                Product = Products.FirstOrDefault(),
                ProductsSelectionMode = ProductsSelectionMode.SingleSelection, //indicates that we navigate from card
                NavigatingFromScan = false,
                ProjectId = ProjectId
            };

            await _navigationService.NavigateToAsync<ProductAggregateViewModel, ProductAggregateParameter>(navigationParameter);
        }

        private async Task ViewSelectedProductsAsync()
        {
            // Products is passed as it stands, without copying, and may be null.
            var navigationParameter = new SelectedProductsParameter()
            {
                Products = Products,
                ProjectId = ProjectId
            };

            await _navigationService.NavigateToAsync<SelectedProductsViewModel, SelectedProductsParameter>(navigationParameter);
        }



        private static void IsSelectedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as ProductsSelectionView;

            // Exits for any other bindable type, so view is known to be non-null in the calls
            // below.
            if(!(bindable is ProductsSelectionView))
            {
                return;
            }

            // These flags read IsSelected, so they must be re-raised whenever it changes.
            view.OnPropertyChanged(nameof(ContainsOneProduct));
            view?.OnPropertyChanged(nameof(ContainsMultipleProducts));
            view?.OnPropertyChanged(nameof(ContainsOneProductOrMultipleProducts));
        }

        private async Task SelectMoreProductsAsync()
        {
            // ToList makes a separate list for the product screen; a null Products stays null.
            var navigationParameter = new ProductsParameter()
            {
                SelectedProducts = Products?.ToList(),
                ProductsSelectionMode = SelectionMode,
                ProjectId = ProjectId
            };

            await _navigationService.NavigateToAsync<ProductsViewModel, ProductsParameter>(navigationParameter);
        }

        private async Task NavigateToProductStatusAsync()
        {
            // Only a null list stops navigation; an empty list still navigates, using
            // FirstProduct, which may be null.
            if (Products == null)
            {
                return;
            }

            var navigationParameter = new ProductStatusParameter()
            {
                Product = FirstProduct,
                ProjectId = ProjectId
            };

            await _navigationService.NavigateToAsync<ProductStatusViewModel, ProductStatusParameter>(navigationParameter);
        }

        #endregion
    }
}
