using LorlaTo.Base.Enums;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// Provides <see cref="Key"/> information.
    /// </summary>
    public class KeyInfo
    {
        /// <summary>
        /// A plain data holder with no validation: any value can be set.
        /// </summary>
        private ErrorCode m_ErrorCode;

        private int m_ProductId;

        private int m_ProductVersionMax;

        private string m_LicenseKeyCode;

        private LicenseType m_LicenseType;

        private KeyType m_KeyType;

        private int m_LicenseOptions;

        private int m_KeyOptions;

        private bool m_IsKeyActive;

        /// <summary>
        /// Gets or sets result code of key info query.
        /// </summary>
        public ErrorCode ErrorCode
        {
            get
            {
                return m_ErrorCode;
            }
            set
            {
                m_ErrorCode = value;
            }
        }

        /// <summary>
        /// Gets or sets the target product identifier.
        /// </summary>
        public int ProductId
        {
            get
            {
                return m_ProductId;
            }
            set
            {
                m_ProductId = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum version of the product.
        /// </summary>
        public int ProductVersionMax
        {
            get
            {
                return m_ProductVersionMax;
            }
            set
            {
                m_ProductVersionMax = value;
            }
        }

        /// <summary>
        /// Gets or sets the license key code.
        /// </summary>
        public string LicenseKeyCode
        {
            get
            {
                return m_LicenseKeyCode;
            }
            set
            {
                m_LicenseKeyCode = value;
            }
        }

        /// <summary>
        /// Gets or sets the licensing model.
        /// </summary>
        public LicenseType LicenseType
        {
            get
            {
                return m_LicenseType;
            }
            set
            {
                m_LicenseType = value;
            }
        }

        /// <summary>
        /// Gets or sets key type.
        /// </summary>
        public KeyType KeyType
        {
            get
            {
                return m_KeyType;
            }
            set
            {
                m_KeyType = value;
            }
        }

        /// <summary>
        /// Gets or sets license options flags.
        /// </summary>
        public int LicenseOptions
        {
            get
            {
                return m_LicenseOptions;
            }
            set
            {
                m_LicenseOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets key options flags.
        /// </summary>
        public int KeyOptions
        {
            get
            {
                return m_KeyOptions;
            }
            set
            {
                m_KeyOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the product key is active.
        /// </summary>
        /// <value>
        /// <see langword="true" />, if is key active; otherwise, <see langword="false" />.
        /// </value>
        public bool IsKeyActive
        {
            get
            {
                return m_IsKeyActive;
            }
            set
            {
                m_IsKeyActive = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:KeyInfo" /> class.
        /// </summary>
        public KeyInfo()
        {
            // An instance nobody filled in reads as unknown, inactive and BadLicense, with -1
            // marking unset ids and flags.
            m_ErrorCode = ErrorCode.Unknown;
            m_ProductId = -1;
            m_ProductVersionMax = -1;
            // "(none)" fails Key.IsLegal, so it cannot be taken for a product key.
            m_LicenseKeyCode = "(none)";
            m_LicenseType = LicenseType.BadLicense;
            m_KeyType = KeyType.Standard;
            // -1 has every bit set, so a bit test for any option on an unfilled instance succeeds.
            m_LicenseOptions = -1;
            m_KeyOptions = -1;
            m_IsKeyActive = false;
        }
    }
}
