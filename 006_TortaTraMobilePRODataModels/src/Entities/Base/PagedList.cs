/*
 * Pairs a list of items with a separate total count. The constructor stores both exactly as given
 * and does not check that they agree.
 */
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Data.Models.Entities.Base
{
    public class PagedList<TItem>
    {
        public List<TItem> Items { get; set; }
        public int TotalItemsCount { get; set; }
        /// <summary>
        /// Leaves Items null and TotalItemsCount zero.
        /// </summary>
        public PagedList()
        {

        }

        public PagedList(List<TItem> items, int totalItemsCount)
        {
            this.Items = items;
            this.TotalItemsCount = totalItemsCount;
        }
    }
}
