/*
 * Holds a list header made of an embedded NdisObjectHeader followed by two unsigned counts. Each
 * is read and written through a plain property with no checks.
 */
namespace LorlaTo.Infrastructure.Zeroconf
{
    internal struct Dot11BssidListHeader
    {
        /// <summary>
        /// Field order is the struct's memory layout, since C# structs default to sequential
        /// layout; moving a field shifts the offsets of the counts after it.
        /// </summary>
        NdisObjectHeader m_Header;
        uint m_Count;
        uint m_SupportedCount;

        /// <summary>
        /// The getter returns a copy of the struct, so changing a member of that copy leaves this
        /// header unchanged until it is assigned back.
        /// </summary>
        public NdisObjectHeader Header
        {
            get
            {
                return m_Header;
            }

            set
            {
                m_Header = value;
            }
        }

        public uint Count
        {
            get
            {
                return m_Count;
            }

            set
            {
                m_Count = value;
            }
        }

        public uint SupportedCount
        {
            get
            {
                return m_SupportedCount;
            }

            set
            {
                m_SupportedCount = value;
            }
        }
    }
}
