// Stands in for Xamarin.Essentials Permissions and its exceptions: this machine grants the microphone.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Granted
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class Microphone : BasePermission
        {
        }

        /// <summary>
        /// Always Granted without asking, unlike Xamarin.Essentials, which prompts the user and may
        /// return Denied.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);
    }

    public class PermissionException : Exception
    {
    }

    public class FeatureNotSupportedException : Exception
    {
    }
}
