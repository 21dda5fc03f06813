/*
 * Plays an eight-frame animation from a sprite sheet laid out six frames per row, each frame 313 x
 * 204 pixels. GetFrame advances one frame per call once 40 ms have passed and returns the same
 * Frame between steps. IsComplete is set once the eighth frame has been stepped. Reset restarts
 * from frame 0 without touching the timer.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Diagnostics;
using SydaTro.GameStates.GamePlay.GameLevels;

namespace SydaTro.GameStates.GamePlay.Characters
{
    public class CollideAnimation
    {
        private Texture spriteMap;
        private int frameCount = 8;
        private int numFramesAccross = 6;
        private Stopwatch timer = new Stopwatch();
        private int frame_no = 0;
        private int frameMS = 40;
        private int width = 313;
        private int height = 204;
        private Frame currFrame;
        private bool isComplete;


        /// <param name="spriteMap">Character Sprite Map</param>
        public CollideAnimation(Texture spriteMap)
        {
            this.spriteMap = spriteMap;
            currFrame = new Frame(spriteMap, new System.Drawing.Rectangle(0, 0, width, height));
            timer.Start();
        }


        public int AnimationTime
        {
            // 8 frames × 40 ms = 320 ms.
            get { return (frameCount * frameMS); }
        }


        public bool IsComplete
        {
            get { return isComplete; }
        }


        /// <summary>
        /// Resets the Attack
        /// </summary>
        public void Reset()
        {
            frame_no = 0;
            isComplete = false;
        }


        /// <summary>
        /// Gets the Next Frame
        /// </summary>
        public Frame GetFrame()
        {
            if (timer.ElapsedMilliseconds >= frameMS)
            {
                // Frame n is at column n % 6 and row n / 6, so frame 7 is at (313, 204). The
                // rectangle is computed before the increment, so the first step shows frame 0.
                System.Drawing.Rectangle frameLoc = new System.Drawing.Rectangle((frame_no % numFramesAccross) * width, (frame_no / numFramesAccross) * height, width, height);

                frame_no++;

                if (frame_no == frameCount)
                {
                    isComplete = true;
                }

                timer.Reset();
                timer.Start();
                currFrame = new Frame(spriteMap, frameLoc);
            }

            return currFrame;
        }
    }
}
