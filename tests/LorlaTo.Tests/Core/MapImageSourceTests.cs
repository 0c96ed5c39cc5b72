/*
 * Checks that MapImageSource keeps its own copy of the bytes it is given, hands out copies, and
 * rejects null bytes or a null extension.
 */
using BaseFramework.Exceptions;
using LorlaTo.Core.Data;
using Xunit;

namespace LorlaTo.Tests.Core
{
    public class MapImageSourceTests
    {
        [Fact]
        public void KeepsItsOwnCopyOfTheMapBytes()
        {
            var bytes = new byte[] { 1, 2, 3 };
            var source = new MapImageSource(bytes, ".png");
            // Changing both the array passed in and the array Bytes returned leaves the stored
            // bytes unchanged.
            bytes[0] = 9;
            source.Bytes[1] = 9;

            Assert.Equal(new byte[] { 1, 2, 3 }, source.Bytes);
            Assert.Equal(".png", source.Extension);
            // Formatters tell a stored map from none by reference to Default.
            Assert.NotSame(MapImageSource.Default, new MapImageSource(new byte[0], string.Empty));
            // Default holds an empty byte array.
            Assert.Empty(MapImageSource.Default.Bytes);
        }

        [Fact]
        public void RejectsMissingBytesOrExtension()
        {
            // Null bytes and a null extension each throw ParameterException.
            Assert.Throws<ParameterException>(() => new MapImageSource(null, ".png"));
            Assert.Throws<ParameterException>(() => new MapImageSource(new byte[0], null));
        }
    }
}
