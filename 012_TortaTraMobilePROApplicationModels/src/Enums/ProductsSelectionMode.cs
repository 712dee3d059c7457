namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// What a found or opened product is for. There are three modes; each screen names them in
    /// its own words, so every name below is an alias of one of the three, and each switch (scan,
    /// search, product overview) reaches its case for every name a caller passes.
    /// </summary>
    public enum ProductsSelectionMode
    {
        /// <summary>
        /// Only show the product: scan opens it, search lists it, the overview offers no submit.
        /// The zero value, so an unset mode shows products.
        /// </summary>
        ToView = 0,
        Open = ToView,
        None = ToView,
        List = ToView,
        Base = ToView,
        Catalog = ToView,
        ProductCatalogueAggregate = ToView,
        /// <summary>
        /// Opening the product already on the selection card.
        /// </summary>
        SingleSelection = ToView,

        /// <summary>
        /// Pick products to add to a project (the add-products tab, the basket, a project's
        /// products tab).
        /// </summary>
        ToAdd = 1,
        SelectForAdding = ToAdd,
        AddProduct = ToAdd,
        Add = ToAdd,
        AddToProject = ToAdd,
        MultipleSelection = ToAdd,

        /// <summary>
        /// Pick the product to check against a project (the check tab).
        /// </summary>
        ToCheck = 2,
        SelectForChecking = ToCheck,
        CheckProduct = ToCheck,
        OnlyCreate = ToCheck
    }
}
