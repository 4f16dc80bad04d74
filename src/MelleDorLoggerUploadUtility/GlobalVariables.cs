/*
 * Process-wide static settings and state, including the FTP server name and credentials that
 * FtpUploadForm reads when it is created.
 */
namespace MelleDor.LoggerUploadUtility
{
    public static class globalVars
    {
        public static int fileLines;
        public static string Servername;
        public static string Username;
        public static string Password;
        public static string ServerFileName;
        public static bool RXready;
        public static bool AutoMode;
        public static int RetryCount;
        public static int ComsJob;
        public static string LoggerID;
        public static int LoadedLogQty;
        public static int ComNumber = 0;

        public static string DefaultPath = "";
        /// <summary>
        /// Fixed at 20001 slots, indexes 0 through 20000.
        /// </summary>
        public static string[] LogData = new string[20001];
        public static bool ISsaveable = false;
        public static int NoOfRetries = 0;
        public static int TotalLogs = 0;
        public static string ServerFolder;
    }

}
