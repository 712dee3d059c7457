/*
 * Generic list of results of any entity type, with a HasMore flag.
 */
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Business.Models
{
    public class SearchResult<TEntity>
    {
        public IList<TEntity> Results { get; set; }

        public bool HasMore { get; set; }
    }
}
