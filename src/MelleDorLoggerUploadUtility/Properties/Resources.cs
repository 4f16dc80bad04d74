/*
 * Loads the Log_file_icon resource from this assembly through one shared ResourceManager.
 */
using System.Drawing;
using System.Resources;

namespace MelleDor.LoggerUploadUtility.Properties
{
    /// <summary>
    /// The project's resources (Properties/Resources.resx)
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resourceMan =
            new ResourceManager("MelleDor.LoggerUploadUtility.Properties.Resources", typeof(Resources).Assembly);

        internal static Icon Log_file_icon
        {
            // GetObject returns null for a missing name, so the cast then yields null.
            get { return (Icon)resourceMan.GetObject("Log_file_icon"); }
        }
    }
}
