namespace LorlaTo.Core
{
    /// <summary>
    /// An enumeration that specifies the frequency band of a network.
    /// </summary>
    public enum BandType
    {
        /// <summary>
        /// Only the 2.4 GHz and 5 GHz bands are represented, so no value exists for any other band.
        /// </summary>
        Band24GHz,
        Band5GHz
    }
}
