namespace LorlaTo.Base.Enums
{
    /// <summary>
    /// Numbered explicitly; a default value is Free.
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// No licence is known, as when no activation holds or it has expired.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// A key whose licence could not be read.
        /// </summary>
        BadLicense = -2,
        Free = 0,
        Home = 1,
        Pro = 2,
        ProTechnician = 3,
        Enterprise = 4,
        EnterpriseTechnician = 5
    }
}
