/*
 * Checks what mainform takes from and keeps in the saved settings. The COM port and default path
 * are read at start, the port is written by the port dialog and the FTP server values by their
 * dialog; the About box is checked last. Settings are read back with the same Interaction calls
 * the form uses, so a test sees exactly what a restart would load.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Xunit;

namespace MelleDor.LoggerUploadUtility.Tests
{
    public class StartupTests : UiTest
    {
        [Fact]
        public void StartsWithSavedSettings()
        {
            Answer("Unable to open Port", "OK");
            Start(4);

            Assert.Equal("COM4", Form.txtComport.Text);
            // Folder already ends with a separator, so the path shown equals it unchanged.
            Assert.Equal(Folder, Form.txtPathname.Text);
            AssertAnswered();
        }

        [Fact]
        public void ChosenComPortIsSavedAndShown()
        {
            Answer("Unable to open Port", "OK");
            Start(4);

            Answer("Select Serial Port", dialog =>
            {
                // The port dialog's first NumericUpDown, found depth-first, is the port number.
                Find<NumericUpDown>(dialog, n => true).Value = 7;
                Click(dialog, "OK");
            });
            // Choosing COM7 makes the form try that port, which does not exist either, so the
            // message comes again.
            Answer("Unable to open Port", "OK");
            Form.tbEditComs.PerformClick();

            Assert.Equal("COM7", Form.txtComport.Text);
            // Ports are saved with Str, which adds a leading space for positive numbers; Val reads
            // " 7" back as 7.
            Assert.Equal(7, (int)Conversion.Val(Interaction.GetSetting(App, "Defaults", "Comport", "")));
            AssertAnswered();
        }

        [Fact]
        public void ServerSettingsAreKeptOnOkAndLeftOnCancel()
        {
            Answer("Unable to open Port", "OK");
            Start(4);

            Answer("FTP Settings", dialog =>
            {
                Find<TextBox>(dialog, t => t.Name == "txtServername").Text = "ftp.example";
                Find<TextBox>(dialog, t => t.Name == "txtUsername").Text = "logs";
                Find<TextBox>(dialog, t => t.Name == "txtPassword").Text = "secret";
                Find<TextBox>(dialog, t => t.Name == "txtServerFolder").Text = "upload";
                Click(dialog, "OK");
            });
            Form.FTPSettingsToolStripMenuItem.PerformClick();
            Answer("FTP Settings", dialog =>
            {
                Find<TextBox>(dialog, t => t.Name == "txtServername").Text = "other";
                Click(dialog, "Cancel");
            });
            Form.tbEditFTP.PerformClick();
            // The stored password must not contain the plain text typed in, and Cancel must not
            // have changed it.
            Assert.DoesNotContain("secret", Interaction.GetSetting(App, "Server", "Password", ""));
            Form.Close();
            // The globals are cleared after closing, so the values checked below can only come
            // from the settings the restarted form loads.
            globalVars.Servername = globalVars.Username = globalVars.Password = globalVars.ServerFolder = null;

            Answer("Unable to open Port", "OK");
            Start(4);

            Assert.Equal(new[] { "ftp.example", "logs", "secret", "upload" },
                new[] { globalVars.Servername, globalVars.Username, globalVars.Password, globalVars.ServerFolder });
            AssertAnswered();
        }

        [Fact]
        public void AboutShowsProductAndVersion()
        {
            Answer("Unable to open Port", "OK");
            Start(4);

            Answer("Version 1.0.0", "OK");
            Form.AboutToolStripMenuItem.PerformClick();

            // Seen[0] is the port message and Seen[1] is the About box, whose text must name the
            // product.
            Assert.Contains("MelleDor Logger Upload Utility", Seen[1]);
            AssertAnswered();
        }
    }
}
