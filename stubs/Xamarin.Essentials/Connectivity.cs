// Stands in for Xamarin.Essentials Connectivity: Internet unless the device program turns the network off.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => DeviceStandIn.NetworkAvailable ? NetworkAccess.Internet : NetworkAccess.None;
    }
}
