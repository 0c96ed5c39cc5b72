using System;
using System.IO;
using System.Threading.Tasks;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Activation
{
   /// <summary>
   /// A client providing an API for key activation operations.
   /// </summary>
   public sealed class KeyActivator
   {
      private readonly IKeyActivatorClient m_Client;
      private readonly IDebug m_Debug;
      private License m_License;

      /// <summary>
      /// Gets an encrypted default key.
      /// </summary>
      public Key DefaultKey => new Key(m_Client.DefaultKey);

      /// <summary>
      /// Gets an encrypted reset key.
      /// </summary>
      public Key ResetKey => new Key(m_Client.ResetKey);

      /// <summary>
      /// Gets a current license data.
      /// </summary>
      public License License => m_License;

      /// <summary>
      /// Instantiates an instance of the key activator.
      /// </summary>
      public KeyActivator(IKeyActivatorClient client, IDebug debug = null)
      {
         if (client == null)
         {
            // The activator cannot work without a client, so construction fails immediately rather
            // than at the first call.
            throw new ParameterException(nameof(client), client);
         }

         m_Client = client;
         m_Debug = debug;
         m_License = new License();
      }

      /// <summary>
      /// Disposes disposables.
      /// </summary>
      public void Dispose()
      {
         (m_Client as IDisposable)?.Dispose();
      }

      /// <summary>
      /// Activates the license per existing cached activation key, actual after the last activation.
      /// </summary>
      /// <returns>Result whether the operation was run without errors.</returns>
      public Task<bool> ActivateLicense()
      {
         // The client call runs on a thread-pool task; any exception is logged and reported as
         // false, so callers never see a faulted task from this path.
         return Task.Factory.StartNew(() =>
         {
            var result = false;
            try
            {
               (bool status, License license) = m_Client.ActivateLicense();
               result = status;
               // The license is replaced only when the client call returns; on an exception the
               // previous license stays, which starts as an empty License from the constructor.
               m_License = license;
            }
            catch (Exception ex)
            {
               m_Debug?.Log(ImportanceType.Error, ex);
            }

            // The current license is logged on success and failure alike, so the log shows the
            // state after each attempt.
            m_Debug?.Log(ImportanceType.Debug, $"Current license: {m_License}");

            return result;
         });
      }

      /// <summary>
      /// Activates the license per user's activation key, call is async.
      /// </summary>
      /// <param name="key">Key to validate.</param>
      /// <returns>Error type or none if successful.</returns>
      public Task<ErrorType> ActivateLicenseByKey(Key key)
      {
         return Task.Factory.StartNew(() =>
         {
            // Unknown is returned whenever the client throws, so None from this method always
            // comes from the client itself.
            var result = ErrorType.Unknown;
            try
            {
               (ErrorType type, License license) = m_Client.ActivateLicenseByKey((string)key);
               result = type;
               // Whatever license the client returns replaces the current one, even when the error
               // type is not None.
               m_License = license;
            }
            catch (Exception ex)
            {
               m_Debug?.Log(ImportanceType.Error, ex);
            }

            m_Debug?.Log(ImportanceType.Debug, $"Current license: {m_License}");

            return result;
         });
      }

      /// <summary>
      /// Returns a request file for offline activation.
      /// </summary>
      /// <param name="key">Key to use for file creation.</param>
      /// <returns>String of prepared request file.</returns>
      public Task<string> GetRequestForKey(Key key)
      {
         return Task.Factory.StartNew(() =>
         {
            string result = null;
            try
            {
               // A null result means the client threw and the exception was logged; callers must
               // treat null as failure.
               result = m_Client.GetRequestForKey((string)key);
            }
            catch (Exception ex)
            {
               m_Debug?.Log(ImportanceType.Error, ex);
            }

            return result;
         });
      }

      /// <summary>
      /// Activates the license per offline activation response, call is async.
      /// </summary>
      /// <param name="response">Key response file content.</param>
      /// <returns>Result of key activation.</returns>
      public Task<ErrorType> ActivateLicenseByResponse(byte[] response)
      {
         // Null is rejected here, before the task starts, so this error reaches the caller
         // directly instead of being logged inside the task.
         if (response == null)
         {
            throw new ParameterException(nameof(response), response);
         }

         return Task.Factory.StartNew(() =>
         {
            var result = ErrorType.Unknown;
            try
            {
               (ErrorType type, License license) = m_Client.ActivateLicenseByResponse(response);
               result = type;
               m_License = license;
            }
            catch (Exception ex)
            {
               m_Debug?.Log(ImportanceType.Error, ex);
            }

            m_Debug?.Log(ImportanceType.Debug, $"Current license: {m_License}");

            return result;
         });
      }

      /// <summary>
      /// Returns a key information by reading a key of specified activation file.
      /// </summary>
      /// <param name="filepath">An activation file path to retrieve a key from.</param>
      /// <returns>Ket information response or null if any error occurred.</returns>
      public Task<KeyInformationResponse> GetKeyInformationFor(string filepath)
      {
         // This check runs synchronously, unlike the file-existence check, which runs inside the
         // task and yields null for a missing file.
         if (filepath == null)
         {
            throw new ParameterException(nameof(filepath), filepath);
         }

         return Task.Factory.StartNew(() =>
         {
            // Null stands for every failure here: missing file, bad key, or a client exception.
            KeyInformationResponse result = null;

            if (File.Exists(filepath))
            {
               try
               {
                  // An unparsable key from the file yields null without asking the client for key
                  // information.
                  if (Key.TryParse(m_Client.GetKeyFromActFile(filepath), out var key))
                  {
                     result = m_Client.CheckForKeyInformation((string)key);
                  }
               }
               catch (Exception ex)
               {
                  m_Debug?.Log(ImportanceType.Error, ex,
                     "An error occurred while retrieving activation key information.");
               }
            }

            return result;
         });
      }

      /// <summary>
      /// Returns a key information by given key.
      /// </summary>
      /// <param name="key">An activation key to retrieve information about.</param>
      /// <returns>Key information response or null if any error occurred.</returns>
      public Task<KeyInformationResponse> GetKeyInformationFor(Key key)
      {
         return Task.Factory.StartNew(() =>
         {
            KeyInformationResponse result = null;
            try
            {
               result = m_Client.CheckForKeyInformation((string)key);
            }
            catch (Exception ex)
            {
               m_Debug?.Log(ImportanceType.Error, ex,
                  "An error occurred while retrieving activation key information.");
            }

            return result;
         });
      }

      /// <summary>
      /// Checks if key is legacy paid.
      /// </summary>
      /// <param name="response">Key Information response.</param>
      /// <returns>Status.</returns>
      public bool IsKeyLegacyPaid(KeyInformationResponse response)
      {
         // The response is passed through unchecked; null handling is left to the client.
         return m_Client.IsKeyLegacyPaid(response);
      }

      /// <summary>
      /// Checks if key is actual paid.
      /// </summary>
      /// <param name="response">Key Information response.</param>
      /// <returns>Status.</returns>
      public bool IsKeyActualPaid(KeyInformationResponse response)
      {
         return m_Client.IsKeyActualPaid(response);
      }
   }
}
