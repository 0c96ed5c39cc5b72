using Xunit;
namespace LorlaTo.Tests.BaseFramework
{
    public class CsvTests
    {
        [Fact]
        public void Probe() { Assert.True(true); }
    }
}
