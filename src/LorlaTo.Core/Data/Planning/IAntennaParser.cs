/*
 * Turns input text plus a file extension into a result string.
 */
namespace LorlaTo.Core.Data.Planning
{
    public interface IAntennaParser
    {
        string Parse(string text, string extension);
    }

}
