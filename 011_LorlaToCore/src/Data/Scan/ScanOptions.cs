/*
 * Bundles the options for a scan: a non-negative operation timeout, a non-negative attempt count,
 * nested base and active option sets, and an arbitrary caller context. Each setter validates its
 * value first and then throws ObjectFrozenException if the instance is frozen. Freezing also
 * freezes the nested Base and Active objects, so a frozen ScanOptions cannot be changed through
 * them either.
 */
using System;
using System.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Serialization;

namespace LorlaTo.Core.Data.Scan
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class ScanOptions : Freezable
    {
        private TimeSpan m_OperationTimeOut = TimeSpan.Zero;
        private int m_AttemptCount = 0;
        private BaseScanOptions m_Base;
        private ActiveScanOptions m_Active;
        private object m_Context = null;

        public TimeSpan OperationTimeOut
        {
            get
            {
                return m_OperationTimeOut;
            }
            set
            {
                // TimeSpan.Zero is accepted; only negative spans are rejected.
                if (value < TimeSpan.Zero)
                {
                    throw new PropertyAssignmentException(value, "OperationTimeOut");
                }

                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_OperationTimeOut = value;
            }
        }

        public int AttemptCount
        {
            get
            {
                return m_AttemptCount;
            }
            set
            {
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "AttemptCount");
                }

                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_AttemptCount = value;
            }
        }

        public BaseScanOptions Base
        {
            get
            {
                return m_Base;
            }
            set
            {
                // Null is rejected, so Base stays non-null from construction onward, and OnFreeze
                // can call Freeze on it without a check.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Base");
                }

                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_Base = value;
            }
        }

        public ActiveScanOptions Active
        {
            get
            {
                return m_Active;
            }
            set
            {
                // The same non-null rule as Base applies here, and OnFreeze relies on it.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Active");
                }

                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_Active = value;
            }
        }

        public object Context
        {
            get 
            {
                return m_Context;
            }
            set 
            {
                // Any object, including null, is accepted. It is stored as given and is not frozen
                // along with the options.
                if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }

                m_Context = value;
            }
        }

        public ScanOptions()
        {
            m_OperationTimeOut = TimeSpan.Zero;
            m_AttemptCount =  0;
            // Each new ScanOptions gets its own nested option objects, so two default instances
            // share no state.
            m_Base = new BaseScanOptions();
            m_Active = new ActiveScanOptions();
            m_Context = null;
        }

        /// <summary>
        /// Base and Active are held by reference, so an instance assigned here and shared with
        /// other code becomes frozen for that code as well.
        /// </summary>
        protected override void OnFreeze()
        {
            base.OnFreeze();

            m_Base.Freeze();
            m_Active.Freeze();
        }

        private string GetDebuggerDisplay()
        {
            return string.Format("{0}: {1} = {2} :: {3} = {4}", "ScanOptions", "OperationTimeOut", OperationTimeOut, "AttemptCount", AttemptCount);
        }
    }
}
