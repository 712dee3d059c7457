namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// Product documentation flag a product list can be filtered by. The filter list and the
    /// filtering name each flag differently; the second names are aliases.
    /// </summary>
    public enum DeviationFilter
    {
        DeclarationOfPerformance,
        DeviationsOnProduct = DeclarationOfPerformance,
        EcoLabel,
        GreenFilter = EcoLabel,
        AssemblyInstructions,
        AssemblyInFormations = AssemblyInstructions,
        SDS,
        SecurityDataSheet = SDS
    }
}
