/*
 * Lists the kinds of record data, with Unknown as zero, and declares the record event handler
 * signature.
 */
namespace LorlaTo.Core.Data.Inspector {
	public enum RecordDataType {
		Unknown = 0,
		Time,
		Rssi,
		Channel,
		PhyTypes,
		Security
	}
	public delegate void RecordEventHandler(object sender, RecordEventArgs args);
}
