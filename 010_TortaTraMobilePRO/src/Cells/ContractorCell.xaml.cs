/*
 * Shows one contractor in a list cell and opens that contractor's invited-company screen for the
 * parent project. Setting Contractor runs a static callback that works out whether there are
 * subcontractors and enables or disables the cell. Tapping the cell and invoking
 * SubContractorsClickedCommand both navigate to InvitedCompanyAggregateViewModel with the
 * contractor's id and name plus ParentProjectId. Neither path navigates while ParentProjectId is
 * null. The constructor makes the cell the binding context of MainGrid, so the XAML reads these
 * properties.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.InvitedCompanies;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Cells.Base;

namespace TortaTra.Mobile.PRO.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContractorCell : Base.ExtendedViewCell
    {
        /// <summary>
        /// Any change to this value runs ContractorPropertyChanged, which refreshes
        /// ContractorContainsSubContractors and IsEnabled.
        /// </summary>
        public static readonly BindableProperty ContractorProperty =
            BindableProperty.Create(
                nameof(Contractor),
                typeof(ContractorMainInfo),
                typeof(ContractorCell),
                propertyChanged: ContractorPropertyChanged);


        /// <summary>
        /// When this is null, both navigation paths return without doing anything.
        /// </summary>
        public static readonly BindableProperty ParentProjectIdProperty =
            BindableProperty.Create(
                nameof(ParentProjectId),
                typeof(int?),
                typeof(ContractorCell));

        private readonly INavigationService _navigationService;
        /// <summary>
        /// Only ContractorPropertyChanged writes this, through the public setter.
        /// </summary>
        private bool _contractorContainsSubContractors;

        public ContractorMainInfo Contractor
        {
            get => this.GetValue<ContractorMainInfo>(ContractorProperty);
            set => SetValue(ContractorProperty, value);
        }

        public int? ParentProjectId
        {
            get => this.GetValue<int?>(ParentProjectIdProperty);
            set => SetValue(ParentProjectIdProperty, value);
        }

        public  bool ContractorContainsSubContractors
        {
            get => _contractorContainsSubContractors;
            set
            {
                _contractorContainsSubContractors = value;
                // This notification lets MainGrid bindings pick up the new value.
                OnPropertyChanged(nameof(ContractorContainsSubContractors));
            }
        }

        /// <summary>
        /// The getter builds a new AsyncCommand on every read.
        /// </summary>
        public ICommand SubContractorsClickedCommand => new AsyncCommand(NavigateToProjectSubContractors);

        public ContractorCell()
        {
            InitializeComponent();

            _navigationService = DependencyResolver.Resolve<INavigationService>();
            // Without this, MainGrid would keep the inherited list item context and could not bind
            // to the cell's own properties.
            MainGrid.BindingContext = this;

        }

        /// <summary>
        /// This builds the same parameter as OpenInvitedCompanyAsync but does not toggle IsBusy.
        /// </summary>
        private async Task NavigateToProjectSubContractors()
        {
            if (!ParentProjectId.HasValue)
            {
                return;
            }
            var invitedCompanyAggregateParameter = new InvitedCompanyAggregateParameter
            {
                InvitedCompanyId = Contractor.Id,
                InvitedCompanyName = Contractor.Name,
                ParentProjectId = ParentProjectId.Value
            };

            await _navigationService.NavigateToAsync<InvitedCompanyAggregateViewModel, InvitedCompanyAggregateParameter>(invitedCompanyAggregateParameter, false);
        }

        /// <summary>
        /// For example, SubContractors that is null or an empty list gives false, and one entry
        /// gives true. When Contractor is null, the previous flag and IsEnabled stay as they were.
        /// </summary>
        private static void ContractorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var cell = bindable as ContractorCell;
            if (cell == null || cell.Contractor == null)
            {
                return;
            }

            cell.ContractorContainsSubContractors = cell.Contractor.SubContractors != null && cell.Contractor.SubContractors.Any();
            // A contractor flagged IsNotAccessibleByUser leaves the cell disabled.
            cell.IsEnabled = !cell.Contractor.IsNotAccessibleByUser;
        }

        /// <summary>
        /// This is async void because it is an event handler. Contractor is checked here before
        /// OpenInvitedCompanyAsync reads its Id and Name.
        /// </summary>
        private async void ExtendedViewCell_Tapped(object sender, EventArgs e)
        {
            if (Contractor == null)
            {
                return;
            }
            await OpenInvitedCompanyAsync();
        }

        private async Task OpenInvitedCompanyAsync()
        {
            if (!ParentProjectId.HasValue)
            {
                return;
            }
            IsBusy = true;
            try
            {
                var invitedCompanyAggregateParameter = new InvitedCompanyAggregateParameter
                {
                    InvitedCompanyId = Contractor.Id,
                    InvitedCompanyName = Contractor.Name,
                    ParentProjectId = ParentProjectId.Value
                };

                await _navigationService.NavigateToAsync<InvitedCompanyAggregateViewModel, InvitedCompanyAggregateParameter>(invitedCompanyAggregateParameter, false);
            }
            finally
            {
                // This runs in finally, so IsBusy is reset even if navigation throws.
                IsBusy = false;
            }
        }

    }
}
