/*
 * Shows the BSSID-to-alias pairs held in App.Components.AliasRepository in a virtual-mode grid and
 * lets the user edit, add, remove, clear, import and export them. Every action writes to the
 * repository first and then calls Reload, which rebuilds the local snapshot m_Aliases and the
 * grid's row count. The grid never stores values itself: it reads cells from the snapshot and
 * sends edits back to the repository. The constructor must run InitializeComponent before it sets
 * the localized texts and calls Reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Policies;
using LorlaTo.Localization;
using LorlaTo.Visual.Dialogs;

namespace LorlaTo.Preferences
{
    /// <summary>Manages the aliases.</summary>
    public class AliasesUserControl : UserControl
    {
        /// <summary>
        /// Snapshot of the repository taken by Reload; grid row N is m_Aliases[N], so indexes are
        /// valid only until the next Reload.
        /// </summary>
        private readonly List<(Mac, string)> m_Aliases;

        /// <summary>Required designer variable.</summary>
        private IContainer components;

        private TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private Visual.Controls.SimpleDataGrid m_Aliases_DataGrid;
        private Visual.Controls.ImageButton m_Add_Button;
        private Visual.Controls.ImageButton m_Remove_Button;
        private Visual.Controls.ImageButton m_Clear_Button;
        private Visual.Controls.ImageButton m_Export_Button;
        private Visual.Controls.ImageButton m_Import_Button;
        private DataGridViewTextBoxColumn m_BssidColumn;
        private DataGridViewTextBoxColumn m_AliasColumn;
        private OpenFileDialog m_Import_OpenFileDialog;
        private SaveFileDialog m_Export_SaveFileDialog;

        /// <summary>Standard constructor.</summary>
        public AliasesUserControl()
        {
            m_Aliases = new List<(Mac, string)>();

            // Creates the columns and buttons; the assignments below would hit null fields if they
            // ran first, and they replace the designer's default English texts.
            InitializeComponent();

            m_BssidColumn.HeaderText = Lang.PREF_AL_COL_BSSID;
            m_AliasColumn.HeaderText = Lang.PREF_AL_COL_ALIAS;
            m_Add_Button.Text = Lang.PREF_AL_BTN_ADD;
            m_Remove_Button.Text = Lang.PREF_AL_BTN_REMOVE;
            m_Clear_Button.Text = Lang.PREF_AL_BTN_REMOVE_ALL;
            m_Import_Button.Text = Lang.PREF_AL_BTN_IMPORT;
            m_Export_Button.Text = Lang.PREF_AL_BTN_EXPORT;

            Reload();
        }

        /// <summary>Reloads the aliases from the repository-file.</summary>
        public void Reload()
        {
            // Clearing before refilling drops entries that were removed from the repository; rows
            // follow the repository's enumeration order.
            m_Aliases.Clear();

            foreach (var kvp in App.Components.AliasRepository)
            {
                m_Aliases.Add((kvp.Key, kvp.Value));
            }

            // In virtual mode, RowCount alone sets how many rows exist; Invalidate forces a
            // repaint when the count is unchanged but contents differ, for example after an alias
            // is renamed.
            m_Aliases_DataGrid.RowCount = m_Aliases.Count;
            m_Aliases_DataGrid.Invalidate();

            m_Remove_Button.Enabled = m_Aliases_DataGrid.SelectedRows.Count != 0;
            m_Clear_Button.Enabled = m_Aliases_DataGrid.RowCount != 0;

            m_Export_Button.Enabled = m_Aliases_DataGrid.RowCount != 0;
        }

        private void Aliases_DataGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs args)
        {
            // Requests outside the snapshot, which can occur while the grid is being resized,
            // leave the cell value unset.
            if ((args.RowIndex >= 0) && (args.RowIndex < m_Aliases.Count))
            {
                // Column 0 shows the Mac key and column 1 the alias; any other column index gets
                // the fallback text.
                args.Value = args.ColumnIndex switch
                {
                    0 => m_Aliases[args.RowIndex].Item1,
                    1 => m_Aliases[args.RowIndex].Item2,
                    _ => Lang.PREF_AL_NO_VALUE
                };
            }
        }

        private void Aliases_DataGrid_CellValuePushed(object sender, DataGridViewCellValueEventArgs args)
        {
            if ((args.RowIndex >= 0) && (args.RowIndex < m_Aliases.Count))
            {
                try
                {
                    switch (args.ColumnIndex)
                    {
                        case 0:
                            // Any exception raised from here to Reload, including from the
                            // repository calls, ends in the catch that reports an invalid BSSID
                            // format.
                            var bs = (Mac)(string)args.Value;

                            // A key change is applied as delete-then-insert, and only when the new
                            // key is not already present; otherwise the entry stays as it was and
                            // an error is shown.
                            if (!App.Components.AliasRepository.Has(bs))
                            {
                                // Assigning null drops the old key, the same way
                                // Remove_Button_Click deletes an entry, before the alias is stored
                                // under the new key.
                                App.Components.AliasRepository[m_Aliases[args.RowIndex].Item1] = null;
                                App.Components.AliasRepository[bs] = m_Aliases[args.RowIndex].Item2;
                            }
                            else
                            {
                                MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Error, Lang.PREF_AL_MB_CAPT_ERROR, Lang.PREF_AL_MB_ALIAS_EXISTS, MsgForm.ButtonsType.Ok);
                            }
                            break;
                        case 1:
                            var alias = (string)args.Value;

                            // Editing the alias column overwrites the value under the row's
                            // existing key.
                            App.Components.AliasRepository[m_Aliases[args.RowIndex].Item1] = alias;
                            break;
                    }

                    // Skipped when the edit throws, so the snapshot keeps its previous contents.
                    Reload();
                }
                catch (Exception)
                {
                    MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Error, Lang.PREF_AL_MB_CAPT_ERROR, Lang.PREF_AL_MB_INVALID_BSSID_FORMAT, MsgForm.ButtonsType.Ok);
                }
            }
        }

        private void Aliases_DataGrid_SelectionChanged(object sender, EventArgs args)
        {
            m_Remove_Button.Enabled = m_Aliases_DataGrid.SelectedRows.Count != 0;
        }

        private void Add_Button_Click(object sender, EventArgs args)
        {
            // Without the BssidAliasing feature, the click does nothing.
            if (App.Components.KeyActivator.UsingFeature(AppFeatureType.BssidAliasing))
            {
                // Searches for an unused key starting from default(Mac), treating B0..B5 as a
                // six-digit base-256 counter with B5 as the lowest digit. For example, if B4 is
                // 0x03 and B5 is 0xFF, the next key has B4 at 0x04 and B5 at 0x00.
                Mac bssid = default;
                var success = true;

                while (App.Components.AliasRepository.Has(bssid))
                {
                    if (bssid.B5 == 0xFF)
                    {
                        if (bssid.B4 == 0xFF)
                        {
                            if (bssid.B3 == 0xFF)
                            {
                                if (bssid.B2 == 0xFF)
                                {
                                    if (bssid.B1 == 0xFF)
                                    {
                                        // Every byte is 0xFF and every key up to this point was
                                        // taken, so no entry is added.
                                        if (bssid.B0 == 0xFF)
                                        {
                                            success = false;
                                            break;
                                        }

                                        bssid.B0++;
                                        bssid.B1 = 0;
                                    }
                                    else
                                    {
                                        bssid.B1++;
                                    }

                                    bssid.B2 = 0;
                                }
                                else
                                {
                                    bssid.B2++;
                                }

                                bssid.B3 = 0;
                            }
                            else
                            {
                                bssid.B3++;
                            }

                            bssid.B4 = 0;
                        }
                        else
                        {
                            bssid.B4++;
                        }

                        bssid.B5 = 0;
                    }
                    else
                    {
                        bssid.B5++;
                    }
                }

                if (success)
                {
                    // The new row gets the localized placeholder alias, which the user can then
                    // edit in the grid.
                    App.Components.AliasRepository[bssid] = Lang.PREF_AL_DEFAULT_ALIAS;

                    Reload();
                }
            }
        }

        private void Remove_Button_Click(object sender, EventArgs args)
        {
            if (m_Aliases_DataGrid.SelectedRows.Count != 0)
            {
                // With FullRowSelect, the first selected row's index is also its index in the
                // snapshot.
                App.Components.AliasRepository[m_Aliases[m_Aliases_DataGrid.SelectedRows[0].Index].Item1] = null;

                Reload();
            }
        }

        private void Clear_Button_Click(object sender, EventArgs args)
        {
            // The repository is reset only while some row is selected.
            if (m_Aliases_DataGrid.SelectedRows.Count != 0)
            {
                App.Components.AliasRepository.Reset();

                Reload();
            }
        }

        private void Import_Button_Click(object sender, EventArgs args)
        {
            try
            {
                // The && short-circuits, so the file dialog is not shown at all without the
                // BssidAliasing feature.
                if (App.Components.KeyActivator.UsingFeature(AppFeatureType.BssidAliasing) && m_Import_OpenFileDialog.ShowDialog(ParentForm) == DialogResult.OK)
                {
                    string data;
                    // The whole file is read once so that the retry loop below can import the same
                    // text again without reopening it.
                    using (var reader = new StreamReader(m_Import_OpenFileDialog.OpenFile()))
                    {
                        data = reader.ReadToEnd();
                    }

                    bool again;
                    var overwrite = false;

                    // The first pass imports without overwriting. An InvalidOperationException
                    // from Import triggers a confirmation, and Yes repeats the import with
                    // overwrite set. No leaves the loop without reloading or showing a success
                    // message.
                    do
                    {
                        again = false;

                        try
                        {
                            App.Components.AliasRepository.Import(data, overwrite);

                            Reload();

                            MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Information, Lang.PREF_AL_MB_CAPT_SUCCESS, Lang.PREF_AL_MB_IMPORTED, MsgForm.ButtonsType.Ok);
                        }
                        catch (InvalidOperationException)
                        {
                            if (MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Question, Lang.PREF_AL_MB_CAPT_WARNING, Lang.PREF_AL_MB_OVERWRITING, MsgForm.ButtonsType.YesNo) == DialogResult.Yes)
                            {
                                again = true;
                                overwrite = true;
                            }
                        }
                    }
                    while (again);
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including one while opening or reading the file, is logged
                // and reported as an invalid file format.
                App.Components.Debug.Log(ImportanceType.High, ex);

                MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Error, Lang.PREF_AL_MB_CAPT_ERROR, Lang.PREF_AL_MB_INVALID_FILE_FORMAT, MsgForm.ButtonsType.Ok);
            }
        }

        private void Export_Button_Click(object sender, EventArgs args)
        {
            try
            {
                // Unlike import, export has no feature check; it writes the repository's Export
                // text, and a failure is only logged, with no message to the user.
                if (m_Export_SaveFileDialog.ShowDialog(ParentForm) == DialogResult.OK)
                {
                    using (var writer = new StreamWriter(m_Export_SaveFileDialog.OpenFile()))
                    {
                        writer.Write(App.Components.AliasRepository.Export());
                    }

                    MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Information, Lang.PREF_AL_MB_CAPT_SUCCESS, Lang.PREF_AL_MB_EXPORTED, MsgForm.ButtonsType.Ok);
                }
            }
            catch (Exception ex)
            {
                App.Components.Debug.Log(ImportanceType.High, ex);
            }
        }

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing"> true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// VirtualMode together with the CellValueNeeded and CellValuePushed handlers wired below
        /// connects the grid to the snapshot and the repository. The grid spans all six layout
        /// columns, and the button row sits beneath it.
        /// </summary>
        private void InitializeComponent()
        {
            var cellStyle13 = new DataGridViewCellStyle();
            var cellStyle14 = new DataGridViewCellStyle();
            m_InnerLayout_TableLayoutPanel = new TableLayoutPanel();
            m_Aliases_DataGrid = new Visual.Controls.SimpleDataGrid();
            m_BssidColumn = new DataGridViewTextBoxColumn();
            m_AliasColumn = new DataGridViewTextBoxColumn();
            m_Add_Button = new Visual.Controls.ImageButton();
            m_Remove_Button = new Visual.Controls.ImageButton();
            m_Clear_Button = new Visual.Controls.ImageButton();
            m_Export_Button = new Visual.Controls.ImageButton();
            m_Import_Button = new Visual.Controls.ImageButton();
            m_Import_OpenFileDialog = new OpenFileDialog();
            m_Export_SaveFileDialog = new SaveFileDialog();
            m_InnerLayout_TableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)m_Aliases_DataGrid).BeginInit();
            SuspendLayout();
            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            m_InnerLayout_TableLayoutPanel.ColumnCount = 6;
            m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Aliases_DataGrid, 0, 0);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Add_Button, 0, 1);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Remove_Button, 1, 1);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Clear_Button, 2, 1);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Export_Button, 5, 1);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Import_Button, 4, 1);
            m_InnerLayout_TableLayoutPanel.Dock = DockStyle.Fill;
            m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            m_InnerLayout_TableLayoutPanel.RowCount = 2;
            m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(770, 470);
            m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            // 
            // m_Aliases_DataGrid
            // 
            m_Aliases_DataGrid.AllowUserToAddRows = false;
            m_Aliases_DataGrid.AllowUserToDeleteRows = false;
            m_Aliases_DataGrid.AllowUserToResizeColumns = false;
            m_Aliases_DataGrid.AllowUserToResizeRows = false;
            m_Aliases_DataGrid.BackgroundColor = System.Drawing.Color.White;
            m_Aliases_DataGrid.BorderStyle = BorderStyle.Fixed3D;
            m_Aliases_DataGrid.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            m_Aliases_DataGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            cellStyle13.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            cellStyle13.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            cellStyle13.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            cellStyle13.Padding = new Padding(0, 5, 0, 5);
            cellStyle13.SelectionBackColor = System.Drawing.SystemColors.Control;
            cellStyle13.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            cellStyle13.WrapMode = DataGridViewTriState.True;
            m_Aliases_DataGrid.ColumnHeadersDefaultCellStyle = cellStyle13;
            m_Aliases_DataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            m_Aliases_DataGrid.Columns.AddRange(new DataGridViewColumn[] { m_BssidColumn, m_AliasColumn });
            m_InnerLayout_TableLayoutPanel.SetColumnSpan(m_Aliases_DataGrid, 6);
            cellStyle14.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle14.BackColor = System.Drawing.Color.White;
            cellStyle14.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            cellStyle14.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            cellStyle14.Padding = new Padding(2, 5, 2, 5);
            cellStyle14.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(110)))), ((int)(((byte)(170)))));
            cellStyle14.SelectionForeColor = System.Drawing.Color.White;
            cellStyle14.WrapMode = DataGridViewTriState.False;
            m_Aliases_DataGrid.DefaultCellStyle = cellStyle14;
            m_Aliases_DataGrid.Dock = DockStyle.Fill;
            m_Aliases_DataGrid.EnableHeadersVisualStyles = false;
            m_Aliases_DataGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            m_Aliases_DataGrid.Location = new System.Drawing.Point(0, 0);
            m_Aliases_DataGrid.Margin = new Padding(0);
            m_Aliases_DataGrid.Name = "m_Aliases_DataGrid";
            m_Aliases_DataGrid.Placeholder = "No aliases";
            m_Aliases_DataGrid.PlaceholderColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            m_Aliases_DataGrid.PlaceholderFont = new System.Drawing.Font("Segoe UI", 24F);
            m_Aliases_DataGrid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            m_Aliases_DataGrid.RowHeadersVisible = false;
            m_Aliases_DataGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            m_Aliases_DataGrid.RowTemplate.Height = 30;
            m_Aliases_DataGrid.ScrollBars = ScrollBars.Vertical;
            m_Aliases_DataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_Aliases_DataGrid.Size = new System.Drawing.Size(770, 425);
            m_Aliases_DataGrid.TabIndex = 0;
            m_Aliases_DataGrid.VirtualMode = true;
            m_Aliases_DataGrid.CellValueNeeded += Aliases_DataGrid_CellValueNeeded;
            m_Aliases_DataGrid.CellValuePushed += Aliases_DataGrid_CellValuePushed;
            m_Aliases_DataGrid.SelectionChanged += Aliases_DataGrid_SelectionChanged;
            // 
            // m_BssidColumn
            // 
            m_BssidColumn.HeaderText = @"BSSID";
            m_BssidColumn.MinimumWidth = 120;
            m_BssidColumn.Name = "m_BssidColumn";
            m_BssidColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            m_BssidColumn.Width = 180;
            // 
            // m_AliasColumn
            // 
            m_AliasColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            m_AliasColumn.HeaderText = @"Alias";
            m_AliasColumn.MinimumWidth = 250;
            m_AliasColumn.Name = "m_AliasColumn";
            m_AliasColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // m_Add_Button
            // 
            m_Add_Button.Dock = DockStyle.Fill;
            m_Add_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            m_Add_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            m_Add_Button.Location = new System.Drawing.Point(0, 435);
            m_Add_Button.Margin = new Padding(0, 10, 5, 0);
            m_Add_Button.Name = "m_Add_Button";
            m_Add_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            m_Add_Button.Size = new System.Drawing.Size(80, 35);
            m_Add_Button.TabIndex = 1;
            m_Add_Button.Text = @"Add";
            m_Add_Button.Click += Add_Button_Click;
            // 
            // m_Remove_Button
            // 
            m_Remove_Button.Dock = DockStyle.Fill;
            m_Remove_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            m_Remove_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            m_Remove_Button.Location = new System.Drawing.Point(90, 435);
            m_Remove_Button.Margin = new Padding(5, 10, 5, 0);
            m_Remove_Button.Name = "m_Remove_Button";
            m_Remove_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            m_Remove_Button.Size = new System.Drawing.Size(80, 35);
            m_Remove_Button.TabIndex = 2;
            m_Remove_Button.Text = @"Remove";
            m_Remove_Button.Click += Remove_Button_Click;
            // 
            // m_Clear_Button
            // 
            m_Clear_Button.Dock = DockStyle.Fill;
            m_Clear_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            m_Clear_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            m_Clear_Button.Location = new System.Drawing.Point(180, 435);
            m_Clear_Button.Margin = new Padding(5, 10, 5, 0);
            m_Clear_Button.Name = "m_Clear_Button";
            m_Clear_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            m_Clear_Button.Size = new System.Drawing.Size(110, 35);
            m_Clear_Button.TabIndex = 3;
            m_Clear_Button.Text = @"Remove all";
            m_Clear_Button.Click += Clear_Button_Click;
            // 
            // m_Export_Button
            // 
            m_Export_Button.Dock = DockStyle.Fill;
            m_Export_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            m_Export_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            m_Export_Button.Location = new System.Drawing.Point(690, 435);
            m_Export_Button.Margin = new Padding(5, 10, 0, 0);
            m_Export_Button.Name = "m_Export_Button";
            m_Export_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            m_Export_Button.Size = new System.Drawing.Size(80, 35);
            m_Export_Button.TabIndex = 5;
            m_Export_Button.Text = @"Export...";
            m_Export_Button.Click += Export_Button_Click;
            // 
            // m_Import_Button
            // 
            m_Import_Button.Dock = DockStyle.Fill;
            m_Import_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            m_Import_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            m_Import_Button.Location = new System.Drawing.Point(600, 435);
            m_Import_Button.Margin = new Padding(5, 10, 5, 0);
            m_Import_Button.Name = "m_Import_Button";
            m_Import_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            m_Import_Button.Size = new System.Drawing.Size(80, 35);
            m_Import_Button.TabIndex = 4;
            m_Import_Button.Text = @"Import...";
            m_Import_Button.Click += Import_Button_Click;
            // 
            // m_Import_OpenFileDialog
            // 
            m_Import_OpenFileDialog.Filter = "Comma-separated values|*.csv|All files|*.*";
            // 
            // m_Export_SaveFileDialog
            // 
            m_Export_SaveFileDialog.DefaultExt = "csv";
            m_Export_SaveFileDialog.Filter = "Comma-separated values|*.csv|All files|*.*";
            // 
            // AliasesUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.White;
            Controls.Add(m_InnerLayout_TableLayoutPanel);
            DoubleBuffered = true;
            Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            Margin = new Padding(0);
            Name = "AliasesUserControl";
            Padding = new Padding(5);
            Size = new System.Drawing.Size(780, 480);
            m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            ((ISupportInitialize)m_Aliases_DataGrid).EndInit();
            ResumeLayout(false);
        }
    }
}
