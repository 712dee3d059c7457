/*
 * Checks the generated resources class. One test shows that the UI culture picks the Norwegian or
 * English texts. The other shows that every public static string property, and every key XAML
 * reads through Translate, has a non-empty text in both cultures. The XAML keys come from scanning
 * all .xaml files under the repository root, which is found by walking up from the test output
 * folder to the solution file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using Res = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Resources
{
    public class ResourcesTests
    {
        [Theory]
        [InlineData("nb-NO", "Avbryt", "Tilbake")]
        [InlineData("en-GB", "Cancel", "Back")]
        public void The_app_language_picks_the_strings(string culture, string cancel, string back)
        {
            // The resource properties read CurrentUICulture when they are accessed, so setting it
            // first selects the language.
            CultureInfo.CurrentUICulture = new CultureInfo(culture);

            Assert.Equal(cancel, Res.Cancel);
            Assert.Equal(back, Res.Back);
        }

        [Theory]
        [InlineData("nb-NO")]
        [InlineData("en-GB")]
        public void Every_string_the_code_reads_has_a_text(string culture)
        {
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            var properties = typeof(Res).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string));
            // The XAML reads its keys by name through the Translate markup extension.
            var xamlKeys = Directory.EnumerateFiles(RepositoryRoot(), "*.xaml", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"\{res:Translate\s+(?:Text=)?(\w+)").Select(m => m.Groups[1].Value))
                .Distinct().ToList();

            // If the scan found no keys, the last check would pass vacuously.
            Assert.NotEmpty(xamlKeys);
            Assert.All(properties, p => Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name));
            // Each key is looked up by name. For example, "{res:Translate Text=Cancel}" or
            // "{res:Translate Cancel}" yields Cancel.
            Assert.All(xamlKeys, k => Assert.False(string.IsNullOrEmpty(Res.ResourceManager.GetString(k)), k));
        }

        private static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up one folder at a time until a folder holds the solution file.
            while (!File.Exists(Path.Combine(dir.FullName, "TortaTra.Mobile.PRO.sln")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}
