using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MelleDor.LoggerUploadUtility;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using Xunit;
using Timer = System.Windows.Forms.Timer;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelleDor.LoggerUploadUtility.Tests
{
    /// <summary>
    /// Drives mainform as a user would: settings seeded in the test HOME (tests.runsettings), the form shown,
    /// its controls clicked, and every dialog it opens answered from a queue by a timer on the UI thread.
    /// </summary>
    public abstract class UiTest : IDisposable
    {
        /// <summary>
        /// Registry application name used by the form; every test starts with this key deleted.
        /// </summary>
        protected const string App = "GARDAREN_LoggerUtility";
        protected readonly string Folder;
        protected mainform Form;
        protected readonly List<string> Seen = new List<string>();

        /// <summary>
        /// Answers are used strictly in order: a dialog only gets an answer when its text holds the
        /// key at the head of the queue.
        /// </summary>
        private readonly Queue<KeyValuePair<string, Action<Form>>> _answers = new Queue<KeyValuePair<string, Action<Form>>>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, and only while messages are pumped, either
        /// by WaitFor or by a modal dialog's loop.
        /// </summary>
        private readonly Timer _responder = new Timer { Interval = 50 };
        private readonly List<Process> _loggers = new List<Process>();
        private readonly string _oldFolder = Directory.GetCurrentDirectory();
        /// <summary>
        /// The open dialog that matched no answer, and when it was first seen; used to close it
        /// after ten seconds.
        /// </summary>
        private Form _unanswered;
        private DateTime _unansweredSince;

        protected UiTest()
        {
            // Gives the test thread a Windows Forms context, so work the form posts back to its
            // thread runs here.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // false: a key that does not exist is not an error.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\VB and VBA Program Settings\" + App, false);
            // A new folder per test, ending with a separator like the paths the form shows, so
            // StartsWithSavedSettings can compare it directly.
            Folder = Path.Combine(Path.GetTempPath(), "melledor-test-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Folder);
            Directory.SetCurrentDirectory(Folder);
            // globalVars is static and outlives each test, so its state is reset by hand.
            globalVars.ComNumber = 0;
            globalVars.DefaultPath = "";
            globalVars.ISsaveable = false;
            globalVars.AutoMode = false;
            globalVars.fileLines = 0;
            globalVars.TotalLogs = 0;
            globalVars.LoadedLogQty = 0;
            _responder.Tick += Respond;
            _responder.Start();
        }

        /// <summary>Saves the COM port and default path as the program does, then starts it and waits for "Ready"</summary>
        protected void Start(int comNumber)
        {
            // Str gives " 4" with a leading space, as the program's own saving does.
            Interaction.SaveSetting(App, "Defaults", "Comport", Conversion.Str(comNumber));
            Interaction.SaveSetting(App, "Defaults", "Path", Folder);
            Form = new mainform();
            Form.Show();
            // The form sets "Ready" at the end of its start-up; any start-up dialog must already
            // be queued.
            WaitFor(() => Form.txtStatus.Text == "Ready");
        }

        /// <summary>Starts the logger stand-in on COM(n) in the test folder</summary>
        protected Process StartLogger(int comNumber, string arguments = "")
        {
            string script = Path.Combine(RepositoryFolder(), "stubs", "melledor_logger.py");
            Process logger = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" --port COM{1} {2}", script, comNumber, arguments))
            {
                WorkingDirectory = Folder,
                UseShellExecute = false
            });
            _loggers.Add(logger);
            string link = Path.Combine(Folder, "COM" + comNumber);
            WaitFor(() => File.Exists(link));
            return logger;
        }

        private static string RepositoryFolder()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up parent folders from the test output until one holds the stubs folder.
            while (!Directory.Exists(Path.Combine(folder, "stubs")))
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            return folder;
        }

        /// <summary>The next dialog whose text holds <paramref name="text"/> gets <paramref name="answer"/></summary>
        protected void Answer(string text, Action<Form> answer)
        {
            _answers.Enqueue(new KeyValuePair<string, Action<Form>>(text, answer));
        }

        protected void Answer(string text, string button)
        {
            // The button's text must match exactly.
            Answer(text, dialog => Click(dialog, button));
        }

        /// <summary>Types the path into Mono's file dialog and presses its Open or Save button</summary>
        protected void AnswerFileDialog(string title, string path)
        {
            Answer(title, dialog =>
            {
                // In Mono's file dialog the drop-down style combo box is the file name field.
                Find<ComboBox>(dialog, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                // The file dialog's accepting button carries the same text as its title, "Open" or
                // "Save".
                Click(dialog, title);
            });
        }

        /// <summary>Opens the file through the toolbar's Open and its dialog</summary>
        protected void OpenFile(string path)
        {
            AnswerFileDialog("Open", path);
            Form.tbOpen.PerformClick();
        }

        protected static void Click(Control parent, string text)
        {
            Find<Button>(parent, b => b.Text == text).PerformClick();
        }

        /// <summary>
        /// Depth-first: the first match in control order wins, and null comes back when nothing
        /// matches.
        /// </summary>
        protected static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                T found = control as T;
                if (found != null && match(found))
                    return found;
                found = Find(control, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Pumps the UI until the condition holds</summary>
        protected void WaitFor(Func<bool> condition, int seconds = 20)
        {
            // Twenty seconds by default; the timeout message names the status and every dialog
            // seen.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Timed out; status '" + (Form == null ? "" : Form.txtStatus.Text) + "', dialogs: " + string.Join(" | ", Seen));
                // Pumping lets the responder timer, serial data events and the form's own timers
                // run.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        protected void AssertAnswered()
        {
            // Passes only when every queued answer was used.
            Assert.True(_answers.Count == 0, "dialogs not shown: " + string.Join(" | ", _answers.Select(a => a.Key)) + "; shown: " + string.Join(" | ", Seen));
        }

        private static string Describe(Form dialog)
        {
            // Texts of the dialog and all its descendants are joined, so a key can match a title,
            // label or button.
            List<string> texts = new List<string> { dialog.Text };
            Stack<Control> controls = new Stack<Control>(dialog.Controls.Cast<Control>());
            while (controls.Count > 0)
            {
                Control control = controls.Pop();
                texts.Add(control.Text);
                foreach (Control child in control.Controls)
                    controls.Push(child);
            }
            // Mono's MessageBox draws its text from a field instead of a Label
            foreach (FieldInfo field in dialog.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                if (field.FieldType == typeof(string))
                    texts.Add((string)field.GetValue(dialog));
            return string.Join(" ", texts);
        }

        private void Respond(object sender, EventArgs e)
        {
            // OpenForms is copied before the search; the last visible modal form that is not
            // mainform is the newest dialog.
            Form dialog = new ArrayList(Application.OpenForms).Cast<Form>().LastOrDefault(f => f != Form && f.Visible && f.Modal);
            if (dialog == null)
                return;
            string text = Describe(dialog);
            // Substring match against the head only; a dialog that fits a later answer still
            // waits.
            if (_answers.Count > 0 && text.Contains(_answers.Peek().Key))
            {
                Seen.Add(text);
                // A matched dialog ends any unanswered tracking.
                _unanswered = null;
                _answers.Dequeue().Value(dialog);
            }
            else if (dialog != _unanswered)
            {
                // The first sighting of an unmatched dialog starts its ten-second clock;
                // FtpUploadForm is never closed this way.
                _unanswered = dialog;
                _unansweredSince = DateTime.Now;
            }
            else if (DateTime.Now - _unansweredSince > TimeSpan.FromSeconds(10) && !(dialog is FtpUploadForm))
            {
                // Never hang on a dialog the test did not expect
                Seen.Add("UNEXPECTED: " + text);
                // Cleared so that a dialog still open after Close is timed again from the start.
                _unanswered = null;
                // Closing a modal dialog ends its ShowDialog, so the test that opened it carries
                // on.
                dialog.Close();
            }
        }

        public void Dispose()
        {
            if (Form != null)
            {
                // With unsaved logs, closing asks "Discard logs?"; Yes is queued so Close does not
                // wait on it.
                if (globalVars.ISsaveable)
                    Answer("Discard logs?", "Yes");
                Form.Close();
                Form.Dispose();
            }
            _responder.Stop();
            _responder.Dispose();
            foreach (Process logger in _loggers)
            {
                if (!logger.HasExited)
                    logger.Kill();
                logger.WaitForExit();
            }
            // Handles messages left by the closed form before the folder goes away.
            Application.DoEvents();
            // The old working directory comes back first, so the process does not stay inside the
            // deleted folder.
            Directory.SetCurrentDirectory(_oldFolder);
            Directory.Delete(Folder, true);
        }
    }
}
