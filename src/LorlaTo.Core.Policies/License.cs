/*
 * Holds an immutable snapshot of license data: key, user name, type, state, day limit and expiry
 * flag. KeyActivator starts with the parameterless instance, a Free license in state Ok with no
 * key. It swaps in a new instance each time a reply parses. Feature checks read only Type.
 */
using System;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Policies
{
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
        #region Properties

        public KeyCode KeyCode
        {
            get { return m_KeyCode; }
        }

        public string UserName
        {
            get { return m_UserName; }
        }

        public LicenseType Type
        {
            get { return m_Type; }
        }

        public LicenseStateType StateType
        {
            get { return m_State; }
        }

        public int DaysLimit
        {
            get { return m_DaysLimit; }
        }

        public bool IsExpired
        {
            get { return m_IsExpired; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// The default used before any activation: no key, empty user name, Free, state Ok,
        /// DaysLimit -1 and not expired.
        /// </summary>
        public License()
        {
            m_KeyCode = null;
            m_UserName = string.Empty;
            m_Type = LicenseType.Free;
            m_State = LicenseStateType.Ok;
            m_DaysLimit = -1;
            m_IsExpired = false;
        }

        /// <summary>
        /// Only the two enum values are validated; key may be null, as ParseResult passes when the
        /// key text is invalid, and username and days are stored as given.
        /// </summary>
        public License(KeyCode key, string username, LicenseType type, LicenseStateType state, int days, bool expired)
        {
            if (!Enum.IsDefined(typeof(LicenseType), type))
            {
                throw new ParameterException("type", type);
            }
            if (!Enum.IsDefined(typeof(LicenseStateType), state))
            {
                throw new ParameterException("state", state);
            }
            m_KeyCode = key;
            m_UserName = username;
            m_Type = type;
            m_State = state;
            m_DaysLimit = days;
            m_IsExpired = expired;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Gives only type and state, for example "Pro :: Grace"; key and user name are left out.
        /// </summary>
        public override string ToString()
        {
            return $"{m_Type} :: {m_State}";
        }

        #endregion
    }
}
