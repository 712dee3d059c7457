/*
 * Gives an untitled page a fixed list of three localized document filter option names.
 */
using System.Collections.ObjectModel;
using TortaTra.Mobile.PRO.ViewModels.Base;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class ProductFilterViewModel : ViewModelBase
    {
        public override string PageTitle => string.Empty;
        /// <summary>
        /// Builds a new collection on each read.
        /// </summary>
        public ObservableCollection<string> FilterOptions
            => new ObservableCollection<string>
            {
                Resources.Resources.DoP,
                Resources.Resources.EcoLabel,
                Resources.Resources.AssemblyInstructions
            };
    }
}
