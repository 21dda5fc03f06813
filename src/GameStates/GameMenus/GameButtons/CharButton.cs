/*
 * A large image button, 239 by 403 pixels, with idle, hover and pressed textures drawn through one
 * Direct3D device shared by every instance. A click runs the handler and then makes the pressed
 * texture stick by pointing the idle and hover slots at it. Reset restores the originals kept in
 * btnO, btnOverO and btnDownO. Group separates buttons built with group1 true from those built
 * with it false.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SydaTro.GameStates.GamePlay.GameLevels;


namespace SydaTro.GameStates.GameMenus.GameButtons
{
    class CharButton : IGameButton
    {
        private int left, top;
        private static int width = 239, height = 403;
        private Texture btn, btnOver, btnDown;
        private Texture btnO, btnOverO, btnDownO;
        /// <summary>
        /// Static, so every CharButton draws with the device passed to the first Initialize call.
        /// Initialize must run before any Draw.
        /// </summary>
        private static Device device;
        private Texture curState;
        private Click click;
        private IGameState gs;
        private GameReference gr;
        private bool group1;
        
        Stopwatch sw = new Stopwatch();

        public CharButton(int left, int top, Texture up, Texture over, Texture down, Click click, IGameState gs, GameReference gr, bool group1)
        {
            btn = btnO = up;
            btnOver = btnOverO = over;
            btnDown = btnDownO = down;
            this.left = left;
            this.top = top;
            curState = btn;
            this.click = click;
            sw.Start();
            this.gr = gr;
            this.gs = gs;
            this.group1 = group1;
        }

        public static void Initialize(Device t_device)
        {
            if (device == null)
            {
                device = t_device;
            }
        }
                  
        public int Group
        {
            get
            {
                return (group1) ? 1 : 2;
            }
        }
        public void Reset()
        {
            btn = btnO;  btnDown = btnDownO;  btnOver = btnOverO;
        }

        public void DoClick()
        {
            // The handler runs first, as it may Reset this button's group. After a click the idle
            // and hover textures point to the pressed one, so the button looks pressed until Reset.
            click(gs,gr);

            btn = btnDown; 
            btnOver = btnDown;
        }

        public int Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
            }
        }

        public int Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
            }
        }

        public int Width
        {
            get
            {
                return width;
            }
        }

        public int Height
        {
            get
            {
                return height;
            }
        }

        public ButtonState State
        {
            get
            {
                // State is read by comparing texture references in the order idle, hover, pressed.
                // After a click, btn and btnOver both refer to the pressed texture, so the button
                // reports Idle while it is shown pressed.
                return (curState == btn) ? ButtonState.Idle : (curState == btnOver) ? ButtonState.Over : (curState == btnDown) ? ButtonState.Down : ButtonState.Idle;
            }
            set
            {
                // After a click, setting Idle still shows the pressed texture, since btn then
                // refers to it.
                if (value == ButtonState.Over) curState = btnOver;
                if (value == ButtonState.Down) curState = btnDown;
                if (value == ButtonState.Idle) curState = btn;
            }
        }

        public void Draw(GameForm gf)
        {
            Vector3 center = Vector3.Empty, pos = new Vector3(left, top, 0);
            // A sprite is created and disposed on every draw. The full 239 by 403 area of the
            // current texture is drawn with its top-left corner at (left, top), alpha-blended and
            // untinted.
            using (Sprite s = new Sprite(device))
            {

                s.Begin(SpriteFlags.AlphaBlend);
                s.Draw(curState, new Rectangle(0, 0, width, height), center, pos, Color.FromArgb(255, 255, 255, 255));
                s.End();
            }
        }
    }
}
