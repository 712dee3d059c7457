/*
 * A list cell for one selected product, whose inner grid binds to the cell itself so its XAML can
 * reach the product, the project id and the cell's commands. Tapping the product or running the
 * product-bits command opens the product overview in catalog mode. The add command publishes the
 * product under a messaging key, then pops back to the add-products view model. If that pop
 * reports failure, it navigates there with the product instead. The internal remove command fades
 * the grid out, runs the bound remove command with the product's distributor id, and restores
 * opacity.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Cells.Base;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.Views.Products;
using TortaTra.Mobile.PRO.Views.ToggleButtons;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectedProductCell : ExtendedViewCell
    {
        #region Properties for binding

        public static readonly BindableProperty ProductProperty = BindableProperty.Create(nameof(Product), typeof(MessagedObservableProduct), typeof(SelectedProductCell), default(MessagedObservableProduct));
        public MessagedObservableProduct Product
        {
            get { return this.GetValue<MessagedObservableProduct>(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }

        public static readonly BindableProperty ProjectIdProperty = BindableProperty.Create(nameof(ProjectId), typeof(int?), typeof(SelectedProductCell), default(int?));
        public int? ProjectId
        {
            get { return this.GetValue<int?>(ProjectIdProperty); }
            set { SetValue(ProjectIdProperty, value); }
        }

        public static readonly BindableProperty RemoveSelectedProductCommandProperty = BindableProperty.Create(nameof(RemoveSelectedProductCommand), typeof(ICommand), typeof(SelectedProductCell), null);
        public ICommand RemoveSelectedProductCommand
        {
            get { return this.GetValue<ICommand>(RemoveSelectedProductCommandProperty); }
            set { SetValue(RemoveSelectedProductCommandProperty, value); }
        }

        /// <summary>
        /// These three commands are created in the constructor and owned by the cell. Only the
        /// remove command that receives the distributor id is bindable from outside.
        /// </summary>
        public ICommand AddToProjectCommand { get; set; }
        public ICommand RemoveSelectedProductCommandInternal { get; set; }
        public ICommand ProductBitsCommand { get; set; }

        #endregion

        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;

        public SelectedProductCell() : base()
        {
            InitializeComponent();

            // The cell has only a parameterless constructor, so its services are resolved here
            // rather than passed in.
            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _messagingService = DependencyResolver.Resolve<IMessagingService>();

            AddToProjectCommand = new AsyncCommand(AddProductToProjectAsync);
            RemoveSelectedProductCommandInternal = new Command(RemoveSelectedProduct);
            ProductBitsCommand = new AsyncCommand(NavigateToProductOverviewAsync);

            // Points the grid's bindings at this cell rather than at the cell's own binding
            // context, so XAML inside the grid binds to Product, ProjectId and the commands.
            MainGrid.BindingContext = this;
        }

        #region Events

        /// <summary>
        /// This is an async void event handler that does nothing while IsBusy is set. An exception
        /// from navigation, such as the one thrown for a null Product, is not returned to any
        /// caller.
        /// </summary>
        public async void OnProductTapped(object sender, EventArgs e)
        {
            if (IsBusy) return;

            await NavigateToProductOverviewAsync();
        }

        #endregion

        #region Commands

        private async Task NavigateToProductOverviewAsync()
        {
            // Throws when Product is null, whereas AddProductToProjectAsync returns quietly in
            // that case.
            if (Product == null)
            {
                throw new ArgumentNullException(nameof(Product));
            }

            var navigationParameter = new ProductAggregateParameter()
            {
                Product = Product,
                ProductsSelectionMode = Application.Models.Enums.ProductsSelectionMode.Catalog,
                NavigatingFromScan = false,
                ProjectId = ProjectId
            };

            await _navigationService.NavigateToAsync<ProductAggregateViewModel, ProductAggregateParameter>(navigationParameter, false);
        }

        private async Task AddProductToProjectAsync()
        {
            if (Product == null)
            {
                return;
            }

            var param = new ProductsAddedParameter()
            {
                Products = new List<MessagedObservableProduct> { Product },
                ProductsAddedFromScan = false
            };

            // The message is published before any navigation. When the pop succeeds, the product
            // reaches only message subscribers. On the fallback path it is passed again inside an
            // AddProductParameter.
            _messagingService.Send(this, "products_selected_for_add_product", param);

            var navigationSucceded = await _navigationService.PopToAsync<AddProductsViewModel>();

            if (!navigationSucceded)
            {
                var navigationParameter = new AddProductParameter()
                {
                    Products = new List<MessagedObservableProduct> { Product }
                };

                await _navigationService.NavigateToAsync<AddProductsViewModel, AddProductParameter>(navigationParameter, false);
            }
        }

        /// <summary>
        /// This is async void so the fade can be awaited inside a plain Command action. Product
        /// must be set, because its ProductDistributorId is the argument for both CanExecute and
        /// Execute.
        /// </summary>
        private async void RemoveSelectedProduct()
        {
            if (RemoveSelectedProductCommand != null)
            {
                if (RemoveSelectedProductCommand.CanExecute(Product.ProductDistributorId))
                {
                    //animate removal from list
                    await MainGrid.FadeTo(0, 250);

                    RemoveSelectedProductCommand.Execute(Product.ProductDistributorId);

                    // Opacity goes back to 1 after Execute, so the cell does not stay invisible if
                    // it remains on screen or is used for another item.
                    MainGrid.Opacity = 1;
                }
            }
        }

        #endregion
    }
}
