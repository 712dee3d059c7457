using System;
using System.Globalization;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Converters;
using TortaTra.Mobile.PRO.Extensions.Markup;
using Xamarin.Forms;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.App
{
    /// <summary>
    /// The converters with a rule of their own, on the values the pages bind, and the strings the
    /// XAML takes through the Translate markup extension.
    /// </summary>
    public class ConverterTests
    {
        private static object Convert(IValueConverter converter, object value, object parameter = null) =>
            converter.Convert(value, typeof(object), parameter, CultureInfo.InvariantCulture);

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        [InlineData("True", false)]
        [InlineData(null, false)]
        public void NegateBooleanConverter_negates_only_bools(object value, bool expected)
        {
            Assert.Equal(expected, Convert(new NegateBooleanConverter(), value));
        }

        /// <summary>
        /// A list is shown when the page is not busy and not empty (both negated flags true).
        /// </summary>
        [Theory]
        [InlineData(true, true, true)]
        [InlineData(true, false, false)]
        [InlineData(false, true, false)]
        [InlineData(true, null, false)]
        public void MultipleBooleansExclusiveConverter_is_true_only_when_every_value_is(bool first, object second, bool expected)
        {
            var converter = new MultipleBooleansExclusiveConverter();

            Assert.Equal(expected, converter.Convert(new[] { first, second }, typeof(bool), null, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The add-products page puts the project card in row 0 and the products in row 1, and
        /// swaps them while only the project is chosen.
        /// </summary>
        [Theory]
        [InlineData(false, "0", 0)]
        [InlineData(false, "1", 1)]
        [InlineData(true, "0", 1)]
        [InlineData(true, "1", 0)]
        public void BoolToIntConverter_swaps_the_rows_while_true(bool onlyProjectIsSelected, string row, int expected)
        {
            Assert.Equal(expected, Convert(new BoolToIntConverter(), onlyProjectIsSelected, row));
        }

        [Theory]
        [InlineData(CellStatus.Selected, true)]
        [InlineData(CellStatus.Default, false)]
        [InlineData(CellStatus.Disabled, false)]
        [InlineData(CellStatus.Loading, false)]
        public void CellStatusToBoolConverter_ticks_selected_rows_and_a_tick_selects(CellStatus status, bool ticked)
        {
            var converter = new CellStatusToBoolConverter();

            Assert.Equal(ticked, Convert(converter, status));
            Assert.Equal(ticked ? CellStatus.Selected : CellStatus.Default, converter.ConvertBack(ticked, typeof(CellStatus), null, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The product overview shows its submit bar while a product is picked to add or check,
        /// under every name the callers give those modes.
        /// </summary>
        [Theory]
        [InlineData(ProductsSelectionMode.MultipleSelection, true)]
        [InlineData(ProductsSelectionMode.OnlyCreate, true)]
        [InlineData(ProductsSelectionMode.None, false)]
        public void ProductSelectionIsInProgressConverter_is_true_while_adding_or_checking(ProductsSelectionMode mode, bool expected)
        {
            Assert.Equal(expected, Convert(new ProductSelectionIsInProgressConverter(), mode));
        }

        [Theory]
        [InlineData("en-GB", "Subject", false, "*", true, "Subject *")]
        [InlineData("nb-NO", "Subject", false, "*", true, "Emne *")]
        [InlineData("nb-NO", "Call", true, null, false, "RING")]
        [InlineData("en-GB", "NoSuchKey", false, "*", false, "NoSuchKey*")]
        public void TranslateExtension_reads_the_string_in_the_current_language(string culture, string key, bool uppercase, string suffix, bool suffixSpace, string expected)
        {
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            var translate = new TranslateExtension { Text = key, Uppercase = uppercase, Suffix = suffix, SuffixSpace = suffixSpace };

            Assert.Equal(expected, translate.ProvideValue(null));
        }
    }
}
