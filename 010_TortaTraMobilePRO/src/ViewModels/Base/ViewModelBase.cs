using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;

namespace TortaTra.Mobile.PRO.ViewModels.Base
{
    /// <summary>
    /// Base for every view model: property change notification, the page's title and icon, busy
    /// and paging state, and the page's appearing and disappearing.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private bool _isBusy;
        private bool _isInfiniteScrollLoading;
        private int _totalItemsCount;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised by InvokeTitleUpdate, so the hosting page or view can read PageTitle again.
        /// </summary>
        public event EventHandler PageTitlePropertyChanged;

        public virtual string PageTitle => string.Empty;

        public virtual string BackButtonTitle => string.Empty;

        public virtual AppIcon? PageIcon => null;

        public virtual bool HasTitleBar => true;

        /// <summary>
        /// True unless a view model that works for guests overrides it with false.
        /// </summary>
        public virtual bool RequiresAuthentication => true;

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// True while a further page of a list is being loaded.
        /// </summary>
        public bool IsInfiniteScrollLoading
        {
            get => _isInfiniteScrollLoading;
            set => SetProperty(ref _isInfiniteScrollLoading, value);
        }

        /// <summary>
        /// The number of items the server holds for the paged list being shown.
        /// </summary>
        public int TotalItemsCount
        {
            get => _totalItemsCount;
            set => SetProperty(ref _totalItemsCount, value);
        }

        public virtual void OnViewAppearing(object sender, EventArgs e)
        {
        }

        public virtual void OnViewDisappearing(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Tells the page that PageTitle has changed.
        /// </summary>
        protected void InvokeTitleUpdate()
        {
            OnPropertyChanged(nameof(PageTitle));
            PageTitlePropertyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged when the value differs; onChanged then runs.
        /// Returns whether the value changed.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, Action onChanged = null, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
