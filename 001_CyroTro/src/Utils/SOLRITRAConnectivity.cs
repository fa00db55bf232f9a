/*
 * Counts the device as connected when Xamarin.Essentials reports constrained internet, local-only
 * or full internet access; none or unknown count as offline.
 */
using Xamarin.Essentials;

namespace CyroTro.Utils
{
    public class SOLRITRAConnectivity
    {
        public static bool ExisteConexaoInternet()
        {
            return Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet ||
                Connectivity.NetworkAccess == NetworkAccess.Local ||
                Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
