using System.Windows.Forms;

namespace MelleDor.LoggerUploadUtility
{
    /// <summary>
    /// Splash screen form
    /// </summary>
    public class SplashScreen : Form
    {
    }
}
