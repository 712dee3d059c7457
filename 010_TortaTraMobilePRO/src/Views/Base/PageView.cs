/*
 * A content view that carries a page title and re-raises Appearing and Disappearing whenever a
 * host calls OnAppearing or OnDisappearing.
 */
using System;

using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.Base
{
    public class PageView : ContentView
    {
        public string PageTitle { get; set; }

        public event EventHandler Disappearing;

        public event EventHandler Appearing;
        /// <summary>
        /// Forwards the caller's sender and arguments unchanged.
        /// </summary>
        public void OnAppearing(object sender, EventArgs e)
        {
            Appearing?.Invoke(sender, e);
        }

        public void OnDisappearing(object sender, EventArgs e)
        {
            Disappearing?.Invoke(sender, e);
        }

    }
}
