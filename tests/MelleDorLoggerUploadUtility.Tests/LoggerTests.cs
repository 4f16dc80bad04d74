using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace MelleDor.LoggerUploadUtility.Tests
{
    public class LoggerTests : UiTest
    {
        /// <summary>
        /// Three records: scans expect "3" and downloads expect three lines, one per record, in
        /// this order.
        /// </summary>
        private static readonly string[] Records = { "2612011000,18.5,40", "2612011010,19.0,41", "2612011020,19.5,42" };

        private void StartWithLogger(string arguments = "")
        {
            string csv = Path.Combine(Folder, "records.csv");
            File.WriteAllLines(csv, Records);
            StartLogger(5, "--id 777 --firmware 3.10 --csv \"" + csv + "\" " + arguments);
            Start(5);
        }

        private void Scan()
        {
            Form.btnGetLoggerStat.PerformClick();
            WaitFor(() => Form.txtStatus.Text == "Scanning Complete.");
        }

        /// <summary>Scans, downloads with the Download Logs button and keeps the logs on the logger</summary>
        private void ScanAndDownload()
        {
            Scan();
            Answer("Clear the logger?", "No");
            Form.btnDownLoadLogs.PerformClick();
            WaitFor(() => Form.txtStatus.Text == "Loading Complete. File Saved.");
        }

        private string[] DownloadedLines()
        {
            // Single requires exactly one downloaded file with id 777; zero or several make it
            // throw.
            string file = Directory.GetFiles(Folder, "G0_*_777_0_000.CSV").Single();
            return File.ReadAllLines(file);
        }

        [Fact]
        public void StatusScanFillsLoggerStats()
        {
            StartWithLogger();
            Form.mnuGetLoggerStat.PerformClick();
            WaitFor(() => Form.txtStatus.Text == "Scanning Complete.");

            Assert.Equal("777", Form.txtSerialNumber.Text);
            Assert.Equal("3.10", Form.txtFirmWare.Text);
            Assert.Equal("3", Form.txtLogQty.Text);
            // The logger's time is shown as hh:mm-dd/mm/20yy.
            Assert.Matches(@"^\d\d:\d\d-\d\d/\d\d/20\d\d$", Form.txtTimeDate.Text);
            Assert.True(Form.btnDownLoadLogs.Enabled);
        }

        [Fact]
        public void SyncTimeSetsTheLoggersClock()
        {
            // The clock offset makes the logger's time differ from the PC's, so the scan marks it
            // red and enables Sync Time.
            StartWithLogger("--clock-offset 90");
            Scan();
            Assert.Equal(Color.Red, Form.txtTimeDate.ForeColor);
            Assert.True(Form.btnSyncTime.Enabled);

            Form.btnSyncTime.PerformClick();
            // The sync is taken as finished once a *TIME command was sent and more than four reply
            // lines have arrived.
            WaitFor(() => Form.txtTransmitData.Text.Contains("*TIME,") && Form.txtRXdata.Lines.Length > 4);
            // New clears the fields before the second scan, so the black colour comes from the
            // fresh scan and not from the first one.
            Form.tbNew.PerformClick();
            Scan();

            Assert.Equal(Color.Black, Form.txtTimeDate.ForeColor);
        }

        [Fact]
        public void DownloadSavesEveryRecord()
        {
            StartWithLogger();
            ScanAndDownload();

            string[] lines = DownloadedLines();
            Assert.Equal(Records.Length, lines.Length);
            for (int i = 0; i < Records.Length; i++)
                Assert.Contains(Records[i], lines[i]);
            Assert.True(Form.btnClearLogs.Enabled);
            AssertAnswered();
        }

        [Fact]
        public void DownloadAfterOpeningASmallerFileSavesEveryRecord()
        {
            StartWithLogger();
            string opened = Path.Combine(Folder, "one.csv");
            // A one-line file is opened and discarded before the scan, yet the download must still
            // save all three records.
            File.WriteAllLines(opened, new[] { Records[0] });
            OpenFile(opened);
            Answer("Discard logs?", "Yes");
            Form.tbNew.PerformClick();
            ScanAndDownload();

            Assert.Equal(Records.Length, DownloadedLines().Length);
        }

        [Fact]
        public void ClearThenUndoRestoresTheLogs()
        {
            StartWithLogger();
            Scan();
            Answer("Clear the logger?", "Yes");
            // Yes to the clear prompt from the Logger menu makes the form clear the logs on the
            // logger.
            Form.mnuLoggerLoad.PerformClick();
            WaitFor(() => Form.txtStatus.Text == "All Logs Cleared");
            Form.tbNew.PerformClick();
            Scan();
            // The rescan after clearing reports no logs.
            Assert.Equal("0", Form.txtLogQty.Text);

            // Undo restores the cleared logs, and the next scan counts all three again.
            Form.mnuUndoClear.PerformClick();
            WaitFor(() => Form.txtStatus.Text == "All Logs Restored");
            Scan();

            Assert.Equal("3", Form.txtLogQty.Text);
        }

        [Fact]
        public void AnnouncedLoggerIsScannedAndDownloaded()
        {
            Process logger = StartLogger(5, "--id 777 --records 4");
            Start(5);
            Answer("Download logs?", "Yes");
            Answer("Clear the logger?", "No");
            Process.Start("kill", "-USR1 " + logger.Id).WaitForExit();
            WaitFor(() => Form.txtStatus.Text == "Loading Complete. File Saved.");

            Assert.Equal(4, DownloadedLines().Length);
            AssertAnswered();
        }

        [Fact]
        public void SilentLoggerEndsInNoResponse()
        {
            StartWithLogger("--mute");
            Answer("No Response from Logger", "No");
            Form.btnGetLoggerStat.PerformClick();
            WaitFor(() => Form.txtStatus.Text == "No Response From Melledor Logger");

            AssertAnswered();
            // After the failed scan the button is enabled again, so the user can retry.
            Assert.True(Form.btnGetLoggerStat.Enabled);
        }
    }
}
