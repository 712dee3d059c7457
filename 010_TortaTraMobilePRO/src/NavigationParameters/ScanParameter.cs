/*
 * Carries the selection mode, the selected products and a nullable project id, plus
 * PopPageAfterScan, which is true unless a caller sets it false.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ScanParameter
    {
        public ProductsSelectionMode ProductsSelectionMode { get; set; }
        public IList<MessagedObservableProduct> SelectedProducts { get; set; }
        public bool PopPageAfterScan { get; set; } = true;
        public int? ProjectId { get; set; }
    }
}
