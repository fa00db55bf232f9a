/*
 * Two toast durations: Short is 0 and Long is 1.
 */
namespace CyroTro.Enums
{
    public enum SOLRITRAToastLengthEnum
    {
        Short = 0,
        Long = 1
    }
}
