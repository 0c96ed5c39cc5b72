using System;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Policies
{
    /// <summary>
    /// Defines a LorlaTo license.
    /// </summary>
    public sealed class License
    {

        #region Fields

        private readonly KeyCode m_KeyCode;
        private readonly string m_UserName;
        private readonly LicenseType m_Type;
        private readonly LicenseStateType m_State;
        private readonly int m_DaysLimit;
        private readonly bool m_IsExpired;
        #endregion

        #region Constructor

        /// <summary>
        /// Fallback license: Free tier, state Ok, no key, with -1 as the days limit.
        /// </summary>
        private License()
        {
            m_KeyCode = null;
            m_UserName = string.Empty;
            m_Type = LicenseType.Free;
            m_State = LicenseStateType.Ok;
            // -1 is the value this default uses; parsed licenses take whatever DaysLimit the
            // server sends.
            m_DaysLimit = -1;
            m_IsExpired = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="License"/> class.
        /// </summary>
        /// <param name="key">The license key.</param>
        /// <param name="username">The username.</param>
        /// <param name="type">The license type.</param>
        /// <param name="state">The user license state.</param>
        /// <param name="days">The days.</param>
        /// <param name="expired">if set to <b>true</b> [expired].</param>
        /// <exception cref="ParameterException"><paramref name="type"/> is not defined.</exception>
        /// <exception cref="ParameterException"><paramref name="state"/> is not defined.</exception>
        public License(KeyCode key, string username, LicenseType type, LicenseStateType state, int days, bool expired)
        {
            // Both enum checks protect IsFeatureResolved and ToString from undefined values; the
            // key and username are not checked and may be null.
            if (!Enum.IsDefined(typeof(LicenseType), type)) throw new ParameterException("type", type);
            if (!Enum.IsDefined(typeof(LicenseStateType), state)) throw new ParameterException("state", state);

            // The key may be null, as ParseResult passes null when the server's key fails to
            // parse.
            this.m_KeyCode = key;
            this.m_UserName = username;
            this.m_Type = type;
            this.m_State = state;
            this.m_DaysLimit = days;
            this.m_IsExpired = expired;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the license key.
        /// </summary>
        /// <value>
        /// The license key.
        /// </value>
        public KeyCode KeyCode
        {
            get { return m_KeyCode; }
        }

        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string UserName
        {
            get { return m_UserName; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public LicenseType Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// Gets the user license state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public LicenseStateType State
        {
            get { return m_State; }
        }

        /// <summary>
        /// Gets the days.
        /// </summary>
        /// <value>
        /// The days.
        /// </value>
        public int DaysLimit
        {
            get { return m_DaysLimit; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="License"/> is expired.
        /// </summary>
        /// <value>
        ///   <b>true</b> if expired; otherwise, <b>false</b>.
        /// </value>
        public bool IsExpired
        {
            get { return m_IsExpired; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only Type and State appear here, so logging the license never prints the key or the
            // username.
            return $"{@"License"}: {@"Type"} = {m_Type} :: {@"State"} = {m_State}";
        }

        #endregion

        #region Static


        /// <summary>
        /// The default license instance.
        /// </summary>
        public static readonly License Default = new License();
        #endregion

    }
}
