using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using FluentFTP;
using Microsoft.VisualBasic;
using Xunit;

namespace MelleDor.LoggerUploadUtility.Tests
{
    /// <summary>
    /// Uploads to the vsftpd that ftp/start-ftp.sh starts: 127.0.0.1:21, user melledor, folder upload
    /// </summary>
    public class UploadTests : UiTest
    {
        private const string User = "melledor";
        private const string Password = "melledor-test";
        /// <summary>
        /// xUnit makes a new instance per test, so each test uploads under a new name.
        /// </summary>
        private readonly string _name = "G0_" + Guid.NewGuid().ToString("N") + ".CSV";
        private string _local;

        private void StartWithServer(string servername = "localhost", string password = Password)
        {
            // These keys in the Server section are what the form reads at start; the form is given
            // "localhost" while the helpers connect to 127.0.0.1.
            Interaction.SaveSetting(App, "Server", "Name", servername);
            Interaction.SaveSetting(App, "Server", "Username", User);
            Interaction.SaveSetting(App, "Server", "Password", password);
            Interaction.SaveSetting(App, "Server", "Subfolder", "upload");
            Answer("Unable to open Port", "OK");
            Start(4);
            _local = Path.Combine(Directory.CreateDirectory(Path.Combine(Folder, "logs")).FullName, _name);
            File.WriteAllText(_local, "2612011000,18.5,40\n2612011010,19.0,41\n2612011020,19.5,42\n");
            OpenFile(_local);
        }

        private static FtpClient Server()
        {
            // Connects outside the form to read or seed the server file.
            FtpClient client = new FtpClient("127.0.0.1") { Credentials = new NetworkCredential(User, Password) };
            client.Connect();
            return client;
        }

        private string ServerFile()
        {
            using (FtpClient client = Server())
            {
                // Null when the file is absent, which lets a test check that nothing was uploaded.
                if (!client.FileExists("/upload/" + _name))
                    return null;
                byte[] bytes;
                client.Download(out bytes, "/upload/" + _name);
                // ASCII matches the plain text written locally.
                return Encoding.ASCII.GetString(bytes);
            }
        }

        private void PutServerFile(string text)
        {
            using (FtpClient client = Server())
                client.Upload(Encoding.ASCII.GetBytes(text), "/upload/" + _name);
        }

        /// <summary>
        /// A null action presses Cancel; check runs first and sees the prompt as the form set it
        /// up.
        /// </summary>
        private void AnswerFileExists(string action, Action<Form> check = null)
        {
            Answer("Target file already exists", dialog =>
            {
                if (check != null)
                    check(dialog);
                if (action == null)
                {
                    Click(dialog, "Cancel");
                    return;
                }
                Find<RadioButton>(dialog, r => r.Text == action).Checked = true;
                Click(dialog, "OK");
            });
        }

        private static bool Checked(Form dialog, string action)
        {
            RadioButton radio = Find<RadioButton>(dialog, r => r.Text == action);
            // An option only counts as chosen when it is also enabled.
            return radio.Enabled && radio.Checked;
        }

        [Fact]
        public void UploadsANewFile()
        {
            StartWithServer();
            Form.tbUpload.PerformClick();

            Assert.Equal("Upload success", Form.txtStatus.Text);
            Assert.Equal(File.ReadAllText(_local), ServerFile());
        }

        [Fact]
        public void ExistingFileIsSkippedResumedOverwrittenOrLeft()
        {
            StartWithServer();
            string local = File.ReadAllText(_local);

            // Same size: Skip is the default and the server file stays
            string sameSize = new string('x', local.Length);
            PutServerFile(sameSize);
            bool skipDefault = false;
            AnswerFileExists("Skip", dialog => skipDefault = Checked(dialog, "Skip"));
            Form.mnuLogsToServer.PerformClick();
            Assert.True(skipDefault);
            // The prompt states the local size, here "57 bytes".
            Assert.Contains(local.Length + " bytes", Seen.Last());
            Assert.Equal("Upload skipped", Form.txtStatus.Text);
            Assert.Equal(sameSize, ServerFile());

            // Shorter on the server: Resume appends the rest
            PutServerFile(local.Substring(0, 10));
            AnswerFileExists("Resume", dialog => Assert.True(Find<RadioButton>(dialog, r => r.Text == "Resume").Enabled));
            Form.tbUpload.PerformClick();
            Assert.Equal("Upload success", Form.txtStatus.Text);
            Assert.Equal(local, ServerFile());

            // Overwrite replaces it
            string longer = local + "extra line\n";
            // A longer server file is replaced wholesale by Overwrite.
            PutServerFile(longer);
            AnswerFileExists("Overwrite");
            Form.tbUpload.PerformClick();
            Assert.Equal(local, ServerFile());

            // Cancel leaves it
            PutServerFile(longer);
            // Cancel on the prompt leaves the longer file untouched.
            AnswerFileExists(null);
            Form.tbUpload.PerformClick();
            Assert.Equal(longer, ServerFile());

            // An error before the prompt (the log folder gone), then Retry: it still asks, and Skip leaves it
            PutServerFile("unrelated\n");
            // With the log folder gone the form fails before asking. The answer to the upload
            // error restores the file and presses Retry, after which the prompt still appears.
            Directory.Delete(Path.GetDirectoryName(_local), true);
            Answer("Cannot Open file for writing to disk", "OK");
            Answer("An error occurred during the upload", dialog =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_local));
                File.WriteAllText(_local, local);
                Click(dialog, "Retry");
            });
            AnswerFileExists("Skip");
            Form.tbUpload.PerformClick();
            Assert.Equal("unrelated\n", ServerFile());
            AssertAnswered();
        }

        [Fact]
        public void WrongPasswordOrNoServerEndsInUploadError()
        {
            StartWithServer(password: "wrong");
            Answer("An error occurred during the upload", "Cancel");
            Form.tbUpload.PerformClick();
            // The server's refusal text is shown in the error dialog.
            Assert.Contains("Login incorrect", Seen.Last());
            Assert.Equal("Upload error", Form.txtStatus.Text);

            // An empty server name fails as well, and the file must not reach the server.
            globalVars.Servername = "";
            Answer("An error occurred during the upload", "Cancel");
            Form.tbUpload.PerformClick();
            Assert.Equal("Upload error", Form.txtStatus.Text);
            Assert.Null(ServerFile());
            AssertAnswered();
        }
    }
}
