/*
 * Shows suppliers found for one search text in one project, page by page, and invites the one the
 * user picks. ConfigureView must run before the first appearance, because the first search reads
 * the text and project id it stores. OnViewAppearing loads page 1 once. LoadNextPage then appends
 * further pages while the previous page came back full, sharing _pageNumber and _hasNextPage with
 * SearchSuppliersForCurrentPageAsync. A cell's select command fills the selection.
 * InviteSupplierAsync sends it and, on success, returns to the project aggregate page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using PRO.NavigationParameters;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.InvitedCompanies
{
    /// <summary>
    /// Pages through the suppliers found for a search, lets the user pick one and invites it into
    /// the project.
    /// </summary>
    public class InviteSupplierSearchResultViewModel : ViewModelBase, IParameterizedViewModel<InviteSupplierSearchResultParameter>
    {
        /// <summary>
        /// Used both as the requested page size and as the full-page test. With 65 suppliers the
        /// pages hold 30, 30 and 5, and the third ends paging. With exactly 60, a fourth request
        /// returns 0 and ends it.
        /// </summary>
        private const int PageSize = 30;

        private readonly ICompanyService _companyService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IAlertService _alertService;

        private string _searchText;
        /// <summary>
        /// Set only by ConfigureView; every search and the invitation read it.
        /// </summary>
        private int _projectId;
        /// <summary>
        /// The server counts pages from 1; a full page means there may be another one.
        /// </summary>
        private int _pageNumber = 1;
        private bool _hasNextPage;
        /// <summary>
        /// The email part of the selected cell's string. It is null when that string has no slash,
        /// and it is not bound, so it is a plain field.
        /// </summary>
        private string _selectedSupplierEmail;
        private ObservableCollection<Supplier> _suppliers;
        private bool _noSupplierAvailable;
        private int _selectedSupplierId;
        private string _selectedSupplierName;
        private bool _supplierSelected;

        public override string PageTitle => Resources.Resources.SubContractors;
        public override string BackButtonTitle => Resources.Resources.Back;

        public ObservableCollection<Supplier> Suppliers
        {
            get => _suppliers;
            set => SetProperty(ref _suppliers, value);
        }

        public bool NoSupplierAvailable
        {
            get => _noSupplierAvailable;
            set => SetProperty(ref _noSupplierAvailable, value);
        }

        public int SelectedSupplierId
        {
            get => _selectedSupplierId;
            set => SetProperty(ref _selectedSupplierId, value);
        }

        public string SelectedSupplierName
        {
            get => _selectedSupplierName;
            set => SetProperty(ref _selectedSupplierName, value);
        }

        public bool SupplierSelected
        {
            get => _supplierSelected;
            set => SetProperty(ref _supplierSelected, value);
        }

        /// <summary>
        /// Receives the supplier whose row appeared; LoadNextPage ignores all of them but the last
        /// loaded one.
        /// </summary>
        public ICommand PageDownCommand => new Command<Supplier>(LoadNextPage);

        /// <summary>
        /// The cells pass "organizationElementId/email".
        /// </summary>
        public ICommand SelectSupplierCommand => new Command<string>(SelectSupplier);

        public ICommand InviteSupplierCommand => new AsyncCommand(InviteSupplierAsync);

        public ICommand CancelCommand => new Command(ClearSelection);

        public InviteSupplierSearchResultViewModel(
            ICompanyService companyService,
            IAppSettingsService appSettingsService,
            INavigationService navigationService,
            IAlertService alertService)
        {
            _companyService = companyService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _alertService = alertService;

            // The page shows as busy from construction until OnViewAppearing clears the flag.
            IsBusy = true;
        }

        public void ConfigureView(InviteSupplierSearchResultParameter inviteSupplierSearchResultParameter)
        {
            _searchText = inviteSupplierSearchResultParameter.SearchText;
            _projectId = inviteSupplierSearchResultParameter.ProjectId;
        }

        /// <summary>
        /// Only the first appearance searches; coming back keeps the pages already loaded.
        /// </summary>
        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // A non-null list means page 1 already loaded. The list and the page number are kept
            // as they are.
            if (Suppliers != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;
            try
            {
                Suppliers = new ObservableCollection<Supplier>(await SearchSuppliersForCurrentPageAsync());
                // Set only after page 1, so it is true only when the first page is empty.
                NoSupplierAvailable = !Suppliers.Any();
            }
            catch (Exception)
            {
                // Suppliers stays null, so the next appearance searches again.
            }
            finally
            {
                // Cleared on success and on failure alike.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Bound to the list's item-appearing command; only the last supplier loads the next page.
        /// </summary>
        private async void LoadNextPage(Supplier supplier)
        {
            // Nothing to do before page 1 has loaded, for a null item, or after a page that was
            // not full.
            if (Suppliers == null || supplier == null || !_hasNextPage)
            {
                return;
            }

            // Only the last row's appearance passes. With 30 rows loaded, only supplier 30's
            // OrganizationElementId matches.
            if (Suppliers.LastOrDefault()?.OrganizationElementId != supplier.OrganizationElementId)
            {
                return;
            }

            // The page number advances before the request and is not rolled back on failure. The
            // search clears _hasNextPage before its first await, so the last row appearing again
            // during this load returns at the guard.
            _pageNumber++;
            try
            {
                foreach (var nextSupplier in await SearchSuppliersForCurrentPageAsync())
                {
                    // Each Add raises its own collection change, so the rows appear below the ones
                    // already loaded.
                    Suppliers.Add(nextSupplier);
                }
            }
            catch (Exception)
            {
                // A failed page stops the paging.
            }
        }

        private async Task<IList<Supplier>> SearchSuppliersForCurrentPageAsync()
        {
            // Cleared first, so a failed page stops the paging.
            _hasNextPage = false;

            var accessToken = _appSettingsService.GetAccessToken();
            var userId = _appSettingsService.GetCurrentUserUniqueId();

            // A null result is treated as an empty page, giving a count of 0 and ending paging.
            var suppliers = await _companyService.SearchSuppliersAsync(_projectId, _searchText, _pageNumber, PageSize, userId, accessToken);
            var result = suppliers?.ToList() ?? new List<Supplier>();

            _hasNextPage = result.Count == PageSize;
            return result;
        }

        private void SelectSupplier(string supplierIdAndEmail)
        {
            var parts = supplierIdAndEmail.Split(new[] { '/' }, 2);

            SelectedSupplierId = int.Parse(parts[0]);
            _selectedSupplierEmail = parts.Length > 1 ? parts[1] : null;
            // The name is looked up only among the loaded suppliers; it is null if none matches.
            SelectedSupplierName = Suppliers?.FirstOrDefault(s => s.OrganizationElementId == SelectedSupplierId)?.Name;
            // Set last, so anything bound to it sees the id and name already filled.
            SupplierSelected = true;
        }

        private void ClearSelection()
        {
            // Zero, null and false stand for no selection. Cancel and a successful invitation both
            // reset to this.
            SelectedSupplierId = 0;
            SelectedSupplierName = null;
            _selectedSupplierEmail = null;
            SupplierSelected = false;
        }

        /// <summary>
        /// The server answers false when the supplier was not invited, for example when it already
        /// was; the selection is then kept.
        /// </summary>
        private async Task InviteSupplierAsync()
        {
            // Covers a tap with nothing selected and a second tap while an invitation is running.
            if (!SupplierSelected || IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                var accessToken = _appSettingsService.GetAccessToken();
                var userId = _appSettingsService.GetCurrentUserUniqueId();

                var invited = await _companyService.InviteSupplierAsync(SelectedSupplierId, userId, _projectId, _selectedSupplierEmail, accessToken);
                // The early return still passes through finally, which clears IsBusy.
                if (!invited)
                {
                    _alertService.DisplaySnackbar(Resources.Resources.ErrorOccurred);
                    return;
                }

                // An exception from the service is not caught here. finally still clears IsBusy,
                // and the exception leaves through the command.
                _alertService.DisplayShortAlert(Resources.Resources.Success);
                ClearSelection();
                // The bool that PopToAsync returns is not checked.
                await _navigationService.PopToAsync<ProjectAggregateViewModel>();
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
