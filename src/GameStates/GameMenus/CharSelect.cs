/*
 * Runs the two-player character selection screen as a game state. Load builds four character
 * buttons, two per player, picks a random level into the shared GameReference and marks gr.loaded
 * enabled. The buttons' click handlers record each player's choice in p1 and p2. Input passes
 * events to the shared ButtonList and, on a mouse click, Enter or Space, calls Transition, which
 * only proceeds once both players have chosen. Leaving the screen takes two steps: a method stores
 * and loads the next state in ng and sets _isChangingState, and a later Update swaps it into the
 * form while gr.loaded.Enabled is true.
 */
using System;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using SydaTro.GameStates.GameMenus.GameButtons;
using SydaTro.GameStates.GamePlay;
using SydaTro.GameStates.GamePlay.Characters;
using SydaTro.GameStates.GamePlay.GameLevels;

namespace SydaTro.GameStates.GameMenus
{
    public class CharSelect:IGameState
    {
        private GameForm gf;
        private GameReference gr;
        private bool _isChangingState;

        //Background Textures
        private Texture bg;
        private Texture leftNormal, rightNormal;
        private Texture leftOver, rightOver;
        private Texture leftClick, rightClick;

        /// <summary>
        /// Zero vector used as the background's draw position, so the 1024x768 image sits at the
        /// top-left corner.
        /// </summary>
        private Vector3 ePosition = Vector3.Empty;

        private float position;

        //State Manager
        private IGameState ng;

        //Button Blooleans
        private bool Player1Selected = false;
        private bool Player2Selected = false;

        //Fonts
        private Font bfont, mfont;

        //Device
        private Device device;

        private Random random = new Random();
        /// <summary>
        /// Characters chosen so far. Each click handler replaces its player's object, and
        /// Transition copies both into gr once both selection flags are set.
        /// </summary>
        private Character p1, p2;

        
        /// <summary>
        /// Character Select Constructor
        /// </summary>
        /// <param name="gr">Game Reference</param>
        public CharSelect(GameReference gr)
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
            // Only records the target and does not call ns.Load. The transitions in this class
            // load the next state before setting the flag.
            ng = ns;
            _isChangingState = true;
        }


        /// <summary>
        /// Calls Reset on every button whose Group equals the given number before that player's new
        /// choice is recorded. Every item is cast to CharButton, which holds because Load clears
        /// the list before adding only CharButtons. Any other button type in the list would throw
        /// InvalidCastException.
        /// </summary>
        private void ResetGroup(int group)
        {
            foreach (IGameButton gb in ButtonList.Items)
            {
                CharButton cb = (CharButton)gb;
                if (cb.Group == group)
                {
                    cb.Reset();
                }
            }
        }


        #region Click Events
        /// <summary>
        /// Click handler for player 1's Tempest button. In every handler below, the second
        /// constructor argument is true for player 1's character and false for player 2's. A later
        /// pick overwrites the earlier one.
        /// </summary>
        public void P1Tempest(IGameState gs, GameReference gr)
        {
            ResetGroup(1);
            p1 = new Tempest(gr, true);
            Player1Selected = true;
        }

        public void P2Tempest(IGameState gs, GameReference gr)
        {
            ResetGroup(2);
            p2 = new Tempest(gr, false);
            Player2Selected = true;
        }

        public void P1Rockslide(IGameState gs, GameReference gr)
        {
            ResetGroup(1);
            p1 = new Rockslide(gr, true);
            Player1Selected = true;
        }

        public void P2Rockslide(IGameState gs, GameReference gr)
        {
            ResetGroup(2);
            p2 = new Rockslide(gr, false);
            Player2Selected = true;
        }
        #endregion


        /// <summary>
        /// Loads Resources for the Character Select screen
        /// </summary>
        public void Load()
        {
            // ButtonList is shared across states, so it is emptied first. Otherwise the previous
            // screen's buttons would stay in the list and fail ResetGroup's cast.
            ButtonList.Clear();
            CharButton.Initialize(device);

            // Each texture loads with one mip level, point filtering and black as the colour key,
            // so pure black pixels become transparent.
            bg = TextureLoader.FromFile(device, @"..\..\Graphics\Characters\Background.png", 1024, 768, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, System.Drawing.Color.Black.ToArgb());

            leftNormal = TextureLoader.FromFile(device, @"..\..\Graphics\Characters\LeftNormal.png", 239, 403, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, System.Drawing.Color.Black.ToArgb());
            leftOver = TextureLoader.FromFile(device, @"..\..\Graphics\Characters\LeftOver.png", 239, 403, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, System.Drawing.Color.Black.ToArgb());
            leftClick = TextureLoader.FromFile(device, @"..\..\Graphics\Characters\LeftClick.png", 239, 403, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, System.Drawing.Color.Black.ToArgb());


            rightNormal = TextureLoader.FromFile(device, @"..\..\Graphics\Characters\RightNormal.png", 239, 403, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, System.Drawing.Color.Black.ToArgb());
            rightOver = TextureLoader.FromFile(device, @"..\..\Graphics\Characters\RightOver.png", 239, 403, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, System.Drawing.Color.Black.ToArgb());
            rightClick = TextureLoader.FromFile(device, @"..\..\Graphics\Characters\RightClick.png", 239, 403, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, System.Drawing.Color.Black.ToArgb());

            // Each 239-pixel-wide button sits flush against its neighbour, all at y = 200. Player
            // 1's buttons are at x = 5 and 5 + 239 = 244, and player 2's at 520 and 520 + 239 =
            // 759. The left-hand textures go with Rockslide and the right-hand ones with Tempest.
            ButtonList.Add(new CharButton(5, 200, leftNormal, leftOver, leftClick, new Click(P1Rockslide), this, gr, true));
            ButtonList.Add(new CharButton(244, 200, rightNormal, rightOver, rightClick, new Click(P1Tempest), this, gr, true));
            ButtonList.Add(new CharButton(520, 200, leftNormal, leftOver, leftClick, new Click(P2Rockslide), this, gr, false));
            ButtonList.Add(new CharButton(759, 200, rightNormal, rightOver, rightClick, new Click(P2Tempest), this, gr, false));
            

            //Load Fonts
            bfont = new Font(device, new System.Drawing.Font("Continuum Bold", 40, System.Drawing.FontStyle.Regular));
            mfont = new Font(device, new System.Drawing.Font("Continuum Medium", 20, System.Drawing.FontStyle.Regular));

            // Next(0, 2) returns 0 or 1, so Cataclysm and Volcanus are equally likely. The level
            // is set here so that Transition can read its PlayerHeight.
            if (random.Next(0, 2) == 0)
            {
                gr.Level = new Cataclysm(gr);
            }
            else
            {
                gr.Level = new Volcanus(gr);
            }

            // Sets the shared load flag under its lock. Update only switches states while this
            // flag is set.
            lock (gr.loaded)
            {
                gr.loaded.Enabled = true;
            }
        }


        /// <summary>
        /// Updates the current game state
        /// </summary>
        public void Update()
        {
            // While a change is pending, each Update replaces the form's current state once
            // gr.loaded.Enabled is true. If the flag is false, the check repeats on later updates.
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
        }


        /// <summary>
        /// Renders the current game state
        /// </summary>
        public void Render()
        {
            // Clears to black, then draws the background in its own sprite batch, then the text
            // and the buttons, all inside one BeginScene/EndScene pair.
            device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.FromArgb(0, 0, 0), 1.0f, 0);
            device.BeginScene();

            Vector3 center = Vector3.Empty;
            Vector3 position1 = new Vector3(position, 0, 0);


            using (Sprite sprite = new Sprite(device))
            {
                sprite.Begin(SpriteFlags.AlphaBlend);

                sprite.Draw(bg, new System.Drawing.Rectangle(0, 0, 1024, 768), center, ePosition, System.Drawing.Color.FromArgb(255, 255, 255, 255));
                sprite.End();
            }

            System.Drawing.Rectangle size;

            size = bfont.MeasureString(null, "Select Your Bot", DrawTextFormat.None, System.Drawing.Color.Black);
            // Centres the title horizontally: with a 1024-wide form and a 400-pixel measured
            // width, x = 512 - 200 = 312.
            bfont.DrawText(null, "Select Your Bot", new System.Drawing.Point((gf.Width / 2) - (size.Width / 2), 40), System.Drawing.Color.White);

            size = bfont.MeasureString(null, "Player 1", DrawTextFormat.None, System.Drawing.Color.Black);
            // The player labels are centred on the quarter and three-quarter points of the form,
            // then moved 40 pixels right. With width 1024 these points are 256 and 768 before the
            // offset.
            mfont.DrawText(null, "Player 1", new System.Drawing.Point((gf.Width / 4) - (size.Width / 2) + 40, 170), System.Drawing.Color.White);

            size = bfont.MeasureString(null, "Player 2", DrawTextFormat.None, System.Drawing.Color.Black);
            mfont.DrawText(null, "Player 2", new System.Drawing.Point((gf.Width / 4) * 3 - (size.Width / 2) + 40, 170), System.Drawing.Color.White);

            ButtonList.Render(gf);

            device.EndScene();
            device.Present();
            // Marks the form for repainting after the frame is presented.
            gf.Invalidate();
        }



        /// <summary>
        /// Transitions players to the next state. Only Invokes once both player1 and player2 are selected
        /// </summary>
        private void Transition()
        {
            // Both players must have a character; otherwise a click or key press here does
            // nothing.
            if (Player1Selected && Player2Selected)
            {
                gr.player1 = p1;
                gr.player2 = p2;
                // Both players start at the level's PlayerHeight, so gr.Level must already be set,
                // which Load does. Player 1 starts at position 0 and player 2 at 1000.
                gr.player1.CurrentY = gr.Level.PlayerHeight;
                gr.player2.CurrentY = gr.Level.PlayerHeight;
                gr.player1.CurrentPosition = 0;
                gr.player2.CurrentPosition = 1000;
                ng = new GamePlay.GamePlay(gr);
                // The gameplay state is loaded before the flag is set, so Update only ever swaps
                // in a loaded state.
                ng.Load();
                _isChangingState = true;
            }
        }


        /// <summary>
        /// Method to handel input into the character select screen
        /// </summary>
        /// <param name="im">Input Method</param>
        /// <param name="e">Event Data</param>
        public void Input(InputMethod im, EventArgs e)
        {
            ButtonList.Input(im, e);

            // Any mouse click attempts the transition, after the event has gone to ButtonList.
            if (im == InputMethod.OnMouseClick)
            {
                this.Transition();
            }
            else
            {
                if (im == InputMethod.OnKeyDown)
                {
                    // The cast assumes OnKeyDown events always carry KeyEventArgs; any other type
                    // would throw.
                    System.Windows.Forms.KeyEventArgs ke = ((System.Windows.Forms.KeyEventArgs)e);
                    switch (ke.KeyCode)
                    {
                        case System.Windows.Forms.Keys.Escape:
                            {
                                // Escape returns to a newly built and loaded main menu, using the
                                // same load-then-flag order as Transition.
                                ng = new MainMenu(gr);
                                ng.Load();
                                _isChangingState = true;
                                break;
                            }

                        case System.Windows.Forms.Keys.Return: case System.Windows.Forms.Keys.Space:
                            {
                                this.Transition();
                                break;
                            }
                    }
                }
            }
        }


    }
}
