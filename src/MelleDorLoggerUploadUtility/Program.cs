/*
 * Runs mainform on an STA thread until that window closes.
 */
using System;
using System.Windows.Forms;

namespace MelleDor.LoggerUploadUtility
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new mainform());
        }
    }
}
