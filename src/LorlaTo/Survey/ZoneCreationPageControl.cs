using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Core;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Policies;
using LorlaTo.Localization;
using LorlaTo.Properties;
using LorlaTo.Survey.Storages;
using LorlaTo.Visual;
using LorlaTo.Visual.Dialogs;

namespace LorlaTo.Survey
{
	/// <summary>
	/// Provides logical binding to styled translucent user control, that allowes to enter basic project/zone information within the survey creation wizard
	/// </summary>
	public partial class ZoneCreationPageControl : UserControl
	{
		#region FIELDS
		/// <summary>
		/// Size to fit map.
		/// </summary>
		private const double MAX_SIZE = 50;
		/// <summary>
		/// Normal scale: 100 pixels one meter.
		/// </summary>
		private const double DEFAULT_SCALE = 100.0;

		/// <summary>
		/// Determines AppearanceType options available for creation zone page.
		/// </summary>
		private AppearanceType m_Appearance;
		
		/// <summary>
		/// Current auto convert map size flag
		/// </summary>
		private Boolean m_AutoConvertMapSize;
		
		/// <summary>
		/// Value in ProjectNameTextBox
		/// </summary>
		private String m_ProjectName;
		
		/// <summary>
		/// Value in ZoneNameTextBox 
		/// </summary>
		private String m_ZoneName;
		
		/// <summary>
		/// Current map source option
		/// </summary>
		private MapSourceType m_CurrentMapSourceType;
		
		/// <summary>
		/// Path to the file with map
		/// </summary>
		private String m_MapFilePath;
		
		/// <summary>
		/// Current map image
		/// </summary>
		private Image m_MapImage;
		
		/// <summary>
		/// Current map width
		/// </summary>
		private Double m_MapWidth;
		
		/// <summary>
		/// Current map height
		/// </summary>
		private Double m_MapHeight;
		
		/// <summary>
		/// Option for map size - current size units.
		/// </summary>
		private MapUnitType m_CurrentMapUnits;
		
		/// <summary>
		/// Option for map size - current size preset.
		/// </summary>
		private BluePrintPresetType m_CurrentBluePrintPreset;
		#endregion

		/// <summary>
		/// Determines AppearanceType options available for creation zone page.
		/// </summary>
		public enum AppearanceType
		{
			/// <summary>
			/// Specifies that zone page will be displayed in project creation wizard and also allowes to specify project information.
			/// </summary>
			ForProject,

			/// <summary>
			/// Specifies that zone page will be displayed in zone creation wizard and do not allowes to specify project information.
			/// </summary>
			ForZone
		}

		#region PROPERTIES
		/// <summary>
		/// Determines AppearanceType options available for creation zone page.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(AppearanceType.ForProject)]
		public AppearanceType Appearance
		{
			get { return m_Appearance; }
			set
			{
				if (!Enum.IsDefined(typeof(AppearanceType), value))
				{
					throw new PropertyAssignmentException(value, "Appearance");
				}

				if (m_Appearance != value)
				{
					m_Appearance = value;

					switch (m_Appearance)
					{
						case AppearanceType.ForProject:
							ProjectNameLabel.Show();
							ProjectNameTextBox.Show();
							break;

						case AppearanceType.ForZone:
							ProjectNameLabel.Hide();
							ProjectNameTextBox.Hide();
							break;
					}
				}
			}
		}

		/// <summary>
		/// Say to application whether to automaticaly convert map size to new units on units change event.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		public Boolean AutoConvertMapSize
		{
			get { return m_AutoConvertMapSize; }
			set { m_AutoConvertMapSize = value; }
		}
		
		/// <summary>
		/// Project name in ProjectNameTextBox
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public String ProjectName
		{
			get
			{
				return m_ProjectName;
			}
			set
			{
				if (String.IsNullOrWhiteSpace(value))
				{
					throw new PropertyAssignmentException(value, "ProjectName");
				}

				if (m_ProjectName != value)
				{
					m_ProjectName = value;
					ProjectNameTextBox.Text = value;
				}
			}
		}

		/// <summary>
		/// Zone name in ZoneNameTextBox
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public String ZoneName
		{
			get
			{
				return m_ZoneName;
			}
			set
			{
				if (String.IsNullOrWhiteSpace(value))
				{
					throw new PropertyAssignmentException(value, "ZoneName");
				}

				if (m_ZoneName != value)
				{
					m_ZoneName = value;
					ZoneNameTextBox.Text = value;
				}
			}
		}

		/// <summary>
		/// Current map source option
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public MapSourceType CurrentMapSourceType
		{
			get
			{
				return m_CurrentMapSourceType;
			}
			set
			{
				if (!Enum.IsDefined(typeof(MapSourceType), value))
				{
					throw new PropertyAssignmentException(value, "CurrentMapSourceType");
				}

				if (m_CurrentMapSourceType != value)
				{
					MapSourceType oldSourceType = m_CurrentMapSourceType;

					// The field is assigned before the combo box is updated, so the handler's call
					// back into this setter sees an equal value and returns.
					m_CurrentMapSourceType = value;

					string itemText;

					switch (m_CurrentMapSourceType)
					{
						case MapSourceType.LocalFile:
						default:
							itemText = Lang.SRV_CMB_MAP_FROM_FILE;
							LocalFileMapParamsLayout.Show();
							LocalFileMapParamsLayout.BringToFront();
							break;

						case MapSourceType.Sample:
							itemText = Lang.SRV_CMB_SAMPLE_MAP;
							SampleMapParamsLayout.Show();
							SampleMapParamsLayout.BringToFront();
							break;

						case MapSourceType.Blank:
							itemText = Lang.SRV_CMB_BLANK_MAP;
							BlankMapParamsLayout.Show();
							BlankMapParamsLayout.BringToFront();
							break;
					}

					switch (oldSourceType)
					{
						case MapSourceType.LocalFile:
						default:
							LocalFileMapParamsLayout.Hide();
							break;

						case MapSourceType.Sample:
							SampleMapParamsLayout.Hide();
							break;

						case MapSourceType.Blank:
							BlankMapParamsLayout.Hide();
							break;
					}

					// Selecting the item raises SelectedIndexChanged. The handler re-enters this
					// setter as a no-op, because the field already holds the new value, and it
					// also resets CurrentMapUnits from Settings.Default.ViewUnits.
					MapSourceTypeComboBox.SelectedItem = itemText;
				}
			}
		}

		/// <summary>
		/// Path to file where map located
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public String MapFilePath
		{
			get
			{
				return m_MapFilePath;
			}
			set
			{
				if (m_MapFilePath != value)
				{
					m_MapFilePath = value;

					if (value == null)
					{
						MapFilePathLabel.Text = Lang.SRV_MAP_LOCATION_PATH_PLACEHOLDER;
					}
					else
					{
						MapFilePathLabel.Text = value;
					}

					// The previous image is dropped before loading, so a failed load leaves
					// MapImage null.
					m_MapImage = null;

					if (value != null)
					{
						LoadMapFile();
					}
				}
			}
		}

		/// <summary>
		/// Current map image
		/// </summary>
		[Browsable(false)]
		public Image MapImage
		{
			get
			{
				return m_MapImage;
			}
		}

		/// <summary>
		/// Width of the map in MapUnits
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public Double MapWidth
		{
			get
			{
				return m_MapWidth;
			}
			set
			{
				if ((value < 0.01) || (1000000 < value))
				{
					throw new PropertyAssignmentException(value, "MapWidth");
				}

				if (m_MapWidth != value)
				{
					m_MapWidth = value;
					// Setting Value raises ValueChanged, which calls this setter again with the
					// value just stored, so it returns without change.
					MapWidthNumericUpDown.Value = (Decimal) value;
				}
			}
		}

		/// <summary>
		/// Height of the map in MapUnits
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public Double MapHeight
		{
			get
			{
				return m_MapHeight;
			}
			set
			{
				if ((value < 0.01) || (1000000 < value))
				{
					throw new PropertyAssignmentException(value, "MapHeight");
				}

				if (m_MapHeight != value)
				{
					m_MapHeight = value;
					MapHeightNumericUpDown.Value = (Decimal) value;
				}
			}
		}

		/// <summary>
		/// Current map units
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public MapUnitType CurrentMapUnits
		{
			get
			{
				return m_CurrentMapUnits;
			}
			set
			{
				if (!Enum.IsDefined(typeof(MapUnitType), value))
				{
					throw new PropertyAssignmentException(value, "CurrentMapUnits");
				}

				if (m_CurrentMapUnits != value)
				{
					MapUnitType oldMapUnits = m_CurrentMapUnits;

					// The field is assigned before the combo box is updated, so
					// MapUnitsComboBox_SelectedIndexChanged re-enters this setter as a no-op.
					m_CurrentMapUnits = value;

					string itemText;

					switch (m_CurrentMapUnits)
					{
						case MapUnitType.Meters:
						default:
							itemText = string.Format(Lang.SRV_CMB_UNITS, Lang.GLOB_METERS);
							break;

						case MapUnitType.Feet:
							itemText = string.Format(Lang.SRV_CMB_UNITS, Lang.GLOB_FEET);
							break;
					}

					MapUnitsComboBox.SelectedItem = itemText;

					if (m_AutoConvertMapSize)
					{
						// The converted values go through the setters, so a result outside 0.01 to
						// 1000000 throws after the units have already changed.
						MapWidth = m_MapWidth.Convert(oldMapUnits, m_CurrentMapUnits);
						MapHeight = m_MapHeight.Convert(oldMapUnits, m_CurrentMapUnits);
					}
				}
			}
		}

		/// <summary>
		/// Current option for map size
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public BluePrintPresetType CurrentBluePrintPreset
		{
			get
			{
				return m_CurrentBluePrintPreset;
			}
			set
			{
				if (!Enum.IsDefined(typeof(BluePrintPresetType), value))
				{
					throw new PropertyAssignmentException(value, "CurrentBluePrintPreset");
				}

				if (m_CurrentBluePrintPreset != value)
				{
					m_CurrentBluePrintPreset = value;

					string itemText;

					switch (m_CurrentBluePrintPreset)
					{
						case BluePrintPresetType.ClosedOfficeSpaceOrAppartment:
						default:
							itemText = Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_0;
							break;

						case BluePrintPresetType.OfficeWithPrivacyWalls:
							itemText = Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_1;
							break;

						case BluePrintPresetType.LargeOpenIndoorArea:
							itemText = Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_2;
							break;

						case BluePrintPresetType.OutdoorRestrainedUrbanArea:
							itemText = Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_3;
							break;

						case BluePrintPresetType.OutdoorAreaWithMediumHousingDensity:
							itemText = Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_4;
							break;

						case BluePrintPresetType.LargeOpenOutdoorArea:
							itemText = Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_5;
							break;
					}

					// Without the SelectBluePrintPreset feature, the combo handler switches the
					// selection back to item 0. That sets this property to
					// ClosedOfficeSpaceOrAppartment, so a non-default preset does not stick.
					BluePrintPresetComboBox.SelectedItem = itemText;
				}
			}
		}
		#endregion

		#region CONSTRUCTOR
		/// <summary>
		/// Initializes new instance of ZoneCreationPageControl class
		/// </summary>
		public ZoneCreationPageControl()
		{
			m_Appearance = AppearanceType.ForProject;
			m_AutoConvertMapSize = true;
			
			m_ProjectName = Lang.SRV_DEFAULT_PROJECT_NAME;
			m_ZoneName = Lang.SRV_DEFAULT_ZONE_NAME;

			m_CurrentMapSourceType = MapSourceType.LocalFile;
			m_MapFilePath = null;
			m_MapImage = null;
			// These are set before InitializeComponent, which assigns 10 and 6 to the
			// NumericUpDowns. Their ValueChanged handlers then find equal values in the setters
			// and do nothing.
			m_MapWidth = 10d;
			m_MapHeight = 6d;
			m_CurrentMapUnits = MapUnitType.Meters;
			m_CurrentBluePrintPreset = BluePrintPresetType.ClosedOfficeSpaceOrAppartment;

			InitializeComponent();

			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			#region TRANSLATIONS APPLY

			ProjectNameLabel.Text = Lang.SRV_PROJECT_NAME;
			ProjectNameTextBox.Text = Lang.SRV_DEFAULT_PROJECT_NAME;
			ZoneNameLabel.Text = Lang.SRV_ZONE_NAME;
			ZoneNameTextBox.Text = Lang.SRV_DEFAULT_ZONE_NAME;

			MapSourceTypeLabel.Text = Lang.SRV_MAP_TYPE;
			MapSourceTypeComboBox.Items.Clear();
			// !!! do not use common word here! this code should be in strict order with CurrentMapSourceType setter code
			MapSourceTypeComboBox.Items.Add(Lang.SRV_CMB_MAP_FROM_FILE);
			MapSourceTypeComboBox.Items.Add(Lang.SRV_CMB_SAMPLE_MAP);
			MapSourceTypeComboBox.Items.Add(Lang.SRV_CMB_BLANK_MAP);
			// This raises SelectedIndexChanged, whose handler also applies
			// Settings.Default.ViewUnits to CurrentMapUnits.
			MapSourceTypeComboBox.SelectedIndex = 0;

			BrowseMapFileButton.Text = Lang.SRV_BTN_BROWSE_MAP;
			OpenMapFileDialog.Filter = GetSupportedImageExtensionsFilter();
			MapFilePathLabel.Text = Lang.SRV_MAP_LOCATION_PATH_PLACEHOLDER;

			SampleMapLabel.Text = Lang.SRV_SAMPLE_MAP_PLACEHOLDER;

			MapWidthLabel.Text = Lang.SRV_MAP_WIDTH;
			MapHeightLabel.Text = Lang.SRV_MAP_HEIGHT;
			MapUnitsComboBox.Items.Clear();
			// !!! do not use common word here! this code should be in strict order with CurrentMapUnits setter code
			MapUnitsComboBox.Items.Add(string.Format(Lang.SRV_CMB_UNITS, Lang.GLOB_METERS));
			MapUnitsComboBox.Items.Add(string.Format(Lang.SRV_CMB_UNITS, Lang.GLOB_FEET));
			MapUnitsComboBox.SelectedIndex = 0;

			BluePrintPresetLabel.Text = Lang.SRV_BLUEPRINT_PRESET_TYPE;
			BluePrintPresetComboBox.Items.Clear();
			// !!! do not use common word here! this code should be in strict order with CurrentBluePrintPreset setter code
			BluePrintPresetComboBox.Items.Add(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_0);
			BluePrintPresetComboBox.Items.Add(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_1);
			BluePrintPresetComboBox.Items.Add(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_2);
			BluePrintPresetComboBox.Items.Add(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_3);
			BluePrintPresetComboBox.Items.Add(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_4);
			BluePrintPresetComboBox.Items.Add(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_5);
			BluePrintPresetComboBox.SelectedIndex = 0;

			#endregion

			// Register to settings changing event
			Settings.Default.PropertyChanged += Settings_PropertyChanged;
		}
		#endregion

		#region EVENT HANDLERS

		/// <summary>
		/// Called on property change in main settings class
		/// </summary>
		private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Only ViewUnits changes are mirrored, by moving the units combo box, so the combo
			// handler drives the unit change.
			var settings = sender as Settings;
			if (settings != null)
			{
				if (args.PropertyName == "ViewUnits")
				{
					// ViewUnits is used as an index, so it must follow the combo order: meters
					// first, feet second.
					MapUnitsComboBox.SelectedIndex = settings.ViewUnits;
				}
			}
		}

		/// <summary>
		/// Reset all parameters to their initial states
		/// </summary>
		public void Reset()
		{
			m_ProjectName = Lang.SRV_DEFAULT_PROJECT_NAME;
			m_ZoneName = Lang.SRV_DEFAULT_ZONE_NAME;
			ProjectNameTextBox.Text = m_ProjectName;
			ZoneNameTextBox.Text = m_ZoneName;
			// The source type is set first because its combo handler resets the units from
			// settings. The CurrentMapUnits assignment below then overrides that.
			CurrentMapSourceType = MapSourceType.LocalFile;
			MapFilePath = null;
			// Units are set before width and height. Any auto-conversion therefore acts on the old
			// sizes, and 10 by 6 are the values that remain.
			CurrentMapUnits = MapUnitType.Meters;
			MapWidth = 10d;
			MapHeight = 6d;
			CurrentBluePrintPreset = BluePrintPresetType.ClosedOfficeSpaceOrAppartment;
		}

		/// <summary>
		/// Shared for external call browse map file event, that will be shown to a user.
		/// </summary>
		public void PerformBrowseMapFile()
		{
			BrowseMapFileButton.PerformClick();
		}

		/// <summary>
		/// Image which describes blank map from user input parameters.
		/// </summary>
		/// <param name="scale">Scale in pixels per user unit.</param>
		public Image GetBlankImage(out double scale)
		{
			// Width and height are converted to meters. The scale
			// returned is therefore in pixels per meter.
			Image image;

			//recalculate map height, width and creation scale
			double width = Convert.ToDouble(MapWidth).Convert(CurrentMapUnits, MapUnitType.Meters);
			double height = Convert.ToDouble(MapHeight).Convert(CurrentMapUnits, MapUnitType.Meters);

			double ratio;

			// Caps the longer side at MAX_SIZE * DEFAULT_SCALE = 5000 pixels. For 10 by 6 meters
			// the ratio is 1, scale 100, and the bitmap is 1000x600. For 200 by 80 meters the
			// ratio is min(50/200, 50/80) = 0.25, scale 25, and the bitmap is 5000x2000.
			if ((width > MAX_SIZE) || (height > MAX_SIZE))
			{
				ratio = Math.Min(MAX_SIZE / width, MAX_SIZE / height);
			}
			else
			{
				ratio = 1;
			}

			scale = DEFAULT_SCALE * ratio;

			image = new Bitmap(Math.Max(1, (Int32) (scale*width)), Math.Max(1, (Int32) (scale*height)));

			using (Graphics g = Graphics.FromImage(image))
			{
				g.FillRectangle(Brushes.White, 0, 0, image.Width, image.Height);
			}

			return image;
		}

		/// <summary>
		/// Scale the image to fit to specified size.
		/// </summary>
		/// <param name="image">The image to be resized.</param>
		private static void ScaleImageToFitMax(ref Image image)
		{
			// Keeps the aspect ratio and only shrinks, never enlarges. For example, 8000x4000
			// gives ratio min(0.625, 1.25) = 0.625, so the result is 5000x2500. Null and images
			// already within the limit are left unchanged. When scaling happens, the original is
			// disposed and the caller's reference is replaced.
			var targetSize = new Size(5000, 5000);
			
			if (image != null)
			{
				if ((targetSize.Width < image.Width) || (targetSize.Height < image.Height))
				{
					double ratio = Math.Min((double)targetSize.Width / image.Width, (double)targetSize.Height / image.Height);
					targetSize = new Size((Int32) (ratio * image.Width), (Int32) (ratio * image.Height));
					Image updatedImage = new Bitmap(image, targetSize);
					image.Dispose();
					image = updatedImage;
				}
			}
		}

		/// <summary>
		/// Supported image extensions list.
		/// </summary>
		/// <returns>Available extensions.</returns>
		private static string[] GetSupportedImageExtensions()
		{
			// Built from the GDI+ encoders, so only formats the encoders report are listed.
			var encoders = ImageCodecInfo.GetImageEncoders();

			var extensions = encoders.Select(o => o.FilenameExtension);

			var src = string.Join(";", extensions);

			// Turns each encoder pattern list such as "*.JPG;*.JPEG" into lower-case entries
			// ".jpg" and ".jpeg", matching Path.GetExtension output after ToLower.
			return src.Replace("*.", ".").ToLower().Split(';');
		}

		/// <summary>
		/// Formed filter string for open image dialog
		/// </summary>
		/// <returns></returns>
		private static string GetSupportedImageExtensionsFilter()
		{
			// Filter entries are "description (patterns)|patterns" pairs joined by "|". The first
			// entry combines every encoder pattern, each encoder then gets its own entry, and
			// "*.*" comes last.
			var sb = new StringBuilder();
			var encoders = ImageCodecInfo.GetImageEncoders();

			var extensions = encoders.Select(o => o.FilenameExtension);

			string localString;

			var fe = string.Join(";", extensions).ToLower();
			var fe2 = fe.Replace(";", ", ");

			sb.AppendFormat("{0} ({1})|{2}", Lang.GLOB_ALL_IMAGE_FILES_FILTER, fe2, fe);

			foreach (var encoder in encoders)
			{
				fe = encoder.FilenameExtension.ToLower();
				fe2 = fe.Replace(";", ", ");

				// depending on translation may not be used for a while - just ignore this warning
				switch (encoder.FormatDescription)
				{
					case "BMP":
						localString = Lang.GLOB_BMP_FILE_FILTER;
						break;

					case "JPEG":
						localString = Lang.GLOB_JPEG_FILE_FILTER;
						break;

					case "GIF":
						localString = Lang.GLOB_GIF_FILE_FILTER;
						break;

					case "TIFF":
						localString = Lang.GLOB_TIFF_FILE_FILTER;
						break;

					case "PNG":
						localString = Lang.GLOB_PNG_FILE_FILTER;
						break;

					// Descriptions without a translated string are shown as GDI+ reports them.
					default:
						localString = encoder.FormatDescription;
						break;
				}

				sb.AppendFormat("|{0} ({1})|{2}", localString, fe2, fe);
			}

			sb.AppendFormat("|{0} (*.*)|*.*", Lang.GLOB_ALL_FILES_FILTER);

			return sb.ToString();
		}

		/// <summary>
		/// Load map image from file
		/// </summary>
		private void LoadMapFile()
		{
			if (m_MapFilePath != null)
			{
				try
				{
					// Any exception reaching here is logged and shown as an unsupported file, and
					// the path is then cleared.
					m_MapImage = WaitForm.ShowDialogFor<Image>(ParentForm, Lang.SRV_SPIN_WAIT, Lang.SRV_SPIN_IMAGE_LOADING, LoadMapImage, new object[] {m_MapFilePath});
				}
				catch (Exception ex)
				{
					App.Components.Debug.Log(ImportanceType.Error, ex, "Unable to open image for map.");
					MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Error, Lang.SRV_MB_CAPT_FILE_NOT_SUPPORTED, Lang.SRV_MB_FILE_NOT_SUPPORTED, MsgForm.ButtonsType.Ok);
					// This re-enters the MapFilePath setter with null. The label returns to the
					// placeholder, the image stays null, and no further load is attempted.
					MapFilePath = null;
				}
			}
		}

		/// <summary>
		/// Reads the file and returns a copy of the image, limited to 5000 by 5000 pixels.
		/// </summary>
		private Image LoadMapImage(string filepath)
		{
			Image updatedImage;
			try
			{
				using (var stream = File.OpenRead(filepath))
				using (var sourceImage = Image.FromStream(stream))
				{
					// Image.FromStream needs its stream open for the image's lifetime. Copying
					// into a new Bitmap lets both the stream and the source image be disposed
					// here.
					updatedImage = new Bitmap(sourceImage);
				}
				ScaleImageToFitMax(ref updatedImage);
			}
			catch
			{
				throw;
			}
			return updatedImage;
		}
		#endregion

		#region BUTTON EVENTS
		/// <summary>
		/// Called when project name textbox's content is changing.
		/// </summary>
		private void ProjectNameTextBox_Validating(object sender, CancelEventArgs args)
		{
			try
			{
				// The setter throws on empty or whitespace text. The previous name then stays
				// stored while the text box still shows the rejected text.
				ProjectName = ProjectNameTextBox.Text;
			}
			catch
			{
				args.Cancel = true;
			}
		}

		/// <summary>
		/// Called when zone name textbox's content is changing.
		/// </summary>
		private void ZoneNameTextBox_Validating(object sender, CancelEventArgs args)
		{
			try
			{
				ZoneName = ZoneNameTextBox.Text;
			}
			catch
			{
				args.Cancel = true;
			}
		}

		/// <summary>
		/// Called when map source type selected item is changing.
		/// </summary>
		private void MapSourceTypeComboBox_SelectedIndexChanged(object sender, EventArgs args)
		{
			var comboBox = sender as ComboBox;

			if (comboBox != null)
			{
				var itemText = comboBox.SelectedItem as string;

				if (itemText != null)
				{
					if (itemText.Equals(Lang.SRV_CMB_MAP_FROM_FILE))
					{
						CurrentMapSourceType = MapSourceType.LocalFile;
					}
					else if (itemText.Equals(Lang.SRV_CMB_SAMPLE_MAP))
					{
						CurrentMapSourceType = MapSourceType.Sample;
					}
					else if (itemText.Equals(Lang.SRV_CMB_BLANK_MAP))
					{
						CurrentMapSourceType = MapSourceType.Blank;
					}
				}
			}

			// Runs on every source change, including programmatic ones from the
			// CurrentMapSourceType setter. Negative ViewUnits values are clamped to 0 before the
			// cast. With AutoConvertMapSize on, a unit change also converts width and height.
			CurrentMapUnits = (MapUnitType) Math.Max(0, Settings.Default.ViewUnits);
		}
		#endregion

		#region MAP IMAGE EVENTS
		/// <summary>
		/// Called when item dragged on label.
		/// </summary>
		private void LocalFileMapParamsLayout_DragEnter(object sender, DragEventArgs args)
		{
			// A drop is allowed only for exactly one file whose extension is in the supported
			// list. Anything else gets DragDropEffects.None.
			var objects = (string[]) args.Data.GetData(DataFormats.FileDrop);
			args.Effect = DragDropEffects.None;
			if (objects != null && objects.Length == 1)
			{
				string file = Path.GetExtension(objects[0]).ToLower();

				if (GetSupportedImageExtensions().Contains(file))
				{
					args.Effect = DragDropEffects.Copy;
				}
			}
		}

		/// <summary>
		/// Called when item dropped on label.
		/// </summary>
		private void LocalFileMapParamsLayout_DragDrop(object sender, DragEventArgs args)
		{
			var objects = (string[]) args.Data.GetData(DataFormats.FileDrop);

			if (objects.Length == 1)
			{
				MapFilePath = objects[0];
			}
		}

		/// <summary>
		/// Called when browse button pressed.
		/// </summary>
		private void BrowseMapFileButton_Click(object sender, EventArgs args)
		{
			if (OpenMapFileDialog.ShowDialog(ParentForm) == DialogResult.OK)
			{
				MapFilePath = OpenMapFileDialog.FileName;
			}
		}
		#endregion

		#region MAP SIZE EVENTS
		/// <summary>
		/// Called when map width value changed.
		/// </summary>
		private void MapWidthNumericUpDown_ValueChanged(object sender, EventArgs args)
		{
			var numericUpDown = sender as NumericUpDown;

			if (numericUpDown != null)
			{
				MapWidth = (Double) numericUpDown.Value;
			}
		}

		/// <summary>
		/// Called when map height value changed.
		/// </summary>
		private void MapHeightNumericUpDown_ValueChanged(object sender, EventArgs args)
		{
			var numericUpDown = sender as NumericUpDown;

			if (numericUpDown != null)
			{
				MapHeight = (Double) numericUpDown.Value;
			}
		}

		/// <summary>
		/// Called when map units combo box selected item value changed.
		/// </summary>
		private void MapUnitsComboBox_SelectedIndexChanged(object sender, EventArgs args)
		{
			var comboBox = sender as ComboBox;

			if (comboBox != null)
			{
				var itemText = comboBox.SelectedItem as string;

				if (itemText != null)
				{
					if (itemText.Equals(string.Format(Lang.SRV_CMB_UNITS, Lang.GLOB_METERS)))
					{
						CurrentMapUnits = MapUnitType.Meters;
					}
					else if (itemText.Equals(string.Format(Lang.SRV_CMB_UNITS, Lang.GLOB_FEET)))
					{
						CurrentMapUnits = MapUnitType.Feet;
					}
				}
			}
		}
		#endregion

		#region ZONE SIZE EVENTS
		/// <summary>
		/// Called when zone size combo box selected item changed.
		/// </summary>
		private void BluePrintPresetComboBox_SelectedIndexChanged(object sender, EventArgs args)
		{
			var comboBox = sender as ComboBox;

			if (comboBox != null)
			{
				var itemText = comboBox.SelectedItem as string;

				if (itemText != null)
				{
					// Reassigning SelectedItem raises this handler again, and the SIZE_0 branch
					// then sets the preset. A restricted choice never reaches
					// CurrentBluePrintPreset.
					if (!itemText.Equals(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_0) && !App.Components.KeyActivator.UsingFeature(AppFeatureType.SelectBluePrintPreset))
					{
						comboBox.SelectedItem = Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_0;
					}
					else if (itemText.Equals(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_0))
					{
						CurrentBluePrintPreset = BluePrintPresetType.ClosedOfficeSpaceOrAppartment;
					}
					else if (itemText.Equals(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_1))
					{
						CurrentBluePrintPreset = BluePrintPresetType.OfficeWithPrivacyWalls;
					}
					else if (itemText.Equals(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_2))
					{
						CurrentBluePrintPreset = BluePrintPresetType.LargeOpenIndoorArea;
					}
					else if (itemText.Equals(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_3))
					{
						CurrentBluePrintPreset = BluePrintPresetType.OutdoorRestrainedUrbanArea;
					}
					else if (itemText.Equals(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_4))
					{
						CurrentBluePrintPreset = BluePrintPresetType.OutdoorAreaWithMediumHousingDensity;
					}
					else if (itemText.Equals(Lang.SRV_CMB_BLUEPRINT_PRESET_SIZE_5))
					{
						CurrentBluePrintPreset = BluePrintPresetType.LargeOpenOutdoorArea;
					}
				}
			}
		}
		#endregion
	}
}
