/*
 * A preferences tab that ties three survey settings to its controls: the autosave interval, the
 * scan count and the sample point marker type. Two dictionaries map localized combo captions to
 * stored values. The constructor fills them, puts their keys into the combos and calls Reload,
 * which selects the items that match Settings.Default. Each handler maps the chosen caption back
 * to its value, writes it to Settings.Default and saves at once. Autosave intervals other than
 * Disable need an activation feature check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using LorlaTo.Localization;
using LorlaTo.Message;
using LorlaTo.Preferences;
using LorlaTo.Survey;
using LorlaTo.Core.Activation;

using LorlaTo.Properties;

namespace LorlaTo.Preferences
{
	public partial class SurveyTabControl : UserControl
	{
		#region -= definitions =-

		// save
		Dictionary<string, AutoSaveIntervalType>    m_AutoSaveIntervalTypesDictionary;
		/// <summary>
		/// Marker type codes 0, 1 and 2, as stored in ScanPointMarkerType.
		/// </summary>
		Dictionary<string, int>						m_SamplePointMarkerDictionary;

		/// <summary>
		/// Caption of the last accepted autosave choice; the combo reverts to it when the feature
		/// check fails.
		/// </summary>
		string m_AutosaveTimeSpanLastKey;

		#endregion

		#region -= constructors =-

		public SurveyTabControl()
		{
			// The captions serve as both combo items and lookup keys, so they must be distinct.
			// The 1, 5 and 30 are the minute counts formatted into them.
			m_AutoSaveIntervalTypesDictionary   = new Dictionary<string, AutoSaveIntervalType>(4)
			{
				{ Lang.PREF_SRV_CMB_DISABLE_AUTOSAVE, AutoSaveIntervalType.Disable         },
				{ string.Format( Lang.PREF_SRV_CMB_AUTOSAVE_INTERVAL, 1, Lang.GLOB_MIN ), AutoSaveIntervalType.ShortInterval   },
				{ string.Format( Lang.PREF_SRV_CMB_AUTOSAVE_INTERVAL, 5, Lang.GLOB_MIN ), AutoSaveIntervalType.RegularInterval },
				{ string.Format( Lang.PREF_SRV_CMB_AUTOSAVE_INTERVAL, 30, Lang.GLOB_MIN ), AutoSaveIntervalType.LongInterval },
			};

			m_SamplePointMarkerDictionary   = new Dictionary<string, int>(3)
			{
				{ Lang.PREF_SRV_CMB_WITHOUT_MARKERS, 0                      },
				{ Lang.PREF_SRV_CMB_SIMPLE_MARKERS, 1                      },
				{ Lang.PREF_SRV_CMB_DETAILED_MARKERS, 2                      },
			};

			InitializeComponent();

			// lang
			m_AutosaveTimeSpan_Label.Text           = Lang.PREF_SRV_AUTOSAVE_INTERVAL;
			m_ScanCount_Label.Text                  = Lang.PREF_SRV_NUMBER_OF_MEASUREMENTS;
			m_SamplePointMarker_Label.Text          = Lang.PREF_SRV_MARKER_TYPE;

            // Replaces the designer's placeholder items so that the selected item text always
            // matches a dictionary key.
            m_AutosaveTimeSpan_ComboBox.Items.Clear();
			m_AutosaveTimeSpan_ComboBox.Items.AddRange( m_AutoSaveIntervalTypesDictionary.Keys.ToArray() );

			m_SamplePointMarker_ComboBox.Items.Clear();
			m_SamplePointMarker_ComboBox.Items.AddRange( m_SamplePointMarkerDictionary.Keys.ToArray() );

			Reload();
		}

		#endregion

		#region -= public method =-

		/// <summary>
		/// перезагрузка элементов управления
		/// </summary>
		public void Reload()
		{
			/* ASP */
			string key = m_AutoSaveIntervalTypesDictionary.Single( o => ( o.Value == Settings.Default.SurveyAutoSaveIntervalType ) ).Key;
			// Single throws if the stored value matches no entry. Selecting the item also raises
			// SelectedIndexChanged.
			m_AutosaveTimeSpan_ComboBox.SelectedItem = key;
			m_AutosaveTimeSpanLastKey = key;

			/* SCT */
			m_ScanCount_TrackBar.Value = Settings.Default.SurveyScanCount;
			m_ScanCountValue_Label.Text = Settings.Default.SurveyScanCount.ToString();

			key = m_SamplePointMarkerDictionary.Single( o => ( o.Value == Settings.Default.ScanPointMarkerType ) ).Key;
			m_SamplePointMarker_ComboBox.SelectedItem = key;
		}

		#endregion

		#region -= user interaction =-

		#region -= autosave interval =-

		private void AutosaveTimeSpan_ComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			var cmb = ( ComboBox )sender;
			string selectedItem = ( string )cmb.Items[cmb.SelectedIndex];
			AutoSaveIntervalType type = m_AutoSaveIntervalTypesDictionary[selectedItem];

			if( Settings.Default.SurveyAutoSaveIntervalType != type ) {
				// Disable is always accepted; any interval needs UsingFeature to return true.
				if( ( type == AutoSaveIntervalType.Disable )
				|| Program.Base.Activator.UsingFeature( AppFeature.SurveyProjectAutoSavePossibility ) ) {
					m_AutosaveTimeSpanLastKey = selectedItem;
					Settings.Default.SurveyAutoSaveIntervalType = type;
					Settings.Default.Save();
				} else {
					// This re-enters the handler with the old caption, whose type equals the
					// stored one, so it stops there.
					cmb.SelectedItem = m_AutosaveTimeSpanLastKey;
				}
			}
		}

		#endregion

		#region -= scan count =-

		private void ScanCount_TrackBar_ValueChanged( object sender, EventArgs e )
		{
			var track = ( TrackBar )sender;

			// Updates only the label on every move; the value is stored in
			// ScanCount_TrackBar_ValueFixed.
			m_ScanCountValue_Label.Text = track.Value.ToString();
		}

		private void ScanCount_TrackBar_ValueFixed( object sender, EventArgs e )
		{
			var track = ( TrackBar )sender;

			Settings.Default.SurveyScanCount = track.Value;
			Settings.Default.Save();
		}

		#endregion

		#region -= sample points =-

		private void SamplePointMarker_ComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			var cmb = ( ComboBox )sender;
			string selectedItem = ( string )cmb.Items[cmb.SelectedIndex];
			// Writes and saves even when the value is unchanged, including the selection made by
			// Reload.
			int type = m_SamplePointMarkerDictionary[selectedItem];

			Settings.Default.ScanPointMarkerType = type;
			Settings.Default.Save();
		}
		#endregion

		#endregion
	}
}
