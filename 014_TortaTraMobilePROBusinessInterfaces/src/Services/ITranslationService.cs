using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using System.Collections.Generic;
using System.Globalization;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// The languages the app offers and the country each one stands for.
    /// </summary>
    public interface ITranslationService
    {
        IEnumerable<LanguageDefinition> GetSupportedLanguageDefinitions(string currentApplicationLanguage = null);
        LanguageDefinition GetDefaultLanguageDefinition(CultureInfo currentCultureInfo = null);
        CountryIndex GetCountryIndexForCulture(string currentCultureIdentifier);
    }
}
