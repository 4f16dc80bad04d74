/*
 * Routes TextWriter output into a TextBox by appending it. Writes touch the control directly, so
 * callers must be on the thread that owns it.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MelleDor.LoggerUploadUtility
{
    /// <summary>
    /// A TextWriter that appends what is written to its TextBox
    /// </summary>
    public class TextBoxWriter : TextWriter
    {
        private readonly TextBox _textBox;

        public TextBoxWriter(TextBox textBox)
        {
            _textBox = textBox;
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        public override void Write(char value)
        {
            _textBox.AppendText(value.ToString());
        }

        /// <summary>
        /// Overridden so a whole string is appended at once rather than character by character.
        /// </summary>
        public override void Write(string value)
        {
            _textBox.AppendText(value);
        }
    }
}
