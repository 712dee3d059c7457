/*
 * Checks ConvertTo<Guid>: a Guid's text form turns back into the same Guid, and null, empty or
 * unparsable text yields Guid.Empty instead of throwing.
 */
using System;
using TortaTra.Mobile.PRO.Core.Extensions;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.Core
{
    public class ConvertToTests
    {
        [Fact]
        public void A_token_unique_id_becomes_the_contact_guid()
        {
            var id = Guid.NewGuid();

            Assert.Equal(id, id.ToString().ConvertTo<Guid>());
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("not-a-guid")]
        public void Missing_or_malformed_text_gives_the_empty_guid(string value)
        {
            Assert.Equal(Guid.Empty, value.ConvertTo<Guid>());
        }
    }
}
