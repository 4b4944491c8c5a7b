using System;
using System.Diagnostics;
using System.IO;
using System.Media;

namespace ReporterTrackLoader
{
    /// <summary>
    /// Plays one WAV file at a time. AudioLength and CurrentPosition are in seconds; after Stop or
    /// Close both are 0, so a caller waiting for the end of the clip goes on at once.
    /// </summary>
    class Player
    {
        SoundPlayer soundPlayer;
        double audioLength;
        Stopwatch playingTime = new Stopwatch();

        public double AudioLength
        {
            get { return audioLength; }
        }
        public double CurrentPosition
        {
            get { return playingTime.Elapsed.TotalSeconds; }
        }

        public void Open(string filePath)
        {
            Close();
            soundPlayer = new SoundPlayer(filePath);
            audioLength = GetAudioLength(filePath);
        }
        /// <summary>
        /// Data size over byte rate. The data chunk follows the fmt chunk, whose size (16 or 18 in
        /// the files Wave.CheckWavFileHeader accepts) Wave.GetChunkSize gives; Wave.GetWavTrackLength
        /// reads only a 44-byte header.
        /// </summary>
        static double GetAudioLength(string filePath)
        {
            uint chunkSize = Wave.GetChunkSize(filePath);
            using (BinaryReader reader = new BinaryReader(File.Open(filePath, FileMode.Open, FileAccess.Read)))
            {
                reader.BaseStream.Seek(28, SeekOrigin.Begin);
                uint byteRate = reader.ReadUInt32();
                reader.BaseStream.Seek(24 + chunkSize, SeekOrigin.Begin);
                return (double)reader.ReadUInt32() / byteRate;
            }
        }
        public void Play(IntPtr notifyWindow)
        {
            if (soundPlayer == null)
                return;
            soundPlayer.Play();
            playingTime.Restart();
        }
        public void Stop()
        {
            if (soundPlayer != null)
                soundPlayer.Stop();
            playingTime.Reset();
            audioLength = 0;
        }
        public void Close()
        {
            Stop();
            if (soundPlayer != null)
                soundPlayer.Dispose();
            soundPlayer = null;
        }
    }
}
