// Stands in for Xamarin.Forms.Maps' Map, which is not served. MapView derives from it, fills and
// clears Pins, sets IsShowingUser and calls MoveToRegion. Here it is a plain view that keeps the
// pins, the user flag and the region it was moved to (VisibleRegion).
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A map showing pins, and optionally the user's position, over a region.
    /// </summary>
    public class Map : View
    {
        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        private MapSpan _visibleRegion;

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        /// <summary>
        /// The region the map was last moved to; null until the first move.
        /// </summary>
        public MapSpan VisibleRegion
        {
            get => _visibleRegion;
            private set
            {
                _visibleRegion = value;
                OnPropertyChanged();
            }
        }

        public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan;
    }
}
