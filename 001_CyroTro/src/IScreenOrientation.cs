/*
 * Declares three screen orientation choices and an interface that applies one of them.
 */
namespace CyroTro
{
    public enum SOLRITRAScreenOrientation
    {
        Landscape,
        Portrait,
        Sensor
    }

    public interface IScreenOrientation
    {
        void SetOrientation(SOLRITRAScreenOrientation orientation);
    }
}
