using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.Application.Models.Entities
{
    /// <summary>
    /// Screen copy of a business Product. It holds the same members, so the mapper copies it both
    /// ways by name, plus AllowActions. IsFavorite and AllowActions change while the product is
    /// shown, so they raise PropertyChanged.
    /// </summary>
    public class ObservableProduct : INotifyPropertyChanged
    {
        private bool _isFavorite;
        private bool _allowActions;

        public int ProductDistributorId { get; set; }
        public string Name { get; set; }
        public string SupplierName { get; set; }
        public Guid? AccountId { get; set; }
        public ProductBits Bits { get; set; }
        public bool Expired { get; set; }
        public bool NonCompliantWithFilters { get; set; }
        public string Gtin { get; set; }
        public string ManufacturerProductNumber { get; set; }
        public string Nobbnr { get; set; }
        public bool HasSds { get; set; }
        public string SPNNumber { get; set; }
        public CountryIndex? CountryIndex { get; set; }

        public bool IsFavorite
        {
            get => _isFavorite;
            set => SetProperty(ref _isFavorite, value);
        }

        public bool AllowActions
        {
            get => _allowActions;
            set => SetProperty(ref _allowActions, value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
