using System.Collections.Generic;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Base
{
    /// <summary>
    /// A view model whose page shows child pages.
    /// </summary>
    public interface IPageContainer
    {
        IList<Page> Pages { get; }
    }
}
