namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	/// <summary>
	/// Certification and label flags; DOP is null when the server does not know it.
	/// </summary>
	public class ProductBitsData
	{
		/// <summary>
		/// Production is labeled with a Norwegian CE mark.
		/// </summary>
		public bool? DOP { get; set; }

		/// <summary>
		/// Product has document with assembly instructions.
		/// </summary>
		public bool AssemblyInstructions { get; set; }

		/// <summary>
		/// Product has BREEAM certification.
		/// </summary>
		public bool Breeam { get; set; }

		/// <summary>
		/// Product has EPD certification.
		/// </summary>
		public bool Epd { get; set; }

		/// <summary>
		/// Product has SINTEF certification.
		/// </summary>
		public bool Sintef { get; set; }

		/// <summary>
		/// Product is labeled with a Swedish SVANEN mark.
		/// </summary>
		public bool Svanen { get; set; }

		/// <summary>
		/// Set by the server with no further meaning given here.
		/// </summary>
		public bool Green { get; set; }
	}
}
