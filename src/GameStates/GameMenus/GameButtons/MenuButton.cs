/*
 * Draws a text button for menus from three shared textures, one each for the idle, over and down
 * states, and runs a Click delegate when asked. Initialize must run before any button is
 * constructed, because the constructor copies the static idle texture into curState; MainMenu
 * calls it first. The State property maps between the ButtonState enum and whichever texture is
 * current. Draw renders that texture with the label centred on top, pulsing the label's alpha
 * while the button is in the Over state.
 */
using Microsoft.DirectX.Direct3D;
using SydaTro.GameStates;
using Microsoft.DirectX;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace SydaTro.GameStates.GameMenus.GameButtons
{
    class MenuButton:IGameButton
    {
        /// <summary>
        /// Shared by every button: each button is 739 x 41 pixels, the size its textures are loaded
        /// at.
        /// </summary>
        private static int width = 739;
        private static int height = 41;

        private int left, top;
        private string text;
        private Microsoft.DirectX.Direct3D.Font font;

        //Button Textures
        private static Texture btn, btnOver, btnDown;

        /// <summary>
        /// Captured by the first Initialize call and used by every button's Draw.
        /// </summary>
        private static Device device;
        private Click click;

        private IGameState gs;
        private GameReference gr;

        private Texture curState;
        /// <summary>
        /// Times the label pulse. alpha and inc hold the pulse's current opacity and direction,
        /// starting fully opaque and fading.
        /// </summary>
        private Stopwatch sw = new Stopwatch();
        private int alpha = 255;
        private bool inc = false;


        /// <summary>
        /// Menu Button Constructor
        /// </summary>
        /// <param name="left">Left position</param>
        /// <param name="top">Top Position</param>
        /// <param name="text">Text to Display</param>
        /// <param name="font">Font in which to display text</param>
        /// <param name="click">This buttons click action</param>
        /// <param name="gs">Current Game State</param>
        /// <param name="gr">Game Reference</param>
        public MenuButton(int left, int top, string text, Microsoft.DirectX.Direct3D.Font font, Click click, IGameState gs, GameReference gr)
        {
            this.left = left;
            this.top = top;
            this.text = text;
            this.font = font;

            curState = btn;
            this.click = click;
            sw.Start();
            this.gr = gr;
            this.gs = gs;
        }


        /// <summary>
        /// Reset button state to idle
        /// </summary>
        public void Reset()
        {
            //Do Nothing
        }


        /// <summary>
        /// Initilize Button Resources
        /// </summary>
        /// <param name="t_device">Target Device</param>
        public static void Initialize(Device t_device)
        {
            // Loads the textures only once. Later calls, even with another device, return without
            // changes.
            if (btn == null)
            {
                device = t_device;

                btn = TextureLoader.FromFile(device, @"..\..\Graphics\Buttons\btnNormal.png", width, height, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
                btnOver = TextureLoader.FromFile(device, @"..\..\Graphics\Buttons\btnOver.png", width, height, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
                btnDown = TextureLoader.FromFile(device, @"..\..\Graphics\Buttons\btnMainDown.png", width, height, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            }
        }

        /// <summary>
        /// Button Click Event to invoke
        /// </summary>
        public void DoClick()
        {
            // Passes the state and GameReference given at construction to the delegate.
            click(gs,gr);
        }


        /// <summary>
        /// Buttons Left Alignment
        /// </summary>
        public int Left
        {
            get { return left; }
            set { left = value; }
        }


        /// <summary>
        /// Buttons Top Alignment
        /// </summary>
        public int Top
        {
            get { return top; }
            set { top = value; }
        }


        /// <summary>
        /// Width of button
        /// </summary>
        public int Width
        {
            get { return width; }
        }


        /// <summary>
        /// Height of button
        /// </summary>
        public int Height
        {
            get { return height; }
        }


        /// <summary>
        /// Buttons State
        /// </summary>
        public ButtonState State
        {
            // Identifies the state by texture reference; any texture other than the three reports
            // Idle.
            get
            {
                if (curState == btn)
                    return ButtonState.Idle;

                if (curState == btnOver)
                    return ButtonState.Over;

                if (curState == btnDown)
                    return ButtonState.Down;

                return ButtonState.Idle;
            }

            set
            {
                // Values other than Over, Down and Idle leave the texture unchanged.
                if (value == ButtonState.Over)
                {
                    curState = btnOver;
                }

                if (value == ButtonState.Down)
                {
                    curState = btnDown;
                }

                if (value == ButtonState.Idle)
                {
                    curState = btn;
                }
            }
        }


        /// <summary>
        /// Draws the button to the screen
        /// </summary>
        /// <param name="gf">Programs GameForm</param>
        public void Draw(GameForm gf)
        {
            Vector3 center = Vector3.Empty;
            
            Vector3 position = new Vector3(left, top, 0);

            using (Sprite sprite = new Sprite(device))
            {
                sprite.Begin(SpriteFlags.AlphaBlend);

                sprite.Draw(curState, new Rectangle(0, 0, width, height), center, position, Color.FromArgb(255, 255, 255, 255));

                sprite.End();
            }


            Rectangle size = font.MeasureString(null, text, DrawTextFormat.None, Color.Black);
            // While hovered, alpha steps by 18 at most once per call, after more than 20 ms. From
            // 255 it falls 237, 219, ... 3, then -15, which flips the direction and is clamped to
            // 0. It rises the same way to 270, which is clamped to 255. Leaving the Over state
            // snaps alpha back to 255 but keeps the current direction.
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
                            alpha = 255;

                        if (alpha < 0)
                            alpha = 0;
                    }
                }
            }
            else
            {
                alpha = 255;
            }

            // Centres the label in the button, shifted 11 pixels left and 3 up. For left = 147 and
            // a 200-pixel-wide label, x = 147 + 369 - 100 - 11 = 405.
            font.DrawText(null, text, new Point(left + (width / 2) - (size.Width / 2) - 11, top + (height / 2) - (size.Height / 2) - 3), System.Drawing.Color.FromArgb(alpha, 0, 0, 0));

        }
    }
}
