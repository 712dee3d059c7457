/*
 * A toolbar item that takes an AppIcon key instead of an image, loads the matching image through
 * an image service, and shows or hides itself by adding itself to or removing itself from its
 * parent page's toolbar. A change to Icon loads the image and then brings toolbar membership in
 * line with IsVisible. A change to IsVisible only does the membership step. Both paths do nothing
 * to the toolbar unless ItemParent is set, and each waits 100 ms before touching the collection.
 */
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.ToolbarItems
{
    public class ExtendedToolbarItem : ToolbarItem
    {
        #region Private member(s)

        /// <summary>
        /// Resolved once in the constructor and used for every icon load.
        /// </summary>
        private readonly IImagesService _imagesService;

        #endregion

        #region Bindable properties

        /// <summary>
        /// Holds a key, not an image. Only a change of value starts UpdateIconSourceAsync through
        /// ImageSourceChanged.
        /// </summary>
        public AppIcon Icon
        {
            get => this.GetValue<AppIcon>(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Visibility comes from membership in ItemParent.ToolbarItems, not from any rendering
        /// flag, so it has no effect while ItemParent is null.
        /// </summary>
        public bool IsVisible
        {
            get => this.GetValue<bool>(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public ContentPage ItemParent { get; set; }

        /// <summary>
        /// Because the callback runs only on a real change, the default Tortatra icon is not loaded
        /// until another value is set or UpdateIconSourceAsync is called directly.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon),
            typeof(AppIcon), typeof(ToolbarItem), AppIcon.Tortatra, BindingMode.OneWay, null,
            ImageSourceChanged);

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible),
            typeof(bool), typeof(ToolbarItem), true, BindingMode.OneWay, null, IsVisiblePropertyChanged);

        #endregion

        #region Constructor

        public ExtendedToolbarItem()
        {
            _imagesService = DependencyResolver.Resolve<IImagesService>();
        }

        #endregion

        #region Public method(s)

        public async Task UpdateIconSourceAsync()
        {
            ImageSource icon = await _imagesService.GetImageSourceAsync(Icon);
            // The cast throws InvalidCastException if the service returns an image source that is
            // not file based.
            base.Icon = (FileImageSource)icon;

            // Used for forced re-ordering
            if (ItemParent != null)
            {
                var toolbarItems = ItemParent.ToolbarItems;

                // A hidden item is removed here. The following InitializeIconAsync call then finds
                // it already absent and leaves the toolbar alone.
                if (!IsVisible && toolbarItems.Contains(this))
                {
                    await Task.Delay(100);
                    toolbarItems.Remove(this);
                }

                await InitializeIconAsync();
            }
        }

        #endregion

        #region Private method(s)

        /// <summary>
        /// Being async void, the setter of Icon returns before the image is loaded.
        /// </summary>
        private static async void ImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ExtendedToolbarItem extendedToolbarItem)
            {
                await extendedToolbarItem.UpdateIconSourceAsync();
            }
        }
        
        /// <summary>
        /// Ignores the old and new values and reconciles with whatever IsVisible is once the delay
        /// ends.
        /// </summary>
        private static async void IsVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Used for forced re-ordering
            await (bindable as ExtendedToolbarItem).InitializeIconAsync();
        }

        /// <summary>
        /// The toolbar changes only when visibility and membership disagree, so calling again on a
        /// settled toolbar does nothing. Both are read after the wait, so the last call sees the
        /// last IsVisible.
        /// </summary>
        private async Task InitializeIconAsync()
        {
            // Used for forced re-ordering
            if (ItemParent != null)
            {
                var toolbarItems = ItemParent.ToolbarItems;
                await Task.Delay(100);

                if (IsVisible && !toolbarItems.Contains(this))
                {
                    toolbarItems.Add(this);
                }
                else if (!IsVisible && toolbarItems.Contains(this))
                {
                    toolbarItems.Remove(this);
                }
            }
        }

        #endregion
    }
}
