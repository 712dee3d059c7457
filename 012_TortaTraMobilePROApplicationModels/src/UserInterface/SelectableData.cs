using System.ComponentModel;
using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.Application.Models.UserInterface
{
    /// <summary>
    /// Wraps an item for a selectable list. Data is fixed at construction; Status starts as
    /// Default and raises PropertyChanged, since the row's colour and tick are bound to it.
    /// </summary>
    public class SelectableData<T> : ISelectableData, INotifyPropertyChanged
    {
        private CellStatus _status;

        public SelectableData(T data)
        {
            Data = data;
        }

        public T Data { get; }

        public CellStatus Status
        {
            get => _status;
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
