/*
 * Holds a responsible person's name, email and mobile as strings.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class Responsible
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Mobile { get; set; }
    }
}
