using Xamarin.Forms;

namespace CyroTro
{
    /// <summary>
    /// Base of the apps' shells.
    /// </summary>
    public class SOLRITRAAppShell : Shell
    {
    }
}
