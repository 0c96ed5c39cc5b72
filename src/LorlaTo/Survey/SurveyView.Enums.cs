/*
 * Declares two private enums nested in the SurveyView user control, so only SurveyView code can
 * use them.
 */
using System.Windows.Forms;

namespace LorlaTo.Survey;

public partial class SurveyView : UserControl
{
	private enum Mode
	{
		Empty,
		SurveySettings,
		Calibration,
		Work
	}

	private enum GroupingType
	{
		Ssid,
		PhyMode,
		Channel,
		Vendor,
		Security,
		FrequencyBand,
		Custom
	}
}
