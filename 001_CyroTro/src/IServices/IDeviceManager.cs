/*
 * Contract for a service that returns a device identifier as a string.
 */
namespace CyroTro.IServices
{
    public interface IDeviceManager
    {
        string GetUniqueId();
    }
}
