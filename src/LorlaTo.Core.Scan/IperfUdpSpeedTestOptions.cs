/*
 * Holds the settings for a UDP iperf test as a Freezable object. It has the same members, checks
 * and defaults as IperfTcpSpeedTestOptions, plus a Limit value and a UseLimitFromTcpTestResult
 * flag. Each setter validates the value first and then throws ObjectFrozenException if the object
 * is frozen. An invalid value thus reports PropertyAssignmentException whether or not the object
 * is frozen. Values behind a disabled flag are kept, so switching the flag back on restores them.
 */
namespace LorlaTo.Core.Scan
{
   using System;

   using BaseFramework.Diagnostics;
   using BaseFramework.Exceptions;
   using BaseFramework.Modeling;

   [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
   public sealed class IperfUdpSpeedTestOptions : Freezable
   {
      #region Private Fields

      bool m_IsEnabled;

      string m_Host;

      ushort m_Port;

      TimeSpan m_Duration;

      bool m_IsWindowSizeEnabled;

      int m_WindowSize;

      bool m_IsParallelStreamCountEnabled;

      int m_ParallelStreamCount;

      /// <summary>
      /// Unlike the window size and stream count, zero is a valid value here and is the default.
      /// </summary>
      int m_Limit;

      /// <summary>
      /// Only stored; nothing in this class reads it to change Limit.
      /// </summary>
      bool m_UseLimitFromTcpTestResult;

      #endregion

      /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
      public bool IsEnabled
      {
         get
         {
            return m_IsEnabled;
         }
         set
         {
            // Any bool is accepted while unfrozen.
            if (IsFrozen)
               throw new ObjectFrozenException();

            m_IsEnabled = value;
         }
      }

      /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
      /// <exception cref="PropertyAssignmentException"><paramref name="value" /> is null.</exception>
      public string Host
      {
         get
         {
            return m_Host;
         }
         set
         {
            // Null throws; an empty string passes and is the default.
            if (value == null)
               throw new PropertyAssignmentException(value, nameof(Host));

            if (IsFrozen)
               throw new ObjectFrozenException();

            m_Host = value;
         }
      }

      /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
      /// <exception cref="PropertyAssignmentException"><paramref name="value" /> is less than or equal 0.</exception>
      public ushort Port
      {
         get
         {
            return m_Port;
         }
         set
         {
            // Only zero is rejected; every other ushort from 1 to 65535 is stored.
            if (value == 0)
               throw new PropertyAssignmentException(value, nameof(Port));

            if (IsFrozen)
               throw new ObjectFrozenException();

            m_Port = value;
         }
      }

      /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
      /// <exception cref="PropertyAssignmentException"><paramref name="value" /> is less than TimeSpan.FromSeconds(1).</exception>
      public TimeSpan Duration
      {
         get
         {
            return m_Duration;
         }
         set
         {
            // Durations under one second throw; exactly one second, the default, is accepted.
            if (value < TimeSpan.FromSeconds(1))
               throw new PropertyAssignmentException(value, nameof(Duration));

            if (IsFrozen)
               throw new ObjectFrozenException();

            m_Duration = value;
         }
      }

      /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
      public bool IsWindowSizeEnabled
      {
         get
         {
            return m_IsWindowSizeEnabled;
         }
         set
         {
            if (IsFrozen)
               throw new ObjectFrozenException();
            m_IsWindowSizeEnabled = value;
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
            return m_WindowSize;
         }
         set
         {
            // Zero and negative sizes throw; the default of 64 passes.
            if (0 >= value)
               throw new PropertyAssignmentException(value, nameof(WindowSize));

            if (IsFrozen)
               throw new ObjectFrozenException();

            m_WindowSize = value;
         }
      }

      /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
      public bool IsParallelStreamCountEnabled
      {
         get
         {
            return m_IsParallelStreamCountEnabled;
         }
         set
         {
            if (IsFrozen)
               throw new ObjectFrozenException();

            m_IsParallelStreamCountEnabled = value;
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
            return m_ParallelStreamCount;
         }
         set
         {
            // Zero and negative counts throw; the default of 1 passes.
            if (0 >= value)
               throw new PropertyAssignmentException(value, nameof(ParallelStreamCount));

            if (IsFrozen)
               throw new ObjectFrozenException();

            m_ParallelStreamCount = value;
         }
      }

      /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
      /// <exception cref="PropertyAssignmentException">
      /// <paramref name="value" /> is less than 0.
      /// </exception>
      public int Limit
      {
         get
         {
            return m_Limit;
         }
         set
         {
            // Only negative values throw, so 0 is accepted, whereas the same 0 would be rejected
            // by WindowSize.
            if (0 > value)
               throw new PropertyAssignmentException(value, nameof(Limit));

            if (IsFrozen)
               throw new ObjectFrozenException();

            m_Limit = value;
         }
      }

      /// <exception cref="ObjectFrozenException">The object is frozen.</exception>
      public bool UseLimitFromTcpTestResult
      {
         get
         {
            return m_UseLimitFromTcpTestResult;
         }
         set
         {
            // Any bool is accepted while unfrozen.
            if (IsFrozen)
               throw new ObjectFrozenException();

            m_UseLimitFromTcpTestResult = value;
         }
      }

      /// <summary>
      /// Defaults: disabled, empty host, port 80, one second, window size 64, one stream and a
      /// limit of 0, with all optional flags off.
      /// </summary>
      public IperfUdpSpeedTestOptions()
      {
         m_IsEnabled = false;
         m_Host = string.Empty;
         m_Port = 80;
         m_Duration = TimeSpan.FromSeconds(1);
         m_IsWindowSizeEnabled = false;
         m_WindowSize = 64;
         m_IsParallelStreamCountEnabled = false;
         m_ParallelStreamCount = 1;
         m_Limit = 0;
         m_UseLimitFromTcpTestResult = false;
      }

      string GetDebuggerDisplay()
      {
         // Lists every property by name after the debug name, in declaration order, including both
         // limit members.
         return (string)DebuggerDisplayHelper.GetDebugName(this).
            AndNamed(nameof(IsEnabled), IsEnabled, false, true).
            AndNamed(nameof(Host), Host, false, true).
            AndNamed(nameof(Port), Port, false, true).
            AndNamed(nameof(Duration), Duration, false, true).
            AndNamed(nameof(IsWindowSizeEnabled), IsWindowSizeEnabled, false, true).
            AndNamed(nameof(WindowSize), WindowSize, false, true).
            AndNamed(nameof(IsParallelStreamCountEnabled), IsParallelStreamCountEnabled, false, true).
            AndNamed(nameof(ParallelStreamCount), ParallelStreamCount, false, true).
            AndNamed(nameof(Limit), Limit, false, true).
            AndNamed(nameof(UseLimitFromTcpTestResult), UseLimitFromTcpTestResult, false, true);
      }
   }
}
