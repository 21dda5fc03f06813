/*
 * Shows a static instructions page. Load fetches a full-screen background, a motion-controller
 * overlay and a prompt font, then enables the reference's loaded flag. Render draws the
 * background, the overlay on top of it, and then the prompt. A press in Input builds a fresh
 * GameReference and loads HowToPlay2 into ng, and ChangeState sets ng in the same way. Either path
 * raises _isChangingState, and Update then hands ng to the form once the current reference's
 * loaded flag is enabled.
 */
using System;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Drawing;
using System.Drawing.Text;
using Font = Microsoft.DirectX.Direct3D.Font;

namespace SydaTro.GameStates.GameMenus
{
    public class HowToPlay : IGameState
    {
        #region [ Members ]
        
        /// <summary>
        /// Its gs field holds the running state, and Update replaces it to switch pages.
        /// </summary>
        GameForm gf;
        /// <summary>
        /// Input replaces this with the reference it gives the next page, so Update then checks
        /// that page's loaded flag rather than this one's.
        /// </summary>
        GameReference gr;
        /// <summary>
        /// Set together with ng; Update reads ng only while this is true.
        /// </summary>
        bool _isChangingState;

        Texture bg;
        Texture wii;

        IGameState ng;

        Font pfont;

        Device device;
        #endregion


        #region [ IGameState ]

        public void ChangeState(IGameState ns)
        {
            ng = ns;
            _isChangingState = true;
        }

        #endregion


        #region [ Constructors ]

        public HowToPlay(GameReference gr) 
        {
            gf = gr.frm;
            device = gr.device;

            this.gr = gr;
        }

        #endregion


        #region [ Load/Update/Render/Input methods ]

        public void Load() 
        {
            // Both images load at 1024x768 with a single mip level, and black is passed as the
            // colour key, so pure black pixels become transparent.
            bg = TextureLoader.FromFile(device, @"..\..\Graphics\HowTo\Background.png", 1024, 768, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            wii = TextureLoader.FromFile(device, @"..\..\Graphics\HowTo\MotionOverlay.png", 1024, 768, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());

            pfont = new Font(device, new System.Drawing.Font("Verdana", 10.0f, FontStyle.Bold));

            // Set under the same lock that Update takes when it reads the flag.
            lock (gr.loaded)
            {
                gr.loaded.Enabled = true;
            }
        }

        public void Update()
        {
            if (_isChangingState)
            {
                lock (gr.loaded)
                {
                    // Until the flag is enabled, this page stays current and keeps rendering.
                    if (gr.loaded.Enabled)
                        gf.gs = ng;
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
            // A new sprite is made each frame and disposed by the using block.
            using (Sprite s = new Sprite(device))
            {
                s.Begin(SpriteFlags.AlphaBlend);

                s.Draw(bg, new Rectangle(0, 0, 1024, 768),
                    Vector3.Empty, Vector3.Empty, Color.FromArgb(255, 255, 255, 255));

                s.End();
            }
            #endregion



            #region [ Draw Wii controller ]
            // Drawn after the background so the overlay sits on top of it.
            using (Sprite s = new Sprite(device))
            {
                s.Begin(SpriteFlags.AlphaBlend);

                s.Draw(wii, new Rectangle(0, 0, 1024, 768),
                    Vector3.Empty, Vector3.Empty, Color.FromArgb(255, 255, 255, 255));

                s.End();
            }
            #endregion
            // Placed near the bottom-right corner of the 1024x768 page.
            pfont.DrawText(null, "Press any key", new Point(880, 710), Color.FromArgb(255, 255, 255, 255));



            device.EndScene();
            device.Present();
        }

        public void Input(InputMethod im, EventArgs e) 
        {
            // Mouse movement, key releases and closing the form never advance the page. The
            // _isChangingState guard stops a second key press from loading the next page again.
            if (!_isChangingState && im != InputMethod.OnMouseMove && im != InputMethod.OnFormClosed && im != InputMethod.OnKeyUp)
            {
                gr = new GameReference(device, gf);
                ng = new HowToPlay2(gr);
                ng.Load();
                _isChangingState = true;
            }
        }
        #endregion

    }
}
