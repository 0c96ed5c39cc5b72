/*
 * Handles the survey view's project, zone and snapshot commands and keeps the toolbar, zone menu
 * and snapshot list in step with the current project. Button clicks and menu items change the
 * project model held by m_ProjectManagement; its CurrentProjectChanged,
 * CurrentZoneChanging/Changed and CurrentSnapshotChanged events then rebuild the zone menu and
 * snapshot list and switch SurveyWorkView between scan, calibration and visualization. The
 * snapshot list and each zone's Snapshots collection are kept index-aligned, and list positions
 * are used directly as collection indexes. Many commands first ask App.Current.Activator whether a
 * feature may be used and do nothing when it refuses. Busy and progress events from SurveyWorkView
 * may arrive off the UI thread and are marshalled back before controls are touched.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Survey;
using LorlaTo.Core.Translation;
using LorlaTo.Localization;
using LorlaTo.Survey;
using LorlaTo.Visual;
using LorlaTo.Visual.Controls;
using LorlaTo.Visual.Dialogs;
using LorlaTo.Visual.Presentations;
using LorlaTo.Visual.Rendering;
using MenuItem = LorlaTo.Controls.MenuItem;

namespace LorlaTo
{
    public partial class SurveyView : UserControl
    {
        #region Methods

        /// <summary>
        /// Makes the visualization button show the active visualization type. Outside sample
        /// projects, a type that the activator does not resolve is replaced by Signal and written
        /// back to HeatmapManagement. The button text is then copied from the context-menu item
        /// whose Tag equals that type; if no item matches, the text is left as it was.
        /// </summary>
        private void AdjustVisualizationTypeButton()
        {
            var visualizationType = HeatmapManagement.Default.VisualizationTypeCurrent;
            if (!m_ProjectManagement.CurrentProject.IsSampleProject &&
                !App.Current.Activator.IsFeatureResolved(AppFeature.SurveyVisualizationsSwitchingPossibility, visualizationType))
            {
                visualizationType = VisualizationType.Signal;
                HeatmapManagement.Default.VisualizationTypeCurrent = visualizationType;
            }
            foreach (MenuItem tsddi in m_VisualizationType_ContextMenuStrip.Items)
            {
                if (tsddi.Tag is VisualizationType && (VisualizationType)tsddi.Tag == visualizationType)
                {
                    m_VisualizationType_Button.Text = tsddi.Text;
                }
            }
        }

        /// <summary>
        /// Writes the current project to disk and returns whether that worked. With no current
        /// project nothing is written and true is returned. A cancelled file dialog returns false
        /// and leaves the project unchanged.
        /// </summary>
        public bool Save(bool saveAs = false)
        {
            var isSucceed = true;
            if (m_ProjectManagement.CurrentProject != null)
            {
                // A file dialog is shown for Save As, for a project that has never been saved and
                // for a legacy project, so a legacy file is never overwritten in place; otherwise
                // the stored path is reused.
                var filePath = (saveAs || m_ProjectManagement.CurrentProject.FilePath == null || m_ProjectManagement.CurrentProject.IsLegacy) ?
                    GetTargetFileNameForProject(m_ProjectManagement.CurrentProject) : m_ProjectManagement.CurrentProject.FilePath;
                if (filePath != null)
                {
                    isSucceed = ProjectManagement.WriteProject(filePath, m_ProjectManagement.CurrentProject);
                    // The path, the clean flag and the recent-files entry are updated only after a
                    // successful write, so a failed write keeps the project marked as changed.
                    if (isSucceed)
                    {
                        m_ProjectManagement.CurrentProject.FilePath = filePath;
                        m_ProjectManagement.CurrentProject.HasChanges = false;
                        ProjectManagement.AddRecentProjectFile(m_ProjectManagement.CurrentProject.FilePath);
                    }
                }
                else
                {
                    isSucceed = false;
                }
            }
            return isSucceed;
        }

        /// <summary>
        /// Asks the user for a .netspw target path and returns null when the dialog is not
        /// confirmed with OK.
        /// </summary>
        private string GetTargetFileNameForProject(Project project)
        {
            var dialog = new SaveFileDialog
            {
                Filter = string.Format("{0}|*.netspw", string.Format(Lang.GLOB_SURVEY_PROJECT_FILE_FILTER, Lang.GLOB_PRODUCT_NAME)),
                DefaultExt = "netspw"
            };
            // A project saved before opens the dialog in its folder with its file name minus the
            // extension, which DefaultExt adds back; a new project offers its project name
            // instead.
            if (project.FilePath != null)
            {
                dialog.InitialDirectory = System.IO.Path.GetDirectoryName(project.FilePath);
                dialog.FileName = System.IO.Path.GetFileNameWithoutExtension(project.FilePath);
            }
            else
            {
                dialog.FileName = project.Name;
            }
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }

        #endregion

        #region Event Handling Methods

        /// <summary>
        /// Drives the Continue button of the settings page. In SurveySettings mode it builds a new
        /// zone with one snapshot from the chosen map source and moves on; in Calibration mode it
        /// moves straight to scanning.
        /// </summary>
        private void SurveySettingsContinue_Button_Click(object sender, EventArgs args)
        {
            if (m_ViewMode == Mode.SurveySettings)
            {
                var isSucceed = true;
                var imageType = Mode.Calibration;
                Image image = null;
                double blankDensity = 0;
                // tryNext stays false when the local-file source has no image yet; the browse
                // dialog is opened instead and no zone is created on this click.
                var tryNext = false;
                if (ZoneCreationPage.CurrentMapSourceType == MapSourceType.LocalFile)
                {
                    if (ZoneCreationPage.MapImage != null)
                    {
                        imageType = Mode.Calibration;
                        image = ZoneCreationPage.MapImage;
                        tryNext = true;
                    }
                    else
                    {
                        ZoneCreationPage.PerformBrowseMapFile();
                    }
                }
                else if (ZoneCreationPage.CurrentMapSourceType == MapSourceType.Sample)
                {
                    imageType = Mode.Calibration;
                    image = Properties.Resources.Srv_SampleMap_3468x2400;
                    tryNext = true;
                }
                else if (ZoneCreationPage.CurrentMapSourceType == MapSourceType.Blank)
                {
                    // A blank map gets its density from the page, so it skips calibration and
                    // opens directly in Work mode. Local and sample maps go to Calibration.
                    imageType = Mode.Work;
                    image = ZoneCreationPage.GetBlankImage(out blankDensity);
                    tryNext = true;
                }
                if (tryNext)
                {
                    // The name is adjusted so it does not clash with an existing zone. If it had
                    // to change, the user confirms the new name, and answering No stops zone
                    // creation.
                    var zoneName = ProjectManagement.GetRevisedName(m_ProjectManagement.CurrentProject, ZoneCreationPage.ZoneName);
                    isSucceed = true;
                    if (!ZoneCreationPage.ZoneName.Equals(zoneName))
                    {
                        var msg = string.Format(Lang.SRV_MB_ZONE_NAME_EXISTS, ZoneCreationPage.ZoneName, zoneName);
                        var result = MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Question, Lang.SRV_MB_CAPT_ZONE_NAME_EXISTS,
                            msg, MsgForm.ButtonsType.YesNo, false);
                        if (result == DialogResult.No)
                        {
                            isSucceed = false;
                        }
                    }
                    if (isSucceed)
                    {
                        // The page also collects a project name only when it was opened to create
                        // a whole project, not to add a zone.
                        if (ZoneCreationPage.Appearance == ZoneCreationPageControl.AppearanceType.ForProject)
                        {
                            m_ProjectManagement.CurrentProject.Name = ZoneCreationPage.ProjectName;
                        }
                        var zone = new Zone { Name = zoneName };
                        // The snapshot is named with the current culture's long date pattern.
                        var snapshot = new Snapshot(image)
                        {
                            Name = DateTime.Now.ToString("D"),
                        };
                        // The diameter is computed from the snapshot's PixelsPerMeter before a
                        // blank map's density is assigned below; that assignment rescales it to
                        // blankDensity.
                        snapshot.GuessAreaDiameter = (float)(snapshot.PixelsPerMeter * ZoneCreationPage.CurrentBluePrintPreset.GetGuessAreaDiameterFromPreset(MapUnitType.Meters));
                        if (imageType == Mode.Work)
                        {
                            snapshot.PixelsPerMeter = (float)blankDensity;
                        }
                        // Zones are re-sorted by name after the add, so the new zone's position in
                        // the zone menu follows alphabetical order, not creation order.
                        zone.Snapshots.Add(snapshot);
                        m_ProjectManagement.CurrentProject.Zones.Add(zone);
                        m_ProjectManagement.CurrentProject.Zones.Sort((x, y) => x.Name.CompareTo(y.Name));
                        m_ProjectManagement.CurrentProject.HasChanges = true;
                        m_ProjectManagement.CurrentZone = zone;
                        m_ProjectManagement.CurrentSnapshot = snapshot;
                        // The work view mode is set before ViewMode so the work view is already in
                        // the right mode when the view switches pages.
                        SurveyWorkView.Mode = imageType == Mode.Work ? SurveyWorkView.ViewMode.Scan : SurveyWorkView.ViewMode.Calibration;
                        ViewMode = imageType;
                        // Portrait maps trigger the rotate prompt: OK turns the image 270 degrees,
                        // Yes turns it 90 degrees, and any other result keeps it as is. After a
                        // rotation the stored map size, the canvas size and the zoom are all
                        // refreshed to the new width and height.
                        if (snapshot.MapSize.Width < snapshot.MapSize.Height)
                        {
                            var rfm = new RotateQuestionForm();
                            var dr = rfm.ShowDialog();
                            if (dr == DialogResult.OK)
                            {
                                snapshot.MapImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                snapshot.UpdateMapSize();
                                SurveyWorkView.UpdateCanvasSize();
                                SurveyWorkView.ZoomFit();
                            }
                            else if (dr == DialogResult.Yes)
                            {
                                snapshot.MapImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                snapshot.UpdateMapSize();
                                SurveyWorkView.UpdateCanvasSize();
                                SurveyWorkView.ZoomFit();
                            }
                        }
                    }
                }
            }
            else if (m_ViewMode == Mode.Calibration)
            {
                SurveyWorkView.Mode = SurveyWorkView.ViewMode.Scan;
                ViewMode = Mode.Work;
            }
        }

        /// <summary>
        /// Drives the Back button. From SurveySettings it returns to Work mode with the current
        /// snapshot; from Calibration it drops the current zone, which is the one just created by
        /// Continue, and goes back to the settings page.
        /// </summary>
        private void SurveySettingsBack_Button_Click(object sender, EventArgs args)
        {
            if (m_ViewMode == Mode.SurveySettings)
            {
                // A snapshot that is already calculable reopens in visualization; otherwise
                // scanning resumes and the stop/resume button is re-evaluated.
                if (m_ProjectManagement.CurrentSnapshot.IsCalculable)
                {
                    SurveyWorkView.Mode = SurveyWorkView.ViewMode.Visualization;
                }
                else
                {
                    SurveyWorkView.Mode = SurveyWorkView.ViewMode.Scan;
                    AdjustStopResumeButton();
                }
                ViewMode = Mode.Work;
            }
            else if (m_ViewMode == Mode.Calibration)
            {
                m_ProjectManagement.CurrentProject.Zones.Remove(m_ProjectManagement.CurrentZone);
                m_ProjectManagement.CurrentProject.HasChanges = true;
                // After the removal the first remaining zone becomes current, or none when the
                // project has no zones left.
                if (m_ProjectManagement.CurrentProject.Zones.Count == 0)
                {
                    m_ProjectManagement.CurrentZone = null;
                }
                else
                {
                    m_ProjectManagement.CurrentZone = m_ProjectManagement.CurrentProject.Zones[0];
                }
                ViewMode = Mode.SurveySettings;
            }
        }

        /// <summary>
        /// Starts project creation only when the activator allows the project-creation feature.
        /// </summary>
        private void CreateProject_Button_Click(object sender, EventArgs args)
        {
            if (App.Current.Activator.UsingFeature(AppFeature.SurveyProjectCreationPossibility))
            {
                TryCreateProject();
            }
        }

        private void OpenProject_Button_Click(object sender, EventArgs args)
        {
            OpenProject();
        }

        /// <summary>
        /// The sample project to load is read from the clicked ImageButton's Tag; other senders or
        /// tags are ignored.
        /// </summary>
        private void OpenSampleProject_Button_Click(object sender, EventArgs args)
        {
            var ib = sender as ImageButton;
            if (ib != null)
            {
                SampleProjectType spt;
                if (ib.Tag is SampleProjectType)
                {
                    spt = (SampleProjectType)ib.Tag;
                    TryLoadProjectFromData(spt);
                }
            }
        }

        /// <summary>
        /// Recent-project buttons carry the file path in their Tag; a sender without a string Tag
        /// does nothing.
        /// </summary>
        private void OpenRecentProject_Button_Click(object sender, EventArgs args)
        {
            var ib = sender as ImageButton;
            if (ib != null)
            {
                var fileName = ib.Tag as string;
                if (fileName != null)
                {
                    TryLoadProjectFromFile(fileName, true);
                }
            }
        }

        private void ProjectManagement_CurrentProjectChanged(object sender, EventArgs args)
        {
            AdjustZoneListControls();
        }

        /// <summary>
        /// Prepares the settings page for a new zone in the current project, with a default zone
        /// name made unique within the project, and then shows that page.
        /// </summary>
        public void CreateZone()
        {
            ZoneCreationPage.Reset();
            ZoneCreationPage.Appearance = ZoneCreationPageControl.AppearanceType.ForZone;
            ZoneCreationPage.ZoneName = ProjectManagement.GetRevisedName(m_ProjectManagement.CurrentProject, Lang.SRV_DEFAULT_ZONE_NAME);
            ViewMode = Mode.SurveySettings;
        }

        /// <summary>
        /// Rebuilds the zone menu from the current project: one item per zone in Zones order, then
        /// a separator, then the Add Zone and Import Project commands. Because zone items come
        /// first, a zone item's index in the menu equals its index in Zones, which
        /// ZoneListMenuStrip_ItemClicked relies on.
        /// </summary>
        private void AdjustZoneListControls()
        {
            var project = m_ProjectManagement.CurrentProject;
            if (project != null)
            {
                ZoneListMenuStrip.Items.Clear();
                foreach (var zone in project.Zones)
                {
                    var mi = new MenuItem { Text = zone.Name, Padding = new Padding(10, 2, 10, 2) };
                    ZoneListMenuStrip.Items.Add(mi);
                }
                var msi = new MenuSeparator { Padding = new Padding(8, 1, 1, 1), BackColor = Color.White, ForeColor = Color.FromArgb(230, 230, 230) };
                ZoneListMenuStrip.Items.Add(msi);
                var addZoneItem = new MenuItem { Text = Lang.SRV_MI_ADD_ZONE, Padding = new Padding(10, 2, 10, 2) };
                ZoneListMenuStrip.Items.Add(addZoneItem);
                var importProjectItem = new MenuItem { Text = Lang.SRV_MI_IMPORT_PROJECT, Padding = new Padding(10, 2, 10, 2) };
                ZoneListMenuStrip.Items.Add(importProjectItem);
                // The button shows the current zone's name, or no text when there is no current
                // zone.
                ZoneListButton.Text = m_ProjectManagement.CurrentZone?.Name;
            }
            else
            {
                ZoneListMenuStrip.Items.Clear();
                ZoneListButton.Text = string.Empty;
            }
        }

        /// <summary>
        /// Tells the command items apart from zone items by comparing their text with the localized
        /// command captions; every other MenuItem is treated as a zone.
        /// </summary>
        private void ZoneListMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
        {
            var mi = args.ClickedItem as MenuItem;
            if (mi != null && m_ProjectManagement.CurrentProject != null)
            {
                if (mi.Text == Lang.SRV_MI_ADD_ZONE)
                {
                    // Zone creation is checked against the count the project would have after the
                    // add, for example 4 when 3 zones exist.
                    if (App.Current.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility) &&
                        App.Current.Activator.UsingFeature(AppFeature.SurveyZoneCreationPossibility, m_ProjectManagement.CurrentProject.Zones.Count + 1))
                    {
                        CreateZone();
                    }
                }
                else if (mi.Text == Lang.SRV_MI_IMPORT_PROJECT)
                {
                    // The import form is opened only when the import feature is allowed, and the
                    // zone menu is rebuilt only when the form returns OK.
                    if (App.Current.Activator.UsingFeature(AppFeature.SurveyProjectImportPossibility) &&
                        new ImportSurveyProjectForm(m_ProjectManagement).ShowDialog(ParentForm) == DialogResult.OK)
                    {
                        AdjustZoneListControls();
                    }
                }
                else
                {
                    ZoneListButton.Text = mi.Text;
                    // The menu index maps straight into Zones because AdjustZoneListControls adds
                    // the zone items first and in the same order.
                    m_ProjectManagement.CurrentZone = m_ProjectManagement.CurrentProject.Zones[ZoneListMenuStrip.Items.IndexOf(mi)];
                }
            }
        }

        /// <summary>
        /// Detaches the rename handler from the outgoing zone so that only the current zone's
        /// renames refresh the zone menu.
        /// </summary>
        private void ProjectManagement_CurrentZoneChanging(object sender, EventArgs args)
        {
            if (m_ProjectManagement.CurrentZone != null)
            {
                m_ProjectManagement.CurrentZone.NameChanged -= CurrentZone_NameChanged;
            }
        }

        /// <summary>
        /// Attaches the rename handler to the new zone, rebuilds both lists and selects the zone's
        /// first snapshot. A zone with no snapshots leaves CurrentSnapshot as it was.
        /// </summary>
        private void ProjectManagement_CurrentZoneChanged(object sender, EventArgs args)
        {
            if (m_ProjectManagement.CurrentZone != null)
            {
                m_ProjectManagement.CurrentZone.NameChanged += CurrentZone_NameChanged;
            }
            AdjustZoneListControls();
            AdjustSnapshotListControl();
            if (m_ProjectManagement.CurrentZone != null && m_ProjectManagement.CurrentZone.Snapshots.Count != 0)
            {
                m_ProjectManagement.CurrentSnapshot = m_ProjectManagement.CurrentZone.Snapshots[0];
            }
        }

        private void CurrentZone_NameChanged(object sender, EventArgs args)
        {
            AdjustZoneListControls();
        }

        /// <summary>
        /// Refills the snapshot list with the current zone's snapshot names in collection order, so
        /// list index i is Snapshots[i], and then updates which menu items are enabled.
        /// </summary>
        private void AdjustSnapshotListControl()
        {
            m_SnapshotListControl.Reset();
            var zone = m_ProjectManagement.CurrentZone;
            if (zone != null)
            {
                foreach (var snapshot in zone.Snapshots)
                {
                    m_SnapshotListControl.Add(snapshot.Name);
                }
            }
            AdjustSnapshotListControlMenuItems();
        }

        /// <summary>
        /// Renames the snapshot selected in the list. Blank input is not accepted and the stored
        /// name is trimmed before it is copied into the list entry.
        /// </summary>
        private void RenameSnapshot_MenuItem_Click(object sender, EventArgs args)
        {
            if (App.Current.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                int itemIndex = m_SnapshotListControl.ItemIndexCurrent;
                var snapshot = m_ProjectManagement.CurrentZone.Snapshots[itemIndex];
                var stringForm = new InlineStringForm(Lang.SRV_TB_CAPT_RENAME_SNAPSHOT, Lang.SRV_TB_SNAPSHOT_NAME)
                {
                    Value = snapshot.Name,
                    CanBeEmpty = false
                };
                if (stringForm.ShowDialog(ParentForm) == DialogResult.OK)
                {
                    snapshot.Name = stringForm.Value.Trim();
                    m_SnapshotListControl.ChangeName(itemIndex, snapshot.Name);
                }
            }
        }

        /// <summary>
        /// Edits the selected snapshot's description; an empty description is allowed and the text
        /// is stored without trimming.
        /// </summary>
        private void ChangeSnapshotDescription_MenuItem_Click(object sender, EventArgs args)
        {
            if (App.Current.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                int itemIndex = m_SnapshotListControl.ItemIndexCurrent;
                var snapshot = m_ProjectManagement.CurrentZone.Snapshots[itemIndex];
                var stringForm = new MultilineStringForm(Lang.SRV_TB_CAPT_DESCRIBE_SNAPSHOT, Lang.SRV_TB_SNAPSHOT_DESCRIPTION)
                {
                    Value = snapshot.Description,
                    CanBeEmpty = true
                };
                if (stringForm.ShowDialog(ParentForm) == DialogResult.OK)
                {
                    snapshot.Description = stringForm.Value;
                }
            }
        }

        /// <summary>
        /// Removes the selected snapshot only while the zone has more than one, so a zone never
        /// loses its last snapshot. The list then selects index 0.
        /// </summary>
        private void RemoveSnapshot_MenuItem_Click(object sender, EventArgs args)
        {
            if (m_ProjectManagement.CurrentZone.Snapshots.Count > 1 &&
                App.Current.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                var index = m_SnapshotListControl.ItemIndexCurrent;
                m_ProjectManagement.CurrentZone.Snapshots.RemoveAt(index);
                m_ProjectManagement.CurrentZone.HasChanges = true;
                m_SnapshotListControl.RemoveAt(index);
                m_SnapshotListControl.ItemIndexCurrent = 0;
                AdjustSnapshotListControlMenuItems();
            }
        }

        /// <summary>
        /// Adds a snapshot that uses the current snapshot's map image, scale and guess-area
        /// diameter, named after today's date and made unique within the zone. The creation feature
        /// is checked against the new count, for example 3 when the zone holds 2.
        /// </summary>
        private void AddSnapshot_MenuItem_Click(object sender, EventArgs args)
        {
            if (m_ProjectManagement.CurrentSnapshot != null &&
                App.Current.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility) &&
                    App.Current.Activator.UsingFeature(AppFeature.SurveySnapshotCreationPossibility, m_ProjectManagement.CurrentZone.Snapshots.Count + 1))
            {
                var source = m_ProjectManagement.CurrentSnapshot;
                var snapshot = new Snapshot(source.MapImage)
                {
                    Name = ProjectManagement.GetRevisedName(m_ProjectManagement.CurrentZone, DateTime.Now.ToString("D")),
                    PixelsPerMeter = source.PixelsPerMeter,
                    GuessAreaDiameter = source.GuessAreaDiameter,
                };
                m_ProjectManagement.CurrentZone.Snapshots.Add(snapshot);
                m_ProjectManagement.CurrentZone.HasChanges = true;
                m_SnapshotListControl.Add(snapshot.Name);
                // The new entry is last in both the list and Snapshots, so selecting Count - 1
                // selects the snapshot just added.
                m_SnapshotListControl.ItemIndexCurrent = m_SnapshotListControl.Count - 1;
                AdjustSnapshotListControlMenuItems();
            }
        }

        /// <summary>
        /// Lets the user pick snapshots of the current zone to merge into a new one. Only
        /// calculable snapshots can be ticked; the others are shown with a note that they have too
        /// few scan points.
        /// </summary>
        private void MergeSnapshots_MenuItem_Click(object sender, EventArgs args)
        {
            if (App.Current.Activator.UsingFeature(AppFeature.SurveySnapshotMergingPosibility))
            {
                var snapshotSelectorForm = new SnapshotSelectorForm();
                CheckList.Item item;
                foreach (var snapshot in m_ProjectManagement.CurrentZone.Snapshots)
                {
                    item = new CheckList.Item(snapshot.IsCalculable ? snapshot.Name : string.Format(Lang.SRV_MRG_NAME_FORMAT, snapshot.Name,
                        Lang.SRV_MRG_INSUFFICIENT_SCAN_POINTS), snapshot);
                    item.IsEnabled = snapshot.IsCalculable;
                    snapshotSelectorForm.Items.Add(item);
                }
                if (snapshotSelectorForm.ShowDialog(ParentForm) == DialogResult.OK)
                {
                    // The merged snapshot is built from the Tag of each ticked item, and all
                    // BSSIDs of its combined network list start out selected.
                    var snapshot = new Snapshot(snapshotSelectorForm.Items.Where(o => o.IsChecked).Select(o => o.Tag as Snapshot));
                    snapshot.Name = ProjectManagement.GetRevisedName(m_ProjectManagement.CurrentZone, Lang.SRV_DEFAULT_MERGED_SNAPSHOT_NAME);
                    snapshot.SelectedBssids = new System.Collections.Generic.List<string>(snapshot.GetFullNetworkList().Select(o => o.Bssid));
                    m_ProjectManagement.CurrentZone.Snapshots.Add(snapshot);
                    m_ProjectManagement.CurrentZone.HasChanges = true;
                    m_SnapshotListControl.Add(snapshot.Name);
                    m_SnapshotListControl.ItemIndexCurrent = m_SnapshotListControl.Count - 1;
                    AdjustSnapshotListControlMenuItems();
                }
            }
        }

        /// <summary>
        /// Rename and description need at least one snapshot; remove and merge need at least two,
        /// matching the count check in RemoveSnapshot_MenuItem_Click.
        /// </summary>
        private void AdjustSnapshotListControlMenuItems()
        {
            var count = m_SnapshotListControl.Count;
            m_RenameSnapshot_MenuItem.Enabled = count > 0;
            m_ChangeSnapshotDescription_MenuItem.Enabled = count > 0;
            m_RemoveSnapshot_MenuItem.Enabled = count > 1;
            m_MergeSnapshots_MenuItem.Enabled = count > 1;
        }

        /// <summary>
        /// Maps a list selection onto the model: index -1 clears the current snapshot, and any
        /// other index selects the snapshot at the same index in the current zone.
        /// </summary>
        private void SnapshotListControl_ItemIndexCurrentChanged(object sender, EventArgs args)
        {
            var slc = sender as SnapshotListControl;
            if (slc != null)
            {
                if (slc.ItemIndexCurrent == -1)
                {
                    m_ProjectManagement.CurrentSnapshot = null;
                }
                else
                {
                    m_ProjectManagement.CurrentSnapshot = m_ProjectManagement.CurrentZone.Snapshots[slc.ItemIndexCurrent];
                    AdjustStopResumeButton();
                }
            }
        }

        /// <summary>
        /// Moves the work view to visualization for a calculable snapshot and to scanning
        /// otherwise, then points the list at the same snapshot. With no snapshot the list
        /// selection is cleared. m_HasSurvey follows whether a snapshot is current, and
        /// HasSurveyChanged is raised each time.
        /// </summary>
        private void ProjectManagement_CurrentSnapshotChanged(object sender, EventArgs args)
        {
            if (m_ProjectManagement.CurrentSnapshot != null)
            {
                if (m_ProjectManagement.CurrentSnapshot.IsCalculable)
                {
                    SurveyWorkView.Mode = SurveyWorkView.ViewMode.Visualization;
                }
                else
                {
                    SurveyWorkView.Mode = SurveyWorkView.ViewMode.Scan;
                    AdjustStopResumeButton();
                }
                m_SnapshotListControl.ItemIndexCurrent = m_ProjectManagement.CurrentZone.Snapshots.IndexOf(m_ProjectManagement.CurrentSnapshot);
            }
            else
            {
                m_SnapshotListControl.ItemIndexCurrent = -1;
            }
            m_HasSurvey = m_ProjectManagement.CurrentSnapshot != null;
            OnHasSurveyChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Runs itself on the button's UI thread when called from another thread. The button needs
        /// a snapshot that is not read-only; during scanning it is also disabled while the work
        /// view is busy or while the snapshot is not yet calculable.
        /// </summary>
        private void AdjustStopResumeButton()
        {
            if (m_StopResume_Button.InvokeRequired)
            {
                m_StopResume_Button.Invoke(new Action(AdjustStopResumeButton));
                return;
            }
            m_StopResume_Button.Enabled = m_ProjectManagement.CurrentSnapshot != null &&
                !m_ProjectManagement.CurrentSnapshot.IsReadOnly &&
                (SurveyWorkView.Mode != SurveyWorkView.ViewMode.Scan || (!SurveyWorkView.IsBusy && m_ProjectManagement.CurrentSnapshot.IsCalculable));
        }

        /// <summary>
        /// Undo is possible while the work view is busy or once the current snapshot has at least
        /// one scan point.
        /// </summary>
        private void AdjustUndoButton()
        {
            m_Undo_Button.Enabled = m_ProjectManagement.CurrentSnapshot != null &&
                (SurveyWorkView.IsBusy || m_ProjectManagement.CurrentSnapshot.ScanPointCount != 0);
        }

        /// <summary>
        /// Only the switch from untoggled to toggled, which resumes scanning, needs the
        /// project-change feature; stopping a scan is never cancelled here.
        /// </summary>
        private void StopResume_Button_ToggledChanging(object sender, System.ComponentModel.CancelEventArgs args)
        {
            if (!m_StopResume_Button.IsToggled && !App.Current.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Toggled means scanning. Before leaving scan mode for visualization, the tree is checked
        /// for any ticked network, and if none is ticked the first child of the first root node is
        /// ticked.
        /// </summary>
        private void StopResume_Button_ToggledChanged(object sender, EventArgs args)
        {
            if (m_StopResume_Button.IsToggled)
            {
                SurveyWorkView.Mode = SurveyWorkView.ViewMode.Scan;
            }
            else
            {
                var isNobodyChecked = true;
                foreach (TreeNode node in NetworksTreeView.Nodes)
                {
                    // For a root node with children only the children are examined: if one is
                    // ticked the search stops, otherwise it moves on to the next root. The root's
                    // own check state is read only when it has no children.
                    if (node.Nodes.Count != 0)
                    {
                        foreach (TreeNode subNode in node.Nodes)
                        {
                            if (subNode.Checked)
                            {
                                isNobodyChecked = false;
                                break;
                            }
                        }
                        if (isNobodyChecked)
                        {
                            continue;
                        }
                        break;
                    }
                    if (node.Checked)
                    {
                        isNobodyChecked = false;
                        break;
                    }
                }
                if (isNobodyChecked && NetworksTreeView.Nodes.Count != 0 && NetworksTreeView.Nodes[0].Nodes.Count != 0)
                {
                    NetworksTreeView.PerformCheck(NetworksTreeView.Nodes[0].Nodes[0]);
                }
                SurveyWorkView.Mode = SurveyWorkView.ViewMode.Visualization;
            }
        }

        private void Undo_Button_Click(object sender, EventArgs args)
        {
            SurveyWorkView.Undo();
        }

        /// <summary>
        /// Sets the toolbar for the new work-view mode: scanning shows Stop and Undo and hides the
        /// legend, visualization shows Resume, the legend and the visualization type, and export is
        /// allowed only in visualization. Calibration only hides the progress view and blocks
        /// export.
        /// </summary>
        private void SurveyWorkView_ModeChanged(object sender, EventArgs args)
        {
            switch (SurveyWorkView.Mode)
            {
                case SurveyWorkView.ViewMode.Scan:
                    m_VisualizationType_Button.Visible = false;
                    m_StopResume_Button.IsToggled = true;
                    m_StopResume_Button.Text = Lang.SRV_BTN_STOP;
                    m_Undo_Button.Visible = true;
                    m_Legend_ImageBox.Visible = false;
                    m_RightLegendIcon_ImageBox.Visible = false;
                    m_LeftLegendIcon_ImageBox.Visible = false;
                    AdjustStopResumeButton();
                    ProgressView.Hide();
                    CanExport = false;
                    break;
                case SurveyWorkView.ViewMode.Visualization:
                    m_VisualizationType_Button.Visible = true;
                    m_StopResume_Button.IsToggled = false;
                    m_StopResume_Button.Text = Lang.SRV_BTN_RESUME;
                    m_Undo_Button.Visible = false;
                    m_Legend_ImageBox.Visible = true;
                    m_RightLegendIcon_ImageBox.Visible = true;
                    m_LeftLegendIcon_ImageBox.Visible = true;
                    AdjustStopResumeButton();
                    AdjustVisualizationTypeButton();
                    CanExport = true;
                    break;
                case SurveyWorkView.ViewMode.Calibration:
                    ProgressView.Hide();
                    CanExport = false;
                    break;
            }
        }

        /// <summary>
        /// Runs again on the UI thread when raised from a worker thread. While the work view is
        /// busy, switching zones or snapshots is blocked. When it becomes idle and the auto-save
        /// backup is expired, the backup is refreshed.
        /// </summary>
        private void SurveyWorkView_IsBusyChanged(object sender, EventArgs args)
        {
            if (InvokeRequired)
            {
                InvokeHelper.InvokeOperation(this, new EventHandler(SurveyWorkView_IsBusyChanged), new object[] { sender, args });
                return;
            }
            var isBusy = SurveyWorkView.IsBusy;
            AdjustStopResumeButton();
            ZoneListButton.Enabled = !isBusy;
            m_SnapshotListControl.Enabled = !isBusy;
            if (!isBusy && m_ProjectManagement.AutoSave.IsBackupExpired)
            {
                m_ProjectManagement.AutoSave.UpdateBackup();
            }
        }

        /// <summary>
        /// Runs again on the UI thread when needed. A value of 0 shows the progress view and brings
        /// it to the front, 100 hides it, and values in between only update the percentage.
        /// </summary>
        private void SurveyWorkView_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs args)
        {
            if (InvokeRequired)
            {
                InvokeHelper.InvokeOperation(this, new System.ComponentModel.ProgressChangedEventHandler(SurveyWorkView_ProgressChanged), new object[] { sender, args });
                return;
            }
            ProgressView.ProgressPercentage = args.ProgressPercentage;
            if (args.ProgressPercentage == 0)
            {
                ProgressView.Show();
                ProgressView.BringToFront();
            }
            else if (args.ProgressPercentage == 100)
            {
                ProgressView.Hide();
            }
        }

        /// <summary>
        /// Moves the tree selection to the node of the access point highlighted in the work view. A
        /// null BSSID is ignored, and nothing happens unless the selected node holds an access
        /// point with a different BSSID.
        /// </summary>
        private void SurveyWorkView_HighlightedBssidChanged(object sender, EventArgs args)
        {
            var bssid = SurveyWorkView.HighlightedBssid;
            if (bssid == null)
            {
                return;
            }
            var currentAP = NetworksTreeView.SelectedNode?.Tag as AccessPointSnapshot;
            if (currentAP != null && currentAP.Bssid != bssid)
            {
                var match = false;
                // Only second-level nodes are searched; the first node whose access point has the
                // BSSID is selected and the search ends.
                foreach (TreeNode parentNode in NetworksTreeView.Nodes)
                {
                    foreach (TreeNode node in parentNode.Nodes)
                    {
                        if (node.Tag is AccessPointSnapshot ap && ap.Bssid == bssid)
                        {
                            NetworksTreeView.SelectedNode = node;
                            match = true;
                            break;
                        }
                    }
                    if (match)
                    {
                        return;
                    }
                }
            }
        }

        #endregion

    }
}
