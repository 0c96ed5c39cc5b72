/*
 * Two router diagram styles; Circular, being 0, is the default value.
 */
namespace LorlaTo.ViewModels
{
    public enum RouterDirectionDiagramType
    {
        Circular,
        Direction
    }
}
