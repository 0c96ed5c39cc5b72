/*
 * Holds the settings for a TCP iperf test as a Freezable object: once frozen, every setter throws
 * ObjectFrozenException. Each validating setter checks the value before the frozen state. An
 * invalid value therefore raises PropertyAssignmentException even on a frozen object. The window
 * size and parallel stream count each have their own enable flag, and a count keeps its value
 * while its flag is off. The constructor supplies defaults that already pass every setter check
 * except the empty host, which is allowed because only null is rejected.
 */
namespace LorlaTo.Core.Scan
{
    using System;
    using System.Diagnostics;
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;
    using BaseFramework.Modeling;

    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class IperfTcpSpeedTestOptions : Freezable
    {
        /// <summary>
        /// Backing fields, written only through the setters or the constructor.
        /// </summary>
        private bool m_IsEnabled;
        private string m_Host;
        private ushort m_Port;
        private TimeSpan m_Duration;
        private bool m_IsWindowSizeEnabled;
        private int m_WindowSize;
        private bool m_IsParallelStreamCountEnabled;
        private int m_ParallelStreamCount;

        /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
        public bool IsEnabled
        {
            get
            {
                return this.m_IsEnabled;
            }
            set
            {
                // The freeze check is the only rule on this flag; any value is accepted while
                // unfrozen.
                if (this.IsFrozen)
                    throw new ObjectFrozenException();
                this.m_IsEnabled = value;
            }
        }

        /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
        /// <exception cref="PropertyAssignmentException"><paramref name="value" /> is null.</exception>
        public string Host
        {
            get
            {
                return this.m_Host;
            }
            set
            {
                // Null is rejected, but an empty string is accepted and is also the default.
                if (null == value)
                    throw new PropertyAssignmentException(value, nameof (Host));

                if (this.IsFrozen)
                    throw new ObjectFrozenException();

                this.m_Host = value;
            }
        }

        /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
        /// <exception cref="PropertyAssignmentException"><paramref name="value" /> is less than or equal 0.</exception>
        public ushort Port
        {
            get
            {
                return this.m_Port;
            }
            set
            {
                // Zero is the only rejected value, since ushort cannot be negative, so valid ports
                // run from 1 to 65535.
                if (0 == value)
                    throw new PropertyAssignmentException(value, nameof (Port));

                if (this.IsFrozen)
                    throw new ObjectFrozenException();

                this.m_Port = value;
            }
        }

        /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
        /// <exception cref="PropertyAssignmentException"><paramref name="value" /> is less than TimeSpan.FromSeconds(1).</exception>
        public TimeSpan Duration
        {
            get
            {
                return this.m_Duration;
            }
            set
            {
                // One second is the minimum and also the default; for example, 500 ms is rejected.
                if (value < TimeSpan.FromSeconds(1.0))
                    throw new PropertyAssignmentException(value, nameof (Duration));

                if (this.IsFrozen)
                    throw new ObjectFrozenException();

                this.m_Duration = value;
            }
        }

        /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
        public bool IsWindowSizeEnabled
        {
            get
            {
                return this.m_IsWindowSizeEnabled;
            }
            set
            {
                if (this.IsFrozen)
                    throw new ObjectFrozenException();
                this.m_IsWindowSizeEnabled = value;
            }
        }

        /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
        /// <exception cref="PropertyAssignmentException">
        /// <paramref name="value" /> is less than or equal zero.
        /// </exception>
        public int WindowSize
        {
            get
            {
                return this.m_WindowSize;
            }
            set
            {
                // Only positive sizes are accepted, so 0 and -1 both throw.
                if (0 >= value)
                    throw new PropertyAssignmentException(value, nameof (WindowSize));

                if (this.IsFrozen)
                    throw new ObjectFrozenException();

                this.m_WindowSize = value;
            }
        }

        /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
        public bool IsParallelStreamCountEnabled
        {
            get
            {
                return this.m_IsParallelStreamCountEnabled;
            }
            set
            {
                if (this.IsFrozen)
                    throw new ObjectFrozenException();

                this.m_IsParallelStreamCountEnabled = value;
            }
        }

        /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
        /// <exception cref="PropertyAssignmentException">
        /// <paramref name="value" /> is less than or equal zero.
        /// </exception>
        public int ParallelStreamCount
        {
            get
            {
                return this.m_ParallelStreamCount;
            }
            set
            {
                // At least one stream is required; for example, 0 throws.
                if (0 >= value)
                    throw new PropertyAssignmentException(value, nameof (ParallelStreamCount));

                if (this.IsFrozen)
                    throw new ObjectFrozenException();

                this.m_ParallelStreamCount = value;
            }
        }

        /// <summary>
        /// Defaults: disabled, empty host, port 80, one second, window size 64 and one stream, with
        /// both optional settings switched off.
        /// </summary>
        public IperfTcpSpeedTestOptions()
        {
            this.m_IsEnabled = false;
            this.m_Host = string.Empty;
            this.m_Port = (ushort) 80;
            this.m_Duration = TimeSpan.FromSeconds(1.0);
            this.m_IsWindowSizeEnabled = false;
            this.m_WindowSize = 64;
            this.m_IsParallelStreamCountEnabled = false;
            this.m_ParallelStreamCount = 1;
        }


        private string GetDebuggerDisplay()
        {
            // Appends each property by name after the debug name, in declaration order, for the
            // debugger display.
            return (string) DebuggerDisplayHelper.GetDebugName(this).AndNamed(nameof (IsEnabled), this.IsEnabled, false, true).AndNamed(nameof (Host), this.Host, false, true).AndNamed(nameof (Port), this.Port, false, true).AndNamed(nameof (Duration), this.Duration, false, true).AndNamed(nameof (IsWindowSizeEnabled), this.IsWindowSizeEnabled, false, true).AndNamed(nameof (WindowSize), this.WindowSize, false, true).AndNamed(nameof (IsParallelStreamCountEnabled), this.IsParallelStreamCountEnabled, false, true).AndNamed(nameof (ParallelStreamCount), this.ParallelStreamCount, false, true);
        }
    }
}
