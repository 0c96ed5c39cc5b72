/*
 * Carries the details of a refused feature check to FeatureBlocked handlers: the license type in
 * force, the refused feature and the arguments that were checked. KeyActivator.UsingFeature
 * creates one after IsFeatureResolved returns false.
 */
using LorlaTo.Core.Exceptions;
using System;

namespace LorlaTo.Core.Activation
{
    public class FeatureBlockedEventArgs : EventArgs
    {
        private readonly LicenseType m_License;
        private readonly AppFeature m_Feature;
        private readonly object[] m_FeatureParameters;

        public LicenseType License
        {
            get { return m_License; }
        }

        public AppFeature Feature
        {
            get { return m_Feature; }
        }

        public object[] FeatureParameters
        {
            get { return m_FeatureParameters; }
        }

        public FeatureBlockedEventArgs(LicenseType license, AppFeature feature, params object[] parameters)
        {
            // Both enum arguments must be named members or ParameterException is thrown; the
            // parameters array is kept by reference, not copied.
            if (!Enum.IsDefined(typeof(LicenseType), license))
                throw new ParameterException("license", license);
            if (!Enum.IsDefined(typeof(AppFeature), feature))
                throw new ParameterException("feature", feature);

            m_License = license;
            m_Feature = feature;
            m_FeatureParameters = parameters;
        }
    }
}
