/*
 * Dialog that reads a project file, shows it as a checkbox tree of project, zones and snapshots,
 * and copies the zones with checked snapshots into the current project. User clicks on checkboxes
 * cascade up and down so that a parent is checked exactly when all its children are. The Import
 * button is enabled only when there is a current project, the loaded project has zones, and at
 * least one snapshot node is checked. This condition is checked again after browsing, after each
 * user check and when the current project changes. The button's DialogResult of OK closes the
 * dialog after its click handler runs.
 */
namespace LorlaTo.Survey.Import;

using LorlaTo.Controls;
using LorlaTo.Localization;
using LorlaTo.Survey.Export.PDF;
using System;
using System.ComponentModel;
using System.Windows.Forms;

public class ImportMasterForm : Form {
    private ProjectManagement m_ProjectManagement;
    /// <summary>
    /// Null until a file has been read successfully, and null again after a failed read.
    /// </summary>
    private Project? m_Project;
    private IContainer? components;
    private TableLayoutPanel InnerLayout;
    private FlowLayoutPanel BottomLayout;
    private TableLayoutPanel TopLayout;
    private LorlaTo.Controls.Button BrowseProjectBtn;
    private LorlaTo.Controls.Label ProjectFilePathLabel;
    private LorlaTo.Survey.Export.PDF.SpecialTreeView ProjectTreeView;
    private LorlaTo.Controls.Button ImportBtn;
    private LorlaTo.Controls.Button CancelBtn;
    private Separator BottomLayoutSeparator;
    private OpenFileDialog OpenProjectFileDialog;

    #region Main Methods

    /// <summary>
    /// The localized texts must be set after InitializeComponent, because that is where the
    /// controls are created. The tree is cleared to remove the placeholder nodes added by the
    /// designer.
    /// </summary>
    public ImportMasterForm(ProjectManagement management) {
        if (management == null) {
            throw new ArgumentNullException("management", "The value of the parameter is null.");
        }

        m_ProjectManagement = management;
        m_ProjectManagement.CurrentProjectChanged += ProjectManagement_CurrentProjectChanged;
        m_Project = null;

        InitializeComponent();
        Text = Lang.SRV_IMP_CAPT_NORMAL;
        BrowseProjectBtn.Text = Lang.SRV_IMP_BTN_BROWSE;
        ProjectFilePathLabel.Text = Lang.SRV_IMP_FILE_PATH_PLACEHOLDER;
        CancelBtn.Text = Lang.SRV_IMP_BTN_CANCEL;
        ImportBtn.Text = Lang.SRV_IMP_BTN_IMPORT;
        ProjectTreeView.Nodes.Clear();
    }

    #endregion

    #region Inner Methods

    /// <summary>
    /// Scans only the third level (snapshot nodes) and stops at the first checked one, so a checked
    /// zone whose snapshot list is empty does not count. Example: a project with one zone and no
    /// snapshots returns false even when every node is checked.
    /// </summary>
    private bool GetImportPossibility() {
        bool treeNodeIsSelected = false;
        foreach (TreeNode rootNode in ProjectTreeView.Nodes) {
            foreach (TreeNode zoneNode in rootNode.Nodes) {
                foreach (TreeNode surveyDataNode in zoneNode.Nodes) {
                    if (surveyDataNode.Checked) {
                        treeNodeIsSelected = true;
                        break;
                    }
                }
                if (treeNodeIsSelected) {
                    break;
                }
            }
            if (treeNodeIsSelected) {
                break;
            }
        }

        return (m_ProjectManagement.CurrentProject != null && m_Project != null && m_Project.Zones.Count != 0) && treeNodeIsSelected;
    }

    /// <summary>
    /// Only an empty string is replaced with the placeholder; a null name is returned unchanged.
    /// </summary>
    private string GetMaskedName(string name) {
        if (name == string.Empty) {
            name = Lang.SRV_IMP_NO_NAME;
        }

        return name;
    }

    /// <summary>
    /// Sets the parent to checked only when every sibling is checked, and to unchecked otherwise.
    /// It climbs further only when the parent's state actually changed. Example: a zone with
    /// snapshots A and B, all checked; unchecking A unchecks the zone, which then unchecks the
    /// root.
    /// </summary>
    private void CheckUp(TreeNode node) {
        if (node.Parent != null) {
            bool check = true;
            foreach (TreeNode treeNode in node.Parent.Nodes) {
                if (!treeNode.Checked) {
                    check = false;
                    break;
                }
            }

            if (check) {
                if (!node.Parent.Checked) {
                    node.Parent.Checked = true;
                    CheckUp(node.Parent);
                }
            } else {
                if (node.Parent.Checked) {
                    node.Parent.Checked = false;
                    CheckUp(node.Parent);
                }
            }
        }
    }

    /// <summary>
    /// Copies this node's state down to every descendant, recursing only into children whose state
    /// differed.
    /// </summary>
    private void CheckDown(TreeNode node) {
        if (node.Nodes.Count != 0) {
            foreach (TreeNode childNode in node.Nodes) {
                if (childNode.Checked != node.Checked) {
                    childNode.Checked = node.Checked;
                    CheckDown(childNode);
                }
            }
        }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// The form gets Escape first because KeyPreview is set in InitializeComponent. Setting
    /// DialogResult closes the modal dialog.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs args) {
        base.OnKeyDown(args);
        if (args.KeyCode == Keys.Escape) {
            DialogResult = DialogResult.Cancel;
        }
    }

    private void BrowseProjectButton_Click(object sender, EventArgs e) {
        if (OpenProjectFileDialog.ShowDialog(ParentForm) == DialogResult.OK) {
            // A null result means the file could not be read as a project. The tree, label and
            // button are then reset before the error is shown.
            m_Project = ProjectManagement.ReadProject(OpenProjectFileDialog.FileName);
            if (m_Project == null) {
                ProjectTreeView.Nodes.Clear();
                ProjectFilePathLabel.Text = Lang.SRV_IMP_FILE_PATH_PLACEHOLDER;
                ImportBtn.Enabled = false;
                MsgBox.Show(this, MsgBox.IconType.Error, Lang.SRV_IMP_MB_CAPT_ERROR, Lang.SRV_IMP_MB_INVALID_FILE_FORMAT);
            } else {
                // Each node's Tag holds its model object (Project, Zone or Snapshot).
                // ImportBtn_Click relies on this three-level layout when it casts the Tags back.
                // All nodes start checked.
                TreeNode rootNode = new TreeNode(GetMaskedName(m_Project.Name));
                rootNode.Tag = m_Project;
                rootNode.Checked = true;
                TreeNode zoneNode, surveyDataNode;
                foreach (Zone zone in m_Project.Zones) {
                    zoneNode = new TreeNode(GetMaskedName(zone.Name));
                    zoneNode.Tag = zone;
                    zoneNode.Checked = true;
                    foreach (Snapshot snapshot in zone.Snapshots) {
                        surveyDataNode = new TreeNode(GetMaskedName(snapshot.Name));
                        surveyDataNode.Tag = snapshot;
                        surveyDataNode.Checked = true;
                        zoneNode.Nodes.Add(surveyDataNode);
                    }
                    rootNode.Nodes.Add(zoneNode);
                }
                ProjectTreeView.Nodes.Clear();
                ProjectTreeView.Nodes.Add(rootNode);
                ProjectFilePathLabel.Text = OpenProjectFileDialog.FileName;
                // Example: a loaded project whose zones all have no snapshots leaves Import
                // disabled.
                ImportBtn.Enabled = GetImportPossibility();
            }
        }
    }

    private void ProjectTreeView_AfterCheck(object sender, TreeViewEventArgs e) {
        // Only user actions cascade. The checks set by CheckUp and CheckDown arrive with
        // TreeViewAction.Unknown, which is ignored here, so the cascade does not start itself
        // again.
        if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard) {
            CheckUp(e.Node);
            CheckDown(e.Node);
            ImportBtn.Enabled = GetImportPossibility();
        }
    }

    /// <summary>
    /// For each zone, removes the unchecked snapshots from the loaded Zone object itself. Zones
    /// with at least one checked snapshot are renamed through GetRevisedName against the current
    /// project, added to it, and mark it as changed. Zones with nothing checked are skipped. The
    /// loop walks tree nodes, not zone.Snapshots, so removing from that list during the loop is
    /// possible.
    /// </summary>
    private void ImportBtn_Click(object sender, EventArgs e) {
        foreach (TreeNode rootNode in ProjectTreeView.Nodes) {
            foreach (TreeNode zoneNode in rootNode.Nodes) {
                Zone zone = (Zone)zoneNode.Tag;
                bool hasSelectedNodes = false;
                foreach (TreeNode surveyDataNode in zoneNode.Nodes) {
                    if (surveyDataNode.Checked) {
                        hasSelectedNodes = true;
                    } else {
                        Snapshot snapshot = (Snapshot)surveyDataNode.Tag;
                        zone.Snapshots.Remove(snapshot);
                    }
                }
                if (hasSelectedNodes) {
                    zone.Name = ProjectManagement.GetRevisedName(m_ProjectManagement.CurrentProject!, zone.Name);
                    m_ProjectManagement.CurrentProject!.Zones.Add(zone);
                    m_ProjectManagement.CurrentProject.HasChanges = true;
                }
            }
        }
        // Selects the project's last zone and that zone's first snapshot. Import is enabled only
        // when some snapshot is checked, so at least one zone with a remaining snapshot has been
        // added by this point.
        m_ProjectManagement.CurrentZone = m_ProjectManagement.CurrentProject!.Zones[m_ProjectManagement.CurrentProject.Zones.Count - 1];
        m_ProjectManagement.CurrentSnapshot = m_ProjectManagement.CurrentZone.Snapshots[0];
    }

    /// <summary>
    /// The current project can become null or change, so the Import condition is evaluated again.
    /// </summary>
    private void ProjectManagement_CurrentProjectChanged(object? sender, EventArgs e) {
        ImportBtn.Enabled = GetImportPossibility();
    }

    #endregion

    #region Dispose

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the layout: a top row with Browse and the file path label, the tree, a separator, and
    /// a bottom row with Import (DialogResult OK, also the AcceptButton) and Cancel (DialogResult
    /// Cancel). The sample tree nodes created here are cleared by the constructor.
    /// </summary>
    private void InitializeComponent() {
        TreeNode treeNode1 = new TreeNode("SnapshotName");
        TreeNode treeNode2 = new TreeNode("ZoneName", new TreeNode[] { treeNode1 });
        TreeNode treeNode3 = new TreeNode("ProjectName", new TreeNode[] { treeNode2 });

        this.InnerLayout = new TableLayoutPanel();
        this.BottomLayout = new FlowLayoutPanel();
        this.ImportBtn = new LorlaTo.Controls.Button();
        this.CancelBtn = new LorlaTo.Controls.Button();
        this.TopLayout = new TableLayoutPanel();
        this.BrowseProjectBtn = new LorlaTo.Controls.Button();
        this.ProjectFilePathLabel = new LorlaTo.Controls.Label();
        this.ProjectTreeView = new LorlaTo.Survey.Export.PDF.SpecialTreeView();
        this.BottomLayoutSeparator = new LorlaTo.Controls.Separator();
        this.OpenProjectFileDialog = new OpenFileDialog();
        InnerLayout.SuspendLayout();
        BottomLayout.SuspendLayout();
        TopLayout.SuspendLayout();
        this.SuspendLayout();

        // InnerLayout
        InnerLayout.ColumnCount = 1;
        InnerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        InnerLayout.Controls.Add(BottomLayout, 0, 3);
        InnerLayout.Controls.Add(TopLayout, 0, 0);
        InnerLayout.Controls.Add(ProjectTreeView, 0, 1);
        InnerLayout.Controls.Add(BottomLayoutSeparator, 0, 2);
        InnerLayout.Dock = DockStyle.Fill;
        InnerLayout.Location = new System.Drawing.Point(0, 0);
        InnerLayout.Margin = new Padding(0);
        InnerLayout.Name = "InnerLayout";
        InnerLayout.RowCount = 4;
        InnerLayout.RowStyles.Add(new RowStyle());
        InnerLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        InnerLayout.RowStyles.Add(new RowStyle());
        InnerLayout.RowStyles.Add(new RowStyle());
        InnerLayout.Size = new System.Drawing.Size(484, 361);
        InnerLayout.TabIndex = 0;

        // BottomLayout
        BottomLayout.AutoSize = true;
        BottomLayout.BackColor = System.Drawing.Color.WhiteSmoke;
        BottomLayout.Controls.Add(ImportBtn);
        BottomLayout.Controls.Add(CancelBtn);
        BottomLayout.Dock = DockStyle.Fill;
        BottomLayout.FlowDirection = FlowDirection.RightToLeft;
        BottomLayout.Location = new System.Drawing.Point(0, 321);
        BottomLayout.Margin = new Padding(0);
        BottomLayout.Name = "BottomLayout";
        BottomLayout.Size = new System.Drawing.Size(484, 40);
        BottomLayout.TabIndex = 0;

        // ImportBtn
        ImportBtn.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        ImportBtn.BackColorOnDisabled = System.Drawing.Color.FromArgb(235, 235, 235);
        ImportBtn.BackColorOnFocus = System.Drawing.Color.FromArgb(205, 220, 235);
        ImportBtn.BackColorOnMouseDown = System.Drawing.Color.FromArgb(205, 230, 255);
        ImportBtn.BackColorOnMouseHover = System.Drawing.Color.FromArgb(185, 210, 235);
        ImportBtn.BorderColor = System.Drawing.Color.FromArgb(230, 230, 230);
        ImportBtn.BorderColorOnDisabled = System.Drawing.Color.FromArgb(235, 235, 235);
        ImportBtn.BorderColorOnFocus = System.Drawing.Color.FromArgb(185, 200, 215);
        ImportBtn.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(0, 50, 180);
        ImportBtn.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(200, 225, 250);
        ImportBtn.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(180, 205, 230);
        ImportBtn.DialogResult = DialogResult.OK;
        ImportBtn.Enabled = false;
        ImportBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
        ImportBtn.ForeColor = System.Drawing.Color.Black;
        ImportBtn.ForeColorOnDisabled = System.Drawing.Color.FromArgb(180, 180, 180);
        ImportBtn.ForeColorOnFocus = System.Drawing.Color.FromArgb(0, 0, 0);
        ImportBtn.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(0, 0, 0);
        ImportBtn.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(0, 0, 0);
        ImportBtn.Location = new System.Drawing.Point(389, 5);
        ImportBtn.Margin = new Padding(5);
        ImportBtn.Menu = null;
        ImportBtn.Name = "ImportBtn";
        ImportBtn.PictureTextSpace = 2;
        ImportBtn.Size = new System.Drawing.Size(90, 30);
        ImportBtn.TabIndex = 0;
        ImportBtn.Text = "&Import";
        ImportBtn.Click += ImportBtn_Click;

        // CancelBtn
        CancelBtn.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        CancelBtn.BackColorOnDisabled = System.Drawing.Color.FromArgb(235, 235, 235);
        CancelBtn.BackColorOnFocus = System.Drawing.Color.FromArgb(205, 220, 235);
        CancelBtn.BackColorOnMouseDown = System.Drawing.Color.FromArgb(205, 230, 255);
        CancelBtn.BackColorOnMouseHover = System.Drawing.Color.FromArgb(185, 210, 235);
        CancelBtn.BorderColor = System.Drawing.Color.FromArgb(230, 230, 230);
        CancelBtn.BorderColorOnDisabled = System.Drawing.Color.FromArgb(235, 235, 235);
        CancelBtn.BorderColorOnFocus = System.Drawing.Color.FromArgb(185, 200, 215);
        CancelBtn.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(0, 50, 180);
        CancelBtn.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(200, 225, 250);
        CancelBtn.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(180, 205, 230);
        CancelBtn.DialogResult = DialogResult.Cancel;
        CancelBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
        CancelBtn.ForeColor = System.Drawing.Color.Black;
        CancelBtn.ForeColorOnDisabled = System.Drawing.Color.FromArgb(180, 180, 180);
        CancelBtn.ForeColorOnFocus = System.Drawing.Color.FromArgb(0, 0, 0);
        CancelBtn.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(0, 0, 0);
        CancelBtn.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(0, 0, 0);
        CancelBtn.Location = new System.Drawing.Point(294, 5);
        CancelBtn.Margin = new Padding(5, 5, 0, 5);
        CancelBtn.Menu = null;
        CancelBtn.Name = "CancelBtn";
        CancelBtn.PictureTextSpace = 2;
        CancelBtn.Size = new System.Drawing.Size(90, 30);
        CancelBtn.TabIndex = 1;
        CancelBtn.Text = "&Cancel";

        // TopLayout
        TopLayout.BackColor = System.Drawing.Color.WhiteSmoke;
        TopLayout.ColumnCount = 4;
        TopLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        TopLayout.ColumnStyles.Add(new ColumnStyle());
        TopLayout.ColumnStyles.Add(new ColumnStyle());
        TopLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        TopLayout.Controls.Add(BrowseProjectBtn, 1, 1);
        TopLayout.Controls.Add(ProjectFilePathLabel, 2, 0);
        TopLayout.Dock = DockStyle.Fill;
        TopLayout.Location = new System.Drawing.Point(10, 10);
        TopLayout.Margin = new Padding(10);
        TopLayout.Name = "TopLayout";
        TopLayout.RowCount = 3;
        TopLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
        TopLayout.RowStyles.Add(new RowStyle());
        TopLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
        TopLayout.Size = new System.Drawing.Size(464, 60);
        TopLayout.TabIndex = 1;

        // BrowseProjectBtn
        BrowseProjectBtn.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        BrowseProjectBtn.BackColorOnDisabled = System.Drawing.Color.FromArgb(235, 235, 235);
        BrowseProjectBtn.BackColorOnFocus = System.Drawing.Color.FromArgb(205, 220, 235);
        BrowseProjectBtn.BackColorOnMouseDown = System.Drawing.Color.FromArgb(205, 230, 255);
        BrowseProjectBtn.BackColorOnMouseHover = System.Drawing.Color.FromArgb(185, 210, 235);
        BrowseProjectBtn.BorderColor = System.Drawing.Color.FromArgb(230, 230, 230);
        BrowseProjectBtn.BorderColorOnDisabled = System.Drawing.Color.FromArgb(235, 235, 235);
        BrowseProjectBtn.BorderColorOnFocus = System.Drawing.Color.FromArgb(185, 200, 215);
        BrowseProjectBtn.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(0, 50, 180);
        BrowseProjectBtn.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(200, 225, 250);
        BrowseProjectBtn.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(180, 205, 230);
        BrowseProjectBtn.Dock = DockStyle.Fill;
        BrowseProjectBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
        BrowseProjectBtn.ForeColor = System.Drawing.Color.Black;
        BrowseProjectBtn.ForeColorOnDisabled = System.Drawing.Color.FromArgb(180, 180, 180);
        BrowseProjectBtn.ForeColorOnFocus = System.Drawing.Color.FromArgb(0, 0, 0);
        BrowseProjectBtn.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(0, 0, 0);
        BrowseProjectBtn.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(0, 0, 0);
        BrowseProjectBtn.Location = new System.Drawing.Point(32, 15);
        BrowseProjectBtn.Margin = new Padding(5);
        BrowseProjectBtn.Menu = null;
        BrowseProjectBtn.Name = "BrowseProjectBtn";
        BrowseProjectBtn.PictureTextSpace = 2;
        BrowseProjectBtn.Size = new System.Drawing.Size(90, 30);
        BrowseProjectBtn.TabIndex = 0;
        BrowseProjectBtn.Text = "&Browse";
        BrowseProjectBtn.Click += BrowseProjectButton_Click;

        // ProjectFilePathLabel
        ProjectFilePathLabel.AutoEllipsis = true;
        ProjectFilePathLabel.Dock = DockStyle.Fill;
        ProjectFilePathLabel.Location = new System.Drawing.Point(132, 5);
        ProjectFilePathLabel.Margin = new Padding(5);
        ProjectFilePathLabel.Name = "ProjectFilePathLabel";
        TopLayout.SetRowSpan(ProjectFilePathLabel, 3);
        ProjectFilePathLabel.Size = new System.Drawing.Size(300, 50);
        ProjectFilePathLabel.TabIndex = 1;
        ProjectFilePathLabel.Text = "(no file choosed)";
        ProjectFilePathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        // ProjectTreeView
        ProjectTreeView.BorderStyle = BorderStyle.FixedSingle;
        ProjectTreeView.CheckBoxes = true;
        ProjectTreeView.Dock = DockStyle.Fill;
        ProjectTreeView.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
        ProjectTreeView.ItemHeight = 21;
        ProjectTreeView.LabelEdit = true;
        ProjectTreeView.Location = new System.Drawing.Point(10, 85);
        ProjectTreeView.Margin = new Padding(10, 5, 10, 15);
        ProjectTreeView.Name = "ProjectTreeView";
        treeNode1.Name = "SubSubNode0";
        treeNode1.Text = "SnapshotName";
        treeNode2.Name = "SubNode0";
        treeNode2.Text = "ZoneName";
        treeNode3.Name = "Root0";
        treeNode3.Text = "ProjectName";
        ProjectTreeView.Nodes.AddRange(new TreeNode[] { treeNode3 });
        ProjectTreeView.Size = new System.Drawing.Size(464, 220);
        ProjectTreeView.TabIndex = 2;
        ProjectTreeView.AfterCheck += ProjectTreeView_AfterCheck;

        // BottomLayoutSeparator
        BottomLayoutSeparator.BackColor = System.Drawing.Color.WhiteSmoke;
        BottomLayoutSeparator.DashPattern = new float[] { 3F, 1F };
        BottomLayoutSeparator.Dock = DockStyle.Fill;
        BottomLayoutSeparator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
        BottomLayoutSeparator.ForeColor = System.Drawing.Color.FromArgb(235, 235, 235);
        BottomLayoutSeparator.Location = new System.Drawing.Point(0, 320);
        BottomLayoutSeparator.Margin = new Padding(0);
        BottomLayoutSeparator.Name = "BottomLayoutSeparator";
        BottomLayoutSeparator.Size = new System.Drawing.Size(484, 1);
        BottomLayoutSeparator.TabIndex = 3;

        // OpenProjectFileDialog
        OpenProjectFileDialog.Filter = "Project files|*.netspw;*.netspu|All files|*.*";
        OpenProjectFileDialog.Title = "Open project";

        // ImportMasterForm
        AcceptButton = ImportBtn;
        AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = System.Drawing.Color.White;
        ClientSize = new System.Drawing.Size(484, 361);
        Controls.Add(InnerLayout);
        DoubleBuffered = true;
        Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ImportMasterForm";
        ShowIcon = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Import project";
        this.InnerLayout.ResumeLayout(false);
        this.InnerLayout.PerformLayout();
        this.BottomLayout.ResumeLayout(false);
        this.TopLayout.ResumeLayout(false);
        this.ResumeLayout(false);
    }
    #endregion
}
