/*
 * Declares license activation calls by key, response bytes or file path; each returns a string.
 */
namespace LorlaTo.Core.Policies
{
	public interface IKeyActivatorClient
	{
		string Log { get; }

		string ActivateLicense();

		string ActivateLicenseByKey(string key);

		string GetRequestForKey(string key);

		string ActivateLicenseByResponse(byte[] response);

		string CheckForKeyInformation(string key);

		string GetKeyFromActFile(string filepath);
	}
}
