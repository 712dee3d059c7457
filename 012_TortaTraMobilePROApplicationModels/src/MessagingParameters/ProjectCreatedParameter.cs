namespace TortaTra.Mobile.PRO.Application.Models.MessagingParameters
{
    /// <summary>
    /// A project that was just created: the id the server gave and the name from the form.
    /// </summary>
    public class ProjectCreatedParameter
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
