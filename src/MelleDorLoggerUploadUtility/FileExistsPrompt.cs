/*
 * Shows a modal dialog that tells the user an upload target already exists and lets them choose
 * Overwrite, Skip or Resume. The caller fills a FileExistsInput with both files' path, size and
 * date, the allowed actions and a default, and passes it to the constructor. OnLoad copies that
 * input into the labels, enables only the allowed radio buttons and checks the default if it is
 * allowed. OK returns the checked choice in FileExistsOutcomeResult with DialogResult.OK, and
 * Cancel returns DialogResult.Cancel with no outcome.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelleDor.LoggerUploadUtility.Properties;

#endregion

namespace MelleDor.LoggerUploadUtility
{
    public class FileExistsPrompt : Form
    {
        /// <summary>
        /// Assigned only by OkButton_Click after a valid selection, so it stays null when the
        /// dialog is cancelled.
        /// </summary>
        public FileExistsOutcome FileExistsOutcomeResult { get; set; }

        #region Additional components

        private IContainer components = null;

        private Label label1;
        private Label label2;
        private Label SourceFilePathLabel;

        private Label DestinationFilePathLabel;
        private Label label4;
        private Label SourceFileSizeLabel;
        private Label SourceFileDate;
        private Label DestinationFileDate;
        private Label DestinationFileSizeLabel;

        private GroupBox groupBox1;
        private RadioButton ActionResumeRadio;
        private RadioButton ActionOverwriteRadio;
        private RadioButton ActionSkipRadio;
        private Button OkButton;
        private Button CancelButton;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves _fileExistsInput null, and OnLoad reads it whenever the form is not in design
        /// mode, so showing the form at run time needs the other constructor.
        /// </summary>
        public FileExistsPrompt()
        {
            InitializeComponent();
        }

        public FileExistsPrompt(FileExistsInput fileExistsInput)
        {
            InitializeComponent();

            _fileExistsInput = fileExistsInput;
        }

        #endregion

        #region Definitions
        
        /// <summary>
        /// Data the caller supplies to the prompt; the sizes are shown as raw byte counts and the
        /// dates in the default DateTime format.
        /// </summary>
        public class FileExistsInput
        {
            #region Source file properties

            public string SourceFilePath { get; set; }
            public long SourceFileSizeBytes { get; set; }
            public DateTime SourceFileDate { get; set; }

            #endregion

            #region Destination file properties

            public string DestinationFilePath { get; set; }
            public long DestinationFileSizeBytes { get; set; }
            public DateTime DestinationFileDate { get; set; }

            #endregion

            public Action DefaultAction { get; set; }
            /// <summary>
            /// Starts empty, and any action missing from the list gets a disabled radio button in
            /// OnLoad.
            /// </summary>
            public List<Action> AllowedActions { get; set; }

            #region Constructors

            public FileExistsInput()
            {
                AllowedActions = new List<Action>();
            }

            #endregion
        }

        public class FileExistsOutcome
        {
            public Action SelectedAction { get; set; }

            #region Constructors

            public FileExistsOutcome()
            {

            }

            #endregion
        }

        public enum Action
        {
            Overwrite,
            Skip,
            Resume
        }

        #endregion

        #region Event handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The designer has no input to show, so the labels keep their design-time sample text.
            if (DesignMode)
                return;

            SourceFilePathLabel.Text = _fileExistsInput.SourceFilePath;
            SourceFileSizeLabel.Text = String.Format("{0} bytes", _fileExistsInput.SourceFileSizeBytes);
            SourceFileDate.Text = String.Format("{0}", _fileExistsInput.SourceFileDate);

            DestinationFilePathLabel.Text = _fileExistsInput.DestinationFilePath;
            DestinationFileSizeLabel.Text = String.Format("{0} bytes", _fileExistsInput.DestinationFileSizeBytes);
            DestinationFileDate.Text = String.Format("{0}", _fileExistsInput.DestinationFileDate);

            ToggleRadioButtonAllowedActions(_fileExistsInput.AllowedActions);
            // A default that is not in AllowedActions is ignored, which leaves no radio checked,
            // so FormValid keeps OK from closing until the user picks one.
            if (_fileExistsInput.AllowedActions.Contains(_fileExistsInput.DefaultAction))
                ToggleRadioButtonActions(_fileExistsInput.DefaultAction);
        }

        #endregion

        #region Support functions

        private void ToggleRadioButtonAllowedActions(List<Action> allowedActions)
        {
            ActionOverwriteRadio.Enabled = allowedActions.Contains(Action.Overwrite);
            ActionSkipRadio.Enabled = allowedActions.Contains(Action.Skip);
            ActionResumeRadio.Enabled = allowedActions.Contains(Action.Resume);
        }

        private void ToggleRadioButtonActions(Action selectedAction)
        {
            switch (selectedAction)
            {
                case Action.Overwrite:
                    ActionOverwriteRadio.Checked = true;
                    break;
                case Action.Skip:
                    ActionSkipRadio.Checked = true;
                    break;
                case Action.Resume:
                    ActionResumeRadio.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Valid when any of the three radios is checked; with promptErrors it also tells the user
        /// why OK was refused.
        /// </summary>
        private bool FormValid(bool promptErrors)
        {
            if (ActionOverwriteRadio.Checked)
                return true;
            
            if (ActionSkipRadio.Checked)
                return true;

            if (ActionResumeRadio.Checked)
                return true;

            if (promptErrors)
            {
                MessageBox.Show(
                    "You must select a valid action",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
            return false;
        }

        #endregion

        #region Overriden functions

        /// <summary>
        /// Draws the file icon beside the source block (y 85) and the target block (y 180) before
        /// the base paint runs.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawIcon(Resources.Log_file_icon, 15, 85);
            e.Graphics.DrawIcon(Resources.Log_file_icon, 15, 180);
            base.OnPaint(e);
        }

        #endregion

        private FileExistsInput _fileExistsInput;

        private Action GetSelectedAction()
        {
            if (ActionOverwriteRadio.Checked)
                return Action.Overwrite;

            if (ActionSkipRadio.Checked)
                return Action.Skip;

            if (ActionResumeRadio.Checked)
                return Action.Resume;

            // Reached only if no radio is checked, which OkButton_Click prevents by calling
            // FormValid first.
            return Action.Overwrite;
        }

        /// <summary>
        /// An invalid form keeps the dialog open after the error message; a valid one stores the
        /// outcome before setting DialogResult and closing.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (FormValid(true))
            {
                FileExistsOutcomeResult = new FileExistsOutcome();

                FileExistsOutcomeResult.SelectedAction = GetSelectedAction();

                DialogResult = DialogResult.OK;

                Close();
            }
        }

        /// <summary>
        /// FileExistsOutcomeResult is not set here, so callers must check DialogResult before
        /// reading it.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;

            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SourceFilePathLabel = new System.Windows.Forms.Label();
            this.DestinationFilePathLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.SourceFileSizeLabel = new System.Windows.Forms.Label();
            this.SourceFileDate = new System.Windows.Forms.Label();
            this.DestinationFileDate = new System.Windows.Forms.Label();
            this.DestinationFileSizeLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ActionSkipRadio = new System.Windows.Forms.RadioButton();
            this.ActionResumeRadio = new System.Windows.Forms.RadioButton();
            this.ActionOverwriteRadio = new System.Windows.Forms.RadioButton();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "The target file already exists.\r\nPlease choose an action.";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Source file:";
            // 
            // SourceFilePathLabel
            // 
            this.SourceFilePathLabel.AutoEllipsis = true;
            this.SourceFilePathLabel.Location = new System.Drawing.Point(12, 67);
            this.SourceFilePathLabel.Name = "SourceFilePathLabel";
            this.SourceFilePathLabel.Size = new System.Drawing.Size(271, 13);
            this.SourceFilePathLabel.TabIndex = 2;
            this.SourceFilePathLabel.Text = "C:\\temp\\xxx.bat";
            // 
            // DestinationFilePathLabel
            // 
            this.DestinationFilePathLabel.AutoEllipsis = true;
            this.DestinationFilePathLabel.Location = new System.Drawing.Point(12, 163);
            this.DestinationFilePathLabel.Name = "DestinationFilePathLabel";
            this.DestinationFilePathLabel.Size = new System.Drawing.Size(271, 13);
            this.DestinationFilePathLabel.TabIndex = 5;
            this.DestinationFilePathLabel.Text = "C:\\temp\\xxx.bat";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 142);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Target file:";
            // 
            // SourceFileSizeLabel
            // 
            this.SourceFileSizeLabel.AutoSize = true;
            this.SourceFileSizeLabel.Location = new System.Drawing.Point(70, 91);
            this.SourceFileSizeLabel.Name = "SourceFileSizeLabel";
            this.SourceFileSizeLabel.Size = new System.Drawing.Size(53, 13);
            this.SourceFileSizeLabel.TabIndex = 6;
            this.SourceFileSizeLabel.Text = "207 bytes";
            // 
            // SourceFileDate
            // 
            this.SourceFileDate.AutoSize = true;
            this.SourceFileDate.Location = new System.Drawing.Point(70, 113);
            this.SourceFileDate.Name = "SourceFileDate";
            this.SourceFileDate.Size = new System.Drawing.Size(110, 13);
            this.SourceFileDate.TabIndex = 7;
            this.SourceFileDate.Text = "18/06/2010 11:22:04";
            // 
            // DestinationFileDate
            // 
            this.DestinationFileDate.AutoSize = true;
            this.DestinationFileDate.Location = new System.Drawing.Point(70, 208);
            this.DestinationFileDate.Name = "DestinationFileDate";
            this.DestinationFileDate.Size = new System.Drawing.Size(110, 13);
            this.DestinationFileDate.TabIndex = 9;
            this.DestinationFileDate.Text = "17/06/2010 10:22:04";
            // 
            // DestinationFileSizeLabel
            // 
            this.DestinationFileSizeLabel.AutoSize = true;
            this.DestinationFileSizeLabel.Location = new System.Drawing.Point(70, 186);
            this.DestinationFileSizeLabel.Name = "DestinationFileSizeLabel";
            this.DestinationFileSizeLabel.Size = new System.Drawing.Size(53, 13);
            this.DestinationFileSizeLabel.TabIndex = 8;
            this.DestinationFileSizeLabel.Text = "207 bytes";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ActionSkipRadio);
            this.groupBox1.Controls.Add(this.ActionResumeRadio);
            this.groupBox1.Controls.Add(this.ActionOverwriteRadio);
            this.groupBox1.Location = new System.Drawing.Point(289, 60);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(151, 161);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Action";
            // 
            // ActionSkipRadio
            // 
            this.ActionSkipRadio.AutoSize = true;
            this.ActionSkipRadio.Location = new System.Drawing.Point(20, 54);
            this.ActionSkipRadio.Name = "ActionSkipRadio";
            this.ActionSkipRadio.Size = new System.Drawing.Size(46, 17);
            this.ActionSkipRadio.TabIndex = 4;
            this.ActionSkipRadio.TabStop = true;
            this.ActionSkipRadio.Text = "Skip";
            this.ActionSkipRadio.UseVisualStyleBackColor = true;
            // 
            // ActionResumeRadio
            // 
            this.ActionResumeRadio.AutoSize = true;
            this.ActionResumeRadio.Location = new System.Drawing.Point(20, 80);
            this.ActionResumeRadio.Name = "ActionResumeRadio";
            this.ActionResumeRadio.Size = new System.Drawing.Size(64, 17);
            this.ActionResumeRadio.TabIndex = 3;
            this.ActionResumeRadio.TabStop = true;
            this.ActionResumeRadio.Text = "Resume";
            this.ActionResumeRadio.UseVisualStyleBackColor = true;
            // 
            // ActionOverwriteRadio
            // 
            this.ActionOverwriteRadio.AutoSize = true;
            this.ActionOverwriteRadio.Location = new System.Drawing.Point(20, 28);
            this.ActionOverwriteRadio.Name = "ActionOverwriteRadio";
            this.ActionOverwriteRadio.Size = new System.Drawing.Size(70, 17);
            this.ActionOverwriteRadio.TabIndex = 0;
            this.ActionOverwriteRadio.TabStop = true;
            this.ActionOverwriteRadio.Text = "Overwrite";
            this.ActionOverwriteRadio.UseVisualStyleBackColor = true;
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(284, 242);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 13;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CancelButton
            // 
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(365, 242);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.TabIndex = 14;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // FileExistsPrompt
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(454, 277);
            this.ControlBox = false;
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.DestinationFileDate);
            this.Controls.Add(this.DestinationFileSizeLabel);
            this.Controls.Add(this.SourceFileDate);
            this.Controls.Add(this.SourceFileSizeLabel);
            this.Controls.Add(this.DestinationFilePathLabel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.SourceFilePathLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FileExistsPrompt";
            this.ShowIcon = false;
            this.Text = "Target file already exists";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
