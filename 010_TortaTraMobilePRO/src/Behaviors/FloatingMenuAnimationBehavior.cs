using System.Threading.Tasks;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Views.FloatingAction;

namespace TortaTra.Mobile.PRO.Behaviors
{
    /// <summary>
    /// Shows and hides one item of a floating action menu: the item folds out of the menu button
    /// to its place and folds back into it. The item starts hidden, as the menu starts closed.
    /// </summary>
    public class FloatingMenuAnimationBehavior : Behavior<View>
    {
        private View _view;
        private bool _isVisible;
        private double _translationY;
        /// <summary>
        /// How far the item sits from the menu button; a folded-in item is moved back by this.
        /// </summary>
        private double _foldDistance;

        /// <summary>
        /// Milliseconds the item takes to fold out.
        /// </summary>
        public uint FoldOutTime { get; set; }

        /// <summary>
        /// Milliseconds the item takes to fold in.
        /// </summary>
        public uint FoldInTime { get; set; }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                Animate();
            }
        }

        /// <summary>
        /// The menu button's own translation, which the open item follows.
        /// </summary>
        public double TranslationY
        {
            get => _translationY;
            set
            {
                _translationY = value;

                if (_view != null && _isVisible)
                {
                    _view.TranslationY = value;
                }
            }
        }

        /// <summary>
        /// Takes the item's distance from the menu button: Position item heights (55) plus the
        /// gap (15), upwards or downwards.
        /// </summary>
        public void RecalculateMenuItemPosition(FloatingActionMenuButton parentButton, int position, FloatingMenuDirection direction)
        {
            var distance = 15 + (position * 55);
            _foldDistance = direction == FloatingMenuDirection.Up ? distance : -distance;
        }

        protected override void OnAttachedTo(View view)
        {
            base.OnAttachedTo(view);
            _view = view;
            _view.IsVisible = false;
            _view.Opacity = 0;
        }

        protected override void OnDetachingFrom(View view)
        {
            _view = null;
            base.OnDetachingFrom(view);
        }

        private async void Animate()
        {
            if (_view == null)
            {
                return;
            }

            if (_isVisible)
            {
                _view.TranslationY = _translationY + _foldDistance;
                _view.IsVisible = true;
                await Task.WhenAll(_view.FadeTo(1, FoldOutTime), _view.TranslateTo(0, _translationY, FoldOutTime));
            }
            else
            {
                await Task.WhenAll(_view.FadeTo(0, FoldInTime), _view.TranslateTo(0, _translationY + _foldDistance, FoldInTime));

                // The menu may have opened again while this item folded in.
                _view.IsVisible = _isVisible;
            }
        }
    }
}
