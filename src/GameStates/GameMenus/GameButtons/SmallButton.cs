/*
 * Draws a fixed-size menu button from three textures shared by all instances, with its label
 * centred on top. Initialize must run before any button is constructed, because the constructor
 * copies the static btn at that moment. The button's state is kept only as which shared texture
 * curState points to. The State property converts between that reference and ButtonState. Draw
 * blends the texture at alpha 210 and pulses the label's alpha while the button is hovered.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Diagnostics;
using Font = Microsoft.DirectX.Direct3D.Font;

namespace SydaTro.GameStates.GameMenus.GameButtons
{
    class SmallButton : IGameButton
    {
        private int left;
        private int top;
        private string text;
        private Font font;

        /// <summary>
        /// Static, so every SmallButton draws from the same three textures and the same device.
        /// </summary>
        private static Texture btn;
        private static Texture btnOver;
        private static Texture btnDown;
        private static Device device;

        private Texture curState;

        private Click click;
        private IGameState gs;
        private GameReference gr;

        /// <summary>
        /// Used both as the load size of the textures and as the layout size for centring the
        /// label.
        /// </summary>
        private static int width = 255;
        private static int height = 40;

        private int alpha = 255;
        private bool inc = false;
        private Stopwatch sw = new Stopwatch();

        /// <summary>
        /// curState starts as the idle texture; if Initialize has not run yet, it stays null.
        /// </summary>
        public SmallButton(int left, int top, string text, Font font, Click click, IGameState gs, GameReference gr)
        {
            this.left = left;
            this.top = top;
            this.text = text;
            this.font = font;
            this.curState = SmallButton.btn;
            this.click = click;
            sw.Start();
            this.gr = gr;
            this.gs = gs;

        }


        public void Reset()
        {

        }

        /// <summary>
        /// Loads only on the first call, while btn is null; later calls keep the first device and
        /// ignore t_device.
        /// </summary>
        public static void Initialize(Device t_device)
        {

            if (btn == null)
            {
                device = t_device;
                btn = TextureLoader.FromFile(device, "..\\..\\Graphics\\Buttons\\btnMain.png", width, height, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
                // btnOver loads the same image as btn, but as a separate Texture object, so the
                // reference comparisons in State still tell the two apart.
                btnOver = TextureLoader.FromFile(device, "..\\..\\Graphics\\Buttons\\btnMain.png", width, height, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
                btnDown = TextureLoader.FromFile(device, "..\\..\\Graphics\\Buttons\\btnMainDown.png", width, height, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            }
        }

        /// <summary>
        /// Passes the stored state and reference to the click delegate.
        /// </summary>
        public void DoClick()
        {
            click(gs, gr);
        }

        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        public int Top
        {
            get { return top; }
            set { top = value; }
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }


        /// <summary>
        /// Get or Set the State of this button
        /// </summary>
        public ButtonState State
        {
            // Decided by reference identity with the shared textures; any other texture, including
            // null, reads as Idle.
            get
            {
                if (curState == SmallButton.btn)
                {
                    return ButtonState.Idle;
                }
                if (curState == SmallButton.btnOver)
                {
                    return ButtonState.Over;
                }
                if (curState == SmallButton.btnDown)
                {
                    return ButtonState.Down;
                }
                return ButtonState.Idle;
            }
            // Only Over, Down and Idle change the texture; any other value leaves curState
            // unchanged.
            set
            {
                if (value == ButtonState.Over)
                {
                    curState = SmallButton.btnOver;
                }
                if (value == ButtonState.Down)
                {
                    curState = SmallButton.btnDown;
                }
                if (value == ButtonState.Idle)
                {
                    curState = SmallButton.btn;
                }
            }
        }

        public void Draw(GameForm gf)
        {
            
            Vector3 center = Vector3.Empty;
            Vector3 start = new Vector3(left, top, 0);

            using (Sprite sprite = new Sprite(device))
            {
                sprite.Begin(SpriteFlags.AlphaBlend);
                sprite.Draw(curState, new Rectangle(0, 0, width, height), center, start, Color.FromArgb(210, 255, 255, 255));
                sprite.End();
            }


            Rectangle strRect = font.MeasureString(null, text, DrawTextFormat.None, Color.Black);
            // While hovered, alpha moves by 18 every 20 ms or more. Going down from 255 it reaches
            // 3, then −15, which is clamped to 0 and reverses. Going up it reaches 252, then 270,
            // which is clamped to 255 and reverses.
            if (State == ButtonState.Over)
            {
                if (sw.ElapsedMilliseconds > 20)
                {
                    sw.Reset();
                    sw.Start();
                    if (inc)
                    {
                        alpha += 18;
                    }
                    else
                    {
                        alpha -= 18;
                    }
                    if (alpha >= 255 || alpha <= 0)
                    {
                        inc = !inc;
                        if (alpha > 255)
                        {
                            alpha = 255;
                        }
                        if (alpha < 0)
                        {
                            alpha = 0;
                        }
                    }
                }
                
            }
            else
            {
                // Leaving hover snaps the label back to fully opaque, so the next hover pulse
                // starts at 255.
                alpha = 255;
            }
            // Centring uses integer halves: left + 127 − textWidth/2 horizontally, and top + 20 −
            // textHeight/2 − 1 vertically.
            font.DrawText(null, text, new Point(left + (width / 2) - (strRect.Width / 2), top + ((height / 2) - (strRect.Height / 2) - 1)), Color.FromArgb(alpha, 0, 0, 0));

        }
    }
}
