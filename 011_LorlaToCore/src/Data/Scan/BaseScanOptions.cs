/*
 * Holds two scan settings, a non-negative probe count and whether hidden networks are included, as
 * a Freezable that rejects any assignment once frozen.
 */
using System.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Serialization;

namespace LorlaTo.Core.Data.Scan
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class BaseScanOptions : Freezable
    {
        private int m_ProbeCount = 0;
        private bool m_IsHiddenIncluded = false;

        public int ProbeCount
        {
            get
            {
                return m_ProbeCount;
            }
            set
            {
                // The range check comes before the frozen check, so assigning -1 to a frozen
                // instance throws PropertyAssignmentException rather than ObjectFrozenException;
                // zero is accepted.
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "ProbeCount");
                }
                
                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_ProbeCount = value;
            }
        }
        public bool IsHiddenIncluded
        {
            get
            {
                return m_IsHiddenIncluded;
            }
            set
            {
                // After Freeze, any assignment throws, even one that repeats the current value.
                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_IsHiddenIncluded = value;
            }
        }

        public BaseScanOptions()
        {
            m_ProbeCount = 0;
            m_IsHiddenIncluded = false;
        }
        private string GetDebuggerDisplay()
        {
            return string.Format("{0}: {1} = {2} :: {3} = {4}", "BaseScanOptions", "ProbeCount", ProbeCount, "IsHiddenIncluded", IsHiddenIncluded);
        }
    }
}
