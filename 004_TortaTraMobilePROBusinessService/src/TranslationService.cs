/*
 * Describes the supported display languages and picks a default from a fixed list of two cultures,
 * en-GB and nb-NO. One method lists them with the current one marked, one matches a device culture
 * against the list, and one maps a culture tag to a country value; they share only the list and
 * the default identifier.
 */
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TortaTra.Mobile.PRO.Business.Services
{
    public class TranslationService : ITranslationService
    {
        private string DefaultTranslationLanguageIdentifier = "en-GB";
        /// <summary>
        /// Order matters: the default lookup takes the first culture that shares a language, and
        /// the supported list is returned in this order.
        /// </summary>
        private readonly IEnumerable<CultureInfo> _availableLanguageCultures = new List<CultureInfo>
        {
            new CultureInfo("en-GB"),
            new CultureInfo("nb-NO"),
        };

        public IEnumerable<LanguageDefinition> GetSupportedLanguageDefinitions(string currentApplicationLanguage = null)
        {
            var returnList = new List<LanguageDefinition>();
            foreach (var culture in _availableLanguageCultures)
            {
                var languageDefinition = new LanguageDefinition
                {
                    Name = culture.NativeName,
                    CultureIdentifier = culture.IetfLanguageTag,
                    IsSelected = currentApplicationLanguage != null && culture.IetfLanguageTag == currentApplicationLanguage
                };

                returnList.Add(languageDefinition);
            }

            return returnList;
        }

        public LanguageDefinition GetDefaultLanguageDefinition(CultureInfo currentCultureInfo = null)
        {
            // A culture is supported when its two-letter language matches: de-DE falls back to
            // en-GB here, while en-US passes on.
            if (currentCultureInfo == null ||
                !_availableLanguageCultures.Any(lc => lc.TwoLetterISOLanguageName == currentCultureInfo.TwoLetterISOLanguageName))
            {
                var englishGreatBritainCulture = new CultureInfo(DefaultTranslationLanguageIdentifier);
                return new LanguageDefinition
                {
                    Name = englishGreatBritainCulture.NativeName,
                    CultureIdentifier = DefaultTranslationLanguageIdentifier
                };
            }

            var cultureInfoList = _availableLanguageCultures.Where(lc => lc.TwoLetterISOLanguageName == currentCultureInfo.TwoLetterISOLanguageName);

            CultureInfo returnCulture = null;
            // An exact tag wins, otherwise the first culture with the same language, so en-US
            // resolves to en-GB; the check above guarantees returnCulture is set.
            if (cultureInfoList.Any(lc => lc.IetfLanguageTag == currentCultureInfo.IetfLanguageTag))
            {
                returnCulture = cultureInfoList.FirstOrDefault(lc => lc.IetfLanguageTag == currentCultureInfo.IetfLanguageTag);
            }
            else
            {
                returnCulture = cultureInfoList.FirstOrDefault();
            }

            return new LanguageDefinition
            {
                Name = returnCulture.NativeName,
                CultureIdentifier = returnCulture.IetfLanguageTag,
            };
        }

        public CountryIndex GetCountryIndexForCulture(string currentCultureIdentifier)
        {
            // Exact tag comparison: en-US or nb-no gives Undefined.
            if (currentCultureIdentifier == "en-GB") return CountryIndex.UnitedKingdom;
            if (currentCultureIdentifier == "nb-NO") return CountryIndex.Norway;

            return CountryIndex.Undefined;
        }
    }
}
