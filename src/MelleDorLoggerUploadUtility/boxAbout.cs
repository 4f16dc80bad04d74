/*
 * Reads the assembly's product name and version when constructed and shows them on two lines.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace MelleDor.LoggerUploadUtility
{
    /// <summary>
    /// About box: the product's name and version
    /// </summary>
    public class boxAbout : Form
    {
        internal Label lblProduct;
        internal Button btnOK;

        public boxAbout()
        {
            this.InitializeComponent();
            Assembly assembly = typeof(boxAbout).Assembly;
            // This yields null if the assembly lacks AssemblyProductAttribute.
            AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            this.lblProduct.Text = product.Product + Environment.NewLine + "Version " + assembly.GetName().Version;
        }

        /// <summary>
        /// CancelButton is also btnOK, so Esc closes the dialog with OK.
        /// </summary>
        private void InitializeComponent()
        {
            lblProduct = new Label();
            btnOK = new Button();
            //
            //lblProduct
            //
            lblProduct.Location = new System.Drawing.Point(12, 15);
            lblProduct.Name = "lblProduct";
            lblProduct.Size = new System.Drawing.Size(260, 40);
            //
            //btnOK
            //
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(197, 65);
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            //
            //boxAbout
            //
            AcceptButton = btnOK;
            CancelButton = btnOK;
            ClientSize = new System.Drawing.Size(284, 100);
            Controls.Add(lblProduct);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "boxAbout";
            StartPosition = FormStartPosition.CenterParent;
            Text = "About MelleDor Logger Upload Utility";
        }
    }
}
