// Stand-in for Managed DirectX 1.1, Microsoft.DirectX.AudioVideoPlayback. No sound device can be
// had here, so Audio is silent: it opens its file, keeps whether it is playing, and raises Ending
// only when a test ends the track with End, standing in for the end of playback. An ended track
// that was not stopped plays again once it is sought.
using System;
using System.IO;

namespace Microsoft.DirectX.AudioVideoPlayback
{
    public enum SeekPositionFlags { AbsolutePositioning }

    public class Audio : IDisposable
    {
        public event EventHandler Ending;

        public int Volume { get; set; }
        public double CurrentPosition { get; set; }
        public bool Playing { get; private set; }

        // Set by Play, cleared by Stop and Dispose, and kept when the track ends.
        private bool started;

        public static Audio FromFile(string fileName)
        {
            File.OpenRead(fileName).Dispose();
            return new Audio();
        }

        public void Play()
        {
            started = Playing = true;
        }

        public void Stop()
        {
            started = Playing = false;
        }

        public void SeekCurrentPosition(double time, SeekPositionFlags flags)
        {
            CurrentPosition = time;
            Playing = started;
        }

        public void Dispose()
        {
            started = Playing = false;
        }

        /// <summary>
        /// Stand-in only: the track plays to its end.
        /// </summary>
        public void End()
        {
            Playing = false;
            if (Ending != null)
            {
                Ending(this, EventArgs.Empty);
            }
        }
    }
}
