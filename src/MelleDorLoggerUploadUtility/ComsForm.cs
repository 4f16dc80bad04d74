/*
 * Dialog that edits the stored serial port number: the constructor loads globalVars.ComNumber into
 * the spinner, and OK writes it back, while Cancel leaves it unchanged.
 */
using System;
using System.Windows.Forms;

namespace MelleDor.LoggerUploadUtility
{
    /// <summary>
    /// Serial port selection dialog.
    /// On OK the chosen port number is stored in globalVars.ComNumber
    /// </summary>
    public class ComsForm : Form
    {
        internal NumericUpDown numComPort;
        internal Button btnOK;
        internal Button btnCancel;

        public ComsForm(mainform owner)
        {
            this.InitializeComponent();
            // The spinner only accepts 1 to 256, so a stored 0 is lifted to 1.
            this.numComPort.Value = Math.Max(1, globalVars.ComNumber);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            globalVars.ComNumber = (int)this.numComPort.Value;
            // Closes the dialog with OK.
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            Label lblComPort = new Label();
            numComPort = new NumericUpDown();
            btnOK = new Button();
            btnCancel = new Button();
            //
            //lblComPort
            //
            lblComPort.AutoSize = true;
            lblComPort.Location = new System.Drawing.Point(12, 18);
            lblComPort.Text = "Serial Port:  COM";
            //
            //numComPort
            //
            numComPort.Location = new System.Drawing.Point(110, 15);
            numComPort.Minimum = 1;
            numComPort.Maximum = 256;
            numComPort.Name = "numComPort";
            numComPort.Size = new System.Drawing.Size(60, 20);
            //
            //btnOK
            //
            btnOK.Location = new System.Drawing.Point(24, 52);
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            //
            //btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(110, 52);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            //
            //ComsForm
            //
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(210, 90);
            Controls.Add(lblComPort);
            Controls.Add(numComPort);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ComsForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select Serial Port";
        }
    }
}
