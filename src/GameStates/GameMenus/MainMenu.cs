/*
 * Runs the main menu game state. Load reads the background and fonts, builds five MenuButtons in
 * the shared ButtonList, marks gr.loaded enabled, picks a random level and starts a timer. Each
 * button's Click delegate points at a static handler on Transition, and Escape calls the quit
 * handler directly. Update either completes a pending state change once gr.loaded.Enabled is true,
 * or steps a fading message alpha. Load must run before Update, which reads the timer that Load
 * creates.
 */
using System;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using SydaTro.GameStates.GameMenus.GameButtons;
using System.Diagnostics;
using SydaTro.GameStates.GamePlay.GameLevels;

namespace SydaTro.GameStates.GameMenus
{
    public class MainMenu:IGameState
    {
        //Game Object
        private GameForm gf;
        private GameReference gr;
        private bool _isChangingState;
        private Stopwatch timer;
        private Random random = new Random();

        //Background Textures
        private Texture bg;
        private float position;

        //State Manager
        private IGameState ng;

        //Fonts
        private Font bfont, buttonFont, pfont;

        //Device
        private Device device;

        /// <summary>
        /// State of a pulse that moves messageAlpha between 0 and 255. timeLastMessage is the timer
        /// reading at the last step.
        /// </summary>
        private long timeLastMessage = 0;
        private int messageAlpha = 0;
        private bool messageAlphaSwitch = true;

        private Vector3 ePosition = Vector3.Empty;




        /// <summary>
        /// Main Menu Constructor
        /// </summary>
        /// <param name="gr">Game Reference</param>
        public MainMenu(GameReference gr)
        {
            gf = gr.frm;
            device = gr.device;
            this.gr = gr;
        }


        /// <summary>
        /// Sets the current _isChangingState flag
        /// </summary>
        /// <param name="ns">New GameState</param>
        public void ChangeState(IGameState ns)
        {
            // Only records the target; unlike LoadHowTo, it does not load ns.
            ng = ns;
            _isChangingState = true;
        }


        /// <summary>
        /// Loads Resources for the Main Menu
        /// </summary>
        public void Load()
        {
            bg = TextureLoader.FromFile(device, @"..\..\Graphics\mainmenubg.png", 1024, 768, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, System.Drawing.Color.Black.ToArgb());

            //Load Fonts
            bfont = new Font(device, new System.Drawing.Font("Continuum Medium", 40, System.Drawing.FontStyle.Regular));
            pfont = new Font(device, new System.Drawing.Font("Continuum Medium", 25, System.Drawing.FontStyle.Regular));
            buttonFont = new Font(device, new System.Drawing.Font("Continuum Medium", 20, System.Drawing.FontStyle.Regular));

            // The button textures must exist before the first MenuButton is constructed, because
            // its constructor copies the idle texture.
            MenuButton.Initialize(device);

            // The list is shared across states, so the previous screen's buttons are removed
            // before these are added.
            ButtonList.Clear();
            // With a 1024-wide form, left = 512 - 365 = 147, and the 739-wide buttons span 147 to
            // 886. Play Game sits apart at y = 420 in the larger font; the others are 40 pixels
            // apart from y = 510.
            int left = (gf.Width / 2) - 365;
            ButtonList.Add(new MenuButton(left, 420, "Play Game", pfont, new Click(Transition.LoadCharSelection), this, gr));
            ButtonList.Add(new MenuButton(left, 510, "Story", buttonFont, new Click(Transition.LoadStory), this, gr));
            ButtonList.Add(new MenuButton(left, 550, "How To Play", buttonFont, new Click(Transition.LoadHowTo), this, gr));
            ButtonList.Add(new MenuButton(left, 590, "Quit", buttonFont, new Click(Transition.QuitGame), this, gr));
            ButtonList.Add(new MenuButton(left, 630, "Credits", buttonFont, new Click(Transition.LoadCredits), this, gr));

            lock (gr.loaded)
            {
                gr.loaded.Enabled = true;
            }


            // Next(0, 2) returns 0 or 1, so either level is picked with equal odds.
            if (random.Next(0, 2) == 0)
            {
                gr.Level = new Cataclysm(gr);
            }
            else
            {
                gr.Level = new Volcanus(gr);
            }

            timer = new Stopwatch();
            timer.Start();
        }


        /// <summary>
        /// Updates the current game state
        /// </summary>
        public void Update()
        {
            // The swap waits while gr.loaded.Enabled is false and is retried on the next Update.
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
                // Steps messageAlpha by 5 once more than 5 ms have passed since the last step.
                // Because 255 = 51 × 5, it lands exactly on 255 and 0 and flips direction there,
                // so no clamping is needed.
                if ((timer.ElapsedMilliseconds - timeLastMessage) > 5)
                {
                    if (messageAlphaSwitch)
                    {
                        messageAlpha += 5;
                    }
                    else
                    {
                        messageAlpha -= 5;
                    }

                    if (messageAlpha >= 255 || messageAlpha <= 0)
                    {
                        messageAlphaSwitch = !messageAlphaSwitch;
                    }
                    // The interval is measured from the last step, so a slow update still takes
                    // only one step.
                    timeLastMessage = timer.ElapsedMilliseconds;
                }
            }
        }


        /// <summary>
        /// Renders the current game state
        /// </summary>
        public void Render()
        {
            // Clears to black, then draws the background at the origin in its own sprite batch,
            // then the buttons, inside one scene.
            device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.FromArgb(0, 0, 0), 1.0f, 0);
            device.BeginScene();

            Vector3 position1 = new Vector3(position, 0, 0);
            Vector3 position2;

            if (position <= 0)
            {
                position2 = new Vector3(position + 2048f, 0, 0);
            }

            else
            {
                position2 = new Vector3(position - 2048f, 0, 0);
            }


            using (Sprite sprite = new Sprite(device))
            {
                sprite.Begin(SpriteFlags.AlphaBlend);

                sprite.Draw(bg, new System.Drawing.Rectangle(0, 0, 1024, 768), Vector3.Empty, ePosition, System.Drawing.Color.FromArgb(255, 255, 255, 255));

                sprite.End();
            }

            ButtonList.Render(gf);

            device.EndScene();
            device.Present();
        }


        /// <summary>
        /// Loads the "How To Play" Menu
        /// </summary>
        public void LoadHowTo()
        {
            // Loads the How To Play state before flagging the change, so Update swaps in a ready
            // state.
            ng = new HowToPlay(gr);
            ng.Load();
            _isChangingState = true;
        }


        /// <summary>
        /// Method to handel input into the main menu
        /// </summary>
        /// <param name="im">Input Method</param>
        /// <param name="e">Event Data</param>
        public void Input(InputMethod im, EventArgs e)
        {
            ButtonList.Input(im, e);

            if (im == InputMethod.OnKeyDown)
            {
                System.Windows.Forms.KeyEventArgs ke = ((System.Windows.Forms.KeyEventArgs)e);
                switch (ke.KeyCode)
                {
                    case System.Windows.Forms.Keys.Escape:
                        {
                                // Escape quits through the same handler as the Quit button.
                                Transition.QuitGame(this, gr);
                            break;
                        }
                }
            }
        }
    }
}
