using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Activation
{
   /// <summary>
   /// An abstraction considered for manipulating key activation process and its data.
   /// </summary>
   public interface IKeyActivatorClient
   {
      /// <summary>
      /// The trial key preceding any key activation.
      /// </summary>
      string DefaultKey { get; }

      /// <summary>
      /// The reset key that resets data to the default trial.
      /// </summary>
      string ResetKey { get; }

      /// <summary>
      /// Activates the license per existing cached activation key, actual after the last activation.
      /// </summary>
      /// <returns>Status and license model.</returns>
      /// <exception cref="ArgumentException">Raised if there is nothing to decode.</exception>
      /// <exception cref="ParameterException">Raised if there is nothing to decode.</exception>
      (bool, License) ActivateLicense();

      /// <summary>
      /// Activates the license per given activation key.
      /// </summary>
      /// <param name="key">Activation key to apply.</param>
      /// <returns>An error type and license model.</returns>
      /// <exception cref="ParameterException">Raised if input key is incorrect.</exception>
      (ErrorType, License) ActivateLicenseByKey(string key);

      /// <summary>
      /// Returns a request data per key, used mostly for offline activation.
      /// </summary>
      /// <param name="key">Activation key.</param>
      /// <returns>Request data string.</returns>
      /// <exception cref="ParameterException">Raised if input key is incorrect.</exception>
      string GetRequestForKey(string key);

      /// <summary>
      /// Activates the license per pre-decrypted response that was generated with a client's request data and
      /// enencrypted with a license key.
      /// </summary>
      /// <param name="response">Response sequence.</param>
      /// <returns>An error type and license model.</returns>
      /// <exception cref="ParameterException">Raised if input response is incorrect.</exception>
      /// <exception cref="ArgumentException">Raised if input response is incorrect.</exception>
      (ErrorType, License) ActivateLicenseByResponse(byte[] response);

      /// <summary>
      /// Provides the data on given activation key.
      /// </summary>
      /// <param name="key">The activation key.</param>
      /// <returns>Key information, null if request error occurred.</returns>
      /// <exception cref="ParameterException">Raised if input key is incorrect.</exception>
      KeyInformationResponse CheckForKeyInformation(string key);

      /// <summary>
      /// Returns the key extracted from activation file.
      /// </summary>
      /// <param name="filepath">File path.</param>
      /// <returns>The key from the file's data.</returns>
      /// <exception cref="ParameterException">Raised if input file path is incorrect.</exception>
      /// <exception cref="Exception">Raised if something goes wrong during the operation.</exception>
      string GetKeyFromActFile(string filepath);

      /// <summary>
      /// Checks if key is legacy paid.
      /// </summary>
      /// <param name="response">Key Information response.</param>
      /// <returns>Status.</returns>
      bool IsKeyLegacyPaid(KeyInformationResponse response);

      /// <summary>
      /// Checks if key is actual paid.
      /// </summary>
      /// <param name="response">Key Information response.</param>
      /// <returns>Status.</returns>
      bool IsKeyActualPaid(KeyInformationResponse response);
   }
}
