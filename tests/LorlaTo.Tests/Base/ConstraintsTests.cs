/*
 * Checks Constraints.Naming: which names each Rule rejects, how GetLegalFrom turns a name legal
 * and how Revise picks a name not yet taken.
 */
using LorlaTo.Base.Helpers;
using Xunit;
using Rule = LorlaTo.Base.Helpers.Constraints.Naming.Rule;

namespace LorlaTo.Tests.Base
{
    public class ConstraintsTests
    {
        [Theory]
        [InlineData(null, Rule.Common)]
        [InlineData("", Rule.Common)]
        [InlineData("   ", Rule.Common)]
        [InlineData("a/b", Rule.Project)]
        [InlineData("Floor: 1", Rule.Zone)]
        [InlineData("line\nbreak", Rule.Snapshot)]
        [InlineData("123456789012345678901234567890123", Rule.Common)]
        public void InvalidNamesAreRejected(string? name, Rule rule)
        {
            // Null, blank and 33-character names fail even under Common; '/', ':' and a line break
            // fail under the rules listed with them.
            Assert.False(Constraints.Naming.IsLegal(name, rule));
        }

        [Fact]
        public void NamesAreMadeLegalAndUnique()
        {
            // The ':' that the Zone rule rejects is allowed in Snapshot names.
            Assert.True(Constraints.Naming.IsLegal("Floor: 1", Rule.Snapshot));
            // '/' and ':' become spaces and the ends are trimmed.
            Assert.Equal("a b c", Constraints.Naming.GetLegalFrom("  a/b:c  ", Rule.Zone));
            // Taken names compare without regard to case, so "zone" blocks "Zone" and "ZONE 2"
            // blocks "Zone 2", leaving "Zone 3".
            Assert.Equal("Zone 3", Constraints.Naming.Revise("Zone", new[] { "zone", "ZONE 2" }));
            // With the suffix, both "Zone" and "Zone (copy)" are taken, so the counter " (2)" goes
            // after the suffix.
            Assert.Equal("Zone (copy) (2)", Constraints.Naming.Revise("Zone", new[] { "Zone", "Zone (copy)" }, true, " (copy)"));
        }
    }
}
