/*
 * A base list cell with bindable commands that run when its busy flag is turned on or off, plus
 * bindable selected and disabled background colours. Setting IsBusy stores the value and raises
 * property change. It then runs the starting command for true or the ended command for false. Each
 * command runs only if it is bound and its CanExecute(null) returns true.
 */
using TortaTra.Mobile.PRO.Core;
using TortaTra.Mobile.PRO.Extensions;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Cells.Base
{
    public class ExtendedViewCell : ViewCell
    {
        /// <summary>
        /// Backing store for IsBusy, held as a plain field rather than a bindable property.
        /// </summary>
        bool _isBusy;


        #region Commands

        public static readonly BindableProperty StartingOperationCommandProperty = BindableProperty.Create(nameof(StartingOperationCommand), typeof(ICommand), typeof(ExtendedViewCell), default(ICommand));
        public ICommand StartingOperationCommand
        {
            get { return this.GetValue<ICommand>(StartingOperationCommandProperty); }
            set { SetValue(StartingOperationCommandProperty, value); }
        }

        public static readonly BindableProperty EndedOperationCommandProperty = BindableProperty.Create(nameof(EndedOperationCommand), typeof(ICommand), typeof(ExtendedViewCell), default(ICommand));
        public ICommand EndedOperationCommand
        {
            get { return this.GetValue<ICommand>(EndedOperationCommandProperty); }
            set { SetValue(EndedOperationCommandProperty, value); }
        }

        #endregion

        /// <summary>
        /// When nothing is bound, both colours default to values from Constants.UserInterface.
        /// </summary>
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(ExtendedViewCell), Constants.UserInterface.SelectedViewCellBackgroundColor);
        public Color SelectedBackgroundColor
        {
            get { return this.GetValue<Color>(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }

        public static readonly BindableProperty DisabledBackgroundColorProperty = BindableProperty.Create(nameof(DisabledBackgroundColor), typeof(Color), typeof(ExtendedViewCell), Constants.UserInterface.DisabledViewCellBackgroundColor);
        public Color DisabledBackgroundColor
        {
            get { return this.GetValue<Color>(DisabledBackgroundColorProperty); }
            set { SetValue(DisabledBackgroundColorProperty, value); }
        }

        #region Properties

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            // There is no equality check, so assigning the same value again still raises the
            // change and reruns the matching command. For example, setting true twice runs
            // StartingOperationCommand twice.
            set
            {
                _isBusy = value;

                OnPropertyChanged(nameof(IsBusy));

                if (_isBusy)
                {
                    TriggerStartingOperation();
                }
                else
                {
                    TriggerEndedOperation();
                }
            }
        }

        #endregion

        #region Functionality

        /// <summary>
        /// Passes null as the parameter to both CanExecute and Execute. An unbound command makes
        /// this a no-op.
        /// </summary>
        protected void TriggerStartingOperation()
        {
            if (StartingOperationCommand != null)
            {
                if (StartingOperationCommand.CanExecute(null))
                {
                    StartingOperationCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Mirrors TriggerStartingOperation for the ended command, again with a null parameter.
        /// </summary>
        protected void TriggerEndedOperation()
        {
            if (EndedOperationCommand != null)
            {
                if (EndedOperationCommand.CanExecute(null))
                {
                    EndedOperationCommand.Execute(null);
                }
            }
        }

        #endregion
    }
}
