using System;
using System.Collections.Generic;
using System.Linq;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Tests.StartAndAccount;
using TortaTra.Mobile.PRO.ViewModels.Favorites;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.Favorites
{
    public class FavoriteCompaniesTests
    {
        /// <summary>
        /// A search typed over a full first page of 30, then the list scrolled to its end: the next
        /// page loads, the search stays, and the new page's matches join the list shown.
        /// </summary>
        [Fact]
        public void A_page_loaded_during_a_search_keeps_the_search_and_shows_its_matches()
        {
            var pages = new[]
            {
                new SearchResult<Account> { Results = Enumerable.Range(0, 30).Select(i => new Account { AccountId = "a" + i, Name = "Gips " + i }).ToList(), HasMore = true },
                new SearchResult<Account> { Results = new List<Account> { new Account { AccountId = "b", Name = "Nordic Gips AS" }, new Account { AccountId = "c", Name = "TreVirke AS" } } }
            };
            var service = Recorder<IFavoritesService>.Create(out _, (name, args) => pages[(int)args[2]]);
            var favorites = new FavoriteCompaniesViewModel(service, null, Recorder<IAppSettingsService>.Create(out _), null);
            favorites.OnViewAppearing(null, EventArgs.Empty);

            favorites.SearchText = "gips";
            favorites.PageDown.Execute("Gips 29");

            Assert.Equal("gips", favorites.SearchText);
            Assert.Equal(31, favorites.VisibleCompanies.Count);
            Assert.Equal("Nordic Gips AS", favorites.VisibleCompanies.Last().Name);
        }
    }
}
