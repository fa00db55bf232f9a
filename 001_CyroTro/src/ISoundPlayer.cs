/*
 * Contract for playing an audio file given by its name as a string.
 */
namespace CyroTro
{
    public interface ISoundPlayer
    {
        void PlayAudioFile(string fileName);
    }
}
