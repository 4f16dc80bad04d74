/*
 * Drives a serial-port data logger through a small text protocol, keeps the downloaded records in
 * globalVars.LogData, saves them as a CSV file and passes that file to an FTP upload form. Bytes
 * from the port are appended to _comstring under _comLock on the port's receive thread, and
 * globalVars.RXready is raised. A 10 ms UI timer polls that flag and runs ProcessComs, which
 * parses replies shaped like "@CMD,field,...#" and sends the next request: version, then time,
 * then log count, then one event request per record. A second 800 ms timer resends the last
 * command and reopens the port until a reply stops it or globalVars.NoOfRetries attempts are used
 * up. The COM number, default folder and server credentials persist in the Visual Basic settings
 * store, and the password is protected with DPAPI for the current Windows user.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace MelleDor.LoggerUploadUtility
{
    /// <summary>
    /// Main form for the MelleDor Logger Upload Utility.
    /// </summary>
    public class mainform : Form
    {
        private SplashScreen _splashScreen;

        /// <summary>
        /// The com port number
        /// </summary>
        public int ComNumber;
        /// <summary>
        /// Holds the raw text read from settings in PerformFormLoad: first the saved COM number,
        /// then the saved default folder.
        /// </summary>
        public string _selectedComPort;

        /// <summary>
        /// The last command passed to TransmitTX; tmrRetryComs_Tick sends it again when no reply
        /// arrives.
        /// </summary>
        string _lastOutString;

        /// <summary>
        /// Receive buffer built up by ComPort_DataReceived. TransmitTX empties it before each send,
        /// so a reply is parsed on its own and not mixed with older text.
        /// </summary>
        string _comstring;
        //Guards _comstring, which the port's receive thread appends to and the UI thread clears
        private readonly object _comLock = new object();

        string _receivedText;

        /// <summary>
        /// Set when the received data has been written to the RX box
        /// </summary>
        public bool UpdateBoxes;
        /// <summary>
        /// Wraps txtRXdata; every reply that ProcessComs handles is written through it, one line
        /// per reply.
        /// </summary>
        private TextBoxWriter _rxTextBoxWriter;
        
        public const int REQUEST_VER = 1;
        public const int REQUEST_TIME = 2;
        public const int REQUEST_LOGQTY = 3;
        public const int LOAD_LOGS = 4;
        /// <summary>
        /// Attempt limit placed in NoOfRetries for the status chain. Record downloads use 2
        /// instead.
        /// </summary>
        public const int RETRYVAL = 5;

        public delegate void SetTextCallBack(string text);

        /// <summary>
        /// InitializeComponent has to run first, because the TextBoxWriter below needs txtRXdata to
        /// exist already.
        /// </summary>
        public mainform()
            : base()
        {
            //This call is required by the Windows Form Designer.
            this.InitializeComponent();
            _rxTextBoxWriter = new TextBoxWriter(this.txtRXdata);

            //Add any initialization after the InitializeComponent() call
            this.FormClosing += this.mainform_FormClosing;
        }

        /// <summary>
        /// Passing true makes SaveFile show the Save dialog instead of writing silently to the
        /// default folder.
        /// </summary>
        private void SaveToolStripMenuItem_Click(System.Object sender, EventArgs e)
        {
            //Save as 
            this.SaveFile(true);
        }

        private void NewToolStripMenuItem_Click(System.Object sender, EventArgs e)
        {
            this.InitNewSystem();
        }

        private void ExitToolStripMenuItem_Click(System.Object sender, EventArgs e)
        {
            //Ask before exiting
            if (globalVars.ISsaveable && MessageBox.Show("Discard logs?", "Logger Utility Message", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }
            //Exit
            Environment.Exit(0);

        }

        /// <summary>
        /// Cancels the close when unsaved logs exist and the user answers No. Otherwise the port is
        /// closed before the form goes away.
        /// </summary>
        private void mainform_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (globalVars.ISsaveable && MessageBox.Show("Discard logs?", "Logger Utility Message", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }
            if ((this.ComPort.IsOpen))
                this.ComPort.Close();
        }

        /// <summary>
        /// Only the base behaviour runs here. Setup waits for OnShown, so its prompts appear over a
        /// window that is already visible.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs after the form is on screen, so the COM and folder prompts open over the main
            // window.
            this.PerformFormLoad();
        }


        /// <summary>
        /// Runs once the form is shown
        /// Check for Com setup
        /// Check for File Path to save to
        /// Get Server settings
        /// Open the comport
        /// Set the file path
        /// Disable buttons
        /// Set the status to Ready
        /// 
        /// </summary>
        private void PerformFormLoad()
        {
            // Filled only when the COM dialog produces a positive port number.
            string ComNumberString = null;
            
            //Do we have a saved com port?
            _selectedComPort = Interaction.GetSetting("GARDAREN_LoggerUtility", "Defaults", "Comport", "");
            // Conversion.Val reads the leading number from the text and gives 0 for an empty
            // string, so on a first run the 1 to 256 range test fails and the user is prompted.
            if (Conversion.Val(_selectedComPort) < 1d | Conversion.Val(_selectedComPort) > 256d)
            {
                // Choosing Cancel ends the whole process here, because the app cannot continue
                // without a port.
                if ((MessageBox.Show("No COM port is Selected" + Environment.NewLine + "Select a Port?", "Logger Utility Message", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK))
                {
                    //Doesn't return until the com form is unloaded
                    ComsForm ComForm = new ComsForm(this);
                    // ShowDialog blocks until the COM form closes; globalVars.ComNumber is read
                    // only after that.
                    ComForm.ShowDialog(this);
                    ComForm.Dispose();
                    if (globalVars.ComNumber > 0)
                    {
                        // Conversion.Str puts a leading space before positive numbers, so port 3
                        // is stored as " 3". On the next start, Val reads that as 3 and
                        // int.TryParse accepts the surrounding white space, so the value reads
                        // back correctly.
                        ComNumberString = Conversion.Str(globalVars.ComNumber);
                        Interaction.SaveSetting("GARDAREN_LoggerUtility", "Defaults", "Comport", ComNumberString);
                    }
                }
                else
                {
                    Environment.Exit(0);
                }
            }
            else
            {
                // set the integer value  tag 
                int intResult;
                // If the text passes Val's range check but is not a whole number, for example
                // "3.5", ComNumber keeps its earlier value.
                if (int.TryParse(_selectedComPort, out intResult))
                {
                    globalVars.ComNumber = intResult;
                }

            }

            // The same field is reused, this time for the saved folder path.
            _selectedComPort = Interaction.GetSetting("GARDAREN_LoggerUtility", "Defaults", "Path", "");
            if (!string.IsNullOrEmpty(_selectedComPort))
            {
                globalVars.DefaultPath = _selectedComPort;
            }
            else
            {
                // Because && short-circuits, the folder browser opens only after OK. Cancelling
                // either dialog leaves globalVars.DefaultPath as it was.
                if ((MessageBox.Show("No Default Path for Files is defined" + Environment.NewLine + "Create a Path?", "Logger Utility Message", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK) && FolderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    // A trailing separator is added because SaveFile and UploadLogsServer join
                    // DefaultPath and the file name by plain string concatenation.
                    globalVars.DefaultPath = FolderBrowserDialog.SelectedPath + Path.DirectorySeparatorChar;


                    Interaction.SaveSetting("GARDAREN_LoggerUtility", "Defaults", "Path", globalVars.DefaultPath);
                }
            }
            


            this.GetServerSettings();

            // OpenPort uses this text box as the port name, so it must be set first; for example,
            // ComNumber 3 gives "COM3".
            txtComport.Text = "COM" + Convert.ToString(globalVars.ComNumber);
            this.OpenPort();
            

            txtPathname.Text = globalVars.DefaultPath;
            // Sync Time and Clear Logs stay off until a status query or a download turns them back
            // on.
            this.DisableButtons();
            this.txtStatus.Text = "Ready";

        }


        /// <summary>
        /// Loads the server name, user, password and subfolder into globalVars. The password is
        /// decoded as described next.
        /// </summary>
        private void GetServerSettings()
        {
            //Server settings
            globalVars.Servername = Interaction.GetSetting("GARDAREN_LoggerUtility", "Server", "Name", "");
            globalVars.Username = Interaction.GetSetting("GARDAREN_LoggerUtility", "Server", "Username", "");
            globalVars.Password = Interaction.GetSetting("GARDAREN_LoggerUtility", "Server", "Password", "");
            // Decodes the stored Base64 text and removes the DPAPI protection. Any exception, such
            // as text that is not Base64 or was protected by another user, leaves the raw stored
            // text as the password.
            try
            {
                //The password is stored encrypted for the current user
                globalVars.Password = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(globalVars.Password), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception)
            {
                //A password saved before it was encrypted is read as it is
            }
            globalVars.ServerFolder = Interaction.GetSetting("GARDAREN_LoggerUtility", "Server", "Subfolder", "");
        }

        /// <summary>
        /// Writes the four server values. The password is protected with DPAPI for the current user
        /// and then Base64-encoded, which GetServerSettings reverses.
        /// </summary>
        private void SaveServerSettings()
        {
            Interaction.SaveSetting("GARDAREN_LoggerUtility", "Server", "Name", globalVars.Servername);
            Interaction.SaveSetting("GARDAREN_LoggerUtility", "Server", "Username", globalVars.Username);
            Interaction.SaveSetting("GARDAREN_LoggerUtility", "Server", "Password", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(globalVars.Password), null, DataProtectionScope.CurrentUser)));
            Interaction.SaveSetting("GARDAREN_LoggerUtility", "Server", "Subfolder", globalVars.ServerFolder);
        }



        private void tbNew_Click(System.Object sender, EventArgs e)
        {
            //Starts a new file

            this.InitNewSystem();

        }

        /// <summary>
        /// Initialize a new file
        /// </summary>
        public void InitNewSystem()
        {
            //Starts a new file
            //Ask before clearing

            if (globalVars.ISsaveable && MessageBox.Show("Discard logs?", "Logger Utility Message", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                // When the user answers No, nothing is cleared and ISsaveable stays true. The open
                // handlers check that flag afterwards to see whether the clear was refused.
                return;
            }

            //Clear the main form
            this.txtServerFilename.Text = string.Empty;
            this.txtLogQty.Text = "";
            this.txtFirmWare.Text = "";
            this.txtTimeDate.Text = "";
            this.txtSerialNumber.Text = "";

            globalVars.fileLines = 0;
            // Array.Clear blanks every entry but keeps the array length, for example 20001 after a
            // download. Setting fileLines to 0 is what marks the log as empty.
            Array.Clear(globalVars.LogData, 0, globalVars.LogData.Length);

            //Setup buttons
            this.txtStatus.Text = "Ready";
            // With this flag false, the exit, close and new prompts are skipped until logs are
            // loaded again.
            globalVars.ISsaveable = false;

            txtTransmitData.Text = "";
            txtRXdata.Clear();
            _receivedText = "";
            tbSave.Enabled = false;
            mnuSaveCSV.Enabled = false;
            this.btnDownLoadLogs.Enabled = false;
            this.btnSyncTime.Enabled = false;
            this.tbUpload.Enabled = false;
            this.mnuLogsToServer.Enabled = false;
            this.mnuLoggerLoad.Enabled = false;
            // After a reset, the status query is the only logger action left enabled.
            this.btnGetLoggerStat.Enabled = true;
            this.btnClearLogs.Enabled = false;

            // Setting LoadedLogQty to zero lets the next @LOAD? reply record a new count for Undo
            // Clear.
            globalVars.LoadedLogQty = 0;
            globalVars.TotalLogs = 0;
        }


        private void ComPortSelectionToolStripMenuItem_Click(System.Object sender, EventArgs e)
        {
            this.EditComs();

        }


        /// <summary>
        /// Edit the com port setting
        /// Close the port first
        /// Disable data receive port
        /// Show the com setup dialog
        /// Setting saved to registry
        /// open the com port
        /// </summary>
        private void EditComs()
        {
            //Edit com port setting
            string ComNumberString = null;
            
            //close COm port
            if ((this.ComPort.IsOpen))
                this.ComPort.Close();
             // Polling stops while the port is closed. OpenPort turns it back on only if the port
             // opens again.
             tmrProcessComs.Enabled = false;

            //Doesn't return until this comForm is unloaded
            ComsForm comForm = new ComsForm(this);
            comForm.ShowDialog(this);
            comForm.Dispose();

            // If the dialog leaves ComNumber at 0 or below, the port stays closed and the poll
            // timer stays off.
            if (globalVars.ComNumber > 0)
            {
                //comsFormCancelled as long as we have a comnumber assigned
                ComNumberString = Conversion.Str(globalVars.ComNumber);
                // Stored with Conversion.Str's leading space, which PerformFormLoad reads back
                // correctly.
                Interaction.SaveSetting("GARDAREN_LoggerUtility", "Defaults", "Comport", ComNumberString);

                this.txtComport.Text = "COM" + Convert.ToString(globalVars.ComNumber);
                this.OpenPort();
            }
        }



        /// <summary>
        /// Turns off the two actions that need a fresh status reply first.
        /// </summary>
        private void DisableButtons()
        {
            //Clear Logger

            this.btnClearLogs.Enabled = false;

            this.btnSyncTime.Enabled = false;

        }

        /// <summary>
        /// Open the port.
        /// If not closed, close, reset settings, and open
        /// </summary>
        private void OpenPort()
        {

            // The port is closed first, because PortName cannot be changed while it is open.
            if ((this.ComPort.IsOpen))
                this.ComPort.Close();
            try {
             // The name comes from txtComport, for example "COM3", so callers must update that box
             // before calling.
             this.ComPort.PortName = this.txtComport.Text;
             this.ComPort.Open();
             // The poll timer starts only when Open succeeds. On failure the message below is
             // shown and the timer keeps its current state.
             tmrProcessComs.Enabled = true;
            } catch (Exception) {
                Interaction.MsgBox(("Unable to open Port: " + Environment.NewLine + this.txtComport.Text), MsgBoxStyle.Critical, "Logger Utility Message");
            }
        }

        /// <summary>
        /// Shows the COM dialog with polling paused, and saves and reopens the port when a positive
        /// number comes back.
        /// </summary>
        private void EditServerSettings()
        {
            //Edit server options
            string ComNumberString = null;

            //Disable data receive port
            this.tmrProcessComs.Enabled = false;

            //Doesn't return until this com form is unloaded
            ComsForm comForm = new ComsForm(this);
            comForm.ShowDialog(this);
            comForm.Dispose();
            if (globalVars.ComNumber > 0)
            {
                ComNumberString = Convert.ToString((globalVars.ComNumber > 0));
                Interaction.SaveSetting("GARDAREN_LoggerUtility", "Defaults", "Comport", ComNumberString);

                txtComport.Text = "COM" + globalVars.ComNumber;
                this.OpenPort();
            }

            //Enable data receive port
            this.tmrProcessComs.Enabled = true;

        }

        /// <summary>
        /// SerialPort raises this event on a worker thread. The lock keeps this append from
        /// interleaving with the UI thread clearing the buffer, and the RXready flag tells the poll
        /// timer there is data.
        /// </summary>
        private void ComPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            lock (_comLock)
            {
                _comstring += ComPort.ReadExisting();
            }
            globalVars.RXready = true; 
        }

        /// <summary>
        /// Reads and discards whatever the port has buffered.
        /// </summary>
        private void readComport()
        {
            ComPort.ReadExisting();
        }

        /// <summary>
        /// Same flow as tbOpen_Click: a refused clear stops the open, and a successful load enables
        /// the upload actions.
        /// </summary>
        private void LoadToolStripMenuItem_Click(System.Object sender, EventArgs e)
        {

            if (globalVars.ISsaveable)
            {
                this.InitNewSystem();
                // If we still have data in systems then we didn't turf it
                if (globalVars.ISsaveable)
                {
                    return;
                }
            }
            // OpenFile sets ISsaveable only when the whole file was read.
            this.OpenFile();

            if (globalVars.ISsaveable)
            {
                this.tbUpload.Enabled = true;
                this.mnuLogsToServer.Enabled = true;
            }

        }

        private void tbOpen_Click(System.Object sender, EventArgs e)
        {
            //Open File

            if (globalVars.ISsaveable)
            {
                this.InitNewSystem();
                // If we still have data in systems then we didn't turf it
                if (globalVars.ISsaveable)
                {
                    return;
                }
            }
            this.OpenFile();

            if (globalVars.ISsaveable)
            {
                this.tbUpload.Enabled = true;
                this.mnuLogsToServer.Enabled = true;
            }

        }


        /// <summary>
        /// Reads a chosen CSV file line by line into LogData, and takes the folder and file name
        /// from the selected path.
        /// </summary>
        private void OpenFile()
        {
            int NameSplit = 0;
            string FileShortName = null;
            int EntryCounter = 0;

            //-------------------------------------------------------------------------
            //  Open the log file for reading
            //-------------------------------------------------------------------------

            dlgFileOpen.InitialDirectory = globalVars.DefaultPath;
            dlgFileOpen.FilterIndex = 1;
            dlgFileOpen.RestoreDirectory = true;

            dlgFileOpen.FileName = "";
            if (dlgFileOpen.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // InStrRev gives the 1-based position of the last separator, and the +1 makes
                    // Mid start on the file name. For "C:\logs\a.csv" the separator is at 8,
                    // NameSplit is 9, and the result is "a.csv".
                    NameSplit = Strings.InStrRev(dlgFileOpen.FileName, Path.DirectorySeparatorChar.ToString(), -1, CompareMethod.Binary) + 1;
                    FileShortName = Strings.Mid(dlgFileOpen.FileName, NameSplit);

                    txtServerFilename.Text = FileShortName;
                    List<string> buffer = new List<string>();
                    using (StreamReader inputFile = File.OpenText(dlgFileOpen.FileName))
                    {
                        // Peek returns -1 at the end of the stream, so every line is read,
                        // including a last line with no newline.
                        while (inputFile.Peek() >= 0)
                        {
                            buffer.Add(inputFile.ReadLine());
                        }
                    }
                    // LogData is replaced by an array exactly as long as the file, and fileLines
                    // matches that length.
                    globalVars.LogData = buffer.ToArray();
                    globalVars.fileLines = globalVars.LogData.Length;
                    txtLogQty.Text = globalVars.fileLines.ToString("G").Trim();
                    //'-------------------------------------------------------------------------
                    //'  All lines have been read and stored. 
                    //'  Capture the directory path to the log file and the log file name 
                    //'-------------------------------------------------------------------------
                    NameSplit = Strings.InStrRev(dlgFileOpen.FileName, Path.DirectorySeparatorChar.ToString(), -1, CompareMethod.Binary);
                    globalVars.DefaultPath = dlgFileOpen.FileName.Substring(0, NameSplit);
                    txtPathname.Text = globalVars.DefaultPath;
                    globalVars.ServerFileName = Strings.Mid(dlgFileOpen.FileName, NameSplit + 1);

                    // This is set only after every step above has succeeded, so the finally block
                    // enables saving only for a complete read.
                    EntryCounter = 1;
                }
                catch (Exception ex)
                {
                    Interaction.MsgBox("Cannot read file from disk: " + Environment.NewLine + ex.Message, MsgBoxStyle.Critical | MsgBoxStyle.OkOnly, "Logger Utility Message");
                }
                finally
                {
                    if (EntryCounter == 1)
                    {
                        tbSave.Enabled = true;
                        mnuSaveCSV.Enabled = true;
                        globalVars.ISsaveable = true;
                        btnDownLoadLogs.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// With savetask true, asks for a path with the Save dialog. With false, writes straight to
        /// DefaultPath plus txtServerFilename.Text and overwrites any file already there. Only the
        /// first fileLines entries of LogData are written.
        /// </summary>
        private void SaveFile(bool savetask)
        {
            //Save the log to file.
            int Counter = 0;
            string FilePathname = null;

            txtStatus.Text = "Saving File";
            if (savetask)
            {
                dlgFileSave.Filter = "CSV files (*.CSV)|*.CSV|All files (*.*)|*.*";
                dlgFileSave.FilterIndex = 1;
                dlgFileSave.FileName = txtServerFilename.Text;
                if (dlgFileSave.ShowDialog() == DialogResult.OK)
                {
                    FilePathname = dlgFileSave.FileName;
                }
                else
                {
                    txtStatus.Text = "Ready";
                    return;
                }

            }

            else
            {
                // Plain concatenation, which relies on DefaultPath ending in a separator.
                FilePathname = globalVars.DefaultPath + txtServerFilename.Text;
            }

            try
            {
                // Counter stays 0 if creating the StreamWriter fails, and becomes 1 once the file
                // is open. The catch uses it to report an open failure or a write failure.
                Counter = 0;
                using (StreamWriter outputFile = new StreamWriter(FilePathname))
                {
                    Counter = 1;
                    // Entries past fileLines are not written, for example the unused part of a
                    // 20001-entry download array.
                    for (int i = 0; i <= globalVars.fileLines - 1; i++)
                        outputFile.WriteLine(globalVars.LogData[i]);
                }

            }

            catch (Exception ex)
            {

                if (Counter == 0)
                {
                    Interaction.MsgBox("Cannot Open file for writing to disk: " + Environment.NewLine + ex.Message, MsgBoxStyle.Critical | MsgBoxStyle.OkOnly, "Logger Utility Message");

                }
                else
                {
                    Interaction.MsgBox("Cannot Write file contents to disk: " + Environment.NewLine + ex.Message, MsgBoxStyle.Critical | MsgBoxStyle.OkOnly, "Logger Utility Message");

                }

            }
            // Only dialog saves reset the status here. Silent saves leave the status to their
            // caller.
            if (savetask)
            {
                txtStatus.Text = "Ready";
            }

        }

        private void tbSave_Click(System.Object sender, EventArgs e)
        {
            //Save CSV file

            SaveFile(true);

        }

        /// <summary>
        /// The server settings are saved after the dialog closes, however it was closed.
        /// </summary>
        private void tbEditFTP_Click(System.Object sender, EventArgs e)
        {
            // Edit Server settings
            ServerForm serverForm = new ServerForm();
            serverForm.ShowDialog();
            serverForm.Dispose();
            this.SaveServerSettings();

        }

        private void tbEditComs_Click(System.Object sender, EventArgs e)
        {
            //Edit Coms
            this.EditComs();

        }



        private void FTPSettingsToolStripMenuItem_Click(System.Object sender, EventArgs e)
        {
            ServerForm serverForm = new ServerForm();
            serverForm.ShowDialog();
            serverForm.Dispose();
            this.SaveServerSettings();
        }

        /// <summary>
        /// The toolbar upload button and the menu item both lead to UploadLogsServer.
        /// </summary>
        private void tbUpload_Click(System.Object sender, EventArgs e)
        {
            this.UploadLogsServer();
        }


        /// <summary>
        /// Uploads the current file. If it is not yet on disk, it is written silently first.
        /// </summary>
        private void UploadLogsServer()
        {
            ////Upload
            string Servername = null;

            // Stays null when no subfolder is set, and otherwise becomes "/" followed by the
            // folder name.
            if (!string.IsNullOrEmpty(globalVars.ServerFolder))
            {
                Servername = "/" + globalVars.ServerFolder;
            }

            // Checks the same path that SaveFile(false) writes, so a missing file is written
            // before upload.
            if (!File.Exists(globalVars.DefaultPath + txtServerFilename.Text))
            {
                SaveFile(false);
            }

            txtStatus.Text = "Uploading File";

            // Path.Combine finds the same file as the concatenation above because DefaultPath ends
            // with a separator.
            FtpUploadForm uploadForm = new FtpUploadForm(Path.Combine(globalVars.DefaultPath, txtServerFilename.Text),  Servername);
            uploadForm.StartPosition = FormStartPosition.CenterParent;
            uploadForm.ShowDialog(this);
            // The upload form reports its result text, which becomes the status line.
            txtStatus.Text = uploadForm.UploadResult;
            uploadForm.Dispose();

        }

        /// <summary>
        /// Timed event  when RX flag is true
        /// Tick event is disabled while the received
        /// data is processed. 
        /// </summary>
        private void tmrProcessComs_Tick(object sender, EventArgs e)
        {
            // Stopping the timer keeps ticks from re-entering ProcessComs while its message boxes
            // are open. TransmitTX turns it back on whenever retries are armed, so this guard
            // lasts only until the next send.
            tmrProcessComs.Enabled = false;
            if (globalVars.RXready)
            {
                // The flag is cleared before processing, so data that arrives meanwhile raises it
                // again for the next tick.
                globalVars.RXready = false;
                ProcessComs();
            }
            tmrProcessComs.Enabled = true;
        }
        

        /// <summary>
        /// Searches the receive buffer for a '#' terminator or an '&amp;' marker. When it finds
        /// one, it parses the whole buffer as a single reply and acts on it.
        /// </summary>
        private void ProcessComs()
        {
            string ReceivedCommand = null;
            string Temp = null;
            string timeNow = null;

            if (Strings.Len(_comstring) > 0)
            {
                // The loop bound is read again on every pass. When a handler calls TransmitTX or
                // clears the buffer, _comstring becomes empty and the loop stops.
                for (int i = 1; i <= Strings.Len(_comstring); i++)
                {
                    if (Strings.Mid(_comstring, i, 1) == "#")
                    {
                        // The command runs from '@' up to the first comma. For example,
                        // "@VER,a,b,c#" gives "@VER".
                        ReceivedCommand = ExtractCommand(_comstring);
                        if (!string.IsNullOrEmpty(ReceivedCommand))
                        {
                            switch (ReceivedCommand)
                            {
                                case "@VER":
                                    // Fields count from 1, with the command as field 1. The serial
                                    // number is field 4 without its first character, and the
                                    // firmware text is field 3 from its ninth character on.
                                    globalVars.LoggerID = Strings.Mid(ExtractParm(_comstring, 4), 2);
                                    this.txtSerialNumber.Text = globalVars.LoggerID;
                                    this.txtFirmWare.Text = Strings.Mid(ExtractParm(_comstring, 3), 9);
                                    
                                    // Arms RETRYVAL attempts for the time query that is sent next.
                                    globalVars.NoOfRetries = RETRYVAL;
                                    globalVars.RetryCount = 0;
                                    _rxTextBoxWriter.WriteLine(_comstring);
                                    UpdateBoxes = true;
                                    //Get the logger's time
                                    TransmitTX("*TIME?#");
                                    globalVars.ComsJob = REQUEST_TIME;
                                    break;
                                case "@TIME":
                                    // "@TIME," is six characters long, so the ten characters from
                                    // position 7 are the logger's clock as yyMMddHHmm.
                                    Temp = Strings.Mid(_comstring, 7, 10);
                                    // Rearranges yyMMddHHmm into HH:mm-dd/MM/20yy for display.
                                    this.txtTimeDate.Text = Strings.Mid(Temp, 7, 2) + ":" + Strings.Mid(Temp, 9, 2) + "-" + Strings.Mid(Temp, 5, 2) + "/" + Strings.Mid(Temp, 3, 2) + "/20" + Strings.Mid(Temp, 1, 2);

                                    // The local clock is formatted the same way, so any difference
                                    // of a minute or more marks the time red.
                                    timeNow = System.DateTime.Now.ToString("yyMMddHHmm");
                                    //time is different then indicate
                                    if ((timeNow != Temp))
                                    {
                                        txtTimeDate.ForeColor = System.Drawing.Color.Red;
                                        this.btnSyncTime.Enabled = true;
                                        // Sync Time is enabled but hidden here; the @LOAD? reply
                                        // makes it visible again.
                                        this.btnSyncTime.Visible = false;
                                    }
                                    else
                                    {
                                        txtTimeDate.ForeColor = System.Drawing.Color.Black;
                                        this.btnSyncTime.Enabled = false;
                                    }
                                    globalVars.NoOfRetries = RETRYVAL;
                                    globalVars.RetryCount = 0;
                                    _rxTextBoxWriter.WriteLine(_comstring);
                                    UpdateBoxes = true;
                                    // A @TIME reply that arrives while ComsJob is 0 only updates
                                    // the display and does not continue the chain.
                                    if (globalVars.ComsJob > 0)
                                    {
                                        TransmitTX("*LOAD?#");
                                        globalVars.ComsJob = REQUEST_LOGQTY;
                                    }
                                    break;
                                case "@LOAD?":
                                    //Complete log qty request.
                                    txtStatus.Text = "Scanning Complete.";
                                    // Field 2 of the reply is the number of stored records.
                                    txtLogQty.Text = ExtractParm(_comstring, 2);
                                    //Check for invalid Number
                                    if (Conversion.Val(txtLogQty.Text) < 15001d) {
                                        if (int.TryParse(txtLogQty.Text, out int intResult))
                                        {
                                            globalVars.TotalLogs = intResult;
                                        }

                                        //If we already have the Logqty from a previous load, keep the number for 
                                        //  updates to Logger settings
                                        if ((globalVars.LoadedLogQty == 0 && (globalVars.TotalLogs > 0)))
                                        {
                                            globalVars.LoadedLogQty = globalVars.TotalLogs;
                                        }
                                    }
                                    // With NoOfRetries at 0, the next retry tick only stops its
                                    // own timer.
                                    globalVars.NoOfRetries = 0;
                                    globalVars.RetryCount = 0;
                                    globalVars.ComsJob = 0;
                                    btnSyncTime.Visible = true;

                                    if ((globalVars.TotalLogs > 0))
                                    {
                                        btnDownLoadLogs.Enabled = true;
                                        mnuLoggerLoad.Enabled = true;
                                    }
                                    else
                                    {
                                        btnDownLoadLogs.Enabled = false;
                                    }
                                    _rxTextBoxWriter.WriteLine(_comstring);

                                    UpdateBoxes = true;
                                    lock (_comLock)
                                    {
                                        _comstring = "";
                                    }
                                    // AutoMode is set by the '&' marker path, so the download
                                    // offer appears only for status queries that the logger
                                    // started.
                                    if (globalVars.AutoMode & (globalVars.TotalLogs > 0)) {
                                        if (MessageBox.Show("Melledor Logger ID:" + globalVars.LoggerID + " Found " + Environment.NewLine + "Download logs? ", "Logger Utility Message", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) {
                                        } else {
                                            this.InitiateDownload();
                                        }
                                    }

                                    break;
                                case "@LOAD":
                                    //Save log to file
                                    globalVars.LogData[globalVars.fileLines] = _comstring;
                                    _rxTextBoxWriter.WriteLine(_comstring);

                                    UpdateBoxes = true;
                                    // The retry timer is stopped here. TransmitTX starts it again
                                    // for the next request because NoOfRetries is 2.
                                    this.tmrRetryComs.Enabled = false;
                                    
                                    // The last record arrives at index TotalLogs - 1. With
                                    // TotalLogs 3, records 0, 1 and 2 are stored; at index 2 this
                                    // branch runs and fileLines becomes 3, the number SaveFile
                                    // writes.
                                    if ((globalVars.fileLines >= globalVars.TotalLogs - 1))
                                    {
                                        globalVars.fileLines = globalVars.fileLines + 1;
                                        this.txtStatus.Text = "Loading Complete";
                                        tbSave.Enabled = true;
                                        mnuSaveCSV.Enabled = true;

                                        this.btnSyncTime.Enabled = true;
                                        btnGetLoggerStat.Enabled = true;


                                        //Save the file
                                        timeNow = System.DateTime.Now.ToString("yyMMddHHmm");
                                        // The file name is built from the local time and the
                                        // logger ID, and it also becomes the name used for the
                                        // upload.
                                        globalVars.ServerFileName = "G0_" + timeNow + "_" + globalVars.LoggerID + "_0_000.CSV";
                                        this.txtServerFilename.Text = globalVars.ServerFileName;
                                        this.btnDownLoadLogs.Text = "Download Logs";

                                        // SaveFile(false) writes to DefaultPath plus the text box
                                        // set just above. Because it shows its own message on
                                        // failure, the File.Exists check below decides the status.
                                        SaveFile(false);
                                        if (File.Exists(Path.Combine(globalVars.DefaultPath, globalVars.ServerFileName)))
                                        {
                                            this.txtStatus.Text = "Loading Complete. File Saved.";
                                        }
                                        else
                                        {
                                            this.txtStatus.Text = "Loading Complete. File not saved.";
                                        }
                                        // Clear the logger
                                        if (MessageBox.Show("Download Complete." + Environment.NewLine + "Clear the logger? ", "Logger Utility Message", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                        {
                                            ClearLogger();
                                            this.mnuUndoClear.Visible = true;
                                        }
                                        else
                                        {
                                            this.btnClearLogs.Enabled = true;
                                        }

                                        this.btnDownLoadLogs.Enabled = false;
                                        this.mnuLoggerLoad.Enabled = false;

                                        this.tbUpload.Enabled = true;
                                        this.mnuLogsToServer.Enabled = true;
                                        
                                    }
                                    else
                                    {

                                        // fileLines now also serves as the next record index;
                                        // after storing index 0 the request is "*EVENT,1#".
                                        globalVars.fileLines += 1;

                                        globalVars.NoOfRetries = 2;
                                        globalVars.RetryCount = 0;
                                        Temp = globalVars.fileLines.ToString("G").Trim();
                                        this.txtStatus.Text = string.Format("Loading log {0} of {1}", Temp, globalVars.TotalLogs.ToString("G").Trim());
                                        // Abort Download sets ComsJob to 0, so the reply in flight
                                        // is stored but no further record is requested.
                                        if (globalVars.ComsJob == LOAD_LOGS)
                                        {
                                            TransmitTX(string.Format("*EVENT,{0}#", Temp));
                                        }
                                        else
                                        {
                                            this.txtStatus.Text = "";
                                        }
                                    }

                                    break;

                        
                                    
                                // A @CLEAR reply confirms the clear that ClearLogger sent and
                                // stops the retries.
                                case "@CLEAR":
                                    this.tmrRetryComs.Enabled = false;
                                    this.txtStatus.Text = "All Logs Cleared";
                                    _rxTextBoxWriter.WriteLine(_comstring);
                                    UpdateBoxes = true;
                                    break;
                                // Confirms an undo, hides the undo item again and turns the logger
                                // actions back on.
                                case "@RESTORE":
                                    this.tmrRetryComs.Enabled = false;
                                    this.txtStatus.Text = "All Logs Restored";
                                    this.mnuUndoClear.Visible = false;
                                    btnGetLoggerStat.Enabled = true;
                                    mnuGetLoggerStat.Enabled = true;
                                    btnClearLogs.Enabled = true;
                                    _rxTextBoxWriter.WriteLine(_comstring);
                                    UpdateBoxes = true;
                                    break;

                                default:
                                    //No Action for Unknown command
                                    break;
                            }
                        }
                        
                    }
                    else if (Strings.Mid(_comstring, i, 1) == "&")
                    {
                        // An '&' from the logger starts a status query on its own. AutoMode makes
                        // the @LOAD? handler offer a download when records exist.
                        _rxTextBoxWriter.WriteLine(_comstring);
                        UpdateBoxes = true;
                        lock (_comLock)
                        {
                            _comstring = "";
                        }
                        globalVars.AutoMode = true;
                        GetLoggerStatus();
                    }

                }
            }

        }


        /// <summary>
        /// Extracts the command from the outstring
        /// starting @ to ,
        /// </summary>
        /// <returns>Command as a string</returns>
        /// <param name="ComsData"> the outstring</param>
        private string ExtractCommand(string ComsData) {
            //Extract just the command from the received string
            //Starting @ to ,

            int commaPos = 0;
            // Walks back from the first comma to the nearest '@'. If no '@' comes before the
            // comma, the result stays empty and ProcessComs ignores the reply.
            int charPos = 0;
            string tempStr = null;
            string functionReturnValue = string.Empty;
            commaPos = Strings.InStr(ComsData, ",");
            tempStr = string.Empty;

            if ((commaPos > 0))
            {
                //Walk back from the comma until the @ is found
                for (charPos = commaPos; charPos >= 1; charPos--)
                {
                    // Builds the text backwards, so when the '@' is reached tempStr runs from '@'
                    // through the comma.
                    tempStr = Strings.Mid(ComsData, charPos, 1) + tempStr;
                    if (Strings.Mid(ComsData, charPos, 1) == "@")
                    {
                        // LSet to one character less drops the trailing comma: "@VER," becomes
                        // "@VER".
                        functionReturnValue = Strings.LSet(tempStr, Strings.Len(tempStr) - 1);
                        break;
                    }
                }
            }
            else
            {
                // A reply with no comma loses only its last character, so "@CLEAR#" becomes
                // "@CLEAR". ProcessComs calls this only after finding a '#', so the buffer is not
                // empty here.
                functionReturnValue = Strings.LSet(ComsData, Strings.Len(ComsData)-1);
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Extracts the parameter from the outstring
        /// Parm seperated by commas as per nth field number passed
        /// </summary>
        /// <returns>the n-th perameter per field number</returns>
        /// <param name="ComsData">outstring</param>
        /// <param name="FieldNum">the field number</param>
        private string ExtractParm(string ComsData, int FieldNum) {
            // Returns field FieldNum, counting from 1, of a '#'-terminated reply, or "" when that
            // field is missing or empty.
            string functionReturnValue = null;
            int idx = 0;
            int counter = 0;
            string outStrTemp = "";
            // add one delimiter to end of string
            ComsData = Strings.Mid(ComsData, 1, Strings.Len(ComsData) - 1) + ",";

            if ((FieldNum > 0 & Strings.Len(ComsData) > 0))
            {
                counter = 1;
                // Each pass removes one field from the front. For FieldNum 2 on "@LOAD?,42,", pass
                // 1 leaves "42," and pass 2 gives "42".
                while (counter <= FieldNum)
                {
                    idx = Strings.InStr(ComsData, ",");
                    if ((idx > 0))
                    {
                        outStrTemp = Strings.LSet(ComsData, idx - 1);
                        ComsData = Strings.Mid(ComsData, idx + 1);
                    }
                    else
                    {
                        // Running out of commas before reaching FieldNum means the field does not
                        // exist, so "" is returned.
                        outStrTemp = "";
                        break;
                    }
                    counter += 1;
                }

                if (!string.IsNullOrEmpty(outStrTemp))
                {
                    functionReturnValue = outStrTemp;
                }
                else
                {
                    functionReturnValue = "";
                }
            }
            else
            {
                functionReturnValue = "";
            }
            return functionReturnValue;
        }

        private void btnGetLoggerStat_Click(System.Object sender, EventArgs e)
        {
            this.GetLoggerStatus();
        }


        /// <summary>
        /// Transmit the value
        /// </summary>
        /// <param name="outString">Value to Transmit</param> 
        private void TransmitTX(string outString)
        {
            // Recorded so the retry timer can send exactly this command again.
            this._lastOutString = outString;
            txtTransmitData.Text = txtTransmitData.Text + outString + Environment.NewLine;
            if ((Strings.Len(txtTransmitData.Text) > 1))
            {
                // Moves the caret to the end so the TX box scrolls to the newest command.
                txtTransmitData.SelectionStart = Strings.Len(txtTransmitData.Text);
                txtTransmitData.SelectionLength = 1;
                txtTransmitData.ScrollToCaret();
            }
            // Both timers start only when the caller has armed retries. The status and download
            // paths set NoOfRetries before calling, while Sync Time, Clear and Restore rely on
            // whatever value is left.
            if (globalVars.NoOfRetries > 0)
            {
                tmrProcessComs.Enabled = true;
                tmrRetryComs.Enabled = true;
            }
            
            // When the log passes 2500 characters it is cut back to the newest 2000, so it never
            // grows without limit.
            if ((Strings.Len(txtTransmitData.Text) > 2500))
            {
                //Keep the newest 2000 characters
                txtTransmitData.Text = txtTransmitData.Text.Substring(Strings.Len(txtTransmitData.Text) - 2000);
            }
            // Text received before this send is discarded, so the reply is parsed without
            // leftovers.
            lock (_comLock)
            {
                this._comstring = "";
            }
            // When the port is closed nothing is written. If retries are armed, the retry timer
            // will reopen the port and send again.
            if ((this.ComPort.IsOpen))
                this.ComPort.Write(outString);

        }


        /// <summary>
        /// Starts the chain *VER?, then *TIME?, then *LOAD?, each reply handler in ProcessComs
        /// sending the next request.
        /// </summary>
        private void GetLoggerStatus()
        {
            this.btnGetLoggerStat.Enabled = false;
            mnuGetLoggerStat.Enabled = false;
            globalVars.NoOfRetries = RETRYVAL;
            globalVars.RetryCount = 0;
            txtStatus.Text = "Scanning Logger...";

            //Get the logger's version
            TransmitTX("*VER?#");
            // ComsJob is set after sending. The reply is handled by a later timer tick on this
            // same UI thread, so the value is in place by then.
            globalVars.ComsJob = REQUEST_VER;
        }


        private void LoggerLoad_Click(System.Object sender, EventArgs e)
        {
            this.InitiateDownload();
        }

        /// <summary>
        /// A tick means 800 ms passed after a send without a handled reply stopping this timer.
        /// </summary>
        private void tmrRetryComs_Tick(System.Object sender, EventArgs e)
        {
            int n = 0;
            if ((globalVars.NoOfRetries > 0))
            {
                globalVars.RetryCount += 1;
                // With NoOfRetries 5, ticks 1 to 4 reopen the port and resend, and tick 5 gives up
                // and asks the user. Downloads, with 2, resend once before asking.
                if (globalVars.RetryCount >= globalVars.NoOfRetries)
                {
                    //'Abort
                    txtStatus.Text = "No Response From Melledor Logger";
                    if ((ComPort.IsOpen))
                        ComPort.Close();
                    
                    tmrRetryComs.Enabled = false;
                    globalVars.RetryCount = 0;

                    if ((MessageBox.Show("No Response from Logger" + Environment.NewLine + "Retry?", "Logger Utility Message", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes))
                    {
                        // RetryCount was reset above, so a Yes starts a full new round of attempts
                        // for the same command.
                        OpenPort();
                        TransmitTX(_lastOutString);
                    }
                    else
                    {
                        // On No, the port is reopened and the download button label is reset, but
                        // ComsJob keeps its value.
                        OpenPort();
                        this.btnDownLoadLogs.Text = "Download Logs";
                        this.btnGetLoggerStat.Enabled = true;
                    }
                }
                else
                {
                    if ((ComPort.IsOpen))
                        ComPort.Close();
                    // Counts n up 1001 times between closing and reopening the port.
                    for (int i = 0; i <= 1000; i++)
                        n += 1;
                    this.OpenPort();
                    // Disabling before TransmitTX, which enables it again, restarts the full 800
                    // ms wait for the resent command.
                    tmrRetryComs.Enabled = false;
                    TransmitTX(_lastOutString);

                }
            }
            else
            {
                tmrRetryComs.Enabled = false;
            }

        }

        private void btnDownLoadLogs_Click(System.Object sender, EventArgs e)
        {
            this.InitiateDownload();

        }

        /// <summary>
        /// The button caption holds the state. "Download Logs" starts a download; any other caption
        /// aborts one.
        /// </summary>
        private void InitiateDownload()
        {
            string Temp = null;
            if (this.btnDownLoadLogs.Text == "Download Logs")
            {
                this.btnDownLoadLogs.Text = "Abort Download";
                globalVars.fileLines = 0;
                // Starts a new 20001-entry buffer, discarding any file loaded earlier.
                globalVars.LogData = new string[20001];
                globalVars.NoOfRetries = 2;
                globalVars.RetryCount = 0;

                Temp = globalVars.fileLines.ToString("G").Trim();

                this.btnSyncTime.Enabled = false;
                // The first request is for record 0. Each @LOAD reply then asks for the next
                // index.
                TransmitTX("*EVENT," + Temp + "#");
                globalVars.ComsJob = LOAD_LOGS;
                if (globalVars.TotalLogs > 0)
                {
                    this.txtStatus.Text = "Loading log " + Temp + " of " + globalVars.TotalLogs.ToString("G").Trim();
                }
            }
            else
            {
                // An abort clears ComsJob only; the record already requested may still arrive and
                // be stored.
                this.btnDownLoadLogs.Text = "Download Logs";
                globalVars.ComsJob = 0;
            }
        }

        private void GetLoggerStat_Click(System.Object sender, EventArgs e)
        {
            this.GetLoggerStatus();
        }

        private void mnuLogsToServer_Click(System.Object sender, EventArgs e)
        {
            this.UploadLogsServer();
        }

        private void btnClearLogs_Click(System.Object sender, EventArgs e)
        {
            this.ClearLogger();
        }


        private void ClearLogger()
        {
            TransmitTX("*CLEAR#");

            this.mnuUndoClear.Visible = true;
            this.btnDownLoadLogs.Enabled = false;
            this.btnGetLoggerStat.Enabled = false;
            this.btnClearLogs.Enabled = false;

        }

        private void mnuUndoClear_Click(System.Object sender, EventArgs e)
        {
            // Asks the logger to restore the count recorded from the first status reply; 42 gives
            // "*RESTORE,42#".
            TransmitTX("*RESTORE," + Convert.ToString(globalVars.LoadedLogQty).Trim() + "#");
        }



        private void mnuChangePath_Click(System.Object sender, EventArgs e)
        {

            if ((this.FolderBrowserDialog.ShowDialog() == DialogResult.OK))
            {
                // The trailing separator keeps DefaultPath ready for the plain concatenation in
                // SaveFile.
                globalVars.DefaultPath = this.FolderBrowserDialog.SelectedPath + Path.DirectorySeparatorChar;

                //Save in registry
                Interaction.SaveSetting("GARDAREN_LoggerUtility", "Defaults", "Path", globalVars.DefaultPath);

                //Update the form
                this.txtPathname.Text = globalVars.DefaultPath;
            }
        }

        private void btnSyncTime_Click(System.Object sender, EventArgs e)
        {
            // Sends the local time in the same yyMMddHHmm form that the @TIME reply uses.
            TransmitTX("*TIME," + DateTime.Now.ToString("yyMMddHHmm") + "#");
        }

        #region Help_Menu_Options

        private void AboutToolStripMenuItem_Click(System.Object sender, EventArgs e)
        {
            
            boxAbout aboutbox = new boxAbout();
            aboutbox.ShowDialog();
            aboutbox.Dispose();
        }

        /// <summary>
        /// Wired to txtServerFilename.TextChanged and does nothing.
        /// </summary>
        private void txtServerFilename_TextChanged(object sender, EventArgs e)
        {

        }

        #endregion

        #region Auto-generated Code

        /// <summary>
        /// Owns the serial port and both timers, which Dispose releases along with it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.MenuStrip MenuStrip1;
        internal System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem NewToolStripMenuItem;
        /// <summary>
        /// Its Click is wired to SaveToolStripMenuItem_Click, which is the Save As path.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuSaveCSV;
        /// <summary>
        /// Its Click is wired to LoadToolStripMenuItem_Click.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuOpenCSV;
        internal System.Windows.Forms.ToolStripSeparator ToolStripMenuItem2;
        internal System.Windows.Forms.ToolStripMenuItem ExitToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem FTPSettingsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem ToolsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem mnuEditComs;
        internal System.Windows.Forms.ToolStripSeparator ToolStripMenuItem3;
        internal System.Windows.Forms.ToolStripMenuItem mnuGetLoggerStat;
        internal System.Windows.Forms.ToolStripMenuItem mnuLoggerLoad;
        internal System.Windows.Forms.ToolStripMenuItem HelpToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem AboutToolStripMenuItem;
        internal System.Windows.Forms.ToolStrip ToolStrip1;
        internal System.Windows.Forms.ToolStripButton tbNew;
        internal System.Windows.Forms.ToolStripButton tbOpen;
        internal System.Windows.Forms.ToolStripButton tbSave;
        internal System.Windows.Forms.ToolStripSeparator tbsp1;
        internal System.Windows.Forms.ToolStripButton tbEditComs;
        internal System.Windows.Forms.ToolStripButton tbEditFTP;
        internal System.Windows.Forms.ToolStripButton tbUpload;

        internal System.Windows.Forms.ToolStripSeparator tbsp2;
        internal System.Windows.Forms.GroupBox gpSysstats;
        internal System.Windows.Forms.TextBox txtPathname;
        internal System.Windows.Forms.TextBox txtServerFilename;
        internal System.Windows.Forms.TextBox txtComport;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.Label Label2;
        internal System.Windows.Forms.GroupBox gbLoggerStats;
        internal System.Windows.Forms.Label lblLogQty;
        internal System.Windows.Forms.Label lblFirmware;
        internal System.Windows.Forms.Label lblTimedate;
        internal System.Windows.Forms.Label lblSerialnum;
        internal System.Windows.Forms.TextBox txtLogQty;
        internal System.Windows.Forms.TextBox txtFirmWare;
        internal System.Windows.Forms.TextBox txtTimeDate;
        internal System.Windows.Forms.TextBox txtSerialNumber;
        /// <summary>
        /// Its caption switches between "Download Logs" and "Abort Download", and InitiateDownload
        /// reads that caption as its state.
        /// </summary>
        internal System.Windows.Forms.Button btnDownLoadLogs;
        internal System.Windows.Forms.Button btnGetLoggerStat;
        internal System.Windows.Forms.Button btnClearLogs;
        internal System.Windows.Forms.Button btnSyncTime;
        /// <summary>
        /// InitializeComponent sets only its DataReceived handler, so baud rate and framing are the
        /// SerialPort defaults; OpenPort supplies the name.
        /// </summary>
        internal System.IO.Ports.SerialPort ComPort;
        internal System.Windows.Forms.OpenFileDialog dlgFileOpen;
        internal System.Windows.Forms.SaveFileDialog dlgFileSave;
        internal System.Windows.Forms.FolderBrowserDialog FolderBrowserDialog;
        internal System.Windows.Forms.TextBox txtStatus;
        internal System.Windows.Forms.GroupBox GroupBox1;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.TextBox txtTransmitData;
        internal System.Windows.Forms.Label Label5;
        internal System.Windows.Forms.TextBox txtRXdata;
        internal System.Windows.Forms.GroupBox GroupBox2;
        /// <summary>
        /// Ticks every 10 ms to hand received data from the port thread to ProcessComs.
        /// </summary>
        internal System.Windows.Forms.Timer tmrProcessComs;
        /// <summary>
        /// Ticks every 800 ms; each tick counts one failed attempt in tmrRetryComs_Tick.
        /// </summary>
        internal System.Windows.Forms.Timer tmrRetryComs;

        internal System.Windows.Forms.ToolStripMenuItem mnuUndoClear;
        internal System.Windows.Forms.ToolStripMenuItem mnuLogsToServer;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
        internal System.Windows.Forms.ToolStripMenuItem mnuChangePath;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator2;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator3;
        /// <summary>
        /// Disposing components also releases the serial port and the two timers created with it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                // The finally block makes the base Form dispose run even if releasing the
                // components throws.
                base.Dispose(disposing);
            }
        }

        //Required by the Windows Form Designer
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mainform));
            MenuStrip1 = new System.Windows.Forms.MenuStrip();
            ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            NewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            mnuSaveCSV = new System.Windows.Forms.ToolStripMenuItem();
            mnuOpenCSV = new System.Windows.Forms.ToolStripMenuItem();
            ToolStripMenuItem2 = new ToolStripSeparator();
            ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            FTPSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ToolStripSeparator1 = new ToolStripSeparator();
            mnuUndoClear = new System.Windows.Forms.ToolStripMenuItem();
            mnuChangePath = new System.Windows.Forms.ToolStripMenuItem();
            ToolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            mnuEditComs = new System.Windows.Forms.ToolStripMenuItem();
            ToolStripMenuItem3 = new ToolStripSeparator();
            mnuGetLoggerStat = new System.Windows.Forms.ToolStripMenuItem();
            mnuLoggerLoad = new System.Windows.Forms.ToolStripMenuItem();
            ToolStripSeparator3 = new ToolStripSeparator();
            mnuLogsToServer = new System.Windows.Forms.ToolStripMenuItem();
            HelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            AboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ToolStrip1 = new System.Windows.Forms.ToolStrip();
            tbNew = new System.Windows.Forms.ToolStripButton();
            tbOpen = new System.Windows.Forms.ToolStripButton();
            tbSave = new System.Windows.Forms.ToolStripButton();
            tbsp1 = new ToolStripSeparator();
            tbUpload = new System.Windows.Forms.ToolStripButton();
            tbsp2 = new ToolStripSeparator();
            tbEditComs = new System.Windows.Forms.ToolStripButton();
            tbEditFTP = new System.Windows.Forms.ToolStripButton();
            gpSysstats = new System.Windows.Forms.GroupBox();
            txtPathname = new System.Windows.Forms.TextBox();
            txtServerFilename = new System.Windows.Forms.TextBox();
            txtComport = new System.Windows.Forms.TextBox();
            Label4 = new System.Windows.Forms.Label();
            Label3 = new System.Windows.Forms.Label();
            Label2 = new System.Windows.Forms.Label();
            gbLoggerStats = new System.Windows.Forms.GroupBox();
            btnDownLoadLogs = new System.Windows.Forms.Button();
            btnGetLoggerStat = new System.Windows.Forms.Button();
            btnClearLogs = new System.Windows.Forms.Button();
            btnSyncTime = new System.Windows.Forms.Button();
            txtLogQty = new System.Windows.Forms.TextBox();
            txtFirmWare = new System.Windows.Forms.TextBox();
            txtTimeDate = new System.Windows.Forms.TextBox();
            txtSerialNumber = new System.Windows.Forms.TextBox();
            lblLogQty = new System.Windows.Forms.Label();
            lblFirmware = new System.Windows.Forms.Label();
            lblTimedate = new System.Windows.Forms.Label();
            lblSerialnum = new System.Windows.Forms.Label();
            ComPort = new System.IO.Ports.SerialPort(components);
            dlgFileOpen = new System.Windows.Forms.OpenFileDialog();
            dlgFileSave = new System.Windows.Forms.SaveFileDialog();
            FolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            txtStatus = new System.Windows.Forms.TextBox();
            GroupBox1 = new System.Windows.Forms.GroupBox();
            txtRXdata = new System.Windows.Forms.TextBox();
            Label5 = new System.Windows.Forms.Label();
            Label1 = new System.Windows.Forms.Label();
            txtTransmitData = new System.Windows.Forms.TextBox();
            GroupBox2 = new System.Windows.Forms.GroupBox();
            tmrProcessComs = new System.Windows.Forms.Timer(components);
            tmrRetryComs = new System.Windows.Forms.Timer(components);
            ToolStripSeparator2 = new ToolStripSeparator();
            MenuStrip1.SuspendLayout();
            ToolStrip1.SuspendLayout();
            gpSysstats.SuspendLayout();
            gbLoggerStats.SuspendLayout();
            GroupBox1.SuspendLayout();
            base.SuspendLayout();
            //
            //MenuStrip1
            //
            MenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { ToolStripMenuItem1, EditToolStripMenuItem, ToolsToolStripMenuItem, HelpToolStripMenuItem });
            MenuStrip1.Location = new System.Drawing.Point(0, 0);
            MenuStrip1.Name = "MenuStrip1";
            MenuStrip1.Size = new System.Drawing.Size(526, 24);
            MenuStrip1.TabIndex = 0;
            MenuStrip1.Text = "MenuStrip1";
            //
            //ToolStripMenuItem1
            //
            ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { NewToolStripMenuItem, mnuSaveCSV, mnuOpenCSV, ToolStripMenuItem2, ExitToolStripMenuItem });
            ToolStripMenuItem1.Name = "ToolStripMenuItem1";
            ToolStripMenuItem1.Size = new System.Drawing.Size(37, 20);
            ToolStripMenuItem1.Text = "&File";
            //
            //NewToolStripMenuItem
            //
            NewToolStripMenuItem.Name = "NewToolStripMenuItem";
            NewToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            NewToolStripMenuItem.Text = "&New Workspace";
            NewToolStripMenuItem.Click += new System.EventHandler(NewToolStripMenuItem_Click);
            //
            //mnuSaveCSV
            //
            mnuSaveCSV.Enabled = false;
            mnuSaveCSV.Name = "mnuSaveCSV";
            mnuSaveCSV.Size = new System.Drawing.Size(159, 22);
            mnuSaveCSV.Text = "&Save CSV File";
            mnuSaveCSV.Click += new System.EventHandler(SaveToolStripMenuItem_Click);
            //
            //mnuOpenCSV
            //
            mnuOpenCSV.Name = "mnuOpenCSV";
            mnuOpenCSV.Size = new System.Drawing.Size(159, 22);
            mnuOpenCSV.Text = "&Open CSV File";
            mnuOpenCSV.Click += new System.EventHandler(LoadToolStripMenuItem_Click);
            //
            //ToolStripMenuItem2
            //
            ToolStripMenuItem2.Name = "ToolStripMenuItem2";
            ToolStripMenuItem2.Size = new System.Drawing.Size(156, 6);
            //
            //ExitToolStripMenuItem
            //
            ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            ExitToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            ExitToolStripMenuItem.Text = "&Exit";
            ExitToolStripMenuItem.Click += new System.EventHandler(ExitToolStripMenuItem_Click);
            //
            //EditToolStripMenuItem
            //
            EditToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { FTPSettingsToolStripMenuItem, ToolStripSeparator1, mnuUndoClear, mnuChangePath });
            EditToolStripMenuItem.Name = "EditToolStripMenuItem";
            EditToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            EditToolStripMenuItem.Text = "&Edit";
            //
            //FTPSettingsToolStripMenuItem
            //
            FTPSettingsToolStripMenuItem.Name = "FTPSettingsToolStripMenuItem";
            FTPSettingsToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            FTPSettingsToolStripMenuItem.Text = "FTP Settings";
            FTPSettingsToolStripMenuItem.Click += new System.EventHandler(FTPSettingsToolStripMenuItem_Click);
            //
            //ToolStripSeparator1
            //
            ToolStripSeparator1.Name = "ToolStripSeparator1";
            ToolStripSeparator1.Size = new System.Drawing.Size(180, 6);
            //
            //mnuUndoClear
            //
            mnuUndoClear.Name = "mnuUndoClear";
            mnuUndoClear.Size = new System.Drawing.Size(183, 22);
            mnuUndoClear.Text = "Undo Clear Logger";
            mnuUndoClear.Visible = false;
            mnuUndoClear.Click += new System.EventHandler(mnuUndoClear_Click);
            //
            //mnuChangePath
            //
            mnuChangePath.Name = "mnuChangePath";
            mnuChangePath.Size = new System.Drawing.Size(183, 22);
            mnuChangePath.Text = "Change Default Path";
            mnuChangePath.Click += new System.EventHandler(mnuChangePath_Click);
            //
            //ToolsToolStripMenuItem
            //
            ToolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuEditComs, ToolStripMenuItem3, mnuGetLoggerStat, mnuLoggerLoad, ToolStripSeparator3, mnuLogsToServer });
            ToolsToolStripMenuItem.Name = "ToolsToolStripMenuItem";
            ToolsToolStripMenuItem.Size = new System.Drawing.Size(47, 20);
            ToolsToolStripMenuItem.Text = "&Tools";
            //
            //mnuEditComs
            //
            mnuEditComs.Name = "mnuEditComs";
            mnuEditComs.Size = new System.Drawing.Size(197, 22);
            mnuEditComs.Text = "&Select Serial Port";
            mnuEditComs.Click += new System.EventHandler(ComPortSelectionToolStripMenuItem_Click);
            //
            //ToolStripMenuItem3
            //
            ToolStripMenuItem3.Name = "ToolStripMenuItem3";
            ToolStripMenuItem3.Size = new System.Drawing.Size(194, 6);
            //
            //mnuGetLoggerStat
            //
            mnuGetLoggerStat.Name = "mnuGetLoggerStat";
            mnuGetLoggerStat.Size = new System.Drawing.Size(197, 22);
            mnuGetLoggerStat.Text = "&Get Logger Status";
            mnuGetLoggerStat.Click += new System.EventHandler(GetLoggerStat_Click);
            //
            //mnuLoggerLoad
            //
            mnuLoggerLoad.Enabled = false;
            mnuLoggerLoad.Name = "mnuLoggerLoad";
            mnuLoggerLoad.Size = new System.Drawing.Size(197, 22);
            mnuLoggerLoad.Text = "&Load Logs from Logger";
            mnuLoggerLoad.Click += new System.EventHandler(LoggerLoad_Click);
            //
            //ToolStripSeparator3
            //
            ToolStripSeparator3.Name = "ToolStripSeparator3";
            ToolStripSeparator3.Size = new System.Drawing.Size(194, 6);
            //
            //mnuLogsToServer
            //
            mnuLogsToServer.Enabled = false;
            mnuLogsToServer.Name = "mnuLogsToServer";
            mnuLogsToServer.Size = new System.Drawing.Size(197, 22);
            mnuLogsToServer.Text = "Upload Logs to Server";
            mnuLogsToServer.Click += new System.EventHandler(mnuLogsToServer_Click);
            //
            //HelpToolStripMenuItem
            //
            HelpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { AboutToolStripMenuItem });
            HelpToolStripMenuItem.Name = "HelpToolStripMenuItem";
            HelpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            HelpToolStripMenuItem.Text = "&Help";
            //
            //AboutToolStripMenuItem
            //
            AboutToolStripMenuItem.Name = "AboutToolStripMenuItem";
            AboutToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            AboutToolStripMenuItem.Text = "&About";
            AboutToolStripMenuItem.Click += new System.EventHandler(AboutToolStripMenuItem_Click);

            //
            //ToolStrip1
            //
            ToolStrip1.GripMargin = new System.Windows.Forms.Padding(5, 2, 2, 2);
            ToolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            ToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tbNew, tbOpen, tbSave, tbsp1, tbUpload, tbsp2, tbEditComs, tbEditFTP });
            ToolStrip1.Location = new System.Drawing.Point(0, 24);
            ToolStrip1.Name = "ToolStrip1";
            ToolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            ToolStrip1.Size = new System.Drawing.Size(526, 39);
            ToolStrip1.TabIndex = 1;
            ToolStrip1.Text = "ToolStrip1";
            //
            //tbNew
            //
            tbNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tbNew.Image = (Image)resources.GetObject("tbNew.Image");
            tbNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            tbNew.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            tbNew.Name = "tbNew";
            tbNew.Size = new System.Drawing.Size(36, 36);
            tbNew.Text = "New";
            tbNew.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            tbNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            tbNew.ToolTipText = "New Project";
            tbNew.Click += new System.EventHandler(tbNew_Click);
            //
            //tbOpen
            //
            tbOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tbOpen.Image = (Image)resources.GetObject("tbOpen.Image");
            tbOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            tbOpen.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            tbOpen.Name = "tbOpen";
            tbOpen.Size = new System.Drawing.Size(36, 36);
            tbOpen.Text = "Open";
            tbOpen.ToolTipText = "Open CSV File";
            tbOpen.Click += new System.EventHandler(tbOpen_Click);
            //
            //tbSave
            //
            tbSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tbSave.Enabled = false;
            tbSave.Image = (Image)resources.GetObject("tbSave.Image");
            tbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            tbSave.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            tbSave.Name = "tbSave";
            tbSave.Size = new System.Drawing.Size(36, 36);
            tbSave.Text = "Save";
            tbSave.ToolTipText = "Save CSV File";
            tbSave.Click += new System.EventHandler(tbSave_Click);
            //
            //tbsp1
            //
            tbsp1.Margin = new System.Windows.Forms.Padding(15, 0, 5, 0);
            tbsp1.Name = "tbsp1";
            tbsp1.Size = new System.Drawing.Size(6, 39);
            //
            //tbUpload
            //
            tbUpload.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tbUpload.Enabled = false;
            tbUpload.Image = (Image)resources.GetObject("tbUpload.Image");
            tbUpload.ImageTransparentColor = System.Drawing.Color.Magenta;
            tbUpload.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            tbUpload.Name = "tbUpload";
            tbUpload.Size = new System.Drawing.Size(36, 36);
            tbUpload.Text = "Upload File";
            tbUpload.ToolTipText = "Upload File to Server";
            tbUpload.Click += new System.EventHandler(tbUpload_Click);
            //
            //tbsp2
            //
            tbsp2.Margin = new System.Windows.Forms.Padding(15, 0, 5, 0);
            tbsp2.Name = "tbsp2";
            tbsp2.Size = new System.Drawing.Size(6, 39);
            //
            //tbEditComs
            //
            tbEditComs.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tbEditComs.Image = (Image)resources.GetObject("tbEditComs.Image");
            tbEditComs.ImageTransparentColor = System.Drawing.Color.Magenta;
            tbEditComs.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            tbEditComs.Name = "tbEditComs";
            tbEditComs.Size = new System.Drawing.Size(36, 36);
            tbEditComs.Text = "Edit Coms";
            tbEditComs.ToolTipText = "Select Com Port";
            tbEditComs.Click += new System.EventHandler(tbEditComs_Click);
            //
            //tbEditFTP
            //
            tbEditFTP.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tbEditFTP.Image = (Image)resources.GetObject("tbEditFTP.Image");
            tbEditFTP.ImageTransparentColor = System.Drawing.Color.Magenta;
            tbEditFTP.Margin = new System.Windows.Forms.Padding(15, 1, 0, 2);
            tbEditFTP.Name = "tbEditFTP";
            tbEditFTP.Size = new System.Drawing.Size(36, 36);
            tbEditFTP.Text = "FTP";
            tbEditFTP.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            tbEditFTP.ToolTipText = "Configure Server Settings";
            tbEditFTP.Click += new System.EventHandler(tbEditFTP_Click);
            //
            //gpSysstats
            //
            gpSysstats.Controls.Add(txtPathname);
            gpSysstats.Controls.Add(txtServerFilename);
            gpSysstats.Controls.Add(txtComport);
            gpSysstats.Controls.Add(Label4);
            gpSysstats.Controls.Add(Label3);
            gpSysstats.Controls.Add(Label2);
            gpSysstats.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gpSysstats.Location = new System.Drawing.Point(3, 75);
            gpSysstats.Name = "gpSysstats";
            gpSysstats.Size = new System.Drawing.Size(518, 100);
            gpSysstats.TabIndex = 5;
            gpSysstats.TabStop = false;
            gpSysstats.Text = "System Stats:";
            //
            //txtPathname
            //
            txtPathname.BackColor = System.Drawing.SystemColors.ControlLightLight;
            txtPathname.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtPathname.Location = new System.Drawing.Point(71, 67);
            txtPathname.Name = "txtPathname";
            txtPathname.ReadOnly = true;
            txtPathname.Size = new System.Drawing.Size(435, 20);
            txtPathname.TabIndex = 18;
            //
            //txtServerFilename
            //
            txtServerFilename.BackColor = System.Drawing.SystemColors.ControlLightLight;
            txtServerFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtServerFilename.Location = new System.Drawing.Point(236, 31);
            txtServerFilename.Name = "txtServerFilename";
            txtServerFilename.ReadOnly = true;
            txtServerFilename.Size = new System.Drawing.Size(270, 20);
            txtServerFilename.TabIndex = 17;
            txtServerFilename.TextChanged += new System.EventHandler(txtServerFilename_TextChanged);
            //
            //txtComport
            //
            txtComport.BackColor = System.Drawing.SystemColors.ControlLightLight;
            txtComport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtComport.Location = new System.Drawing.Point(71, 31);
            txtComport.Name = "txtComport";
            txtComport.ReadOnly = true;
            txtComport.Size = new System.Drawing.Size(51, 20);
            txtComport.TabIndex = 16;
            txtComport.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            //Label4
            //
            Label4.AutoSize = true;
            Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            Label4.Location = new System.Drawing.Point(128, 34);
            Label4.Name = "Label4";
            Label4.Size = new System.Drawing.Size(86, 13);
            Label4.TabIndex = 15;
            Label4.Text = "Server Filename:";
            //
            //Label3
            //
            Label3.AutoSize = true;
            Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            Label3.Location = new System.Drawing.Point(7, 67);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(51, 13);
            Label3.TabIndex = 14;
            Label3.Text = "File Path:";
            //
            //Label2
            //
            Label2.AutoSize = true;
            Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            Label2.Location = new System.Drawing.Point(7, 34);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(50, 13);
            Label2.TabIndex = 13;
            Label2.Text = "ComPort:";
            //
            //gbLoggerStats
            //
            gbLoggerStats.Controls.Add(btnDownLoadLogs);
            gbLoggerStats.Controls.Add(btnGetLoggerStat);
            gbLoggerStats.Controls.Add(btnClearLogs);
            gbLoggerStats.Controls.Add(btnSyncTime);
            gbLoggerStats.Controls.Add(txtLogQty);
            gbLoggerStats.Controls.Add(txtFirmWare);
            gbLoggerStats.Controls.Add(txtTimeDate);
            gbLoggerStats.Controls.Add(txtSerialNumber);
            gbLoggerStats.Controls.Add(lblLogQty);
            gbLoggerStats.Controls.Add(lblFirmware);
            gbLoggerStats.Controls.Add(lblTimedate);
            gbLoggerStats.Controls.Add(lblSerialnum);
            gbLoggerStats.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gbLoggerStats.Location = new System.Drawing.Point(3, 181);
            gbLoggerStats.Name = "gbLoggerStats";
            gbLoggerStats.Size = new System.Drawing.Size(518, 127);
            gbLoggerStats.TabIndex = 6;
            gbLoggerStats.TabStop = false;
            gbLoggerStats.Text = "Logger Stats:";
            //
            //btnDownLoadLogs
            //
            btnDownLoadLogs.Enabled = false;
            btnDownLoadLogs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnDownLoadLogs.Location = new System.Drawing.Point(369, 97);
            btnDownLoadLogs.Name = "btnDownLoadLogs";
            btnDownLoadLogs.Size = new System.Drawing.Size(121, 23);
            btnDownLoadLogs.TabIndex = 19;
            btnDownLoadLogs.Text = "Download Logs";
            btnDownLoadLogs.UseVisualStyleBackColor = true;
            btnDownLoadLogs.Click += new System.EventHandler(btnDownLoadLogs_Click);
            //
            //btnGetLoggerStat
            //
            btnGetLoggerStat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnGetLoggerStat.Location = new System.Drawing.Point(369, 46);
            btnGetLoggerStat.Name = "btnGetLoggerStat";
            btnGetLoggerStat.Size = new System.Drawing.Size(121, 23);
            btnGetLoggerStat.TabIndex = 18;
            btnGetLoggerStat.Text = "Get Logger Status";
            btnGetLoggerStat.UseVisualStyleBackColor = true;
            btnGetLoggerStat.Click += new System.EventHandler(btnGetLoggerStat_Click);
            //
            //btnClearLogs
            //
            btnClearLogs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnClearLogs.Location = new System.Drawing.Point(236, 98);
            btnClearLogs.Name = "btnClearLogs";
            btnClearLogs.Size = new System.Drawing.Size(82, 23);
            btnClearLogs.TabIndex = 17;
            btnClearLogs.Text = "Clear Logs";
            btnClearLogs.UseVisualStyleBackColor = true;
            btnClearLogs.Click += new System.EventHandler(btnClearLogs_Click);
            //
            //btnSyncTime
            //
            btnSyncTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnSyncTime.Location = new System.Drawing.Point(236, 46);
            btnSyncTime.Name = "btnSyncTime";
            btnSyncTime.Size = new System.Drawing.Size(82, 23);
            btnSyncTime.TabIndex = 16;
            btnSyncTime.Text = "Sync Time";
            btnSyncTime.UseVisualStyleBackColor = true;
            btnSyncTime.Click += new System.EventHandler(btnSyncTime_Click);
            //
            //txtLogQty
            //
            txtLogQty.BackColor = System.Drawing.SystemColors.ControlLightLight;
            txtLogQty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtLogQty.Location = new System.Drawing.Point(89, 100);
            txtLogQty.Name = "txtLogQty";
            txtLogQty.ReadOnly = true;
            txtLogQty.Size = new System.Drawing.Size(125, 20);
            txtLogQty.TabIndex = 15;
            txtLogQty.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            //txtFirmWare
            //
            txtFirmWare.BackColor = System.Drawing.SystemColors.ControlLightLight;
            txtFirmWare.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtFirmWare.Location = new System.Drawing.Point(89, 74);
            txtFirmWare.Name = "txtFirmWare";
            txtFirmWare.ReadOnly = true;
            txtFirmWare.Size = new System.Drawing.Size(125, 20);
            txtFirmWare.TabIndex = 14;
            txtFirmWare.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            //txtTimeDate
            //
            txtTimeDate.BackColor = System.Drawing.SystemColors.ControlLightLight;
            txtTimeDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtTimeDate.Location = new System.Drawing.Point(89, 48);
            txtTimeDate.Name = "txtTimeDate";
            txtTimeDate.ReadOnly = true;
            txtTimeDate.Size = new System.Drawing.Size(125, 20);
            txtTimeDate.TabIndex = 13;
            txtTimeDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            //txtSerialNumber
            //
            txtSerialNumber.BackColor = System.Drawing.SystemColors.ControlLightLight;
            txtSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtSerialNumber.Location = new System.Drawing.Point(89, 22);
            txtSerialNumber.Name = "txtSerialNumber";
            txtSerialNumber.ReadOnly = true;
            txtSerialNumber.Size = new System.Drawing.Size(125, 20);
            txtSerialNumber.TabIndex = 12;
            txtSerialNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            //lblLogQty
            //
            lblLogQty.AutoSize = true;
            lblLogQty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLogQty.Location = new System.Drawing.Point(25, 103);
            lblLogQty.Name = "lblLogQty";
            lblLogQty.Size = new System.Drawing.Size(47, 13);
            lblLogQty.TabIndex = 11;
            lblLogQty.Text = "Log Qty:";
            //
            //lblFirmware
            //
            lblFirmware.AutoSize = true;
            lblFirmware.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblFirmware.Location = new System.Drawing.Point(25, 77);
            lblFirmware.Name = "lblFirmware";
            lblFirmware.Size = new System.Drawing.Size(52, 13);
            lblFirmware.TabIndex = 10;
            lblFirmware.Text = "Firmware:";
            //
            //lblTimedate
            //
            lblTimedate.AutoSize = true;
            lblTimedate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblTimedate.Location = new System.Drawing.Point(25, 51);
            lblTimedate.Name = "lblTimedate";
            lblTimedate.Size = new System.Drawing.Size(61, 13);
            lblTimedate.TabIndex = 9;
            lblTimedate.Text = "Time/Date:";
            //
            //lblSerialnum
            //
            lblSerialnum.AutoSize = true;
            lblSerialnum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblSerialnum.Location = new System.Drawing.Point(25, 25);
            lblSerialnum.Name = "lblSerialnum";
            lblSerialnum.Size = new System.Drawing.Size(25, 13);
            lblSerialnum.TabIndex = 8;
            lblSerialnum.Text = "SN:";
            //
            //ComPort
            //
            ComPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(ComPort_DataReceived);
            //
            //dlgFileOpen
            //
            dlgFileOpen.FileName = "OpenFileDialog1";
            //
            //txtStatus
            //
            txtStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtStatus.Location = new System.Drawing.Point(6, 424);
            txtStatus.Name = "txtStatus";
            txtStatus.ReadOnly = true;
            txtStatus.Size = new System.Drawing.Size(517, 20);
            txtStatus.TabIndex = 7;
            //
            //GroupBox1
            //
            GroupBox1.Controls.Add(txtRXdata);
            GroupBox1.Controls.Add(Label5);
            GroupBox1.Controls.Add(Label1);
            GroupBox1.Controls.Add(txtTransmitData);
            GroupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            GroupBox1.Location = new System.Drawing.Point(6, 314);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new System.Drawing.Size(515, 104);
            GroupBox1.TabIndex = 9;
            GroupBox1.TabStop = false;
            GroupBox1.Text = "Logger Coms:";
            //
            //txtRXdata
            //
            txtRXdata.BackColor = System.Drawing.SystemColors.ControlLightLight;
            txtRXdata.Font = new System.Drawing.Font("Microsoft Sans Serif", 6f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtRXdata.Location = new System.Drawing.Point(171, 32);
            txtRXdata.Multiline = true;
            txtRXdata.Name = "txtRXdata";
            txtRXdata.ReadOnly = true;
            txtRXdata.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtRXdata.Size = new System.Drawing.Size(332, 66);
            txtRXdata.TabIndex = 13;
            //
            //Label5
            //
            Label5.AutoSize = true;
            Label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            Label5.Location = new System.Drawing.Point(168, 16);
            Label5.Name = "Label5";
            Label5.Size = new System.Drawing.Size(25, 13);
            Label5.TabIndex = 12;
            Label5.Text = "RX:";
            //
            //Label1
            //
            Label1.AutoSize = true;
            Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            Label1.Location = new System.Drawing.Point(6, 16);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(24, 13);
            Label1.TabIndex = 11;
            Label1.Text = "TX:";
            //
            //txtTransmitData
            //
            txtTransmitData.BackColor = System.Drawing.SystemColors.ControlLightLight;
            txtTransmitData.Font = new System.Drawing.Font("Microsoft Sans Serif", 6f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtTransmitData.Location = new System.Drawing.Point(9, 32);
            txtTransmitData.Multiline = true;
            txtTransmitData.Name = "txtTransmitData";
            txtTransmitData.ReadOnly = true;
            txtTransmitData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtTransmitData.Size = new System.Drawing.Size(127, 66);
            txtTransmitData.TabIndex = 9;
            //
            //GroupBox2
            //
            GroupBox2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            GroupBox2.Location = new System.Drawing.Point(4, 66);
            GroupBox2.Name = "GroupBox2";
            GroupBox2.Size = new System.Drawing.Size(519, 2);
            GroupBox2.TabIndex = 19;
            GroupBox2.TabStop = false;
            //
            //tmrProcessComs
            //
            tmrProcessComs.Interval = 10;
            tmrProcessComs.Tick += new System.EventHandler(tmrProcessComs_Tick);
            //
            //tmrRetryComs
            //
            tmrRetryComs.Interval = 800;
            tmrRetryComs.Tick += new System.EventHandler(tmrRetryComs_Tick);
            //
            //ToolStripSeparator2
            //
            ToolStripSeparator2.Name = "ToolStripSeparator2";
            ToolStripSeparator2.Size = new System.Drawing.Size(170, 6);
            //
            //mainform
            //
            AutoScaleDimensions = new System.Drawing.SizeF(7f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(526, 446);
            Controls.Add(GroupBox2);
            Controls.Add(GroupBox1);
            Controls.Add(txtStatus);
            Controls.Add(gbLoggerStats);
            Controls.Add(gpSysstats);
            Controls.Add(ToolStrip1);
            Controls.Add(MenuStrip1);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MainMenuStrip = MenuStrip1;
            MaximizeBox = false;
            Name = "mainform";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "MelleDor Logger Upload Utility";
            MenuStrip1.ResumeLayout(false);
            MenuStrip1.PerformLayout();
            ToolStrip1.ResumeLayout(false);
            ToolStrip1.PerformLayout();
            gpSysstats.ResumeLayout(false);
            gpSysstats.PerformLayout();
            gbLoggerStats.ResumeLayout(false);
            gbLoggerStats.PerformLayout();
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            base.ResumeLayout(false);
            PerformLayout();
        }
        #endregion

    }
}
