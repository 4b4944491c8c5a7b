using System;
using System.Diagnostics;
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
            audioLength = Wave.GetWavTrackLength(filePath);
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
