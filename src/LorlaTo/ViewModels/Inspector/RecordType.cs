/*
 * Enum of inspector record kinds: scans, pauses, resumes and setting changes.
 */
using LorlaTo.Properties;

namespace LorlaTo.ViewModels.Inspector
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
