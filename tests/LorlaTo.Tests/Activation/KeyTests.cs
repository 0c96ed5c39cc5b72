/*
 * Checks that Key's three ways in, IsLegal, TryParse and the constructor, agree on malformed
 * input, and that a well-formed key compares and hashes without regard to case.
 */
using BaseFramework.Exceptions;
using LorlaTo.Core.Activation;
using Xunit;

namespace LorlaTo.Tests.Activation
{
    public class KeyTests
    {
        // A made-up string in the key format; it is no product key.
        private const string WellFormed = "abcde-12345-FGHIJ-67890-KLMNO";

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("ABCDE-12345-FGHIJ-67890")]
        [InlineData("ABCDE-12345-FGHIJ-67890-KLMN!")]
        [InlineData("ABCDE-12345-FGHIJ-67890-KLMNOP")]
        [InlineData(" ABCDE-12345-FGHIJ-67890-KLMNO")]
        [InlineData("ABCDE-12345-FGHIJ-67890-KLMNO\n")]
        public void MalformedKeyIsRejected(string? value)
        {
            // Null, empty, four groups, a character that is not a letter or digit, a six-character
            // last group and a leading space or trailing newline all fail every route.
            Assert.False(Key.IsLegal(value));
            Assert.False(Key.TryParse(value, out var key));
            // A failed TryParse leaves the out value at Key.Default.
            Assert.Equal(Key.Default, key);
            Assert.Throws<ParameterException>(() => new Key(value));
        }

        [Fact]
        public void WellFormedKeyIsParsedIgnoringCase()
        {
            Assert.True(Key.TryParse(WellFormed, out var key));
            // The string cast gives back the text as it was passed, mixed case kept, while
            // equality and hash code match the upper-cased key.
            Assert.Equal(WellFormed, (string)key);
            Assert.Equal(new Key(WellFormed.ToUpperInvariant()), key);
            Assert.Equal(new Key(WellFormed.ToUpperInvariant()).GetHashCode(), key.GetHashCode());
            Assert.NotEqual(Key.Default, key);
        }
    }
}
