/*
 * Holds the per-band data of a router model: a fixed band type, plus mode names and channel
 * numbers that start out null and are filled in through their setters. Each band belongs to the
 * one parent model given at construction. A band can also be cloned from another band under a new
 * parent. Every accessor checks the disposed flag, so any read or write after Dispose throws
 * ObjectDisposedException.
 */
using System;

using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling.Hierarchical;


namespace LorlaTo.Core.Data.Predictive
{
    public class RouterModelBand : IHasParent<RouterModel>, IDisposable
    {
        /// <summary>
        /// Set once by Dispose and never cleared; every property checks it first.
        /// </summary>
        private                                                   bool       m_IsDisposed;
        private                                                   RouterModel m_Parent;
        private readonly BandType     m_Type;
        private                                                   string[]   m_Modes;
        private                                                   int[]      m_Channels;

        public RouterModel         Parent
        {
            get
            {
                if(m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_Parent;
            }
        }

        public BandType    Type
        {
            get
            {
                if(m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_Type;
            }
        }

        public string[]    Modes
        {
            get
            {
                if(m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_Modes;
            }
            set
            {
                if(m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                // Stores the caller's array itself, so later edits to that array show through
                // Modes.
                m_Modes = value;
            }
        }

        public int[]       Channels
        {
            get
            {
                if(m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_Channels;
            }
            set
            {
                if(m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                // Like Modes, keeps the caller's array rather than a copy.
                m_Channels = value;
            }
        }


        public RouterModelBand(RouterModel parent, BandType type)
        {
            if(parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            // Rejects a cast integer that matches no named BandType member.
            if(!Enum.IsDefined(typeof(BandType), type))
            {
                throw new ParameterException("type", type);
            }

            m_IsDisposed = false;
            m_Parent     = parent;
            m_Type       = type;
            // Modes and Channels stay null until they are assigned through their setters.
            m_Modes      = null;
            m_Channels   = null;
        }

        public RouterModelBand(RouterModel parent, RouterModelBand  prototype)
        {
            if(parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            if(prototype == null)
            {
                throw new ParameterException("prototype", prototype);
            }

            m_IsDisposed = false;
            m_Parent     = parent;

            // Type comes from the prototype while the parent is the new one, so a band can be
            // cloned into a different model.
            m_Type       = prototype.m_Type;

            // Each array is copied into a new one of the same length, so later changes to either
            // band's arrays do not affect the other.
            m_Modes      = new string[prototype.m_Modes.Length];
            Array.Copy(prototype.m_Modes, m_Modes, prototype.m_Modes.Length);

            m_Channels   = new int[prototype.m_Channels.Length];
            Array.Copy(prototype.m_Channels, m_Channels, prototype.m_Channels.Length);
        }

        public void Dispose()
        {
            // The guard makes repeated calls harmless, and clearing the fields drops this band's
            // references to its parent and arrays.
            if(!m_IsDisposed)
            {
                m_Parent     = null;
                m_Modes      = null;
                m_Channels   = null;
                m_IsDisposed = true;
            }
        }
    }
}
