/*
 * Shows a toolbar button whose icon reflects whether the bound product is a favourite, and
 * switches that status on tap. The icon is set from Product.IsFavorite whenever Product is
 * assigned and again after every tap. A tap reads the current IsFavorite to decide between
 * removing the product from the user's favourites and adding it, using the user id and access
 * token from the app settings service, and shows a short alert on success. A failed call is
 * swallowed. The icon only changes if the service call updated the product's IsFavorite value,
 * since the refresh re-reads that property.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Product;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.ToolbarItems
{
    public class FavoriteToolbarItem : ExtendedToolbarItem
    {
        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IAlertService _alertService;

        public MessagedObservableProduct Product
        {
            get => this.GetValue<MessagedObservableProduct>(ProductProperty);
            set => SetValue(ProductProperty, value);
        }

        /// <summary>
        /// The change callback keeps the icon in step with the newly bound product.
        /// </summary>
        public static readonly BindableProperty ProductProperty = BindableProperty.Create("Product", typeof(MessagedObservableProduct), typeof(FavoriteToolbarItem), null, BindingMode.OneWay, null, ProductChanged);

        public FavoriteToolbarItem()
        {
            _productService = DependencyResolver.Resolve<IProductService>();
            _appSettingsService = DependencyResolver.Resolve<IAppSettingsService>();
            _alertService = DependencyResolver.Resolve<IAlertService>();

            // The command wraps an async void method, so each tap starts the favourite call
            // without being awaited.
            Command = new Command(ToggleProductFavoriteStatusAsync);
            Priority = (int)ToolbarItemOrder.Primary;
        }

        private static void ProductChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as FavoriteToolbarItem)?.SetFavoriteIcon();
        }

        /// <summary>
        /// With no product bound, the existing icon is left as it is.
        /// </summary>
        private void SetFavoriteIcon()
        {
            if (Product != null)
            {
                Icon = Product.IsFavorite ? AppIcon.Favorites : AppIcon.QuestionCircle;
            }
        }
        private async void ToggleProductFavoriteStatusAsync()
        {
            var accessToken = _appSettingsService.GetAccessToken();
            var userId = _appSettingsService.GetCurrentUserUniqueId();

            // The direction comes from the product's current flag, not from the icon: true means
            // remove, false means add.
            var toggleStatus = Product.IsFavorite;

            try
            {
                if (toggleStatus)
                {
                    await _productService.RemoveProductFromFavoritesAsync(userId, Product.ProductDistributorId, Product, accessToken);
                    _alertService.DisplayShortAlert(Resources.Resources.SuccessfullyRemovedFromFavorite);
                }
                else
                {
                    await _productService.AddProductToFavoritesAsync(userId, Product.ProductDistributorId, Product, accessToken);
                    _alertService.DisplayShortAlert(Resources.Resources.SuccessfullyAddedToFavorite);
                }
            }
            catch (System.Exception)
            {
                // The favourite status did not change, so the icon stays as it is.
            }

            // Runs after both success and failure, re-reading IsFavorite so the icon follows
            // whatever state the product now holds.
            SetFavoriteIcon();
        }
    }
}
