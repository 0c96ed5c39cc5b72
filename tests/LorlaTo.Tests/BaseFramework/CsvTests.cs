/*
 * Checks that CsvFormatter round-trips a table with delimiters, quotes and line breaks inside
 * cells, and that Parse reports each kind of malformed document through CsvFormatException.Error.
 */
using BaseFramework.Formats.Csv;
using Xunit;

namespace LorlaTo.Tests.BaseFramework
{
    public class CsvTests
    {
        [Fact]
        public void FormattedTableParsesBackUnchanged()
        {
            var table = new[,] { { "BSSID", "SSID, \"name\"" }, { "00:11:22:33:44:55", "line\r\nbreak" } };
            var options = new CsvFormatOptions { ValueDelimiterType = CsvFormatValueDelimiterType.SemiColon };

            // The default-formatted text parses back with null options; the semicolon text parses
            // back with the same options it was written with.
            Assert.Equal(table, CsvFormatter.Parse(CsvFormatter.Format(table), null));
            Assert.Equal(table, CsvFormatter.Parse(CsvFormatter.Format(table, options), options));
        }

        [Theory]
        [InlineData("a,b\r\nc", CsvFormatErrorType.TableSizeMismatch)]
        [InlineData("a,b\r\nc,d,e", CsvFormatErrorType.TableSizeMismatch)]
        [InlineData("\"a\"x,b", CsvFormatErrorType.UnexpectedCharacterFound)]
        [InlineData("a,\"b", CsvFormatErrorType.UnexpectedDocumentEnd)]
        [InlineData("\r\n\r\n", CsvFormatErrorType.NoCsvDataDetected)]
        public void MalformedDocumentIsRejected(string document, CsvFormatErrorType error)
        {
            // Rows of unequal width, text after a closing quote, a quote left open at the end and
            // blank lines alone each give their own error type.
            Assert.Equal(error, Assert.Throws<CsvFormatException>(() => CsvFormatter.Parse(document)).Error);
        }
    }
}
