// Stands in for Plugin.AudioRecorder's AudioPlayer: there is no speaker here, so playing a WAV file
// takes the file's length and then raises FinishedPlaying, unless paused first.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.AudioRecorder
{
    public class AudioPlayer
    {
        CancellationTokenSource playing;

        public event EventHandler FinishedPlaying;

        /// <summary>Plays the file from its start.</summary>
        public void Play(string pathToAudioFile)
        {
            Pause();
            var cts = playing = new CancellationTokenSource();
            Task.Delay(Length(pathToAudioFile), cts.Token).ContinueWith(t =>
            {
                if (!t.IsCanceled)
                    FinishedPlaying?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Pause()
        {
            playing?.Cancel();
            playing = null;
        }

        // Reads the byte rate and data size of a canonical 44-byte WAV header.
        static TimeSpan Length(string path)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.BaseStream.Position = 28;
                int byteRate = reader.ReadInt32();
                reader.BaseStream.Position = 40;
                int dataSize = reader.ReadInt32();
                return TimeSpan.FromSeconds((double)dataSize / byteRate);
            }
        }
    }
}
