using System.Security.Cryptography;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// Defines possible activation license states.
    /// </summary>
    public enum LicenseState
    {
        //license is OK
        Ok = 0,

        //Bad local time was detected
        BadLocalTime,

        //Demo period is over
        DemoOver,

        //Reactivation is needed
        Reactivate,

        /// <summary>
        /// Added after Reactivate, so it takes the next ordinal after it.
        /// </summary>
        Grace,
    }
}
