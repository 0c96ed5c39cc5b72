/*
 * Supplies a read-only list of export network descriptors.
 */
using System.Collections.Generic;

namespace LorlaTo.Discover
{
    public interface IExportNetworkDescriptorsProvider
    {
        IReadOnlyList<IExportNetworkDescriptor> Descriptors { get; }
    }
}
