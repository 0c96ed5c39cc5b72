namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// Defines possible license types.
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// Ordinals run from Free at zero upward; inserting a member shifts every later value.
        /// </summary>
        Free,

        Home,

        Pro,

        ProTechnician,

        Enterprise,

        EnterpriseTechnician,

        Unlimited,
    }
}
