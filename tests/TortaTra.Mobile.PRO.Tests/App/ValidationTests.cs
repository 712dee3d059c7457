/*
 * Each theory feeds sample inputs to one rule's Check and compares the bool it returns. The last
 * test attaches two rules to a ValidatableObject, calls Validate, and then reads the resulting
 * Errors list through the two converters to get the message and the error flag.
 */
using System.Collections.Generic;
using System.Globalization;
using TortaTra.Mobile.PRO.Converters;
using TortaTra.Mobile.PRO.Validation;
using TortaTra.Mobile.PRO.Validation.Rules;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.App
{
    /// <summary>
    /// The rules the send-feedback, project and search forms validate with, and the converters
    /// that show a value's first error under its field.
    /// </summary>
    public class ValidationTests
    {
        /// <summary>
        /// The rows pin the domain check. No dot after the @ fails, a one-letter last label fails,
        /// and a four-letter one passes. Hyphens pass, a space inside the address fails, and null
        /// returns false instead of throwing.
        /// </summary>
        [Theory]
        [InlineData("ola.nordmann@example.no", true)]
        [InlineData("kari-hansen@firma-as.com", true)]
        [InlineData("ola@example", false)]
        [InlineData("ola@example.info", true)]
        [InlineData("ola@example.n", false)]
        [InlineData("ola nordmann@example.no", false)]
        [InlineData(null, false)]
        public void EmailRule_accepts_addresses_whose_domain_labels_have_two_letters_or_more(string email, bool valid)
        {
            Assert.Equal(valid, new EmailRule<string>().Check(email));
        }

        /// <summary>
        /// Spaces around the code are accepted, but a space beside a hyphen is not. An underscore
        /// is not taken as a separator, and the empty string fails.
        /// </summary>
        [Theory]
        [InlineData("0150", true)]
        [InlineData(" SW1A 1AA ", true)]
        [InlineData("AB-12", true)]
        [InlineData("12 -34", false)]
        [InlineData("12_34", false)]
        [InlineData("", false)]
        public void PostalCodeRule_takes_groups_joined_by_spaces_or_by_hyphens(string postalCode, bool valid)
        {
            Assert.Equal(valid, new PostalCodeRule<string>().Check(postalCode));
        }

        [Theory]
        [InlineData("gips", true)]
        [InlineData("   ", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void IsNotNullOrEmptyRule_counts_whitespace_as_empty(string text, bool valid)
        {
            Assert.Equal(valid, new IsNotNullOrEmptyRule<string>().Check(text));
        }

        /// <summary>
        /// As the email field of the feedback page: both messages while empty, the first shown;
        /// none once the address is valid.
        /// </summary>
        [Fact]
        public void The_first_failing_rule_is_the_error_shown_and_a_valid_value_shows_none()
        {
            var email = new ValidatableObject<string>();
            email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Required" });
            email.Validations.Add(new EmailRule<string> { ValidationMessage = "Invalid email" });
            var firstError = new FirstValidationErrorConverter();
            var hasError = new ContainsItemConverter();

            // Validate runs every rule rather than stopping at the first failure. An empty value
            // fails both rules, and Errors keeps the messages in the order the rules were added.
            Assert.False(email.Validate());
            Assert.Equal(new List<string> { "Required", "Invalid email" }, email.Errors);
            // The converter takes the first entry, so the order the rules are added decides which
            // message the field shows.
            Assert.Equal("Required", firstError.Convert(email.Errors, typeof(string), null, CultureInfo.InvariantCulture));
            // Convert returns object, so the flag is compared with a boxed true rather than with
            // Assert.True.
            Assert.Equal(true, hasError.Convert(email.Errors, typeof(bool), null, CultureInfo.InvariantCulture));

            email.Value = "ola.nordmann@example.no";
            // On the next Validate a valid value leaves Errors empty, so the first-error converter
            // gives null and the flag converter gives false.
            Assert.True(email.Validate());
            Assert.Null(firstError.Convert(email.Errors, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(false, hasError.Convert(email.Errors, typeof(bool), null, CultureInfo.InvariantCulture));
        }
    }
}
