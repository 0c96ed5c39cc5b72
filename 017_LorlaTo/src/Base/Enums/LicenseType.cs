namespace LorlaTo.Base.Enums
{
    /// <summary>
    /// Numbered explicitly; a default value is Free.
    /// </summary>
    public enum LicenseType
    {
        Free = 0,
        Home = 1,
        Pro = 2,
        ProTechnician = 3,
        Enterprise = 4,
        EnterpriseTechnician = 5
    }
}
