using System.Threading;

namespace LorlaTo.Core.Data.Scan
{
   /// <summary>
   /// Wrapper interface to run http-based speed tests.
   /// </summary>
   public interface IHttpSpeedTestProvider
   {
      /// <summary>
      /// Runs download speed test by http.
      /// </summary>
      /// <param name="host">Host to check the connection.</param>
      /// <param name="bytes">Number of bytes to use in the test.</param>
      /// <param name="cancel">Speed test cancellation token.</param>
      /// <returns>Speed test result.</returns>
      double RunDownloadSpeedTest(string host, int bytes, CancellationToken cancel);

      /// <summary>
      /// Runs upload speed test by http.
      /// </summary>
      /// <param name="host">Host to check the connection.</param>
      /// <param name="bytes">Number of bytes to use in the test.</param>
      /// <param name="cancel">Speed test cancellation token.</param>
      /// <returns>Speed test result.</returns>
      double RunUploadSpeedTest(string host, int bytes, CancellationToken cancel);
   }
}
