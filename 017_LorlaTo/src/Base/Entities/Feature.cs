/*
 * Pairs a FeatureType with an optional untyped tag; both are fixed by the constructor and only
 * read afterwards.
 */
using BaseFramework.Diagnostics;
using System.Diagnostics;
using LorlaTo.Base.Enums;

namespace LorlaTo.Base.Entities
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class Feature
    {
        /// <summary>
        /// Shared instance with type Unknown and a null tag.
        /// </summary>
        public static readonly Feature Default = new Feature(FeatureType.Unknown);
        
        private readonly FeatureType m_Type;
        private readonly object m_Tag;

        public FeatureType Type
        {
            get
            {
                return m_Type;
            }
        }

        public object Tag
        {
            get
            {
                return m_Tag;
            }
        }

        public Feature(FeatureType type, object tag = null)
        {
            m_Type = type;
            m_Tag = tag;
        }

        private string GetDebuggerDisplay()
        {
            // Debugger text joins the helper's debug name for this object with the type; the tag
            // is left out.
            return DebuggerDisplayHelper.GetDebugName(this).And(m_Type);
        }
    }
}
