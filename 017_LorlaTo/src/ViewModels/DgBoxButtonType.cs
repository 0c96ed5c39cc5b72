/*
 * Three button kinds: Normal, Default and Cancel, numbered 0 to 2.
 */
namespace LorlaTo.ViewModels
{
    public enum DgBoxButtonType
    {
        Normal,
        Default,
        Cancel
    }
}
