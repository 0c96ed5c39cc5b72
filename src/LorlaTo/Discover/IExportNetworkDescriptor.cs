/*
 * A named network entry with a flag saying whether it is exportable.
 */
namespace LorlaTo.Discover
{
    public interface IExportNetworkDescriptor
    {
        string Name { get; }

        bool IsExportable { get; set; }
    }
}
