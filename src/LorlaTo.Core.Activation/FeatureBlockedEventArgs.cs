using System;
using System.Diagnostics;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

using LorlaTo.Base.Entities;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// Provides data about blocked feature.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class FeatureBlockedEventArgs : EventArgs
    {
        private readonly License m_License;
        private readonly Feature m_FeatureOptions;

        /// <summary>
        /// License used at the time the event was raised.
        /// </summary>
        public License License
        {
            get { return m_License; }
        }

        /// <summary>
        /// Describes the blocked feature.
        /// </summary>
        public Feature FeatureOptions
        {
            get { return m_FeatureOptions; }
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public FeatureBlockedEventArgs(License license, Feature feature)
        {
            // Both values are required, so handlers can read License and FeatureOptions without
            // null checks.
            if (license == null)
                throw new ParameterException(nameof(license), license);
            if (feature == null)
                throw new ParameterException(nameof(feature), feature);

            m_License = license;
            m_FeatureOptions = feature;
        }

        /// <summary>
        /// Used by the DebuggerDisplay attribute to show the type name with the license and the
        /// feature.
        /// </summary>
        private string GetDebuggerDisplay()
        {
            return this.GetDebugName()
                .AndNamed(nameof(License), m_License)
                .AndNamed(nameof(FeatureOptions), m_FeatureOptions);
        }
    }
}
