using System;
using System.Drawing;
using System.Windows.Forms;

using LorlaTo.Controls;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Policies;
using LorlaTo.Survey;
using LorlaTo.Localization;
using LorlaTo.Properties;
using LorlaTo.Visual.Controls;

namespace LorlaTo.Visual.Dialogs
{
	/// <summary>
	/// Projects selection dialog form.
	/// </summary>
	/// <term><b>Namespace:</b></term>
	/// <description>
	/// LorlaTo.Visual.Dialogs
	/// </description>
	/// <term><b>Assembly:</b></term>
	/// <description>
	/// LorlaTo
	/// </description>
	internal partial class DemoremiderProjectsForm : DialogForm
	{
		//
		// Fields
		//

		private readonly ImageSet m_BackgroundImageSet;
		/// <summary>
		/// Holds the label font saved on mouse enter so mouse leave can restore it; rows 0 and 1
		/// share this field, so it only ever holds the font of the row entered last.
		/// </summary>
		private Font m_Font;

		//
		// Constructors
		//

		/// <summary>
		/// Initializes a new instance of the <see cref="DemoremiderProjectsForm"/> class.
		/// </summary>
		/// <param name="license">License type to be shown.</param>
		/// <param name="feature">Feature to be shown.</param>
		/// <exception cref="ParameterException">'license' is undefined value of <see cref="LicenseType"/> type or
		/// 'feature' is undefined value of <see cref="AppFeatureType"/> type.</exception>
		public DemoremiderProjectsForm(LicenseType license, AppFeatureType feature)
		{
			// Enum.IsDefined rejects integers cast to the enum, so the switch below only ever sees
			// named values.
			if(!Enum.IsDefined(typeof(LicenseType), license))
			{
				throw new ParameterException("license", license);
			}

			if(!Enum.IsDefined(typeof(AppFeatureType), feature))
			{
				throw new ParameterException("feature", feature);
			}

			// Both header variants are added before any lookup; 840x324 is exactly twice the
			// 420x162 base, matching the header panel's size.
			m_BackgroundImageSet = new ImageSet();

			// Initializes background images gallery
			ImageVariant imageVariant = new ImageVariant(Properties.Resources.Pr_HeaderBackground_420x162, ImageScalePreset.ScaleBase, 1.0F);
			m_BackgroundImageSet.Variants.Add(imageVariant);

			imageVariant = new ImageVariant(Properties.Resources.Pr_HeaderBackground_840x324, ImageScalePreset.ScalePercentage200, 1.0F);
			m_BackgroundImageSet.Variants.Add(imageVariant);

			// Controls are created here, so every label and button text below must be set after
			// this call.
			InitializeComponent();

			// Determines the license name
			string licenseName;

			switch(license)
			{
			case LicenseType.Free:
				licenseName = Lang.GLOB_FREE;
				break;
			case LicenseType.Home:
				licenseName = Lang.GLOB_HOME;
				break;
			case LicenseType.Pro:
				licenseName = Lang.GLOB_PRO;
				break;
			case LicenseType.ProTechnician:
				licenseName = Lang.GLOB_TECHNICIAN_PRO;
				break;
			case LicenseType.Enterprise:
				licenseName = Lang.GLOB_ENTERPRISE;
				break;
			case LicenseType.EnterpriseTechnician:
				licenseName = Lang.GLOB_TECHNICIAN_ENTERPRISE;
				break;
			case LicenseType.Unlimited:
				licenseName = Lang.GLOB_UNLIMITED;
				break;
			// Defined values not listed above fall back to the Free name instead of leaving the
			// caption blank.
			default:
				licenseName = Lang.GLOB_FREE;
				break;
			}

			// Determines the subcaption
			string subcaption;

			// Only Free with the Survey feature gets a lock notice; every other pair formats the
			// sub-header with an empty string.
			if(license == LicenseType.Free && feature == AppFeatureType.SurveyProjectCreationPossibility)
			{
				subcaption = string.Format(Lang.DMR_FREE_SURVEY_LOCKED, Lang.GLOB_FREE);
			}
			else
			{
				subcaption = string.Empty;
			}

			// Updates labels
			m_Caption_Label.Text = string.Format(Lang.DMR_HEADER, Lang.GLOB_PRODUCT_NAME, licenseName);
			m_SubCaption_Label.Text = string.Format(Lang.DMR_SUBHEADER, subcaption);
			m_Top_0_Label.Text = string.Format(Lang.DMR_SAMPLE_SURVEY_PROJECT, Lang.SRV_FIRST_SAMPLE_PROJECT_NAME);
			m_Bottom_0_Label.Text = Lang.DMR_FIRST_SAMPLE_SURVEY_PROJECT_DESCRIPTION;
			m_Top_1_Label.Text = string.Format(Lang.DMR_SAMPLE_SURVEY_PROJECT, Lang.SRV_SECOND_SAMPLE_PROJECT_NAME);
			m_Bottom_1_Label.Text = Lang.DMR_SECOND_SAMPLE_SURVEY_PROJECT_DESCRIPTION;
			m_Top_2_Label.Text = string.Format(Lang.DMR_SAMPLE_SURVEY_PROJECT, Lang.DMR_NEXT_SAMPLE_SURVEY_PROJECT);
			m_Bottom_2_Label.Text = Lang.DMR_NEXT_SAMPLE_SURVEY_PROJECT_DESCRIPTION;

			// Updates buttons
			m_CancelCmd_ImageButton.Text = Lang.DMR_BTN_CANCEL;
			m_UpgradeCmd_ImageButton.Text = Lang.DMR_BTN_UPGRADE;
			m_ActivateCmd_ImageButton.Text = Lang.DMR_BTN_ACTIVATE;
		}

        //
		// Events
		//

		/// <summary>
		/// Occurs when user request activation.
		/// </summary>
		public event EventHandler ActivateRequested;

		/// <summary>
		/// Occurs when user request upgrade.
		/// </summary>
		public event EventHandler UpgradeRequested;

		/// <summary>
		/// Occurs when user request sample project.
		/// </summary>
		public event SampleProjectTypeEventHandler SampleProjectRequested;

        //
		// Methods (override)
		//

		/// <inheritdoc />
		protected override void OnShown(EventArgs args)
		{
			// Raise 'Shown' event
			base.OnShown(args);

			// Determines the background image according to display DPI
			float dpiScale;

			// CreateGraphics needs the window handle, which exists once the form is shown, so the
			// display's real DPI is read here rather than in the constructor.
			using(Graphics graphics = CreateGraphics())
			{
				// 96 DPI is the 100% baseline, and the smaller axis is used. Example: 192 DPI
				// gives 2.0, the factor the 840x324 variant is registered under; 120 DPI gives
				// 1.25.
				dpiScale = Math.Min(graphics.DpiX, graphics.DpiY) / 96.0f;
			}

            // Replaces the 420x162 image the designer assigns; Invalidate makes the new image
            // paint at once.
            m_TopLayout_TableLayoutPanel.BackgroundImage = m_BackgroundImageSet.GetCompatibleImage(dpiScale);
			m_TopLayout_TableLayoutPanel.Invalidate();
		}

		//
		// Methods (raizing events)
		//

		/// <summary>
		/// Raises the <see cref="ActivateRequested"/> event.
		/// </summary>
		/// <param name="args">Event data.</param>
		/// <exception cref="ParameterException"><paramref name="args"/> is a <c>null</c>.</exception>
		protected virtual void OnActivateRequested(EventArgs args)
		{
			// The click handlers always pass EventArgs.Empty; this check guards callers from
			// derived forms.
			if(null == args)
			{
				throw new ParameterException("args", args);
			}

			// Invoke ActivateRequested
			ActivateRequested?.Invoke(this, args);
		}

		/// <summary>
		/// Raises the <see cref="UpgradeRequested"/> event.
		/// </summary>
		/// <param name="args">Event data.</param>
		/// <exception cref="ParameterException"><paramref name="args"/> is a <c>null</c>.</exception>
		protected virtual void OnUpgradeRequested(EventArgs args)
		{
			if(null == args)
			{
				throw new ParameterException("args", args);
			}

			// Invoke UpgradeRequested
			UpgradeRequested?.Invoke(this, args);
		}

		/// <summary>
		/// Raises the <see cref="SampleProjectRequested"/> event.
		/// </summary>
		/// <param name="args">Event data.</param>
		/// <exception cref="ParameterException"><paramref name="args"/> is a <c>null</c>.</exception>
		protected virtual void OnSampleProjectRequested(SampleProjectTypeEventArgs args)
		{
			// Callers must pass event data naming the chosen sample project; null throws before
			// any handler runs.
			if(null == args)
			{
				throw new ParameterException("args", args);
			}

			// Invoke SampleProjectRequested
			SampleProjectRequested?.Invoke(this, args);
		}

		//
		// Event handlers
		//

		/// <summary>
		/// CaptionLayout_FlowLayoutPanel_MouseDown
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">Event data.</param>
		private void CaptionLayout_FlowLayoutPanel_MouseDown(object sender, MouseEventArgs args)
		{
			// Only the left button starts a drag; other buttons leave the borderless window where
			// it is.
			if(MouseButtons.Left != args.Button)
			{
				return;
			}

			// Enable dragging this window by its client area
			FormHelper.DragMove(this);
		}

		/// <summary>
		/// ActivateCmd_ImageButton_Click
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">Event data.</param>
		private void ActivateCmd_ImageButton_Click(object sender, EventArgs args)
		{
			// Raise ActivateRequested event
			OnActivateRequested(EventArgs.Empty);
		}

		/// <summary>
		/// UpgradeCmd_ImageButton_Click
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">Event data.</param>
		private void UpgradeCmd_ImageButton_Click(object sender, EventArgs args)
		{
			// Raise UpgradeRequested event
			OnUpgradeRequested(EventArgs.Empty);
		}

		/// <summary>
		/// HotRegion_0_MouseEnter
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">Event data.</param>
		private void HotRegion_0_MouseEnter(object sender, EventArgs args)
		{
			// Underline link
			m_Font = m_Top_0_Label.Font;
			// The saved font must be captured before the underlined copy replaces it, or leave
			// would restore the underlined font.
			m_Top_0_Label.Font = new Font(m_Font, FontStyle.Underline);
		}

		/// <summary>
		/// HotRegion_0_MouseLeave
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">Event data.</param>
		private void HotRegion_0_MouseLeave(object sender, EventArgs args)
		{
			// Revert underline
			m_Top_0_Label.Font = m_Font;
		}

		/// <summary>
		/// HotRegion_0_Click
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">Event data.</param>
		private void HotRegion_0_Click(object sender, EventArgs args)
		{
			// Creates event data
			SampleProjectTypeEventArgs eventArgs = new SampleProjectTypeEventArgs(SampleProjectType.HomeOfficeAndFamilySpace);

			// Close this dialog
			Close();

			// Raise SampleProjectRequested event
			OnSampleProjectRequested(eventArgs);
		}

		/// <summary>
		/// HotRegion_1_MouseEnter
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">Event data.</param>
		private void HotRegion_1_MouseEnter(object sender, EventArgs args)
		{
			// Underline link
			m_Font = m_Top_1_Label.Font;
			// Same order as row 0: save the label's own font first, then swap in the underlined
			// copy.
			m_Top_1_Label.Font = new Font(m_Font, FontStyle.Underline);
		}

		/// <summary>
		/// HotRegion_1_MouseLeave
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">Event data.</param>
		private void HotRegion_1_MouseLeave(object sender, EventArgs args)
		{
			// Revert underline
			m_Top_1_Label.Font = m_Font;
		}

		/// <summary>
		/// HotRegion_1_Click
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="args">Event data.</param>
		private void HotRegion_1_Click(object sender, EventArgs args)
		{
			// Creates event data
			SampleProjectTypeEventArgs eventArgs = new SampleProjectTypeEventArgs(SampleProjectType.SingleFamilyHouse);

			// Close this dialog
			Close();

			// Raise SampleProjectRequested event
			OnSampleProjectRequested(eventArgs);
		}
	}
}
