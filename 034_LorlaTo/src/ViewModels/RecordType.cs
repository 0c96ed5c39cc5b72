/*
 * Kinds of record a RecordViewModel can show; only Scan is not special.
 */
namespace LorlaTo.ViewModels
{
	public enum RecordType
	{
		Scan,
		Resume,
		AdapterChange,
		ScanIntervalChange,
		Pause
	}
}
