// Stands in for Xamarin.GooglePlayServices.Basement's Android.Gms.Common, which FirebaseNotify
// imports; the stand-in device has Play services.
namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
    }
}
