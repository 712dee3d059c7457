namespace TortaTra.Mobile.PRO.Application.Models.UserInterface
{
    /// <summary>
    /// One option of a filter bar; the bar matches options by Name and marks the chosen ones.
    /// </summary>
    public class FilterModel
    {
        public string Name { get; set; }

        public bool IsSelected { get; set; }
    }
}
