/*
 * Runs the credits screen as a game state with a Load, Update, Render and Input cycle. Load loads
 * the textures, reads the credit lines, builds the fonts, sets gr.loaded.Enabled and starts three
 * stopwatches. Update scrolls and tints a star background, moves to the next credit line every two
 * seconds, and fades six pictures in one after another over a 28-second cycle. Render draws that
 * state each frame. Any qualifying input loads the main menu and raises _isChangingState; after
 * that, Update stops animating and only waits for gr.loaded.Enabled before replacing the form's
 * current state.
 */
using System;
using System.Collections.Generic;
using SydaTro.GameStates.GameMenus.GameButtons;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Font = Microsoft.DirectX.Direct3D.Font;

namespace SydaTro.GameStates.GameMenus
{
    public class Credits : IGameState
    {
        /// <summary>
        /// Update replaces this form's gs when the state changes, and Render invalidates the form
        /// after every frame.
        /// </summary>
        GameForm gf;
        GameReference gr;
        /// <summary>
        /// Once set, Update skips all animation and only polls for the switch, and Input stops
        /// building further menus.
        /// </summary>
        bool _isChangingState;
        Texture stars;
        /// <summary>
        /// Horizontal offset of the star texture; Update keeps it in 0 to 2047 by wrapping at 2048.
        /// </summary>
        float position;
        /// <summary>
        /// The state that Update installs once gr.loaded.Enabled is true.
        /// </summary>
        IGameState ng;


        Texture pic1, pic2, pic3, pic4, pic5, pic6;
 
        Vector3 ePosition = Vector3.Empty;
        /// <summary>
        /// Index into CreditText of the line currently shown.
        /// </summary>
        int i;

        /// <summary>
        /// Alpha of the credit line; Render raises it by 5 up to exactly 255 (51 steps), and Update
        /// resets it to 0 when it advances to a new line, but not when the index wraps to 0.
        /// </summary>
        int fade;

        /// <summary>
        /// All flags start true. The first Render walks every picture block, and each block clears
        /// the previous picture's flag, so only bpic5 stays set. pic5 is then drawn with fade5 at 0
        /// and cannot be seen until its window raises fade5.
        /// </summary>
        bool bpic1 = true, bpic2 = true, bpic3 = true, bpic4 = true, bpic5 = true, bpic6 = true;
        /// <summary>
        /// Per-picture alpha. Update adds 1 per call during that picture's window, up to 75, and
        /// Render resets it to 0 when the next picture takes over.
        /// </summary>
        int fade1, fade2, fade3, fade4, fade5, fade6;
        /// <summary>
        /// Screen position of the credit line, rerolled on each line change to X in 0..599 and Y in
        /// 0..699.
        /// </summary>
        int numX = 200, numY = 200;

        List<string> CreditText;
        
        Font bfont;
        Font pfont;

        Stopwatch picTimer = new Stopwatch();
        

        Device device;
        
        Stopwatch BGTimer = new Stopwatch();
        Stopwatch textTimer = new Stopwatch();

        Random random = new Random();

        /// <summary>
        /// Background tint: r and g move together between 100 and 255, while b stays at 255.
        /// </summary>
        int r =255;
        int g = 255;
        int b = 255;
        bool decrease = true;

        /// <summary>
        /// Takes the form and the device from the shared reference; nothing is loaded until Load
        /// runs.
        /// </summary>
        public Credits(GameReference gr)
        {
            gf = gr.frm;
            device = gr.device;
            this.gr = gr;
        }


        /// <summary>
        /// Stores the next state only; the switch happens later in Update, once gr.loaded.Enabled
        /// is true.
        /// </summary>
        public void ChangeState(IGameState ns)
        {

            ng = ns;
            _isChangingState = true;
        }



        public void Load()
        {
            // With Color.Black as the colour key, black pixels in these images load as
            // transparent.
            stars = TextureLoader.FromFile(device, "..\\..\\Graphics\\spots.png", 2048, 768, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            pic1 = TextureLoader.FromFile(device, "..\\..\\Graphics\\Credits\\pic1.png", 392, 553, 1,0,Microsoft.DirectX.Direct3D.Format.A8R8G8B8,Pool.Default,Filter.Default,Filter.Default, Color.Black.ToArgb());
            pic2 = TextureLoader.FromFile(device, "..\\..\\Graphics\\Credits\\pic2.png", 483, 500, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            pic3 = TextureLoader.FromFile(device, "..\\..\\Graphics\\Credits\\pic3.png", 600, 705, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            pic4 = TextureLoader.FromFile(device, "..\\..\\Graphics\\Credits\\pic4.png", 583, 659, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            pic5 = TextureLoader.FromFile(device, "..\\..\\Graphics\\Credits\\pic5.png", 636, 353, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            pic6 = TextureLoader.FromFile(device, "..\\..\\Graphics\\Credits\\pic6.png", 354, 551, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            

            // Of the regular-weight fonts made here, only the last assignments to bfont and pfont
            // are used for drawing.
            bfont = new Font(device, new System.Drawing.Font("Verdana", 12.0f, FontStyle.Regular));
            // The path is relative to the working directory; FileMode.Open throws if the file is
            // not there.
            FileStream file = new FileStream(@"..\..\Text\Credits.txt",FileMode.Open,FileAccess.Read,FileShare.Read);
            StreamReader sr = new StreamReader(file);
            CreditText = new List<string>();

            string line;
            

            // Every line is kept, blank ones included. Render indexes CreditText[i], so the file
            // must hold at least one line.
            while (!sr.EndOfStream)
            {
                line = sr.ReadLine();
                CreditText.Add(line);
               

            }
            // Closing the reader also closes the FileStream underneath it.
            sr.Close();
            bfont = new Font(device, new System.Drawing.Font("Continuum Medium", 18.0f, FontStyle.Regular));
            pfont = new Font(device, new System.Drawing.Font("Verdana", 10.0f, FontStyle.Bold));
            // Locks the same object that Update locks, so the loaded flag is set and read under
            // one lock.
            lock(gr.loaded)
            { gr.loaded.Enabled = true; }
            
            // The timers start only after loading, so the tint, line and picture cycles begin once
            // the screen is ready.
            BGTimer.Start();
            textTimer.Start();
            picTimer.Start();
        }


        public void Update()
        {
            int RGB;
            // While a change is pending, the screen freezes; only the switch check runs.
            if (_isChangingState)
            {
                lock (gr.loaded)
                {
                    if (gr.loaded.Enabled)
                    {
                        gf.gs = ng;
                    }
                }

            }



            else
            {
                // Advances 9 per Update and wraps, e.g. 2043 + 9 = 2052, which becomes 4.
                position = (position + 9.0f) % 2048;

                 
                // Every 32 ms or more, r and g step by 2. Going down from 255 they take odd values
                // (253 … 101); the next step gives 99, which is clamped to 100 and reverses
                // direction. Going up they reach 254; the next step gives 256, which is clamped to
                // 255 and reverses again.
                if ( BGTimer.ElapsedMilliseconds > 32)
                {
                    RGB = 2;
                    if (decrease != true)
                    {
                        r += RGB;
                        g += RGB;
                        
                    }

                    if (decrease == true)
                    {
                        r -= RGB;
                        g -= RGB;
                       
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
                    
                    BGTimer.Reset();
                    BGTimer.Start();
                }

                

                // Every 2 seconds the next line is shown, and after the last one the index returns
                // to 0. With a single line, i stays 0.
                if (textTimer.ElapsedMilliseconds > 2000)
                {
                    if (i < CreditText.Count - 1)
                    {
                        i++;
                        fade = 0;
                    }
                    else
                    {
                        i = 0;
                    }
                    numX = random.Next(600);
                    numY = random.Next(700);
                    textTimer.Reset();
                    textTimer.Start();
                }
                

                // From 4 s to 28 s, each 4-second window sets one picture's flag and fades it in.
                // Between 0 and 4 s no window applies, so the picture already showing stays up.
                // Render then clears the previous picture's flag when it sees the new one.
                if (picTimer.ElapsedMilliseconds > 4000 && picTimer.ElapsedMilliseconds < 8000)
                {
                    bpic1 = true;
                    if (fade1 != 75)
                        fade1++;
                }

                if (picTimer.ElapsedMilliseconds > 8000 && picTimer.ElapsedMilliseconds < 12000)
                {
                    bpic2 = true;
                    if (fade2 != 75)
                        fade2++;
                }

                if (picTimer.ElapsedMilliseconds > 12000 && picTimer.ElapsedMilliseconds < 16000)
                {
                    bpic3 = true;
                    if (fade3 != 75)
                        fade3++;
                }

                if (picTimer.ElapsedMilliseconds > 16000 && picTimer.ElapsedMilliseconds < 20000)
                {
                    bpic4 = true;
                    if (fade4 != 75)
                        fade4++;
                }

                if (picTimer.ElapsedMilliseconds > 20000 && picTimer.ElapsedMilliseconds < 24000)
                {
                    bpic5 = true;
                    if (fade5 != 75)
                        fade5++;
                }

                if (picTimer.ElapsedMilliseconds > 24000 && picTimer.ElapsedMilliseconds < 28000)
                {
                    bpic6 = true;
                    if (fade6 != 75)
                        fade6++;
                }

                // After 28 s the picture cycle restarts from 0.
                if (picTimer.ElapsedMilliseconds > 28000)
                {
                    picTimer.Reset();
                    picTimer.Start();
                }




            }

        }


        public void Render()
        {
            // Clears both the colour target and the depth buffer to black before the scene.
            device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.FromArgb(0, 0, 0), 1.0f, 0);
            device.BeginScene();

            Vector3 center = Vector3.Empty;
            // The texture is drawn twice, at position and at position − 2048, so together the
            // copies fill the strip. For example, at 1000 one copy starts at 1000 and the other at
            // −1048, which covers x from 0 to 999.
            Vector3 start = new Vector3(position, 0, 0);
            using (Sprite sprite = new Sprite(device))
            {
                sprite.Begin(SpriteFlags.AlphaBlend);
                sprite.Draw(stars, new Rectangle(0, 0, 2048, 768), center, start, Color.FromArgb(255, r, g, b));
                sprite.End();
            }
            start = new Vector3(position - 2048, 0, 0);
            using (Sprite sprite = new Sprite(device))
            {
                sprite.Begin(SpriteFlags.AlphaBlend);
                sprite.Draw(stars, new Rectangle(0, 0, 2048, 768), center, start, Color.FromArgb(255, r, g, b));
                sprite.End();
            }

            // Each picture block hides the one before it and zeroes its alpha (pic1 hides pic6).
            // This lets a picture fade in again from 0 on the next cycle.
            if (bpic1 == true)
            {
                bpic6 = false;
                fade6 = 0;

                Vector3 pic1Point = new Vector3(50, 50, 0);
                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);
                    sprite.Draw(pic1, new Rectangle(0, 0, 392, 553), center, pic1Point, Color.FromArgb(fade1,255,255,255));
                    sprite.End();
                }
            }

            if (bpic2 == true)
            {
                bpic1 = false;
                fade1 = 0;

                Vector3 pic2Point = new Vector3(500, 230, 0);
                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);
                    sprite.Draw(pic2, new Rectangle(0, 0, 483, 500), center, pic2Point, Color.FromArgb(fade2, 255, 255, 255));
                    sprite.End();
                }
            }

            if (bpic3 == true)
            {
                bpic2 = false;
                fade2 = 0;
                Vector3 pic3Point = new Vector3(50, 50, 0);
                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);
                    sprite.Draw(pic3, new Rectangle(0, 0, 600, 705), center, pic3Point, Color.FromArgb(fade3, 255, 255, 255));
                    sprite.End();
                }
            }

            if (bpic4 == true)
            {
                bpic3 = false;
                fade3 = 0;

                Vector3 pic4Point = new Vector3(500, 100, 0);
                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);
                    sprite.Draw(pic4, new Rectangle(0, 0, 583, 659), center, pic4Point, Color.FromArgb(fade4, 255, 255, 255));
                    sprite.End();
                }
            }

            if (bpic5 == true)
            {
                bpic4 = false;
                fade4 = 0;

                Vector3 pic5Point = new Vector3(50, 50, 0);
                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);
                    sprite.Draw(pic5, new Rectangle(0, 0, 636, 353), center, pic5Point, Color.FromArgb(fade5, 255, 255, 255));
                    sprite.End();
                }
            }

            if (bpic6 == true)
            {
                bpic5 = false;
                fade5 = 0;

                Vector3 pic6Point = new Vector3(50, 50, 0);
                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);
                    sprite.Draw(pic6, new Rectangle(0, 0, 354, 551), center, pic6Point, Color.FromArgb(fade6, 255, 255, 255));
                    sprite.End();
                }
            }


            // Per-frame fade-in of the current credit line, from whatever value fade holds up to
            // 255.
            if (fade != 255)
            {
                fade += 5;
            }
            string drawText = CreditText[i];
            Rectangle Rect = bfont.MeasureString(null, drawText, DrawTextFormat.None, Color.Black);
            Point Pt = new Point(numX, numY);

            bfont.DrawText(null, drawText, Pt, Color.FromArgb(fade, 255, 255, 255));
            
           // The prompt is drawn fully opaque at a fixed position, independent of the credit
           // line's fade.
           pfont.DrawText(null, "Press any key to return", new Point(820, 710), Color.FromArgb(255, 255, 255, 255));

           device.EndScene();
            device.Present();

            // Asks WinForms to repaint the form after each frame.
            gf.Invalidate();


        }

        public void Input(InputMethod im, EventArgs e)
        {

            // Mouse movement, key releases and form closing are ignored; any other input loads the
            // main menu once, and Update makes the switch.
            if (!_isChangingState && (im != InputMethod.OnMouseMove && im != InputMethod.OnFormClosed && im != InputMethod.OnKeyUp))
            {
                // gr is replaced here, so the lock and loaded check in Update now use the new
                // reference's flag, not the one this screen set in Load.
                gr = new GameReference(this.device, gf);
                ng = new MainMenu(gr);
                ng.Load();
                _isChangingState = true;
            }

                
        }
    }
}
