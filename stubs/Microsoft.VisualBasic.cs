// Stand-in for Microsoft.VisualBasic.dll, which Debian's Mono lacks. Compiled into the program where
// it is not Windows (see the .csproj); it holds only the members that mainform calls, behaving as
// Visual Basic documents them: 1-based positions, 0 for "not found", settings kept in the registry under
// HKEY_CURRENT_USER\Software\VB and VBA Program Settings\<app>\<section>.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Microsoft.VisualBasic
{
    public enum CompareMethod
    {
        Binary = 0
    }

    public enum MsgBoxStyle
    {
        OkOnly = 0,
        Critical = 16
    }

    public static class Interaction
    {
        private const string SettingsKey = @"Software\VB and VBA Program Settings\";

        public static string GetSetting(string AppName, string Section, string Key, string Default)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey + AppName + "\\" + Section))
            {
                object value = key == null ? null : key.GetValue(Key);
                return value == null ? Default : value.ToString();
            }
        }

        public static void SaveSetting(string AppName, string Section, string Key, string Setting)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey + AppName + "\\" + Section))
            {
                key.SetValue(Key, Setting);
            }
        }

        /// <summary>
        /// Visual Basic's MsgBox returns a MsgBoxResult and shows the buttons the style asks for;
        /// this stub returns nothing, always shows OK, and only the Critical bit chooses an icon.
        /// </summary>
        public static void MsgBox(object Prompt, MsgBoxStyle Buttons, object Title)
        {
            MessageBox.Show(Convert.ToString(Prompt), Convert.ToString(Title), MessageBoxButtons.OK,
                (Buttons & MsgBoxStyle.Critical) != 0 ? MessageBoxIcon.Error : MessageBoxIcon.None);
        }
    }

    public static class Conversion
    {
        /// <summary>
        /// Visual Basic's Val also reads &amp;H and &amp;O prefixes as hexadecimal and octal
        /// numbers; this stub reads decimal numbers only.
        /// </summary>
        public static double Val(string InputStr)
        {
            string text = Regex.Replace(InputStr ?? "", @"[ \t\r\n]", "");
            string number = Regex.Match(text, @"^[+-]?(\d+\.?\d*|\.\d+)([eEdD][+-]?\d+)?").Value.Replace('d', 'e').Replace('D', 'e');
            return number.Length == 0 ? 0d : double.Parse(number, CultureInfo.InvariantCulture);
        }

        public static string Str(object Number)
        {
            string text = Convert.ToString(Number, CultureInfo.InvariantCulture);
            return text.StartsWith("-") ? text : " " + text;
        }
    }

    public static class Strings
    {
        public static int Len(string Expression)
        {
            return Expression == null ? 0 : Expression.Length;
        }

        public static string Mid(string str, int Start)
        {
            return Mid(str, Start, Len(str));
        }

        public static string Mid(string str, int Start, int Length)
        {
            if (Start < 1)
                throw new ArgumentException("Start must be greater than zero.", "Start");
            if (Length < 0)
                throw new ArgumentException("Length must be zero or greater.", "Length");
            if (Start > Len(str))
                return "";
            return str.Substring(Start - 1, Math.Min(Length, str.Length - Start + 1));
        }

        public static int InStr(string String1, string String2)
        {
            if (Len(String1) == 0)
                return 0;
            return String1.IndexOf(String2 ?? "", StringComparison.Ordinal) + 1;
        }

        public static int InStrRev(string StringCheck, string StringMatch, int Start = -1, CompareMethod Compare = CompareMethod.Binary)
        {
            if (Start == 0 || Start < -1)
                throw new ArgumentException("Start must be -1 or greater than zero.", "Start");
            int length = Len(StringCheck);
            if (Start == -1)
                Start = length;
            if (length == 0 || Start > length)
                return 0;
            if (Len(StringMatch) == 0)
                return Start;
            return StringCheck.LastIndexOf(StringMatch, Start - 1, StringComparison.Ordinal) + 1;
        }

        public static string LSet(string Source, int Length)
        {
            string text = Source ?? "";
            return text.Length >= Length ? text.Substring(0, Length) : text.PadRight(Length);
        }
    }
}
