/*
 * Binds an IWlanServiceProvider to one adapter. After checking arguments, each query or command is
 * forwarded to the provider together with that adapter's description. IsActive only stores a flag
 * and notifies listeners when its value changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;

namespace LorlaTo.Core.Data.Scan
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class AdapterServiceManagement : Notifying
    {
        public AdapterDescription AdapterDescription { get { return m_AdapterDescription; } }
        public bool IsActive
        {
            get { return m_IsActive; }
            set
            {
                // Assigning the current value again raises no notification.
                if (m_IsActive != value)
                {
                    m_IsActive = value;
                    RaisePropertyChangedEvent(nameof(IsActive));
                }
            }
        }

        /// <summary>
        /// The description is not checked against the provider; every later call passes it through
        /// unchanged.
        /// </summary>
        public AdapterServiceManagement(IWlanServiceProvider provider, AdapterDescription description)
        {
            if (provider == null)
                throw new ParameterException(nameof(provider), provider);

            m_Provider = provider;
            m_AdapterDescription = description;
            m_IsActive = false;
        }

        public AdapterStateType GetAdapterStateType() { return m_Provider.GetAdapterStateType(m_AdapterDescription); }

        public AdapterConnectionStateDescription GetAdapterConnectionStateDescription() { return m_Provider.GetAdapterConnectionStateDescription(m_AdapterDescription); }

        public ScanResult GetScanResult(bool isHiddenIncluded) { return m_Provider.GetScanResult(m_AdapterDescription, isHiddenIncluded); }

        /// <summary>
        /// Copies the provider's profile names into a new list and leaves out null entries.
        /// </summary>
        public List<string> GetProfiles()
        {
            var result = new List<string>();
            var profiles = m_Provider.GetProfiles(m_AdapterDescription);
            foreach (var profile in profiles)
            {
                if (profile != null)
                    result.Add(profile);
            }
            return result;
        }

        public string GetProfile(string profile)
        {
            if (profile == null)
                throw new ParameterException(nameof(profile), profile);
            return m_Provider.GetProfile(m_AdapterDescription, profile);
        }

        public void SetProfile(string ssid, string password, SecurityType security, bool hidden)
        {
            if (ssid == null)
                throw new ParameterException(nameof(ssid), ssid);
            // Passwords shorter than 8 characters are rejected before the provider sees them.
            // SecurityType values not defined in the enum, such as an arbitrary cast integer, are
            // rejected too.
            if (password == null || password.Length < 8)
                throw new ParameterException(nameof(password), password);
            if (!Enum.IsDefined(typeof(SecurityType), security))
                throw new ParameterException(nameof(security), security);
            m_Provider.SetProfile(m_AdapterDescription, ssid, password, security, hidden);
        }

        /// <summary>
        /// The bool results of this method and of ConnectBySsid and Disconnect come from the
        /// provider unchanged.
        /// </summary>
        public bool ConnectByProfile(string profile)
        {
            if (profile == null)
                throw new ParameterException(nameof(profile), profile);
            return m_Provider.ConnectByProfile(m_AdapterDescription, profile);
        }

        public bool ConnectBySsid(string ssid)
        {
            if (ssid == null)
                throw new ParameterException(nameof(ssid), ssid);
            return m_Provider.ConnectBySsid(m_AdapterDescription, ssid);
        }

        public bool Disconnect() { return m_Provider.Disconnect(m_AdapterDescription); }

        private readonly IWlanServiceProvider m_Provider;
        private readonly AdapterDescription m_AdapterDescription;
        private bool m_IsActive;

        private string GetDebuggerDisplay() { return $"{nameof(AdapterServiceManagement)}: {m_Provider.Description} :: {m_AdapterDescription}"; }
    }
}
