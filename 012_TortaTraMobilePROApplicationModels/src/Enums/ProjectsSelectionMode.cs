namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// Which screen asked for a project, so the sub-project picker returns to it. The pages name
    /// the modes in their own words; those names are aliases of the four cases.
    /// </summary>
    public enum ProjectsSelectionMode
    {
        /// <summary>
        /// The add-products tab.
        /// </summary>
        AddProduct = 0,
        Single = AddProduct,
        SingleSelection = AddProduct,

        /// <summary>
        /// The check tab.
        /// </summary>
        Check = 1,
        OnlyCreate = Check,

        /// <summary>
        /// The product request form.
        /// </summary>
        RequestProductForm = 2,
        ProductRequest = RequestProductForm,

        /// <summary>
        /// A new picture for a project.
        /// </summary>
        AddImage = 3,
        Picture = AddImage
    }
}
