/*
 * Lets the user export the current settings to a file, import settings once from a file, and set
 * up auto-import from a path or address kept in Settings.Default. The constructor builds the child
 * controls, swaps in localized captions, then calls Reload to copy the saved auto-import state
 * into the UI. The check box and text box handlers write each change straight back to
 * Settings.Default and save it. A successful file import or auto-import raises Imported; export
 * does not.
 */
using System;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;
using LorlaTo.Localization;
using LorlaTo.Properties;
using LorlaTo.Visual.Dialogs;

namespace LorlaTo.Preferences
{
    public class SharedSettingsUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised only after a successful import or auto-import, with EventArgs.Empty.
        /// </summary>
        public event EventHandler Imported;

        public SharedSettingsUserControl()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the controls only exist after it runs. The
            // localized captions replace the designer's English text.
            m_Export_Label.Text = Lang.PREF_SS_EXPORT;
            m_Export_Button.Text = Lang.PREF_SS_BTN_EXPORT;
            m_Import_Label.Text = Lang.PREF_SS_IMPORT;
            m_Import_Button.Text = Lang.PREF_SS_BTN_IMPORT;
            m_Autoimport_CheckBox.Text = Lang.PREF_SS_CB_ENABLE_AUTOIMPORT;
            m_Autoimport_Button.Text = Lang.PREF_SS_BTN_AUTOIMPORT;
            m_Autoimport_Label.Text = Lang.PREF_SS_AUTOIMPORT_HINT;

            Reload();
        }

        /// <summary>
        /// The text box and its button are enabled only when auto-import is on. Setting Checked or
        /// Text here can fire the change handlers, which write the same values back and call Save.
        /// </summary>
        public void Reload()
        {
            m_Autoimport_CheckBox.Checked = Settings.Default.IsAutoimportSettingsEnabled;
            m_Autoimport_TextBox.Enabled = Settings.Default.IsAutoimportSettingsEnabled;
            m_Autoimport_TextBox.Text = Settings.Default.AutoimportSettingsUri;
            m_Autoimport_Button.Enabled = Settings.Default.IsAutoimportSettingsEnabled;
        }

        private void Export_Button_Click(object sender, EventArgs args)
        {
            // Cancelling the dialog skips the export entirely. Otherwise the boolean result of
            // Export chooses between the success and error messages.
            if (m_Export_SaveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                if (App.Components.AppConfigComponent.Export(m_Export_SaveFileDialog.FileName))
                {
                    MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Information, Lang.PREF_SS_MB_CAPT_SUCCESS, Lang.PREF_SS_MB_EXPORTED,
                                   MsgForm.ButtonsType.Ok, false);
                }
                else
                {
                    MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Error, Lang.PREF_SS_MB_CAPT_ERROR, Lang.PREF_SS_MB_EXPORT_FAILED,
                                   MsgForm.ButtonsType.Ok, false);
                }
            }
        }

        private void Import_Button_Click(object sender, EventArgs args)
        {
            if (m_Import_OpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Imported is raised only on this success branch, after the message is shown.
                if (App.Components.AppConfigComponent.Import(m_Import_OpenFileDialog.FileName))
                {
                    MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Information, Lang.PREF_SS_MB_CAPT_SUCCESS, Lang.PREF_SS_MB_IMPORTED,
                                   MsgForm.ButtonsType.Ok, false);
                    OnImported(EventArgs.Empty);
                }
                else
                {
                    MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Error, Lang.PREF_SS_MB_CAPT_ERROR, Lang.PREF_SS_MB_IMPORT_FAILED,
                                   MsgForm.ButtonsType.Ok, false);
                }
            }
        }

        private void Autoimport_CheckBox_CheckedChanged(object sender, EventArgs args)
        {
            // If the sender is not a CheckBox, the handler does nothing and no setting changes.
            var cb = sender as CheckBox;

            if (cb != null)
            {
                m_Autoimport_TextBox.Enabled = cb.Checked;
                m_Autoimport_Button.Enabled = cb.Checked;
                // Each toggle is saved at once, so the flag persists even if the preferences
                // window is later cancelled.
                Settings.Default.IsAutoimportSettingsEnabled = cb.Checked;
                Settings.Default.Save();
            }
        }

        private void Autoimport_TextBox_TextChanged(object sender, EventArgs args)
        {
            var tb = sender as TextBox;

            if (tb != null)
            {
                // Save runs on every TextChanged, so each keystroke is persisted.
                Settings.Default.AutoimportSettingsUri = tb.Text;
                Settings.Default.Save();
            }
        }

        private void Autoimport_Button_Click(object sender, EventArgs args)
        {
            // Unlike the file handlers, this one uses the control itself rather than ParentForm as
            // the owner of the message.
            if (App.Components.AppConfigComponent.AutoImport())
            {
                MsgForm.ShowDialog(this, MsgForm.IconType.Information, Lang.PREF_SS_MB_CAPT_SUCCESS, Lang.PREF_SS_MB_AUTOIMPORT_CONFIGURED,
                               MsgForm.ButtonsType.Ok, false);
                OnImported(EventArgs.Empty);
            }
            else
            {
                MsgForm.ShowDialog(this, MsgForm.IconType.Error, Lang.PREF_SS_MB_CAPT_ERROR, Lang.PREF_SS_MB_AUTOIMPORT_CONFIGURE_FAILED,
                               MsgForm.ButtonsType.Ok, false);
            }
        }

        protected virtual void OnImported(EventArgs args)
        {
            // Internal callers always pass EventArgs.Empty, so this throw can only come from an
            // override or subclass call. The null-conditional invoke means having no subscribers
            // is not an error.
            if (args == null)
            {
                throw new ParameterException("args", args, null);
            }

            Imported?.Invoke(this, args);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Row 2 takes all spare height (100%), which pushes the auto-import rows to the bottom.
        /// Column 0 stretches, while column 1 sizes itself to the 130-pixel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            m_Export_Label = new LorlaTo.Controls.Label();
            m_Export_Button = new LorlaTo.Visual.Controls.ImageButton();
            m_Import_Label = new LorlaTo.Controls.Label();
            m_Import_Button = new LorlaTo.Visual.Controls.ImageButton();
            m_Autoimport_CheckBox = new System.Windows.Forms.CheckBox();
            m_Autoimport_TextBox = new LorlaTo.Controls.TextBox();
            m_Autoimport_Button = new LorlaTo.Visual.Controls.ImageButton();
            m_Autoimport_Label = new LorlaTo.Controls.Label();
            m_Import_OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            m_Export_SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            m_InnerLayout_TableLayoutPanel.ColumnCount = 2;
            m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Export_Label, 0, 0);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Export_Button, 1, 0);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Import_Label, 0, 1);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Import_Button, 1, 1);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Autoimport_CheckBox, 0, 3);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Autoimport_TextBox, 0, 4);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Autoimport_Button, 1, 4);
            m_InnerLayout_TableLayoutPanel.Controls.Add(m_Autoimport_Label, 0, 5);
            m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            m_InnerLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            m_InnerLayout_TableLayoutPanel.RowCount = 6;
            m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(770, 470);
            m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            // 
            // m_Export_Label
            // 
            m_Export_Label.AutoSize = true;
            m_Export_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Export_Label.Location = new System.Drawing.Point(10, 5);
            m_Export_Label.Margin = new System.Windows.Forms.Padding(10, 5, 5, 5);
            m_Export_Label.Name = "m_Export_Label";
            m_Export_Label.Size = new System.Drawing.Size(620, 35);
            m_Export_Label.TabIndex = 0;
            m_Export_Label.Text = "Export current settings";
            m_Export_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_Export_Button
            // 
            m_Export_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Export_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            m_Export_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            m_Export_Button.Location = new System.Drawing.Point(640, 5);
            m_Export_Button.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            m_Export_Button.Name = "m_Export_Button";
            m_Export_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            m_Export_Button.Size = new System.Drawing.Size(130, 35);
            m_Export_Button.TabIndex = 1;
            m_Export_Button.Text = "Export now";
            m_Export_Button.Click += Export_Button_Click;
            // 
            // m_Import_Label
            // 
            m_Import_Label.AutoSize = true;
            m_Import_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Import_Label.Location = new System.Drawing.Point(10, 50);
            m_Import_Label.Margin = new System.Windows.Forms.Padding(10, 5, 5, 5);
            m_Import_Label.Name = "m_Import_Label";
            m_Import_Label.Size = new System.Drawing.Size(620, 35);
            m_Import_Label.TabIndex = 2;
            m_Import_Label.Text = "Import shared settings once";
            m_Import_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_Import_Button
            // 
            m_Import_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Import_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            m_Import_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            m_Import_Button.Location = new System.Drawing.Point(640, 50);
            m_Import_Button.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            m_Import_Button.Name = "m_Import_Button";
            m_Import_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            m_Import_Button.Size = new System.Drawing.Size(130, 35);
            m_Import_Button.TabIndex = 3;
            m_Import_Button.Text = "Import now";
            m_Import_Button.Click += Import_Button_Click;
            // 
            // m_Autoimport_CheckBox
            // 
            m_Autoimport_CheckBox.AutoSize = true;
            m_Autoimport_CheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Autoimport_CheckBox.Location = new System.Drawing.Point(10, 379);
            m_Autoimport_CheckBox.Margin = new System.Windows.Forms.Padding(10, 5, 5, 5);
            m_Autoimport_CheckBox.Name = "m_Autoimport_CheckBox";
            m_Autoimport_CheckBox.Size = new System.Drawing.Size(620, 19);
            m_Autoimport_CheckBox.TabIndex = 4;
            m_Autoimport_CheckBox.Text = "Enable auto-import from a shared location on start";
            m_Autoimport_CheckBox.UseVisualStyleBackColor = true;
            m_Autoimport_CheckBox.CheckedChanged += Autoimport_CheckBox_CheckedChanged;
            // 
            // m_Autoimport_TextBox
            // 
            m_Autoimport_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Autoimport_TextBox.Location = new System.Drawing.Point(10, 414);
            m_Autoimport_TextBox.Margin = new System.Windows.Forms.Padding(10, 11, 5, 5);
            m_Autoimport_TextBox.Name = "m_Autoimport_TextBox";
            m_Autoimport_TextBox.Size = new System.Drawing.Size(620, 23);
            m_Autoimport_TextBox.TabIndex = 5;
            m_Autoimport_TextBox.TextChanged += Autoimport_TextBox_TextChanged;
            // 
            // m_Autoimport_Button
            // 
            m_Autoimport_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Autoimport_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            m_Autoimport_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            m_Autoimport_Button.Location = new System.Drawing.Point(640, 408);
            m_Autoimport_Button.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            m_Autoimport_Button.Name = "m_Autoimport_Button";
            m_Autoimport_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            m_Autoimport_Button.Size = new System.Drawing.Size(130, 35);
            m_Autoimport_Button.TabIndex = 6;
            m_Autoimport_Button.Text = "Import";
            m_Autoimport_Button.Click += Autoimport_Button_Click;
            // 
            // m_Autoimport_Label
            // 
            m_Autoimport_Label.AutoSize = true;
            m_Autoimport_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Autoimport_Label.Font = new System.Drawing.Font("Segoe UI", 7F);
            m_Autoimport_Label.Location = new System.Drawing.Point(10, 453);
            m_Autoimport_Label.Margin = new System.Windows.Forms.Padding(10, 5, 5, 5);
            m_Autoimport_Label.Name = "m_Autoimport_Label";
            m_Autoimport_Label.Size = new System.Drawing.Size(620, 12);
            m_Autoimport_Label.TabIndex = 7;
            m_Autoimport_Label.Text = "It can be external web-address, local or network path";
            // 
            // m_Import_OpenFileDialog
            // 
            m_Import_OpenFileDialog.Filter = "Xml document|*.xml|All files|*.*";
            // 
            // m_Export_SaveFileDialog
            // 
            m_Export_SaveFileDialog.DefaultExt = "xml";
            m_Export_SaveFileDialog.Filter = "Xml document|*.xml|All files|*.*";
            // 
            // SharedSettingsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SharedSettingsUserControl";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(780, 480);
            m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private LorlaTo.Controls.Label m_Export_Label;
        private LorlaTo.Visual.Controls.ImageButton m_Export_Button;
        private LorlaTo.Controls.Label m_Import_Label;
        private LorlaTo.Visual.Controls.ImageButton m_Import_Button;
        private System.Windows.Forms.CheckBox m_Autoimport_CheckBox;
        private LorlaTo.Controls.TextBox m_Autoimport_TextBox;
        private LorlaTo.Visual.Controls.ImageButton m_Autoimport_Button;
        private LorlaTo.Controls.Label m_Autoimport_Label;
        private System.Windows.Forms.OpenFileDialog m_Import_OpenFileDialog;
        private System.Windows.Forms.SaveFileDialog m_Export_SaveFileDialog;

        #endregion
    }
}
