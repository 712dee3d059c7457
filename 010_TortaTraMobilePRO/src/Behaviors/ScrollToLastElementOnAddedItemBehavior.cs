using System;
using TortaTra.Mobile.PRO.Views.GridViews;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Behaviors
{
    /// <summary>
    /// Scrolls a grid view to its end each time an item is added, so a new picture is in sight.
    /// </summary>
    public class ScrollToLastElementOnAddedItemBehavior : Behavior<ExtendedGridView>
    {
        protected override void OnAttachedTo(ExtendedGridView gridView)
        {
            base.OnAttachedTo(gridView);
            gridView.ItemAdded += GridView_ItemAdded;
        }

        protected override void OnDetachingFrom(ExtendedGridView gridView)
        {
            gridView.ItemAdded -= GridView_ItemAdded;
            base.OnDetachingFrom(gridView);
        }

        private async void GridView_ItemAdded(object sender, EventArgs e)
        {
            await ((ExtendedGridView)sender).ScrollToBottomAsync();
        }
    }
}
