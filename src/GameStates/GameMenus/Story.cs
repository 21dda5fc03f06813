/*
 * Plays the intro story. A wide star texture scrolls sideways and pulses in brightness, five
 * pictures fade in on a timetable, and the lines of a text file scroll up the screen. Load reads
 * the textures and the text and starts two stopwatches. Update moves the stars on each call, and
 * it moves the pulse, the picture alphas and the text only on ticks longer than 32 ms. When the
 * text has scrolled far enough, or Input sees a press, a MainMenu is loaded and swapped in once
 * the loaded flag is enabled. Render gates each picture on the same elapsed times that Update
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Drawing;
using System.IO;
using System.Drawing.Text;
using Font = Microsoft.DirectX.Direct3D.Font;



namespace SydaTro.GameStates.GameMenus
{
    public class Story : IGameState
    {
        #region [ Members ]

        GameForm gf;
        GameReference gr;

        bool _isChangingState;

        Texture stars;
        Texture pic1;
        Texture pic2;
        Texture pic3;
        Texture pic4;
        Texture pic5;
        
        /// <summary>
        /// Horizontal offset of the star strip, kept within 0 to 2047. It moves 9 pixels on each
        /// Update call whatever the elapsed time.
        /// </summary>
        float position;

        IGameState ng;

        List<GameButtons.IGameButton> buttons;
        List<string> StoryText;

        Vector3 ePosition = Vector3.Empty;
        /// <summary>
        /// Y coordinate of the first story line. It starts at the bottom of a 768-pixel screen and
        /// drops by 1 per tick, and each later line sits 30 pixels below the one before.
        /// </summary>
        int textPosition = 768; 

        Font bfont, pfont;
        
        Device device;

        //Set fade levels to zero by default
        int fade1 = 0;
        int fade2 = 0;
        int fade3 = 0;
        int fade4 = 0;
        int fade5 = 0;

        #endregion


        #region [ IGameState ]
        public void ChangeState(IGameState ns)
        {
            ng = ns;
            _isChangingState = true;
        }

        #endregion


        #region [ Constructors ]
        /// <summary>
        /// timer measures the gap since the last tick and is restarted after each tick. picTimer
        /// runs from the end of Load and drives the picture timetable.
        /// </summary>
        Stopwatch timer = new Stopwatch();
        Stopwatch picTimer = new Stopwatch();
        
        
        /// <summary>
        /// Tint for the star field. Only r and g move, between 100 and 255, while b stays 255, so
        /// the dim phase looks blue.
        /// </summary>
        int r = 255;
        int g = 255;
        int b = 255;

        /// <summary>
        /// Direction of the brightness pulse, flipped at either bound.
        /// </summary>
        bool decrease = true;
        
        public Story(GameReference gr)
        {
            gf = gr.frm;
            device = gr.device;

            this.gr = gr;
        }
        #endregion


        #region [ Load/Update/Render/Input methods ]

        public void Load()
        {
            // The strip is 2048 wide, twice the screen, so Render can wrap it with two copies.
            stars = TextureLoader.FromFile(device, @"..\..\Graphics\spots.png", 2048, 768, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());

            pic1 = TextureLoader.FromFile(device, @"..\..\Graphics\Story\pic1.png", 217, 220, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            pic2 = TextureLoader.FromFile(device, @"..\..\Graphics\Story\pic2.png", 400, 400, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            pic3 = TextureLoader.FromFile(device, @"..\..\Graphics\Story\pic3.png", 300, 515, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            pic4 = TextureLoader.FromFile(device, @"..\..\Graphics\Story\pic4.png", 600, 600, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            pic5 = TextureLoader.FromFile(device, @"..\..\Graphics\Story\pic5.png", 477, 863, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            
            
            // Each line of the file becomes one on-screen row, and blank lines still take a
            // 30-pixel row. Closing the reader also closes the stream.
            FileStream fs = new FileStream(@"..\..\Text\Story2.txt", FileMode.Open, FileAccess.Read, FileShare.Read);
            StreamReader sr = new StreamReader(fs);
            StoryText = new List<string>();
            string line;
            while (!sr.EndOfStream)
            {
                line = sr.ReadLine();
                StoryText.Add(line);
            }
            sr.Close();

            bfont = new Font(device, new System.Drawing.Font("Continuum Light", 12f, FontStyle.Regular));
            pfont = new Font(device, new System.Drawing.Font("Verdana", 10.0f, FontStyle.Bold));

            buttons = new List<GameButtons.IGameButton>();
            lock (gr.loaded)
            {
                gr.loaded.Enabled = true;
            }

            // Started last, so the picture timetable counts from the end of loading.
            timer.Start();
            picTimer.Start();

        }

        public void Update()
        {
            int increase;
            if (_isChangingState)
            {
                lock (gr.loaded)
                {
                    // Only the first branch runs after a switch is requested, so the menu is not
                    // loaded again.
                    if (gr.loaded.Enabled)
                        gf.gs = ng;
                }
            }
            else
            {
                // For example, at 2043 the next value is (2043 + 9) % 2048 = 4.
                position = (position + 9) % 2048;

                // A tick needs more than 32 ms, so tick-driven motion does not speed up with a
                // faster frame rate.
                if (timer.ElapsedMilliseconds > 32)
                {
                    increase = 2;

                    if (decrease)
                    {
                        // Starting at 255 and falling by 2, r reaches 99 on the 78th tick. It is
                        // clamped to 100, and the direction flips.
                        r -= increase;
                        g -= increase;
                    }
                    else
                    {
                        r += increase;
                        g += increase;
                    }

                    if (r >= 255)
                    {
                        r = 255;
                        g = 255;
                        decrease = true;
                    }
                    if (r <= 100)
                    {
                        r = 100;
                        g = 100;
                        decrease = false;
                    }

                    // After its start time, each alpha rises by 1 per tick from 0 and stops
                    // exactly at its cap. The caps are 200, and 255 for fade3. The start times are
                    // 10 s for pic5, 30 s for pic1, 60 s for pic4, 90 s for pic3 and 120 s for
                    // pic2. Reaching 200 takes 200 ticks, at least about 6.6 s.
                    if (picTimer.ElapsedMilliseconds > 30000 && fade1 != 200)
                    {
                        fade1++;
                    }
                    if (picTimer.ElapsedMilliseconds > 120000 && fade2 != 200)
                    {
                        fade2++;
                    }
                    if (picTimer.ElapsedMilliseconds > 90000 && fade3 != 255)
                    {
                        fade3++;
                    }
                    if (picTimer.ElapsedMilliseconds > 60000 && fade4 != 200)
                    {
                        fade4++;
                    }
                    if (picTimer.ElapsedMilliseconds > 10000 && fade5 != 200)
                    {
                        fade5++;
                    }
                    

                    textPosition--;
           
                    timer.Reset();
                    timer.Start();

                }

                // From 768, passing -2150 takes 2919 ticks, at least about 96 s. After that the
                // menu loads as it would on a key press.
                if (textPosition < -2150)
                {
                    gr = new GameReference(device, gf);
                    ng = new MainMenu(gr);
                    ng.Load();
                    _isChangingState = true;
                }
            }
        }

        public void Render()
        {

            #region [ Render setup ]
            device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.FromArgb(0, 0, 0), 1.0f, 0);
            device.BeginScene();
            #endregion


            #region [ Draw background ]
            // left is the sprite centre and right is the screen position the texture is drawn at.
            Vector3 left = Vector3.Empty;

            Vector3 right = new Vector3(position, 0, 0);
            using (Sprite s = new Sprite(device))
            {
                s.Begin(SpriteFlags.AlphaBlend);

                s.Draw(stars, new Rectangle(0, 0, 2048, 768),
                    left, right, Color.FromArgb(255, r, g, b));

                s.End();
            }

            // The second copy sits one strip width to the left to fill the gap. At position 100
            // the copies cover x from -1948 to 2148, which spans the 1024-wide screen.
            right = new Vector3(position - 2048, 0, 0);
            using (Sprite s = new Sprite(device))
            {
                s.Begin(SpriteFlags.AlphaBlend);

                s.Draw(stars, new Rectangle(0, 0, 2048, 768),
                    left, right, Color.FromArgb(255, r, g, b));
                s.End();
            }
            #endregion

            #region [Pictures in background]
            // Drawing order sets layering: pic1, pic4, pic2, pic5, then pic3, each later one drawn
            // over the earlier ones.
            if (picTimer.ElapsedMilliseconds > 30000)
            {
                Vector3 pic1Pos = new Vector3(-30,-30,0);
                
                using (Sprite s = new Sprite(device))
                {
                    s.Begin(SpriteFlags.AlphaBlend);

                    s.Draw(pic1, new Rectangle(0, 0, 217, 220),
                        left, pic1Pos, Color.FromArgb(fade1, 255, 255, 255));

                    s.End();
                }
            }

            if (picTimer.ElapsedMilliseconds > 60000)
            {
                Vector3 pic4Pos = new Vector3(620, 150, 0);

                using (Sprite s = new Sprite(device))
                {
                    s.Begin(SpriteFlags.AlphaBlend);

                    s.Draw(pic4, new Rectangle(0, 0, 600, 600),
                        left, pic4Pos, Color.FromArgb(fade4, 255, 255, 255));

                    s.End();
                }
            }


            if (picTimer.ElapsedMilliseconds > 120000)
            {
                Vector3 pic2Pos = new Vector3(730, 20, 0);

                using (Sprite s = new Sprite(device))
                {
                    s.Begin(SpriteFlags.AlphaBlend);

                    s.Draw(pic2, new Rectangle(0, 0, 400, 400),
                        left, pic2Pos, Color.FromArgb(fade2, 255, 255, 255));

                    s.End();
                }
                // Stopping here freezes the elapsed time past 120 s, so every threshold stays true
                // and the fades keep rising in Update.
                picTimer.Stop();
            }

            if (picTimer.ElapsedMilliseconds > 10000)
            {
                Vector3 pic5Pos = new Vector3(0, 200, 0);
                
                using (Sprite s = new Sprite(device))
                {
                    s.Begin(SpriteFlags.AlphaBlend);

                    s.Draw(pic5, new Rectangle(0, 0, 477, 863),
                        left, pic5Pos, Color.FromArgb(fade5, 255, 255, 255));

                    s.End();
                }
            }

            if (picTimer.ElapsedMilliseconds > 90000)
            {
                Vector3 pic3Pos = new Vector3(-10, 300, 0);

                using (Sprite s = new Sprite(device))
                {
                    s.Begin(SpriteFlags.AlphaBlend);

                    s.Draw(pic3, new Rectangle(0, 0, 300, 515),
                        left, pic3Pos, Color.FromArgb(fade3, 255, 255, 255));

                    s.End();
                }
            }
            #endregion


            #region [ Draw Text ]
            for (int s = 0; s < StoryText.Count; s++)
            {
                string story = StoryText[s];
                // The measured width is used only to centre the line horizontally on the form.
                Rectangle calcRect = bfont.MeasureString(null, story, 0, Color.Black);


                // For example, the line at index 3 is drawn at y = 90 + textPosition.
                Point sLoc = new Point(((gf.Width / 2) - (calcRect.Width / 2)), (s * 30) + textPosition);
                bfont.DrawText(null, story, sLoc, Color.FromArgb(255, 255, 255, 255));

            }
            #endregion


            #region [ Draw Navigation text ]
            pfont.DrawText(null, "Press any key to return", new Point(820, 710), Color.FromArgb(255, 255, 255, 255));
            #endregion

            device.EndScene();
            device.Present();
        }

        public void Input(InputMethod im, EventArgs e)
        {
            // Any key or button press skips the story. Mouse moves, key releases and form closing
            // are ignored, and the guard prevents loading the menu twice.
            if (!_isChangingState && im != InputMethod.OnMouseMove && im != InputMethod.OnFormClosed && im != InputMethod.OnKeyUp)
            {
                // Any press except mouse moves, key releases and form closing skips straight to
                // the main menu. The flag check stops a second press from loading it again.
                gr = new GameReference(device, gf);
                ng = new MainMenu(gr);
                ng.Load();
                _isChangingState = true;
            }
        }
        #endregion
    }
}
