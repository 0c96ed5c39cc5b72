/*
 * Three active scan modes: disabled, for the current item, or for selected ones.
 */
namespace LorlaTo.Core.Data.Concept {

    public enum ActiveScanType {
        Disabled,
        ForCurrent,
        ForSelected
    }

}
