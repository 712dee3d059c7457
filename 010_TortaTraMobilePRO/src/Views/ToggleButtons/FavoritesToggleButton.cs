/*
 * Turns the generic toggle button into a favourite switch for one bound product, with a filled
 * favourites icon when toggled and a question-circle icon otherwise. The base class flips
 * IsToggled on each tap and then calls DoWorkAsync, which adds the product to the current user's
 * favourites or removes it, depending on the new state. The user id and access token come from the
 * app settings service on every tap. If the service call throws, the toggle is set back, so the
 * icon again matches the favourite status that was in place before.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Product;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Resources;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.ToggleButtons
{
    public class FavoritesToggleButton : ToggleButton
    {
        /// <summary>
        /// Must be set before the button is tapped, because both service calls read its
        /// ProductDistributorId and pass the product itself.
        /// </summary>
        public static readonly BindableProperty ProductProperty = BindableProperty.Create("Product", typeof(MessagedObservableProduct), typeof(FavoritesToggleButton), null, BindingMode.OneWay);

        public MessagedObservableProduct Product
        {
            get => this.GetValue<MessagedObservableProduct>(ProductProperty);
            set => SetValue(ProductProperty, value);
        }

        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IAlertService _alertService;

        /// <summary>
        /// Services come from the resolver once per button; setting the two icons here also
        /// refreshes the displayed image through the base class's icon callbacks.
        /// </summary>
        public FavoritesToggleButton()
        {
            _productService = DependencyResolver.Resolve<IProductService>();
            _appSettingsService = DependencyResolver.Resolve<IAppSettingsService>();
            _alertService = DependencyResolver.Resolve<IAlertService>();
            ToggledIcon = AppIcon.Favorites;
            UnToggledIcon = AppIcon.QuestionCircle;
        }

        protected override async Task DoWorkAsync()
        {
            // Read after the base class has already flipped the toggle, so it holds the state the
            // user asked for. Example: from untoggled, a tap makes IsToggled true, requestedStatus
            // is true, and a failed add sets IsToggled back to false.
            var requestedStatus = IsToggled;
            try
            {
                await ToggleProductFavoriteStatusAsync(requestedStatus);
            }
            catch (System.Exception)
            {
                // The favourite status did not change, so the toggle goes back to its previous state.
                IsToggled = !requestedStatus;
            }
        }

        private async Task ToggleProductFavoriteStatusAsync(bool toggleStatus)
        {
            var accessToken = _appSettingsService.GetAccessToken();
            var userId = _appSettingsService.GetCurrentUserUniqueId();

            // False means the user switched the favourite off. A short alert appears only after
            // the awaited call returns; an exception skips the alert and reaches DoWorkAsync.
            if (toggleStatus == false)
            {
                await _productService.RemoveProductFromFavoritesAsync(userId, Product.ProductDistributorId, Product, accessToken);
                _alertService.DisplayShortAlert(TortaTra.Mobile.PRO.Resources.Resources.SuccessfullyRemovedFromFavorite);
            }
            else
            {
                await _productService.AddProductToFavoritesAsync(userId, Product.ProductDistributorId, Product, accessToken);
                _alertService.DisplayShortAlert(TortaTra.Mobile.PRO.Resources.Resources.SuccessfullyAddedToFavorite);
            }
        }
    }
}
