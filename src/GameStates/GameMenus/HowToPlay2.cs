/*
 * Shows a second how-to-play screen. Load reads a background texture, a keyboard overlay texture
 * and a font, and Render draws both textures full-screen with a return prompt. Any key or click
 * starts building the main menu. A state change takes two steps: Input or ChangeState records the
 * next state and sets _isChangingState, and Update later installs it into the form's gs field.
 * Update does this only once the loaded flag of the current gr is enabled, and it checks that flag
 * under a lock on the flag itself.
 */
using System.Windows.Forms;
using SydaTro;
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using SydaTro.GameStates.GameMenus;
using System.Drawing;

namespace SydaTro.GameStates.GameMenus
{
    public class HowToPlay2 : IGameState
    {
        // GameForm access
        private GameForm gf;
        private GameReference gr;
        /// <summary>
        /// Set by ChangeState or Input; once true, every Update call polls the loaded flag until
        /// the swap happens.
        /// </summary>
        private bool _isChangingState;
        private Microsoft.DirectX.Direct3D.Texture bg;
        private Microsoft.DirectX.Direct3D.Texture keyboard;
        private IGameState ng;
        private Microsoft.DirectX.Direct3D.Font pfont;
        private Device device;

        /// <summary>
        /// Sets the state to switch to and flags that the state is changing.
        /// </summary>
        public void ChangeState(IGameState ns)
        {
            ng = ns;
            _isChangingState = true;
        }

        private Vector3 ePosition = Vector3.Empty;
        public HowToPlay2(GameReference gr)
        {
            gf = gr.frm;
            device = gr.device;
            this.gr = gr;
        }

        public void Load()
        {
            // Both textures are loaded at 1024x768 with one mip level and opaque black as the
            // color key, so black pixels come out transparent.
            bg = TextureLoader.FromFile(device, "..\\..\\Graphics\\HowTo\\Background.png", 1024,
                        768, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            keyboard = TextureLoader.FromFile(device, "..\\..\\Graphics\\HowTo\\KeyboardOverlay.png", 1024,
                        768, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            pfont = new Microsoft.DirectX.Direct3D.Font(device, new System.Drawing.Font("Verdana", 10f,
                        System.Drawing.FontStyle.Bold));
            // Enabling the flag marks this state as loaded; the lock is on the same object Update
            // locks before reading it.
            lock (gr.loaded)
            {
                gr.loaded.Enabled = true;
            }
        }

        public void Update()
        {
            if (_isChangingState == true)
            {
                lock (gr.loaded)
                {
                    // After Input has replaced gr, this reads the new reference's flag, which
                    // starts false, so the swap waits until that flag is enabled.
                    if (gr.loaded.Enabled == true)
                    {
                        gf.gs = ng;
                    }
                }
            }
        }

        /// <summary>
        /// Render scene to parent form 'frm'
        /// </summary>
        public void Render()
        {
            // Clear the form
            device.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
            System.Drawing.Color.FromArgb(0, 0, 0), 1f, 0);

            // draw
            device.BeginScene();
            // draw background
            using (Sprite sprite = new Sprite(device))
            {
                sprite.Begin(SpriteFlags.AlphaBlend);
                sprite.Draw(bg, new Rectangle(0, 0, 1024, 768),
                    Vector3.Empty, Vector3.Empty, System.Drawing.Color.FromArgb(255, 255, 255, 255));
                sprite.End();
            }
            // draw keyboard overlay
            using (Sprite sprite = new Sprite(device))
            {
                sprite.Begin(SpriteFlags.AlphaBlend);
                sprite.Draw(keyboard, new Rectangle(0, 0, 1024, 768),
                    Vector3.Empty, Vector3.Empty, System.Drawing.Color.FromArgb(255, 255, 255, 255));
                sprite.End();
            }

            // The prompt sits near the bottom-right corner of the 1024x768 layout the textures are
            // drawn at.
            pfont.DrawText(null, "Press any key to return", new Point(820, 710),
                            System.Drawing.Color.FromArgb(255, 255, 255, 255));

            device.EndScene();
            device.Present();
        }

        public void Input(InputMethod im, EventArgs e)
        {
            // Mouse moves, key releases and form closing are ignored, and once a change is pending
            // further input does nothing, so the menu is built only once.
            if (_isChangingState != true && im != InputMethod.OnMouseMove
                && im != InputMethod.OnFormClosed && im != InputMethod.OnKeyUp)
            {
                // A fresh reference gives the menu its own loaded flag, disabled at construction.
                // Because gr is replaced here, Update now waits on that flag instead of this
                // state's own flag.
                gr = new GameReference(device,gf);
                ng = new MainMenu(gr);
                ng.Load();
                _isChangingState = true;
            }
        }
    }
}
