/*
 * Holds the answer to a key lookup as typed fields plus the raw name/value pairs, and can be
 * frozen into a read-only object. Every setter throws ObjectFrozenException once the object is
 * frozen. The numeric setters also reject negative values, and LicenseType rejects undefined
 * values. Freezing also freezes Raw, so the pairs lock at the same moment as the typed fields.
 */
using System.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;

namespace LorlaTo.Core.Activation
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class KeyInformationResponse : Freezable
    {
        #region private fields

        private readonly FreezableDictionary<string, string> m_Raw;
        private bool m_Success;
        private Key m_Key;
        private int m_ProductId;
        private int m_MaxProductVersion;
        private LicenseType m_LicenseType;
        private int m_KeyType;
        private bool m_IsKeyActivated;

        #endregion

        #region public properties

        /// <summary>
        /// The dictionary instance itself never changes; only its contents do, until the object is
        /// frozen.
        /// </summary>
        public FreezableDictionary<string, string> Raw => m_Raw;

        public bool Success
        {
            get => m_Success;
            set
            {
                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_Success = value;
            }
        }

        public Key Key
        {
            get => m_Key;
            // No format check here, because Key already checks its value on construction; a
            // default Key is accepted.
            set
            {
                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_Key = value;
            }
        }

        public int KeyType
        {
            get => m_KeyType;
            set
            {
                // The range is checked before the frozen state, so a negative value on a frozen
                // object throws PropertyAssignmentException rather than ObjectFrozenException.
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "KeyType");
                }

                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_KeyType = value;
            }
        }

        public bool IsKeyActivated
        {
            get => m_IsKeyActivated;
            set
            {
                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_IsKeyActivated = value;
            }
        }

        public int ProductId
        {
            get => m_ProductId;
            set
            {
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "ProductId");
                }

                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_ProductId = value;
            }
        }

        public int MaxProductVersion
        {
            get => m_MaxProductVersion;
            set
            {
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "MaxProductVersion");
                }

                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_MaxProductVersion = value;
            }
        }

        public LicenseType LicenseType
        {
            get => m_LicenseType;
            set
            {
                // IsDefined rejects numbers cast to LicenseType that are not named members of the
                // enum.
                if (!System.Enum.IsDefined(typeof(LicenseType), value))
                {
                    throw new PropertyAssignmentException(value, "LicenseType");
                }

                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_LicenseType = value;
            }
        }

        #endregion

        #region ctors

        /// <summary>
        /// Starts unsuccessful, with a default Key, zero numbers and the Free license type, until
        /// the fields are filled in.
        /// </summary>
        public KeyInformationResponse()
        {
            m_Raw = new FreezableDictionary<string, string>();
            m_Success = false;
            m_Key = default(Key);
            m_KeyType = 0;
            m_IsKeyActivated = false;
            m_ProductId = 0;
            m_MaxProductVersion = 0;
            m_LicenseType = LicenseType.Free;
        }

        #endregion

        #region protected methods

        /// <summary>
        /// base.OnFreeze runs first, then Raw is frozen so its entries can't change after the
        /// response is frozen.
        /// </summary>
        protected override void OnFreeze()
        {
            base.OnFreeze();
            m_Raw.Freeze();
        }

        #endregion // protected methods

        #region private methods
        
        private string GetDebuggerDisplay()
        {
            return $"{nameof(KeyInformationResponse)}: {nameof(Success)} = {Success} :: {nameof(Key)} = {this.Key} :: {nameof(LicenseType)} = {this.LicenseType} :: {nameof(MaxProductVersion)} = {MaxProductVersion}";
        }

        #endregion // private methods
    }
}
