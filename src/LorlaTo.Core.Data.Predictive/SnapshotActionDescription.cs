/*
 * Describes one snapshot action by its type and an optional tag object. The type is checked
 * against the defined enum values at construction. After Dispose the tag reference is dropped and
 * both getters throw ObjectDisposedException.
 */
using System;

using BaseFramework.Core.Exceptions;


namespace LorlaTo.Core.Data.Predictive
{
    public class SnapshotActionDescription : IDisposable
    {
        private       bool                  m_IsDisposed;
        private readonly  SnapshotActionType    m_Type;
        private       object                m_Tag;


        public SnapshotActionType    Type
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

        public object                Tag
        {
            get
            {
                if(m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_Tag;
            }
        }


        /// <summary>
        /// The tag defaults to null and is not validated, so any object, or none, can be attached.
        /// </summary>
        public SnapshotActionDescription(SnapshotActionType type, object tag = null)
        {
            if(!Enum.IsDefined(typeof(SnapshotActionType), type))
            {
                throw new ParameterException("type", type);
            }

            m_IsDisposed   = false;
            m_Type         = type;
            m_Tag          = tag;
        }

        public void Dispose()
        {
            // Repeated calls do nothing; the type is kept but can no longer be read.
            if(!m_IsDisposed)
            {
                m_Tag        = null;
                m_IsDisposed = true;
            }
        }
    }
}
