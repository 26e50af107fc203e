// Stand-in for the voice engine's file player: the WAV header gives the length, and "playing"
// is a timer that runs out after the remaining time and then reports the end.
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace VoiceConf
{
    public class AudioPlayer
    {
        private readonly Action<object> finished;
        private readonly object sync = new object();
        private Timer timer;
        private long remainingMs;
        private DateTime startedAt;
        private object current;
        private bool paused;

        public AudioPlayer(Action<object> finished)
        {
            this.finished = finished;
        }

        /// <summary>The playing time of a RIFF/WAVE file; anything else throws InvalidDataException.</summary>
        public static long GetWavLengthMs(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                Stream stream = reader.BaseStream;
                if (Id(reader) != "RIFF" || stream.Length < 12)
                    throw new InvalidDataException(path + " is not a WAV file");
                reader.ReadUInt32();
                if (Id(reader) != "WAVE")
                    throw new InvalidDataException(path + " is not a WAV file");
                long byteRate = 0;
                while (stream.Position + 8 <= stream.Length)
                {
                    string id = Id(reader);
                    long size = reader.ReadUInt32();
                    long next = stream.Position + size + (size & 1);
                    if (id == "fmt " && size >= 12)
                    {
                        reader.ReadBytes(8);
                        byteRate = reader.ReadUInt32();
                    }
                    else if (id == "data")
                    {
                        if (byteRate == 0)
                            break;
                        return size * 1000 / byteRate;
                    }
                    stream.Position = next;
                }
                throw new InvalidDataException(path + " has no fmt or data chunk");
            }
        }

        private static string Id(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }

        /// <summary>Plays from offsetMs; an offset past the end throws ArgumentOutOfRangeException.</summary>
        public void PlayAudioFile(string path, AudioPlayerChannel channel, int offsetMs, out long lengthMs)
        {
            lengthMs = GetWavLengthMs(path);
            if (offsetMs < 0 || offsetMs > lengthMs)
                throw new ArgumentOutOfRangeException("offsetMs", offsetMs, "Offset outside the " + lengthMs + " ms of " + path);
            Start(lengthMs - offsetMs);
        }

        internal void Start(long durationMs)
        {
            lock (sync)
            {
                paused = false;
                remainingMs = durationMs;
                Run();
            }
        }

        private void Run()
        {
            timer?.Dispose();
            startedAt = DateTime.Now;
            object token = new object();
            timer = new Timer(Elapsed, token, remainingMs, Timeout.Infinite);
            current = token;
        }

        private void Elapsed(object token)
        {
            lock (sync)
            {
                if (token != current)
                    return;
                Halt();
            }
            finished(this);
        }

        private void Halt()
        {
            timer?.Dispose();
            timer = null;
            current = null;
        }

        public void StopAudioPlayer()
        {
            lock (sync)
            {
                paused = false;
                Halt();
            }
        }

        /// <summary>Holds the playback where it is; a second pause lets it run on.</summary>
        public void PauseAudioPlayer()
        {
            lock (sync)
            {
                if (paused)
                {
                    paused = false;
                    Run();
                }
                else if (timer != null)
                {
                    paused = true;
                    remainingMs = Math.Max(0, remainingMs - (long)(DateTime.Now - startedAt).TotalMilliseconds);
                    Halt();
                }
            }
        }
    }
}
