namespace LorlaTo.Core.Data.Scan
{
   /// <summary>
   /// Wraper interface for IE object parser.
   /// </summary>
   public interface IIeDataParser
   {
      /// <summary>
      /// Parses IE data and extract required info.
      /// </summary>
      /// <param name="ieData">IE data (without header).</param>
      /// <param name="bssid">6 bytes of bssid.</param>
      /// <param name="freqMHz">Frequency (MHz).</param>
      /// <returns>Parsed data.</returns>
      IeDataInfo Parse(byte[] ieData, byte[] bssid, int freqMHz);
   }
}
