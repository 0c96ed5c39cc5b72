/*
 * Carries the data for the FeatureBlocked event: the license type in force, the feature that was
 * refused, and the arguments the refused check received. KeyActivator.UsingFeature creates one
 * whenever IsFeatureResolved returns false. It then hands the instance to the handlers on a
 * separate task.
 */
using System;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Policies
{
    public class FeatureBlockedEventArgs : EventArgs
    {
        #region Fields

        private readonly LicenseType m_LicenseType;
        private readonly AppFeatureType m_AppFeatureType;
        private readonly object[] m_Parameters;

        #endregion
        #region Properties

        /// <summary>
        /// Gets the license of the current application session.
        /// </summary>
        public LicenseType LicenseType
        {
            get { return m_LicenseType; }
        }

        /// <summary>
        /// Gets the feature which was blocked by the license policy.
        /// </summary>
        public AppFeatureType AppFeatureType
        {
            get { return m_AppFeatureType; }
        }

        /// <summary>
        /// The same array the feature check was given, for example a single boxed int count; it can
        /// be empty.
        /// </summary>
        public object[] Parameters
        {
            get { return m_Parameters; }
        }
        
        #endregion
        #region Constructors

        /// <summary>
        /// Rejects enum values with no named member by throwing ParameterException; the parameters
        /// array is stored as passed.
        /// </summary>
        public FeatureBlockedEventArgs(LicenseType license, AppFeatureType feature, params object[] parameters)
        {
            if (!Enum.IsDefined(typeof (LicenseType), license))
            {
                throw new ParameterException("license", license);
            }
            if (!Enum.IsDefined(typeof(AppFeatureType), feature))
            {
                throw new ParameterException("feature", feature);
            }
            m_LicenseType = license;
            m_AppFeatureType = feature;
            m_Parameters = parameters;
        }

        #endregion
    }
}
