/*
 * Carries a scan result message, the current ProductsSelectionMode, the list of products already
 * selected and a nullable project id.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class InvalidScanResultParameter
    {
        public string ScanResultMessage { get; set; }
        public ProductsSelectionMode SelectionMode { get; set; }
        public IList<MessagedObservableProduct> SelectedProducts { get; set; }
        public int? ProjectId { get; set; }
    }
}
