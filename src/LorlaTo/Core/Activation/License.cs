using LorlaTo.Core.Exceptions;
using System;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// The license of the application.
    /// </summary>
    public sealed class License
    {
        /// <summary>
        /// Gets the detected activation key.
        /// </summary>
        private readonly KeyCode m_Key;

        /// <summary>
        /// Gets the detected username.
        /// </summary>
        private readonly string m_UserName;

        /// <summary>
        /// Gets the detected license type.
        /// </summary>
        private readonly LicenseType m_Type;

        /// <summary>
        /// Gets the detected license state.
        /// </summary>
        private readonly LicenseState m_State;

        /// <summary>
        /// Gets the days limit for the detected license.
        /// </summary>
        private readonly int m_DaysLimit;

        /// <summary>
        /// Gets the value indicating whether the license is expired.
        /// </summary>
        private readonly bool m_IsExpired;

        /// <summary>
        /// Gets the detected activation key.
        /// </summary>
        /// <returns></returns>
        public KeyCode Key
        {
            get { return m_Key; }
        }

        /// <summary>
        /// Gets the detected username.
        /// </summary>
        /// <returns></returns>
        public string UserName
        {
            get { return m_UserName; }
        }

        /// <summary>
        /// Gets the detected license type.
        /// </summary>
        /// <returns></returns>
        public LicenseType Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// Gets the detected license state.
        /// </summary>
        /// <returns></returns>
        public LicenseState State
        {
            get { return m_State; }
        }

        /// <summary>
        /// Gets the days limit for the detected license.
        /// </summary>
        /// <returns></returns>
        public int DaysLimit
        {
            get { return m_DaysLimit; }
        }

        /// <summary>
        /// Gets the value indicating whether the license is expired.
        /// </summary>
        /// <returns></returns>
        public bool IsExpired
        {
            get { return m_IsExpired; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="License"/> class with the specified license options.
        /// </summary>
        public License()
        {
            // This state stands for a license that has not been checked: no key, empty user name,
            // Free tier, state Ok, and DaysLimit -1. A parsed result never has a null user name,
            // while Key may still be null.
            m_Key = null;
            m_UserName = String.Empty;
            m_Type = LicenseType.Free;
            m_State = LicenseState.Ok;
            m_DaysLimit = -1;
            m_IsExpired = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="License"/> class with the specified license options.
        /// </summary>
        /// <param name="key">The detected activation key.</param>
        /// <param name="username">The detected username.</param>
        /// <param name="type">The detected license type.</param>
        /// <param name="state">The detected license state.</param>
        /// <param name="days">The days limit for the detected license.</param>
        /// <param name="expired">
        /// The value indicating whether the license is expired.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="type"/> is not a valid <see cref="LicenseType"/> value.
        /// -or-
        /// <paramref name="state"/> is not a valid <see cref="LicenseState"/> value.
        /// </exception>
        public License(KeyCode key, string username, LicenseType type, LicenseState state, int days, bool expired)
        {
            // Both checks run before any field is set, so an integer cast to LicenseType or
            // LicenseState with no defined member cannot produce a License.
            if (!Enum.IsDefined(typeof(LicenseType), type))
                throw new ParameterException("type", type);
            if (!Enum.IsDefined(typeof(LicenseState), state))
                throw new ParameterException("state", state);

            // Key and user name are not checked; Key is null when the native result held a
            // malformed key.
            m_Key = key;
            m_UserName = username;
            m_Type = type;
            m_State = state;
            m_DaysLimit = days;
            m_IsExpired = expired;
        }

        public override string ToString()
        {
            // Only tier and state are shown, for example "Pro :: Ok", so the key and user name
            // stay out of debug logs that print the license.
            return String.Format("{0} :: {1}", m_Type, m_State);
        }
    }
}
