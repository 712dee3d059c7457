namespace TortaTra.Mobile.PRO.Entities
{
    /// <summary>
    /// A product in a project's product list; it also tells whether the product hangs on the
    /// project itself.
    /// </summary>
    public class MessagedObservableProjectProduct : MessagedObservableProduct
    {
        public bool IsAttachedDirectlyToProject { get; set; }
    }
}
