namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Specific culture codes.
    /// </summary>
    public enum AppSpecificCultureType
    {
        /// <summary>
        /// Meta.
        /// </summary>
        Auto,

        /// <summary>
        /// Meta.
        /// </summary>
        De_De,

        /// <summary>
        /// Meta.
        /// </summary>
        En_Us,

        /// <summary>
        /// Meta.
        /// </summary>
        Es_Es,

        /// <summary>
        /// Meta.
        /// </summary>
        Fr_Fr,

        /// <summary>
        /// Meta.
        /// </summary>
        Ja_Jp,

        /// <summary>
        /// Meta.
        /// </summary>
        Pt_Pt,
    }
}
