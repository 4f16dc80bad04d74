using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Xunit;

namespace MelleDor.LoggerUploadUtility.Tests
{
    public class FileTests : UiTest
    {
        /// <summary>
        /// Two records, so a loaded file reports "2" in txtLogQty and LogData must equal these
        /// lines exactly.
        /// </summary>
        private static readonly string[] Lines = { "2612011000,18.5,40", "2612011010,19.0,41" };

        private string OpenLogFile()
        {
            string subfolder = Path.Combine(Folder, "logs");
            Directory.CreateDirectory(subfolder);
            // The name has the same shape as a downloaded log, G0_<time>_<id>_0_000.CSV, which is
            // how the download tests find their files.
            string file = Path.Combine(subfolder, "G0_2612011000_777_0_000.CSV");
            File.WriteAllLines(file, Lines);
            OpenFile(file);
            return file;
        }

        [Fact]
        public void OpenLoadsTheFile()
        {
            Answer("Unable to open Port", "OK");
            Start(4);
            string file = OpenLogFile();

            Assert.Equal("2", Form.txtLogQty.Text);
            Assert.Equal("G0_2612011000_777_0_000.CSV", Form.txtServerFilename.Text);
            // The form shows the folder with a trailing separator, so the expected value adds one
            // to GetDirectoryName's result.
            Assert.Equal(Path.GetDirectoryName(file) + Path.DirectorySeparatorChar, Form.txtPathname.Text);
            Assert.Equal(Lines, globalVars.LogData);
            Assert.True(Form.tbSave.Enabled && Form.mnuSaveCSV.Enabled && Form.tbUpload.Enabled && Form.mnuLogsToServer.Enabled);
        }

        [Fact]
        public void SaveWritesTheLoadedLines()
        {
            Answer("Unable to open Port", "OK");
            Start(4);
            OpenLogFile();
            string saved = Path.Combine(Folder, "saved.csv");
            AnswerFileDialog("Save", saved);
            Form.mnuSaveCSV.PerformClick();

            Assert.Equal(Lines, File.ReadAllLines(saved));
            AssertAnswered();
        }

        [Fact]
        public void NewWorkspaceAsksBeforeDiscarding()
        {
            Answer("Unable to open Port", "OK");
            Start(4);
            OpenLogFile();

            // No must leave everything loaded: the count still reads "2" after the menu item.
            Answer("Discard logs?", "No");
            Form.NewToolStripMenuItem.PerformClick();
            Assert.Equal("2", Form.txtLogQty.Text);

            // The toolbar button goes through the same prompt; Yes clears the count and name and
            // disables saving and uploading.
            Answer("Discard logs?", "Yes");
            Form.tbNew.PerformClick();
            Assert.Equal("", Form.txtLogQty.Text);
            Assert.Equal("", Form.txtServerFilename.Text);
            Assert.False(Form.tbSave.Enabled || Form.tbUpload.Enabled);
            AssertAnswered();
        }

        [Fact]
        public void ExitAsksBeforeDiscarding()
        {
            Answer("Unable to open Port", "OK");
            Start(4);
            OpenLogFile();
            // ISsaveable is what makes Exit ask before discarding, so it is checked to be set by
            // the open.
            Assert.True(globalVars.ISsaveable);

            // No keeps the program open; Yes would end the test process (Environment.Exit)
            Answer("Discard logs?", "No");
            Form.ExitToolStripMenuItem.PerformClick();

            Assert.True(Form.Visible);
            AssertAnswered();
        }

        [Fact]
        public void ChangedDefaultPathIsSavedAndUsedForDownloads()
        {
            string logs = Path.Combine(Folder, "logs");
            Directory.CreateDirectory(logs);
            StartLogger(5, "--id 777 --records 2");
            Start(5);
            // SelectedPath is set before the dialog opens, so answering OK accepts this folder as
            // the new default.
            Form.FolderBrowserDialog.SelectedPath = logs;
            Answer("Browse For Folder", "OK");
            Form.mnuChangePath.PerformClick();

            Assert.Equal(logs + Path.DirectorySeparatorChar, Form.txtPathname.Text);
            // The path is written to the Defaults section with its trailing separator, the same
            // form used for txtPathname.
            Assert.Equal(logs + Path.DirectorySeparatorChar, Interaction.GetSetting(App, "Defaults", "Path", ""));
            Form.btnGetLoggerStat.PerformClick();
            WaitFor(() => Form.btnDownLoadLogs.Enabled);
            Answer("Clear the logger?", "No");
            Form.btnDownLoadLogs.PerformClick();
            WaitFor(() => Form.txtStatus.Text == "Loading Complete. File Saved.");
            // Exactly one downloaded file must land in the changed folder, not in Folder itself.
            Assert.Single(Directory.GetFiles(logs, "G0_*_777_0_000.CSV"));
            AssertAnswered();
        }

        [Fact]
        public void UnreadableAndUnwritableFilesAreReported()
        {
            Answer("Unable to open Port", "OK");
            Start(4);
            Answer("Open", dialog =>
            {
                // /proc/self/mem exists, so the dialog accepts it, but reading it as a plain file
                // fails and the form reports the read error.
                Find<ComboBox>(dialog, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = "/proc/self/mem";
                Click(dialog, "Open");
            });
            Answer("Cannot read file from disk", "OK");
            Form.mnuOpenCSV.PerformClick();
            AssertAnswered();

            OpenLogFile();
            // No new file can be created under /proc, so the save fails and the write error is
            // shown.
            AnswerFileDialog("Save", "/proc/melledor.csv");
            Answer("Cannot Open file for writing to disk", "OK");
            Form.tbSave.PerformClick();
            AssertAnswered();
        }
    }
}
