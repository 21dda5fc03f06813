/*
 * Plays audio through the DirectX AudioVideoPlayback Audio class, either a single file or a
 * shuffled playlist. Each play rewinds the track and starts it on a new below-normal-priority
 * thread. Repetition is driven by Ending events: snd_Ending rewinds a single sound while loops
 * remain, and lst_Ending moves to the next playlist track, wrapping to the first when looping. The
 * Volume setter stores its value so each newly started playlist track receives it.
 */
using Microsoft.DirectX.AudioVideoPlayback;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SydaTro
{
    class Sound
    {
        private Audio snd;

        private int loopCount;
        private bool infiniteLoop;
        private List<Audio> pList;
        private int listPos;

        private int volume;

        // Create the sound from a file
        public Sound(String file)
        {
            // A file that fails to load is ignored, and snd stays null.
            try
            {
                // Player for playing sound effects 
                snd = Audio.FromFile(file);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Tracks are drawn at random without repeats, so the playlist is a shuffle of the input.
        /// The caller's list is emptied in the process.
        /// </summary>
        public Sound(List<String> playList)
        {
            pList = new List<Audio>();
            // Seeded from the millisecond part of the clock, so only 1000 different seeds are
            // possible.
            Random r = new Random(DateTime.Now.Millisecond);
            int pos;
            while (playList.Count > 0)
            {
                pos = r.Next(0, playList.Count);
                try
                {
                    pList.Add(Audio.FromFile(playList[pos]));
                }
                catch (Exception)
                { }
                // A file that fails to load is removed too, and left out of the playlist.
                playList.RemoveAt(pos);
            }
        }

        public static Sound QueueDirectory(String directory)
        {
            List<String> playList = new List<string>();
            // Every file directly in the folder is queued regardless of type. Files that Audio
            // cannot open are dropped by the constructor.
            foreach (String f in Directory.GetFiles(directory, "*", System.IO.SearchOption.TopDirectoryOnly))
            {
                playList.Add(f);
            }
            return new Sound(playList);
        }

        private void play(Audio sound)
        {
            // Rewinding first lets the same Audio object be replayed from the start.
            sound.CurrentPosition = 0;
            Thread t = new Thread(new ThreadStart(sound.Play));
            t.Priority = ThreadPriority.BelowNormal;
            t.Start();
        }

        public void playList(bool loop)
        {
            infiniteLoop = loop;
            if (pList != null && pList.Count > 0)
            {
                pList[listPos].Volume = this.volume;
                play(pList[listPos]);
                // Only the currently playing track carries this handler, which advances listPos
                // when the track ends.
                pList[listPos].Ending += new EventHandler(lst_Ending);
            }
        }

        private void lst_Ending(object sender, EventArgs e)
        {
            // Detaching before moving on keeps an old track from firing this handler again when it
            // is replayed later.
            pList[listPos].Ending -= new EventHandler(lst_Ending);
            listPos++;
            // Past the last track, playback wraps to the first track when looping forever or while
            // loopCount is positive. Otherwise it stops and resets to the start for the next
            // playList call.
            if (listPos >= pList.Count)
            {
                if (infiniteLoop || loopCount > 0)
                {
                    listPos = 0;
                    pList[0].Ending += new EventHandler(lst_Ending);
                    if (!infiniteLoop)
                    {
                        loopCount--;
                        if (loopCount <= 0)
                        {
                            pList[listPos].Ending -= new EventHandler(lst_Ending);
                            snd.Dispose();
                        }
                    }                                        
                }
                else
                {
                    listPos = 0;
                    return;
                }
            }
            else
            {
                pList[listPos].Ending += new EventHandler(lst_Ending);
            }

            pList[listPos].Volume = this.volume;
            play(pList[listPos]);

        }

        private void snd_Ending(object sender, EventArgs e)
        {
            if (infiniteLoop || loopCount > 0)
            {
                snd.SeekCurrentPosition(0, SeekPositionFlags.AbsolutePositioning);
                if (!infiniteLoop)
                {
                    loopCount--;
                }
            }
            else
            {
                // The last play has ended.
                snd.Ending -= new EventHandler(snd_Ending);
                snd.Dispose();
            }
        }

        public int Volume
        {
            get
            {
                if (snd != null)
                {
                    // A single sound takes priority. A playlist reports the volume of its current
                    // track, and a Sound with neither loaded reports 0.
                    return snd.Volume;
                }
                else if (pList != null && pList.Count > 0)
                {
                    return pList[listPos].Volume;
                }
                return 0;
            }
            set
            {
                volume = value;
                if (snd != null)
                {
                    snd.Volume = value;
                }
                else if (pList.Count > 0)
                {
                    pList[listPos].Volume = value;
                }
            }
        }

        public void stopSound()
        {
            // A fresh delegate removes the earlier one, because delegates with the same target and
            // method compare equal.
            snd.Ending -= new EventHandler(snd_Ending);
            snd.Stop();
            snd.Dispose();
        }


        public void playSound(bool infiniteLoop)
        {
            this.infiniteLoop = infiniteLoop;
            // Passing 1 stores a count of 0, so only the infiniteLoop flag decides whether the
            // sound repeats.
            playSound(1);
        }


        public void playSound()
        {
            // Plays once with no Ending handler attached, so the sound is neither repeated nor
            // disposed when it ends.
            play(snd);
        }

        public void playSound(int loopCount)
        {
            // Stored as one less than requested. For example, playSound(3) stores 2; the first two
            // Ending events rewind and count down to 1 and 0, and the third detaches the handler
            // and disposes the sound.
            this.loopCount = loopCount = loopCount - 1;
            // Detached first, so a repeated call leaves one handler.
            snd.Ending -= new EventHandler(snd_Ending);
            snd.Ending += new EventHandler(snd_Ending);
            playSound();
        }
    }
}
