/*
 * Set of flags for one product, one per feature or certification.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class ProductBits
    {
        /// <summary>
        /// The only nullable flag, so it can hold "unknown" besides true and false.
        /// </summary>
        public bool? DOP { get; set; }

        public bool AssemblyInstructions { get; set; }

        public bool Breeam { get; set; }

        public bool Epd { get; set; }

        public bool Sintef { get; set; }

        public bool Svanen { get; set; }
        public bool Green { get; set; }
    }
}
