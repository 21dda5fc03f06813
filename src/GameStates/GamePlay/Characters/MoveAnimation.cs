/*
 * Steps through the cells of a sprite sheet laid out in rows, one step each time frameMS has
 * elapsed. It runs forward to frameCount and then back down to zero. GetFrame advances only when
 * the timer has run out and otherwise returns the cached frame. IsHalfComplete reports the turn at
 * the far end once. A looping animation bounces back and forth, while a non-looping one sets
 * IsComplete when it returns to zero, and Reset rewinds it.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Diagnostics;
using System.Drawing;

namespace SydaTro.GameStates.GamePlay.Characters
{
    public class MoveAnimation
    {
        Texture spriteMap;

        int height;
        int width;
        bool loop;
        int frameCount;
        int numFramesAccross;
        bool isComplete;

        int frame_no;
        int frameMS;

        Frame currFrame;
        bool forward = true;

        bool isHalfComplete;
        Stopwatch timer = new Stopwatch();

        public MoveAnimation(bool loop, Texture spriteMap, int width, int height, int frameCount, int numFramesAccross, int frameMS)
        {
            this.loop = loop;
            this.spriteMap = spriteMap;
            this.width = width;
            this.height = height;
            this.frameCount = frameCount;
            this.numFramesAccross = numFramesAccross;
            this.frameMS = frameMS;

            
            // Starts on the top-left cell, so GetFrame has a frame to return before the first
            // interval passes.
            currFrame = new Frame(spriteMap, new Rectangle(0, 0, width, height));
            timer.Start();
        }

        public bool IsHalfComplete
        {
            get
            {
                // Reading this clears the flag, so only the first read after the turn returns
                // true.
                if (isHalfComplete)
                {
                    isHalfComplete = false;
                    return true;
                }
                return false;
            }
        }
        public bool IsComplete
        {
            get
            {
                return isComplete;
            }
        }

        public void Reset()
        {
            // The timer and the cached frame are left as they are.
            frame_no = 0;
            isComplete = false;
            forward = true;
        }

        public Frame GetFrame()
        {
            if (timer.ElapsedMilliseconds >= frameMS)
            {
                // Built from the index before it changes. For example, with 4 cells across and
                // 64x64 cells, index 6 gives x = 2*64 = 128 and y = 1*64 = 64.
                Rectangle r = new Rectangle(frame_no % numFramesAccross * width, frame_no / numFramesAccross * height, width, height);

                if (forward)
                {
                    frame_no++;
                    if (frame_no == frameCount)
                    {
                        forward = false;
                        isHalfComplete = true;
                    }
                }
                else
                {
                    frame_no--;
                    if (frame_no <= 0)
                    {
                        if (loop)
                            forward = true;
                        else
                            isComplete = true;
                    }
                }

                // Restarting drops any time beyond frameMS, so at most one step happens per call.
                timer.Reset();
                    timer.Start();
                
                currFrame = new Frame(spriteMap, r);
            }

            return currFrame;
        }
    }
}
