/*
 * A list row that shows one supplier, tints itself light green when that supplier matches the
 * selected supplier id, and passes taps to a command bound from outside. Both bindable properties
 * share one change handler, which runs MarkCell to reset and then re-tint the row. The constructor
 * binds the inner grid to the cell itself, so the XAML can reach the cell's own tap command.
 */
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Cells.Base;
using TortaTra.Mobile.PRO.Extensions;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
 
namespace TortaTra.Mobile.PRO.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableSupplierInvitationCell : ExtendedViewCell
    {

        public static readonly BindableProperty SupplierProperty =
            BindableProperty.Create("Supplier", typeof(Supplier), typeof(SelectableSupplierInvitationCell), propertyChanged: SelectedSupplierChangedHandler);

        public Supplier Supplier
        {
            get { return this.GetValue<Supplier>(SupplierProperty); }
            set { SetValue(SupplierProperty, value); }
        }


        /// <summary>
        /// The default of 0 means nothing is selected, and MarkCell then leaves every row white.
        /// </summary>
        public static readonly BindableProperty SelectedSupplierIdProperty =
            BindableProperty.Create("SelectedSupplierId", typeof(int), typeof(SelectableSupplierInvitationCell), 0, propertyChanged: SelectedSupplierChangedHandler);

        public int SelectedSupplierId
        {
            get { return this.GetValue<int>(SelectedSupplierIdProperty); }
            set { SetValue(SelectedSupplierIdProperty, value); }
        }

        /// <summary>
        /// A change of either Supplier or SelectedSupplierId re-marks the row, so setting Supplier
        /// alone also recomputes the tint.
        /// </summary>
        private static void SelectedSupplierChangedHandler(BindableObject bindable, object oldValue, object newValue)
        {
            MarkCell(bindable as SelectableSupplierInvitationCell);
        }

        private static void MarkCell(SelectableSupplierInvitationCell cell)
        {
            // The row is reset to white first so it loses an old tint once it stops matching. For
            // example, supplier 7 with selected id 7 turns green, and a later selected id of 9
            // turns it white again.
            cell.CellGrid.BackgroundColor = Color.White;

            // A zero on either side is treated as no supplier or no selection, so the row stays
            // white.
            if (cell.Supplier == null || cell.Supplier.OrganizationElementId == 0 || cell.SelectedSupplierId == 0)
            {
                //also dont do anything if you got a clear event
                return;
            }

            if (cell.Supplier.OrganizationElementId == cell.SelectedSupplierId)
            {
                cell.CellGrid.BackgroundColor = Color.FromHex("#e9f5e9");
                return;
            }
        }

        public static readonly BindableProperty SupplierTappedCommandProperty = BindableProperty.Create("SupplierTappedCommand", typeof(ICommand), typeof(SelectableSupplierInvitationCell));
        public ICommand SupplierTappedCommand
        {
            get { return this.GetValue<ICommand>(SupplierTappedCommandProperty); }
            set { SetValue(SupplierTappedCommandProperty, value); }
        }

        public ICommand SupplierSelectedCommandInternal
        {
            get
            {
                // Each read returns a new Command that wraps SelectSupplier.
                return new Command(SelectSupplier);
            }
        }

        public SelectableSupplierInvitationCell()
        {
            InitializeComponent();

            // Only the grid gets the cell as its binding context, so its XAML bindings resolve
            // against these properties.
            CellGrid.BindingContext = this;
        }

        private void SelectSupplier()
        {
            this.IsBusy = true;
            if (this.SupplierTappedCommand != null && this.SupplierTappedCommand.CanExecute(this.Supplier.OrganizationElementId))
            {
                this.SupplierTappedCommand.Execute(string.Format("{0}/{1}", Supplier.OrganizationElementId, Supplier.Email));
            }
            // IsBusy is cleared as soon as Execute returns.
            this.IsBusy = false;
        }
    }
}
