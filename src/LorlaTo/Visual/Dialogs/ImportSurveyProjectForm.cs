/*
 * Lets the user pick a project file, shows its zones and snapshots as a three-level checkbox tree,
 * and copies the checked zones into the current project. Browse reads the file into m_Project and
 * rebuilds the tree with every node checked. AfterCheck keeps parents and children in agreement,
 * then re-evaluates whether Import is enabled. Import walks the tree, strips unchecked snapshots
 * from the zone objects held in node tags, and appends each zone that keeps a snapshot to the
 * current project. The CurrentProjectChanged subscription keeps Import availability in step with
 * the current project.
 */
namespace LorlaTo.Visual.Dialogs
{
    using System;
    using System.Windows.Forms;

    using LorlaTo.Localization;
    using LorlaTo.Survey.Export.PDF;
    using LorlaTo.Visual.Controls;

    /// <summary>
    /// Import form for project.
    /// </summary>
    public partial class ImportSurveyProjectForm : DialogForm
    {
        /// <summary>
        /// Project (zones are details of project).
        /// </summary>
        private Core.Survey.Project m_Project;

        /// <summary>
        /// Inits calss.
        /// </summary>
        public ImportSurveyProjectForm()
        {
            // m_Project stays null until a file is read successfully; UpdateImportPossibility
            // treats null as nothing to import.
            m_Project = null;
            InitializeComponent();
            Text = Lang.SRV_IMP_CAPT_NORMAL;
            m_Browse_ImageButton.Text = Lang.SRV_IMP_BTN_BROWSE;
            m_Filepath_Label.Text = Lang.SRV_IMP_FILE_PATH_PLACEHOLDER;
            m_Cancel_ImageButton.Text = Lang.SRV_IMP_BTN_CANCEL;
            m_Import_ImageButton.Text = Lang.SRV_IMP_BTN_IMPORT;
            // Re-evaluates the Import button whenever the current project is replaced, since
            // imported zones are added to the current project.
            App.Components.ProjectManagement.CurrentProjectChanged += ProjectManagement_CurrentProjectChanged;
            // Removes the sample project, zone and snapshot nodes built in InitializeComponent, so
            // the tree is empty until a file is browsed.
            m_Project_SpecialTreeView.Nodes.Clear();
        }

        /// <summary>
        /// Updates IMPORT button abailability.
        /// </summary>
        private void UpdateImportPossibility()
        {
            // Only third-level snapshot nodes are inspected, so a checked project or zone node
            // alone does not count; the nested breaks stop at the first checked snapshot.
            var zone_selected = false;
            foreach (TreeNode node in m_Project_SpecialTreeView.Nodes)
            {
                foreach (TreeNode subnode in node.Nodes)
                {
                    foreach (TreeNode subsubnode in subnode.Nodes)
                    {
                        if (subsubnode.Checked)
                        {
                            zone_selected = true;
                            break;
                        }
                    }

                    if (zone_selected)
                    {
                        break;
                    }
                }

                if (zone_selected)
                {
                    break;
                }
            }

            // All four must hold: a current project to receive zones, a file that was read, at
            // least one zone in it, and a checked snapshot. For example, a file with two zones
            // whose snapshots are all unchecked leaves Import disabled.
            m_Import_ImageButton.Enabled = (
                (App.Components.ProjectManagement.CurrentProject != null) &&
                (m_Project != null) &&
                (m_Project.Zones.Count > 0) &&
                zone_selected
            );
        }

        /// <summary>
        /// Converts 'empty' string to 'no name'.
        /// </summary>
        /// <param name="name">Original name.</param>
        /// <returns>Converted name or original name.</returns>
        private string GetMaskedName(string name)
        {
            // Only the exact empty string is replaced; a null or whitespace-only name is returned
            // unchanged.
            if (name == string.Empty)
            { name = Lang.SRV_IMP_NO_NAME; }
            return name;
        }

        /// <summary>
        /// Lights checkbox in parent node when all its children are checked.
        /// </summary>
        /// <param name="node">Current node.</param>
        private void CheckUp(TreeNode node)
        {
            // Root nodes have no parent, which ends the recursion. The parent ends up checked
            // exactly when every sibling is checked, and each change moves one level up. For
            // example, unchecking one of three snapshots unchecks its zone, then the project.
            if (node.Parent != null)
            {
                var need_to_check = true;
                foreach (TreeNode sibling in node.Parent.Nodes)
                {
                    if (!sibling.Checked)
                    {
                        need_to_check = false;
                        break;
                    }
                }

                if (need_to_check)
                {
                    // Setting Checked only when it differs stops the recursion once the state is
                    // consistent. A change made in code raises AfterCheck with an action the
                    // handler ignores.
                    if (!node.Parent.Checked)
                    {
                        node.Parent.Checked = true;
                        CheckUp(node.Parent);
                    }
                }
                else
                {
                    if (node.Parent.Checked)
                    {
                        node.Parent.Checked = false;
                        CheckUp(node.Parent);
                    }
                }
            }
        }

        /// <summary>
        /// When node is gone unchecked - all children are unchecked, when
        /// checked - all children are checked.
        /// </summary>
        /// <param name="node">Current node.</param>
        private void CheckDown(TreeNode node)
        {
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    // Copies the node's state to every child that differs and descends into it; a
                    // child that already matches is not descended into.
                    if (child.Checked != node.Checked)
                    {
                        child.Checked = node.Checked;
                        CheckDown(child);
                    }
                }
            }
        }

        #region Events

        /// <summary>
        /// Browse button click event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        private void Browse_ImageButton_Click(object sender, EventArgs args)
        {
            // The parent form owns the dialog; nothing changes if the user cancels.
            if (m_Project_OpenFileDialog.ShowDialog(ParentForm) == DialogResult.OK)
            {
                // A null result marks a file that could not be read as a project. The tree and
                // label are reset, so content from an earlier file cannot be imported.
                m_Project = App.Components.ProjectManagement.ReadProject(m_Project_OpenFileDialog.FileName);
                if (m_Project == null)
                {
                    m_Project_SpecialTreeView.Nodes.Clear();
                    m_Filepath_Label.Text = Lang.SRV_IMP_FILE_PATH_PLACEHOLDER;
                    UpdateImportPossibility();
                    MsgForm.ShowDialog(this
                        , MsgForm.IconType.Error
                        , Lang.SRV_IMP_MB_CAPT_ERROR
                        , Lang.SRV_IMP_MB_INVALID_FILE_FORMAT
                        , MsgForm.ButtonsType.Ok
                        , false
                    );
                    return;
                }

                // Each node's Tag holds the model object itself, which Import casts back and
                // edits. Every node starts checked, so the whole file is selected by default.
                var project_node = new TreeNode(GetMaskedName(m_Project.Name));
                project_node.Tag = m_Project;
                project_node.Checked = true;
                foreach (var zone in m_Project.Zones)
                {
                    var zone_node = new TreeNode(GetMaskedName(zone.Name));
                    zone_node.Tag = zone;
                    zone_node.Checked = true;
                    foreach (var snapshot in zone.Snapshots)
                    {
                        var snapshot_node = new TreeNode(GetMaskedName(snapshot.Name));
                        snapshot_node.Tag = snapshot;
                        snapshot_node.Checked = true;
                        zone_node.Nodes.Add(snapshot_node);
                    }

                    project_node.Nodes.Add(zone_node);
                }

                // The old tree is replaced only after the new one is fully built.
                m_Project_SpecialTreeView.Nodes.Clear();
                m_Project_SpecialTreeView.Nodes.Add(project_node);
                m_Filepath_Label.Text = m_Project_OpenFileDialog.FileName;
                UpdateImportPossibility();
            }
        }

        /// <summary>
        /// Checks up/down.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        private void Project_SpecialTreeView_AfterCheck(object sender, TreeViewEventArgs args)
        {
            // Only user clicks and keys propagate. Checks made in code by CheckUp or CheckDown
            // raise nested AfterCheck events with another action, and this guard keeps them from
            // propagating again.
            if (
                    (args.Action == TreeViewAction.ByMouse) ||
                    (args.Action == TreeViewAction.ByKeyboard)
            )
            {
                CheckUp(args.Node);
                CheckDown(args.Node);
                UpdateImportPossibility();
            }
        }

        /// <summary>
        /// Applies project to current.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        private void Import_ImageButton_Click(object sender, EventArgs args)
        {
            foreach (TreeNode project_node in m_Project_SpecialTreeView.Nodes)
            {
                foreach (TreeNode zone_node in project_node.Nodes)
                {
                    // Zones from the read file are edited in place: unchecked snapshots are
                    // removed from zone.Snapshots before the zone is added.
                    var zone = (Core.Survey.Zone)zone_node.Tag;

                    var proper = false;
                    foreach (TreeNode snapshot_node in zone_node.Nodes)
                    {
                        if (snapshot_node.Checked)
                        {
                            proper = true;
                        }
                        else
                        {
                            // Removing from zone.Snapshots is possible here because the loop
                            // enumerates the tree nodes, not that collection.
                            zone.Snapshots.Remove((Core.Survey.Snapshot)snapshot_node.Tag);
                        }
                    }

                    if (proper)
                    {
                        // The name is revised by the current project before adding, and HasChanges
                        // marks the project as modified.
                        zone.Name = App.Components.ProjectManagement.CurrentProject.GetRevisedName(zone.Name);
                        App.Components.ProjectManagement.CurrentProject.Zones.Add(zone);
                        App.Components.ProjectManagement.CurrentProject.HasChanges = true;
                    }
                }
            }

            // Import is only enabled with a checked snapshot, so at least one zone was appended;
            // the last one becomes current, along with its first remaining snapshot.
            App.Components.ProjectManagement.CurrentZone =
                App.Components.ProjectManagement.CurrentProject.Zones[
                    App.Components.ProjectManagement.CurrentProject.Zones.Count - 1
                ];
            App.Components.ProjectManagement.CurrentSnapshot =
                App.Components.ProjectManagement.CurrentZone.Snapshots[0];
        }

        /// <summary>
        /// Current project changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        private void ProjectManagement_CurrentProjectChanged(object sender, EventArgs args)
        {
            // Keeps the Import button in step with the new current project.
            UpdateImportPossibility();
        }

        #endregion
    }
}
