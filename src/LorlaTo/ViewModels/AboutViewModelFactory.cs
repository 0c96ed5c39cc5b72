/*
 * Holds the version and the browse and activation callbacks, each checked for null once when the
 * factory is built, and pairs them with every license passed to Create to build a new
 * AboutViewModel; a null license throws before anything is built.
 */
using LorlaTo.Core.Activation;

using System;

using BaseFramework.Exceptions;


namespace LorlaTo.ViewModels
{
    public sealed class AboutViewModelFactory(Version version, Action<Uri> browse, Action<License> openActivation) : IAboutViewModelFactory
    {
        private readonly Version m_Version = version ?? throw new ParameterException(nameof(version), version);
        private readonly Action<Uri> m_Browse = browse ?? throw new ParameterException(nameof(browse), browse);
        private readonly Action<License> m_OpenActivation = openActivation ?? throw new ParameterException(nameof(openActivation), openActivation);


        public AboutViewModel Create(License license)
        {
            if(license == null)
                throw new ParameterException(nameof(license), license);

            return new AboutViewModel(license, m_Version, m_Browse, m_OpenActivation);
        }
    }
}
