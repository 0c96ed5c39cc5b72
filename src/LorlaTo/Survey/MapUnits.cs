/*
 * Distance units for maps: meters or feet.
 */
namespace LorlaTo.Survey
{
    public enum MapUnits
    {
        Meters,
        Feet
    }
}
