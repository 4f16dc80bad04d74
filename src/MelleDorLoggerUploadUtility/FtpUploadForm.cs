/*
 * Uploads one local file to an FTP server on a background worker, showing status text and a
 * percentage bar, and asks the user what to do when the target file already exists. OnLoad starts
 * the worker, whose DoWork runs the retry loop; each attempt goes through TransientOperation into
 * UploadFileWithResume, which connects, checks the target, may show FileExistsPrompt, and then
 * writes or appends through UploadFile. Dialogs raised from the worker thread are marshalled to
 * the UI thread with Invoke, and progress returns through ReportProgress to ProgressChanged.
 * Between attempts the code shares the first prompt outcome and the _uploadStarted flag, and the
 * form closes itself when the worker completes, leaving a summary in UploadResult.
 */
#region

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using FluentFTP;
using System.Threading;
using System.Windows.Forms;

using MelleDor.LoggerUploadUtility.Properties;

#endregion

namespace MelleDor.LoggerUploadUtility
{
    public class FtpUploadForm : Form
    {
        #region Public properties

        /// <summary>
        /// Set by the retry loop to "Upload success", "Upload skipped", "Upload cancelled" or
        /// "Upload error"; it stays empty until the worker finishes.
        /// </summary>
        public string UploadResult = string.Empty;

        #endregion

        #region Additional components

        private System.ComponentModel.IContainer components;

        #endregion

        private Button btnCancel;
        private System.ComponentModel.BackgroundWorker ftpUploadBackgroundWorker;
        private ProgressBar UploadProgressBar;
        private Label StatusLabel;

        private string _ftpHost = string.Empty;
        private string _ftpUsername = string.Empty;
        private string _ftpPassword = string.Empty;

        private string _sourceFilePath = string.Empty;
        private string _destinationPath = string.Empty;

        /// <summary>
        /// Holds the first file-exists prompt's outcome; OnLoad resets it to null, and while it is
        /// set, later non-retry attempts reuse the same choice without asking again.
        /// </summary>
        private DialogResult _firstFileExistsDialogResult;
        private FileExistsPrompt.FileExistsOutcome _firstFileExistsOutcome;

        // Set once the destination file is opened for writing: only then does a retry resume it
        private bool _uploadStarted;

        // FTP upload transient event data handling -----------------------------

        public const int TransientErrorRetryAttempts = 3;

        /// <summary>
        /// Thrown only by UploadFile, so errors while connecting or checking the target reach the
        /// retry loop as ordinary exceptions and go straight to the user.
        /// </summary>
        public class TransientException : Exception
        {
            public TransientException(string message, Exception innerException) : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Passed as the UserState of ReportProgress; ProgressChanged copies StatusText into the
        /// status label.
        /// </summary>
        public class FtpUploadState
        {
            public string StatusText { get; set; }

            public FtpUploadState(string statusText)
            {
                StatusText = statusText;
            }
        }

        // ----------------------------------------------------------------------

        #region Constructors

        public FtpUploadForm(string sourceFilePath, string destinationPath)
        {
            // The server, user name and password are read from globalVars and trimmed here, so
            // they must be non-null before the form is created.
            InitializeComponent();
            _ftpHost = globalVars.Servername.Trim();
            _ftpUsername = globalVars.Username.Trim();
            _ftpPassword = globalVars.Password.Trim();

            _sourceFilePath = sourceFilePath;
            _destinationPath = destinationPath;
        }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            _firstFileExistsOutcome = null;

            // The upload runs on the worker thread; every UI change made during it goes through
            // ReportProgress or Invoke.
            ftpUploadBackgroundWorker.RunWorkerAsync();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // CancelAsync only raises CancellationPending; the upload stops after the chunk in
            // progress, and the retry loop then records "Upload cancelled".
            if (PromptUserYesNo("Are you sure you want to cancel?") == DialogResult.Yes)
            {
                ftpUploadBackgroundWorker.CancelAsync();
            }
        }

        #region Support functions

        /// <summary>
        /// DoWork runs off the UI thread, so the call is re-entered on the UI thread through
        /// Invoke; the worker blocks until the dialog closes and receives its result.
        /// </summary>
        private DialogResult ShowDialogThreadSafe(Form dialogForm)
        {
            if (InvokeRequired)
            {
                return (DialogResult)Invoke((Func<DialogResult>)(() => ShowDialogThreadSafe(dialogForm)));
            }
            return dialogForm.ShowDialog(this);
        }

        private DialogResult PromptUserYesNo(String message)
        {
            if (InvokeRequired)
            {
                return (DialogResult)Invoke((Func<DialogResult>)(() => PromptUserYesNo(message)));
            }

            return MessageBox.Show(
                message, "File upload",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Offers Retry or Cancel; the retry loop treats any answer other than Retry as giving up.
        /// </summary>
        private DialogResult PromptUser(String message)
        {
            if (InvokeRequired)
            {
                return (DialogResult)Invoke((Func<DialogResult>)(() => PromptUser(message)));
            }

            return MessageBox.Show(
                message, "File upload",
                MessageBoxButtons.RetryCancel,
                MessageBoxIcon.Error);
        }

        #endregion

        #region Support functions - FTP

        /// <summary>
        /// Connects once and disconnects when disposed, reporting any failure to the user rather
        /// than throwing it.
        /// </summary>
        private void TestConnection()
        {
            try
            {
                using (FtpClient ftpClient = new FtpClient())
                {
                    ftpClient.Host = _ftpHost;
                    ftpClient.Credentials = new NetworkCredential(_ftpUsername, _ftpPassword);

                    ftpClient.Connect();
                }
            }
            catch (FtpCommandException ex)
            {
                PromptUser(ex.Message);
            }
            catch (Exception ex)
            {
                PromptUser(ex.Message);
            }
        }
       
        // Resumable upload
        private void UploadFileWithResume(Boolean retrying)
        {
            // Ftp Options sourcePath, destinationPath
            using (FtpClient ftpClient = new FtpClient())
            {
                // The remote target keeps the local file name inside _destinationPath; for example
                // "C:\logs\a.txt" with "/up" gives "/up/a.txt".
                string sourcePath = _sourceFilePath;

                string sourceFilename = Path.GetFileName(sourcePath);

                string destinationPath = string.Format("{0}/{1}", _destinationPath, sourceFilename);

                // A progress value of -1 updates only the status text, because ProgressChanged
                // moves the bar only for values above zero.
                ftpUploadBackgroundWorker.ReportProgress(-1,
                    new FtpUploadState(string.Format("Connecting to server '{0}'...", _ftpHost)));

                ftpClient.Host = _ftpHost;
                ftpClient.Credentials = new NetworkCredential(_ftpUsername, _ftpPassword);
                ftpClient.Connect();
                ftpUploadBackgroundWorker.ReportProgress(-1,
                    new FtpUploadState(string.Format("Connected to server '{0}'...", _ftpHost)));

                Boolean destinationFileExists = ftpClient.FileExists(destinationPath);

                // Destination file exists prompt
                // -------------------------------------------------------------
                if (destinationFileExists && retrying == false)
                {
                    // Destination file exist, request user confirmation
                    ftpUploadBackgroundWorker.ReportProgress(-1,
                        new FtpUploadState(string.Format("File exists in destination location")));

                    // Built with the local size and time from FileInfo and the remote size and
                    // time from the server, so the user compares both files.
                    FileExistsPrompt.FileExistsInput prompt =
                        new FileExistsPrompt.FileExistsInput();

                    // Source file info
                    prompt.SourceFilePath = sourcePath;

                    FileInfo sourceFileInfo = new FileInfo(sourcePath);

                    prompt.SourceFileSizeBytes = sourceFileInfo.Length;
                    prompt.SourceFileDate = sourceFileInfo.LastWriteTime;

                    // Destination file info
                    prompt.DestinationFilePath = destinationPath;

                    prompt.DestinationFileSizeBytes =
                        ftpClient.GetFileSize(destinationPath);

                    prompt.DestinationFileDate =
                        ftpClient.GetModifiedTime(destinationPath);


                    // Actions
                    if (_firstFileExistsOutcome == null)
                    {
                        // Source file size <= destination file size

                        if (prompt.SourceFileSizeBytes <= prompt.DestinationFileSizeBytes)
                        {
                            prompt.AllowedActions.Add(FileExistsPrompt.Action.Overwrite);
                            prompt.AllowedActions.Add(FileExistsPrompt.Action.Skip);

                            // Source file size <= destination file size
                            // source and destination file size are equal

                            if (prompt.SourceFileSizeBytes == prompt.DestinationFileSizeBytes)
                            {
                                prompt.DefaultAction = FileExistsPrompt.Action.Skip;
                            }
                                // source and destination file size are different
                            else
                            {
                                prompt.DefaultAction = FileExistsPrompt.Action.Overwrite;
                            }
                        }

                        // Source file size > destination file size
                        // File upload can be resumed
                        if (prompt.SourceFileSizeBytes > prompt.DestinationFileSizeBytes)
                        {
                            prompt.AllowedActions.Add(FileExistsPrompt.Action.Overwrite);
                            prompt.AllowedActions.Add(FileExistsPrompt.Action.Resume);
                            prompt.AllowedActions.Add(FileExistsPrompt.Action.Skip);

                            prompt.DefaultAction = FileExistsPrompt.Action.Overwrite;
                        }

                        FileExistsPrompt fileExistsPrompt =
                            new FileExistsPrompt(prompt);

                        fileExistsPrompt.StartPosition = FormStartPosition.CenterParent;

                        // The prompt is shown and disposed on the UI thread, but its outcome is
                        // still read below, since the property holds a plain object reference.
                        _firstFileExistsDialogResult = ShowDialogThreadSafe(fileExistsPrompt);
                        Invoke((MethodInvoker)fileExistsPrompt.Dispose);

                        // Cancelling here raises CancellationPending before returning, so the
                        // retry loop reports the upload as cancelled rather than successful.
                        if (_firstFileExistsDialogResult == DialogResult.Cancel)
                        {
                            ftpUploadBackgroundWorker.CancelAsync();
                            return;
                        }

                        _firstFileExistsOutcome = fileExistsPrompt.FileExistsOutcomeResult;
                    }
                }
                // ------------------------------------------------------------- end
                if (retrying == true)
                {
                    // On a retry after writing began, an existing remote file is appended to,
                    // which continues from the bytes already sent, while a missing one is uploaded
                    // from the start.
                    if (destinationFileExists == true)
                    {
                        AppendFile(ftpClient, sourcePath, destinationPath);
                    }
                    else
                    {
                        UploadFile(ftpClient, sourcePath, destinationPath);
                    }
                }
                else if (_firstFileExistsOutcome != null)
                {
                    switch (_firstFileExistsOutcome.SelectedAction)
                    {
                        case FileExistsPrompt.Action.Overwrite:
                            UploadFile(ftpClient, sourcePath, destinationPath);
                            break;
                        case FileExistsPrompt.Action.Resume:
                            AppendFile(ftpClient, sourcePath, destinationPath);
                            break;
                        case FileExistsPrompt.Action.Skip:
                            // Skip sends nothing; the retry loop sees the Skip outcome and reports
                            // "Upload skipped".
                            break;
                    }
                }
                else
                {
                    // Reached when the target did not exist on the first attempt, so the file is
                    // uploaded in full.
                    UploadFile(ftpClient, sourcePath, destinationPath);
                }
            }
        }

        private void AppendFile(FtpClient ftpClient, string sourcePath, string destinationPath)
        {
            UploadFile(ftpClient, sourcePath, destinationPath, true);
        }

        private void UploadFile(FtpClient ftpClient, string sourcePath, string destinationPath)
        {
            UploadFile(ftpClient, sourcePath, destinationPath, false);
        }

        private void UploadFile(FtpClient ftpClient, string sourcePath, string destinationPath, bool append)
        {
            // The local file is opened outside the try below, so a missing or locked source
            // reaches the retry loop as an ordinary exception and prompts at once.
            using (FileStream sourceFileStream = File.OpenRead(sourcePath))
            {
                long sourceFileLength = sourceFileStream.Length;
                long destinationFileLength = 0;

                try
                {
                    Stream destinationFileStream;
                    if (append == true)
                    {
                        destinationFileStream = ftpClient.OpenAppend(destinationPath);
                    }
                    else
                    {
                        destinationFileStream = ftpClient.OpenWrite(destinationPath);
                    }
                    // Set as soon as a write or append stream opens, so any later failure makes
                    // the next attempt resume rather than prompt again.
                    _uploadStarted = true;

                    using (destinationFileStream)
                    {
                        // The source is moved forward to the length reported by the append stream,
                        // so only the remaining bytes are sent and progress counts from the bytes
                        // already present.
                        if (append)
                        {
                            long currentDestinationFileLength = destinationFileStream.Length;
                            sourceFileStream.Seek(currentDestinationFileLength, SeekOrigin.Begin);
                            destinationFileLength = currentDestinationFileLength;
                        }

                        Byte[] buffer = new Byte[8192];

                        Int32 bytes;
                        // The loop stops on end of file or on cancellation; an empty source reads
                        // 0 bytes at once, so nothing is written and the division below never
                        // runs.
                        while ((bytes = sourceFileStream.Read(buffer, 0, buffer.Length)) > 0 &&
                               ftpUploadBackgroundWorker.CancellationPending == false)
                        {
                            destinationFileStream.Write(buffer, 0, bytes);

                            destinationFileLength = destinationFileLength + bytes;

                            // Progress is the share of the source now written; for example 8192 of
                            // 20480 bytes gives 0.4, which becomes 40.
                            Decimal uploadProgress =
                                Decimal.Divide(destinationFileLength, sourceFileLength);

                            uploadProgress = Decimal.Multiply(uploadProgress, 100);

                            ftpUploadBackgroundWorker.ReportProgress(
                                (int)uploadProgress,
                                new FtpUploadState(string.Format("{0}% uploaded...", (int)uploadProgress)));

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure in opening or writing the remote stream is wrapped, so the
                    // retry loop retries it automatically before asking the user.
                    throw new TransientException(ex.Message, ex);
                }
            }
        }
        #endregion

        #region Threading

        private void ftpUploadBackgroundWorker_DoWork(Object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            UploadFileWithResumeBasicRetry();
        }

        private void ftpUploadBackgroundWorker_ProgressChanged(Object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Only positive values move the bar, so the -1 status-only reports leave it where it
            // was.
            if (e.ProgressPercentage > 0)
            {
                UploadProgressBar.Value = e.ProgressPercentage;
            }

            if (e.UserState != null)
            {
                // The cast through as would give null for any other state type, but this form only
                // ever reports FtpUploadState.
                FtpUploadState ftpUploadState = e.UserState as FtpUploadState;
                StatusLabel.Text = ftpUploadState.StatusText;
            }
        }

        private void ftpUploadBackgroundWorker_RunWorkerCompleted(Object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread once the retry loop returns, whatever the outcome, so
            // UploadResult is final by the time the form closes.
            Close();
        }
        #endregion

        
        // --------------------------------------------------------------
        #region Event handlers

        public void UploadFileWithResumeBasicRetry()
        {
            // Counts failed attempts; 0 means the first attempt, which is never treated as a
            // resume.
            int currentretry = 0;

            for (; ; )
            {
                try
                {
                    TransientOperation(currentretry);

                    // Cancellation from the Cancel button or the file-exists prompt ends the
                    // attempt normally, so it is checked before any success or skip result is
                    // recorded.
                    if (ftpUploadBackgroundWorker.CancellationPending == false)
                    {
                        if (
                            _firstFileExistsOutcome != null &&
                            _firstFileExistsOutcome.SelectedAction == FileExistsPrompt.Action.Skip)
                        {
                            UploadResult = "Upload skipped";
                        }
                        else
                        {
                            UploadResult = "Upload success";
                        }
                    }
                    else
                    {
                        UploadResult = "Upload cancelled";
                    }

                    // Return or break.
                    break;
                }
                catch (TransientException ex)
                {
                    ftpUploadBackgroundWorker.ReportProgress(-1,
                        new FtpUploadState(string.Format("Error occurred...")));

                    Trace.TraceError("Operation Exception");

                    // Transient failures retry on their own until the count passes
                    // TransientErrorRetryAttempts; with 3, the fourth failure makes the count 4
                    // and asks the user.
                    currentretry++;

                    // Check if we've reached the TransientErrorRetryAttempts
                    // limit. If so, ask the user whether to retry.
                    if (currentretry > TransientErrorRetryAttempts)
                    {
                        string message = string.Format("An error occurred during the upload: {0}", ex.Message);

                        if (PromptUser(message) == DialogResult.Retry)
                        {
                            // Setting the count to 1 rather than 0 gives three more automatic
                            // retries before the user is asked again, and keeps the next attempt
                            // eligible to resume.
                            currentretry = 1;
                        }
                        else
                        {
                            UploadResult = "Upload error";
                            break;
                        }
                    }

                    ftpUploadBackgroundWorker.ReportProgress(-1,
                        new FtpUploadState(string.Format("Waiting timeout 2 seconds...")));

                    // Wait 2 seconds before retrying the operation.
                    Thread.Sleep(2000);

                    ftpUploadBackgroundWorker.ReportProgress(-1,
                        new FtpUploadState(string.Format("Retrying...")));
                }
                catch (Exception ex)
                {
                    ftpUploadBackgroundWorker.ReportProgress(-1,
                        new FtpUploadState(string.Format("Error occurred...")));

                    Trace.TraceError("Operation Exception");

                    currentretry++;

                    string message = string.Format("An error occurred during the upload: {0}", ex.Message);

                    // Non-transient errors, such as a failed connect or a missing source file,
                    // always ask the user at once and retry without the 2 second wait.
                    if (PromptUser(message) == DialogResult.Retry)
                    {
                        currentretry = 1;
                    }
                    else
                    {
                        UploadResult = "Upload error";
                        break;
                    }
                }
            }
        }

        private void TransientOperation(int currentretry)
        {
            // Resuming needs both a prior failure and a write that has started; a failure before
            // any stream opened repeats the full first-attempt path, including the file-exists
            // prompt if no outcome is stored yet.
            if (currentretry > 0 && _uploadStarted)
            {
                UploadFileWithResume(true);
            }
            else
            {
                UploadFileWithResume(false);
            }
        }

        #endregion

        #region Overriden functions

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        private void InitializeComponent()
        {
            btnCancel = new Button();
            ftpUploadBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            UploadProgressBar = new ProgressBar();
            StatusLabel = new Label();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Location = new System.Drawing.Point(321, 92);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(99, 23);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // ftpUploadBackgroundWorker
            // 
            ftpUploadBackgroundWorker.WorkerReportsProgress = true;
            ftpUploadBackgroundWorker.WorkerSupportsCancellation = true;
            ftpUploadBackgroundWorker.DoWork += ftpUploadBackgroundWorker_DoWork;
            ftpUploadBackgroundWorker.ProgressChanged += ftpUploadBackgroundWorker_ProgressChanged;
            ftpUploadBackgroundWorker.RunWorkerCompleted += ftpUploadBackgroundWorker_RunWorkerCompleted;
            // 
            // UploadProgressBar
            // 
            UploadProgressBar.Location = new System.Drawing.Point(12, 45);
            UploadProgressBar.Name = "UploadProgressBar";
            UploadProgressBar.Size = new System.Drawing.Size(408, 23);
            UploadProgressBar.TabIndex = 1;
            // 
            // StatusLabel
            // 
            StatusLabel.AutoSize = true;
            StatusLabel.Location = new System.Drawing.Point(12, 21);
            StatusLabel.Name = "StatusLabel";
            StatusLabel.Size = new System.Drawing.Size(37, 13);
            StatusLabel.TabIndex = 2;
            StatusLabel.Text = "Status";
            // 
            // FtpUploadForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(431, 128);
            ControlBox = false;
            Controls.Add(StatusLabel);
            Controls.Add(UploadProgressBar);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "FtpUploadForm";
            Text = "File Upload";
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
