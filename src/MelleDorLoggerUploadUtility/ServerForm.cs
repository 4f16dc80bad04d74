/*
 * Dialog for FTP settings. The constructor copies the four globalVars settings into text boxes,
 * and only OK copies the edited text back. Cancel closes the dialog through its DialogResult
 * without writing anything.
 */
using System;
using System.Windows.Forms;

namespace MelleDor.LoggerUploadUtility
{
    /// <summary>
    /// FTP server settings dialog.
    /// On OK the fields are stored in globalVars; Cancel leaves them
    /// </summary>
    public class ServerForm : Form
    {
        internal TextBox txtServername;
        internal TextBox txtUsername;
        internal TextBox txtPassword;
        internal TextBox txtServerFolder;
        internal Button btnOK;
        internal Button btnCancel;

        public ServerForm()
        {
            this.InitializeComponent();
            // Prefilling means reopening the dialog shows the current settings rather than blanks.
            this.txtServername.Text = globalVars.Servername;
            this.txtUsername.Text = globalVars.Username;
            this.txtPassword.Text = globalVars.Password;
            this.txtServerFolder.Text = globalVars.ServerFolder;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            globalVars.Servername = this.txtServername.Text;
            globalVars.Username = this.txtUsername.Text;
            globalVars.Password = this.txtPassword.Text;
            globalVars.ServerFolder = this.txtServerFolder.Text;
            // Setting DialogResult is what closes the modal dialog after the values are saved.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Adds a label and text box on the given row, spaced 28 pixels apart. For example, row 2
        /// puts the label at y 74 and the box at y 71, so the text lines up with the box.
        /// </summary>
        private TextBox AddField(string labelText, string name, int row)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new System.Drawing.Point(12, 18 + row * 28);
            label.Text = labelText;
            TextBox textBox = new TextBox();
            textBox.Location = new System.Drawing.Point(100, 15 + row * 28);
            textBox.Name = name;
            textBox.Size = new System.Drawing.Size(200, 20);
            Controls.Add(label);
            Controls.Add(textBox);
            return textBox;
        }

        private void InitializeComponent()
        {
            txtServername = AddField("Server Name:", "txtServername", 0);
            txtUsername = AddField("User Name:", "txtUsername", 1);
            txtPassword = AddField("Password:", "txtPassword", 2);
            txtPassword.PasswordChar = '*';
            txtServerFolder = AddField("Subfolder:", "txtServerFolder", 3);
            btnOK = new Button();
            btnCancel = new Button();
            //
            //btnOK
            //
            btnOK.Location = new System.Drawing.Point(144, 130);
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            //
            //btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(225, 130);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            //
            //ServerForm
            //
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(315, 165);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ServerForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "FTP Settings";
        }
    }
}
