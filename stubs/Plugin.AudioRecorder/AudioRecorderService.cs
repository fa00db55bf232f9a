// Stands in for Plugin.AudioRecorder's AudioRecorderService: the microphone here hears a quiet 440 Hz
// tone, delivered in 100 ms buffers on the device's clock (Device.StartTimer), and the recording is
// written as a WAV file (PCM 16-bit mono) as long as it lasted. A recording stopped before the first
// buffer has captured nothing: no file.
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Plugin.AudioRecorder
{
    public class AudioRecorderService
    {
        const int SampleRate = 44100;
        static readonly TimeSpan bufferLength = TimeSpan.FromMilliseconds(100);

        readonly string filePath = Path.Combine(Path.GetTempPath(), "ARS_" + Guid.NewGuid().ToString("N") + ".wav");
        readonly object gate = new object();
        TaskCompletionSource<string> recording;
        int buffers;
        string audioFile;

        public bool StopRecordingOnSilence { get; set; }

        public bool StopRecordingAfterTimeout { get; set; }

        public TimeSpan TotalAudioTimeout { get; set; }

        public TimeSpan AudioSilenceTimeout { get; set; }

        public bool IsRecording => recording != null;

        /// <summary>Raised with the file path (null when nothing was recorded) when a recording ends by itself or is stopped with processing.</summary>
        public event EventHandler<string> AudioInputReceived;

        /// <summary>Starts recording; the inner task completes with the file path when the recording ends.</summary>
        public Task<Task<string>> StartRecording()
        {
            lock (gate)
            {
                if (recording == null)
                {
                    audioFile = null;
                    File.Delete(filePath);
                    var started = recording = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                    buffers = 0;
                    Device.StartTimer(bufferLength, () =>
                    {
                        lock (gate)
                        {
                            if (recording != started)
                                return false;
                            buffers++;
                        }
                        if (!StopRecordingAfterTimeout || buffers * bufferLength.Ticks < TotalAudioTimeout.Ticks)
                            return true;
                        End(true);
                        return false;
                    });
                }
                return Task.FromResult(recording.Task);
            }
        }

        public Task StopRecording(bool continueProcessing = true)
        {
            End(continueProcessing);
            return Task.CompletedTask;
        }

        public string GetAudioFilePath() => audioFile;

        void End(bool raise)
        {
            TaskCompletionSource<string> ended;
            lock (gate)
            {
                if (recording == null)
                    return;
                if (buffers > 0)
                {
                    WriteWav(TimeSpan.FromTicks(buffers * bufferLength.Ticks));
                    audioFile = filePath;
                }
                ended = recording;
                recording = null;
            }
            ended.SetResult(audioFile);
            if (raise)
                AudioInputReceived?.Invoke(this, audioFile);
        }

        void WriteWav(TimeSpan length)
        {
            int samples = (int)(length.TotalSeconds * SampleRate);
            using (var writer = new BinaryWriter(File.Create(filePath)))
            {
                writer.Write(new[] { 'R', 'I', 'F', 'F' });
                writer.Write(36 + samples * 2);
                writer.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                writer.Write(16);                 // fmt chunk size
                writer.Write((short)1);           // PCM
                writer.Write((short)1);           // mono
                writer.Write(SampleRate);
                writer.Write(SampleRate * 2);     // byte rate
                writer.Write((short)2);           // block align
                writer.Write((short)16);          // bits per sample
                writer.Write(new[] { 'd', 'a', 't', 'a' });
                writer.Write(samples * 2);
                for (int i = 0; i < samples; i++)
                    writer.Write((short)(1000 * Math.Sin(2 * Math.PI * 440 * i / SampleRate)));
            }
        }
    }
}
