/*
 * Contract for the backend that performs activation: each method returns the raw text reply that
 * KeyActivator parses, and Log exposes its accumulated log text.
 */
namespace LorlaTo.Core.Policies
{
    public interface IKeyActivatorClient
    {
        #region Properties

        string Log { get; }
        #endregion
        #region Methods

        string ActivateLicense();
        string ActivateLicenseByKey(string key);
        string GetRequestForKey(string key);
        string ActivateLicenseByResponse(byte[] response);
        #endregion
    }
}
