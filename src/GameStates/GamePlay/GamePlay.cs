/*
 * Runs one versus match as a game state: Load builds textures, fonts, sounds and pause buttons,
 * then the host loop calls Update and Render each frame and forwards window events to Input.
 * Update moves through three phases that share flags on this object: a timed three-step countdown,
 * the live fight in ProcessGameMoves, then the win screen once a fighter's health falls to 30 or
 * below. Input toggles pause on Escape and sends events either to the keyboard move map or to the
 * shared button list. ChangeState only records the next state, and Update hands it to the form
 * once the shared loaded flag allows it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SydaTro;
using SydaTro.GameStates.GamePlay.GameLevels;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Font = Microsoft.DirectX.Direct3D.Font;

namespace SydaTro.GameStates.GamePlay
{
    public class GamePlay : IGameState
    {
        #region Private Objects

        /// <summary>
        /// Set once by the win check in ProcessGameMoves and never cleared here; while set,
        /// fighting stops and Update and Render switch to the win screen.
        /// </summary>
        bool player1Win = false;
        bool player2Win = false;
        /// <summary>
        /// One of these is picked at random for each landed hit.
        /// </summary>
        List<Sound> CollisionSounds = new List<Sound>();
        List<Sound> MissSounds = new List<Sound>();
        Random r = new Random();

        /// <summary>
        /// The collision animation currently playing; null until the first hit, then reused from
        /// collideEffects and drawn by Render until it reports complete.
        /// </summary>
        private Characters.CollideAnimation ca;
        private Vector3 collideLocation;

        private GameForm gf;
        private GameReference gr;
        private bool paused = false;
        /// <summary>
        /// True from load until countdownStep reaches zero; while true, moves are not processed and
        /// the countdown digit is drawn.
        /// </summary>
        bool countdown = true;
        /// <summary>
        /// Alpha for the countdown digit, recomputed each Update from the time since the last tick
        /// and capped at 255.
        /// </summary>
        int countdownAlpha = 0;
        /// <summary>
        /// Tint passed to player1.Render; starts at white and is re-rolled on mouse down.
        /// </summary>
        int r1 = 255;
        int g1 = 255;
        int b1 = 255;

        /// <summary>
        /// Tint passed to player2.Render, re-rolled together with the player 1 tint.
        /// </summary>
        int r2 = 255;
        int g2 = 255;
        int b2 = 255;

        /// <summary>
        /// Started in InitializeTimers and handed to the Controls object built in InitializeInput.
        /// </summary>
        Stopwatch timer = new Stopwatch();
        Vector3 sPosition = new Vector3(-300, 0, 0);

        /// <summary>
        /// Paces the star scroll in ProcessGameMoves, which moves it one pixel each time more than
        /// 32 ms have passed.
        /// </summary>
        Stopwatch bgTimer = new Stopwatch();
        /// <summary>
        /// Measures each one-second countdown step; restarted at every tick.
        /// </summary>
        Stopwatch countTimer = new Stopwatch();

        /// <summary>
        /// Set by ChangeState; while set, Update does nothing but wait for gr.loaded to be enabled
        /// and then swap gf.gs to ng.
        /// </summary>
        bool _isChangingState = false;
        IGameState ng;

        List<Texture> countdownTextures = new List<Texture>();
        /// <summary>
        /// Counts down from 3 to 0; while countdown is true, Render draws
        /// countdownTextures[countdownStep - 1], so a step of 3 shows the third texture.
        /// </summary>
        int countdownStep = 3;

        private Controls inputHandler;
        private Microsoft.DirectX.Direct3D.Device device;
        private Texture healthBar;
        private Texture healthBorder;
        private Texture over;
        private Characters.Character player1;
        private Characters.Character player2;
        private IGameLevel Level;
        List<Characters.CollideAnimation> collideEffects = new List<Characters.CollideAnimation>();

        #endregion Private Objects


        #region Public Methods
        /// <summary>
        /// Takes its form, device, both fighters and the level from the shared GameReference; no
        /// resources are created until Load.
        /// </summary>
        public GamePlay(GameReference gr)
        {
            gf = gr.frm;
            device = gr.device;
            this.gr = gr;
            player1 = gr.player1;
            player2 = gr.player2;
            Level = gr.Level;
        }

        /// <summary>
        /// Defers the switch: it only stores the new state, and Update performs the swap on its
        /// next call.
        /// </summary>
        public void ChangeState(IGameState ns)
        {
            ng = ns;
            _isChangingState = true;
        }

        Texture pausebg;

        Microsoft.DirectX.Direct3D.Font font;
        Microsoft.DirectX.Direct3D.Font bfont;

        /// <summary>
        /// Must run before Update, Render or Input, because it creates the input handler, textures,
        /// fonts, buttons and sounds they use; the last step marks the shared loaded flag as
        /// enabled under its lock.
        /// </summary>
        public void Load()
        {
            InitializeTimers();
            InitializeInput();
            // Points the form's Player at player 1.
            gf.Player = player1;

            healthBar = TextureLoader.FromFile(gr.device, @"..\..\Graphics\UI\HealthFill.png", 413, 39, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Linear, Filter.Linear, Color.Black.ToArgb());
            healthBorder = TextureLoader.FromFile(gr.device, @"..\..\Graphics\UI\HealthBorder.png", 413, 39, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Linear, Filter.Linear, Color.Black.ToArgb());
            over = TextureLoader.FromFile(gr.device, @"..\..\Graphics\UI\Victory_Background.png", 1024, 768, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Linear, Filter.Linear, Color.Black.ToArgb());

            // Three collision effect sheets; ProcessGameMoves picks one at random for each hit.
            collideEffects.Add(new Characters.CollideAnimation(TextureLoader.FromFile(gr.device, @"..\..\Graphics\Collision\clank.PNG", 1878, 408, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Linear, Filter.Linear, Color.Black.ToArgb())));
            collideEffects.Add(new Characters.CollideAnimation(TextureLoader.FromFile(gr.device, @"..\..\Graphics\Collision\clink.PNG", 1878, 408, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Linear, Filter.Linear, Color.Black.ToArgb())));
            collideEffects.Add(new Characters.CollideAnimation(TextureLoader.FromFile(gr.device, @"..\..\Graphics\Collision\zink.PNG", 1878, 408, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Linear, Filter.Linear, Color.Black.ToArgb())));

            // Added in order 1, 2, 3 so that index countdownStep - 1 gives the digit image for the
            // current step.
            countdownTextures.Add(TextureLoader.FromFile(gr.device, @"..\..\Graphics\Levels\1.png", 107, 135, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Linear, Filter.Linear, Color.Black.ToArgb()));
            countdownTextures.Add(TextureLoader.FromFile(gr.device, @"..\..\Graphics\Levels\2.png", 107, 135, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Linear, Filter.Linear, Color.Black.ToArgb()));
            countdownTextures.Add(TextureLoader.FromFile(gr.device, @"..\..\Graphics\Levels\3.png", 107, 135, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Linear, Filter.Linear, Color.Black.ToArgb()));

            pausebg = TextureLoader.FromFile(device, @"..\..\Graphics\UI\pause.png", 1024, 768, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Linear, Filter.Linear, Color.Black.ToArgb());
            font = new Font(device, new System.Drawing.Font("Continuum Medium", 14.0f, FontStyle.Regular));
            bfont = new Font(device, new System.Drawing.Font("Continuum Bold", 35.0f, FontStyle.Regular));

            // The button list is shared, so it is cleared before the pause menu buttons are added;
            // UpdateWin later replaces them with the win menu.
            GameStates.GameMenus.GameButtons.SmallButton.Initialize(device);
            GameStates.GameMenus.GameButtons.ButtonList.Clear();

            // Centres the buttons, which are treated as 290 pixels wide: on a 1024-wide form xmid
            // is 512 - 145 = 367.
            int xmid = gf.Width / 2 - (290 / 2);
            GameStates.GameMenus.GameButtons.ButtonList.Add(new GameStates.GameMenus.GameButtons.SmallButton(xmid, 420, "Resume Battle", font, Resume, this, gr));
            GameStates.GameMenus.GameButtons.ButtonList.Add(new GameStates.GameMenus.GameButtons.SmallButton(xmid, 480, "Return to Menu", font, Transition.LoadMenu, this, gr));
            GameStates.GameMenus.GameButtons.ButtonList.Add(new GameStates.GameMenus.GameButtons.SmallButton(xmid, 540, "Quit Game", font, Transition.QuitGame, this, gr));

            CollisionSounds.Add(new Sound(@"..\..\Audio\Hit1.mp3"));
            CollisionSounds.Add(new Sound(@"..\..\Audio\Hit2.mp3"));
            CollisionSounds.Add(new Sound(@"..\..\Audio\Hit3.mp3"));
            CollisionSounds.Add(new Sound(@"..\..\Audio\Hit4.mp3"));
            CollisionSounds.Add(new Sound(@"..\..\Audio\Hit5.mp3"));
            CollisionSounds.Add(new Sound(@"..\..\Audio\Hit6.mp3"));
            CollisionSounds.Add(new Sound(@"..\..\Audio\Hit7.mp3"));
            CollisionSounds.Add(new Sound(@"..\..\Audio\Hit8.mp3"));

            MissSounds.Add(new Sound(@"..\..\Audio\miss.mp3"));

            // One Update on each fighter before the first frame, so their state is ready before
            // the countdown begins.
            player1.Update();
            player2.Update();

            // Starts timing the first countdown step.
            countTimer.Start();

            lock (gr.loaded)
                gr.loaded.Enabled = true; // state is loaded
        }

        private void InitializeInput()
        {
            inputHandler = new Controls(gf, timer);
        }

        private void InitializeTimers()
        {
            timer.Start();
            bgTimer.Start();
        }

        /// <summary>
        /// Each frame either completes a pending state change or advances the active phase, then
        /// polls the joysticks; the joystick polling runs in every phase, including pause,
        /// countdown and the win screen.
        /// </summary>
        public void Update()
        {
            Sound con;

            if (_isChangingState)
            {
                // Taken under the same lock that Load uses to set the flag, so the swap waits
                // until the flag is enabled.
                lock (gr.loaded)
                    if (gr.loaded.Enabled)
                        gf.gs = ng;
            }
            else
            {
                // The fight only advances when not paused, not counting down and with no winner.
                if (!paused && !countdown && !player1Win && !player2Win)
                    ProcessGameMoves();
                else if (countdown && !paused)
                {
                    // Every full second one step is taken off the countdown and a tick sound
                    // plays; the third tick ends the countdown.
                    if (countTimer.ElapsedMilliseconds >= 1000)
                    {
                        countdownStep--;
                        con = new Sound(@"..\..\Audio\countdown.mp3");
                        con.playSound();
                        if (countdownStep <= 0)
                            countdown = false;
                        
                        // Restarting here makes countdownAlpha below fade the next digit in from
                        // zero.
                        countTimer.Reset();
                        countTimer.Start();
                    }

                    // Fades in over about a second: after 500 ms the alpha is 131, and from about
                    // 969 ms on it stays at 255.
                    countdownAlpha = (int)(countTimer.ElapsedMilliseconds / 3.8); // calculate alpha from elapsed ms
                    if (countdownAlpha > 255)
                        countdownAlpha = 255;
                }
                else if (player1Win || player2Win)
                    UpdateWin();

                // Read the state of each connected controller; the first entry is handled first,
                // the second after it.
                List<Controls.ControllerState> CheckReturn = inputHandler.UpdateJoystick();

                if (CheckReturn.Count > 0)
                {
                    if (CheckReturn[0] != null)
                    {
                        Microsoft.DirectX.DirectInput.JoystickState joystickState = CheckReturn[0].CurrentJoystickState; //  Get joystick state

                        // Magnitude of the X and Z axes together; for example X = 800 and Z = 800
                        // gives about 1131, which passes the 1100 threshold and triggers a kick.
                        double result = Math.Sqrt(Math.Pow(joystickState.X, 2) + Math.Pow(joystickState.Z, 2));

                        if (result > 1100 && player1 != null)
                        {
                            player1.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.LeftKick));
                        }
                    }
                }

                // The second controller's state is read the same way and also drives player1, with
                // a right kick.
                if (CheckReturn.Count > 1)
                {
                    if (CheckReturn[1] != null)
                    {
                       Microsoft.DirectX.DirectInput.JoystickState joystickState = CheckReturn[1].CurrentJoystickState; //  Get joystick state

                        double result = Math.Sqrt(Math.Pow(joystickState.X, 2) + Math.Pow(joystickState.Z, 2));

                        if (result > 1100 && player1 != null)
                        {
                            player1.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.RightKick));
                        }
                    }
                }
            }
        }

        int position = 0;

        /// <summary>
        /// One fight step: resolves overlap and bounds, applies hits within reach, checks for a
        /// winner, scrolls the stars and finally updates both fighters.
        /// </summary>
        public void ProcessGameMoves()
        {
            /* INTERSECTION CHECK */
            if (player1.Intersects(player2))
            {
                // When the fighters overlap, any forward walk is cancelled so neither can move
                // further into the other.
                if (player1.CurrentMove == Characters.Move.MoveForward)
                    player1.CurrentMove = Characters.Move.Idle;

                if (player2.CurrentMove == Characters.Move.MoveForward)
                    player2.CurrentMove = Characters.Move.Idle;
            }

            // A fighter beyond the arena edge is moved back by its MoveRate each frame; for player
            // 1 a MoveBack is also cancelled.
            if (player1.OutsideBounds)
            {
                if (player1.CurrentMove == Characters.Move.MoveBack)
                    player1.CurrentMove = Characters.Move.Idle;

                player1.CurrentPosition -= player1.MoveRate;
            }
            if (player2.OutsideBounds)
            {
                player2.CurrentPosition -= player2.MoveRate;
            }
            /* INTERSECTION CHECK */

            /* REACH CHECK */
            if (player1.Reach(player2))
            {
                bool kick = false;
                bool hit = false;

                // Depends on the order of the Move enum: values below Block count as attacks and
                // values below LeftPunch count as kicks. An attack lands once its animation is
                // half complete.
                if (player1.CurrentMove < Characters.Move.Block && player1.MoveAnimation.IsHalfComplete)
                {
                    hit = true;

                    // Punch push and damage always apply, with the push halved and the damage
                    // quartered if the defender is blocking; for example a PunchDamage of 8 on a
                    // blocking defender takes 8 / 4 = 2.
                    player2.CurrentPosition += player1.PunchPush / (player2.CurrentMove == Characters.Move.Block ? 2 : 1);
                    player2.Health -= player1.PunchDamage / (player2.CurrentMove == Characters.Move.Block ? 4 : 1);

                    if (player1.CurrentMove < Characters.Move.LeftPunch)
                    {
                        kick = true;

                        // A kick adds its own push and damage on top of the punch amounts, with
                        // the same block divisors.
                        player2.CurrentPosition += player1.KickPush / (player2.CurrentMove == Characters.Move.Block ? 2 : 1);
                        player2.Health -= player1.KickDamage / (player2.CurrentMove == Characters.Move.Block ? 4 : 1);
                    }

                    // If the hit drives the defender past the edge, the attacker is moved by the
                    // defender's combined push values instead.
                    if (player2.OutsideBounds)
                    {
                        player1.CurrentPosition += (player2.KickPush + player2.PunchPush);
                    }
                }

                // The same resolution with the roles swapped, so both fighters can land a hit in
                // the same frame.
                if (player2.CurrentMove < Characters.Move.Block && player2.MoveAnimation.IsHalfComplete)
                {
                    hit = true;

                    player1.CurrentPosition += player2.PunchPush / (player1.CurrentMove == Characters.Move.Block ? 2 : 1);
                    player1.Health -= player2.PunchDamage / (player1.CurrentMove == Characters.Move.Block ? 4 : 1);
                    if (player2.CurrentMove < Characters.Move.LeftPunch)
                    {
                        kick = true;

                        player1.CurrentPosition += player2.KickPush / (player1.CurrentMove == Characters.Move.Block ? 2 : 1);
                        player1.Health -= player2.KickDamage / (player1.CurrentMove == Characters.Move.Block ? 4 : 1);
                    }

                    if (player1.OutsideBounds)
                    {
                        player2.CurrentPosition += (player1.KickPush + player1.PunchPush);
                    }
                }

                if (hit)
                {
                    // Rumble is only requested when the form reports a connected controller.
                    if (gf.IsConnected)
                        gf.SetRumble();

                    CollisionSounds[r.Next(0, CollisionSounds.Count)].playSound();

                    // The effect is placed relative to player 2's position whichever fighter
                    // landed the hit; kicks use a larger y offset than punches.
                    collideLocation = new Vector3(player2.CurrentPosition - 250, Level.PlayerHeight + 635, 0);
                    if (kick)
                        collideLocation = new Vector3(player2.CurrentPosition - 245, Level.PlayerHeight + 715, 0);

                    // A random effect is chosen and restarted; it stays in ca until the next hit
                    // replaces it.
                    ca = collideEffects[r.Next(0, collideEffects.Count)];
                    ca.Reset();
                }
            }
            else if ((player1.MoveAnimation.IsHalfComplete && player1.CurrentMove < Characters.Move.Block) ||
                     (player2.MoveAnimation.IsHalfComplete && player2.CurrentMove < Characters.Move.Block))
            {
                // Out of reach but an attack is at its halfway point, so a miss sound plays.
                MissSounds[r.Next(0, MissSounds.Count)].playSound();
            }
            /* REACH CHECK */


            /* WIN CHECK */
            if (player2.Health <= 30)
                player1Win = true;
            else if (player1.Health <= 30)
                player2Win = true;
            /* WIN CHECK */

            if (bgTimer.ElapsedMilliseconds > 32)
            {
                // Wraps at 1024, the width of the star layer, so the scroll loops.
                position = (position + 1) %1024;
                bgTimer.Reset();
                bgTimer.Start();
            }

            player1.Update();
            player2.Update();
        }

        /// <summary>
        /// Button callback for the pause menu; clearing paused lets Update resume the fight.
        /// </summary>
        public void Resume(IGameState gs, GameReference gr)
        {
            paused = false;
        }

        /// <summary>
        /// Draws the win screen if there is a winner; otherwise draws the layers back to front:
        /// background, two scrolling star copies, foreground, health bars, names, fighters,
        /// countdown digit, pause overlay and menu, then the collision effect on top.
        /// </summary>
        public void Render()
        {
            device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.FromArgb(0, 0, 0), 1, 0);
            device.BeginScene();

            if (player1Win || player2Win)
            {
                RenderWin();
            }
            else
            {
                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);

                    sprite.Draw(Level.Background, new Rectangle(0, 0, 1024, 768), Vector3.Empty, Vector3.Empty, Color.FromArgb(255, 255, 255, 255));

                    sprite.End();
                }

                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);

                    // Two copies of the star layer, at position and position - 1024, fill the
                    // screen as it scrolls: at position 300 one covers x 300 to 1323 and the other
                    // x -724 to 299.
                    sprite.Draw(Level.Stars, new Rectangle(0, 0, 1024, 768), Vector3.Empty, new Vector3(position, 0, 0), Color.FromArgb(255, 255, 255, 255));

                    sprite.End();
                }

                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);

                    sprite.Draw(Level.Stars, new Rectangle(0, 0, 1024, 768), Vector3.Empty, new Vector3(position - 1024, 0, 0), Color.FromArgb(255, 255, 255, 255));

                    sprite.End();
                }

                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);

                    sprite.Draw(Level.Over, new Rectangle(0, 0, 1024, 768), Vector3.Empty, Vector3.Empty, Color.FromArgb(255, 255, 255, 255));

                    sprite.End();
                }

                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);

                    // The fill tint shifts from green at full health to red at none. The value
                    // named blue goes into the red channel and red into the green channel: at 100
                    // percent the colour is (0, 255, 0), at 40 percent it is (153, 102, 0).
                    int red = (int)(player1.HealthPercentage * 2.55f);
                    int blue = 255 - (int)(player1.HealthPercentage * 2.55f);

                    if (red < 0)
                        red = 0;

                    if (blue > 255)
                        blue = 255;
                    // The bar is drawn shifted left by the missing health, so it slides off the
                    // left edge: at 100 percent the offset is 0, at 50 percent it is about -206.
                    sprite.Draw(healthBar, new Rectangle(0, 0, 413, 39), Vector3.Empty, new Vector3((player1.HealthPercentage * 4.13f) - 413, 40, 0), Color.FromArgb(240, blue, red, 0));

                    sprite.End();
                }

                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);

                    sprite.Draw(healthBorder, new Rectangle(0, 0, 413, 39), Vector3.Empty, new Vector3(0, 40, 0), Color.FromArgb(255, 255, 255, 255));

                    sprite.End();
                }

                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);
                    // A mirror about x = 206.5: x becomes 413 - x, so the right-hand bar empties
                    // toward the right edge.
                    Matrix m = Matrix.Translation(413, 0, 0);
                    m.M11 = -m.M11;

                    int red = (int)(player2.HealthPercentage * 2.55f);
                    int blue = 255 - (int)(player2.HealthPercentage * 2.55f);

                    if (red < 0)
                        red = 0;

                    if (blue > 255)
                        blue = 255;

                    sprite.Transform = m;

                    // Before mirroring, the full bar spans x -611 to -198, which maps to 611 to
                    // 1024 on screen; lower health moves it to more negative x and, after
                    // mirroring, out past the right edge.
                    sprite.Draw(healthBar, new Rectangle(0, 0, 413, 39), Vector3.Empty, new Vector3((-611) + (player2.HealthPercentage * 4.13f) - 413, 40, 0), Color.FromArgb(240, blue, red, 0));

                    sprite.End();

                }

                using (Sprite sprite = new Sprite(device))
                {
                    sprite.Begin(SpriteFlags.AlphaBlend);
                    Matrix m = Matrix.Translation(413, 0, 0);
                    m.M11 = -m.M11;
                    sprite.Transform = m;

                    // The border uses the same mirror and the same -611 base, so at full health it
                    // lines up with the right-hand fill.
                    sprite.Draw(healthBorder, new Rectangle(0, 0, 413, 39), Vector3.Empty, new Vector3(-611, 40, 0), Color.FromArgb(255, 255, 255, 255));

                    sprite.End();
                }

                font.DrawText(null, player1.CharName, new Point(10, 20), Color.White);
                // Player 2's name is measured so that its right edge sits at x = 995.
                Rectangle sRect = font.MeasureString(null, player2.CharName, 0, Color.Black);
                font.DrawText(null, player2.CharName, new Point(995 - sRect.Width, 20), Color.White);


                // Player 2 is drawn first so that player 1 appears on top where they overlap.
                if (player1.IsInit && player2.IsInit)
                {
                    player2.Render(r2, g2, b2);
                    player1.Render(r1, g1, b1);
                }

                if (countdown)
                {
                    using (Sprite sprite = new Sprite(device))
                    {
                        sprite.Begin(SpriteFlags.AlphaBlend);

                        // Uses the alpha computed in Update, so each digit fades in during its
                        // second.
                        sprite.Draw(countdownTextures[countdownStep - 1], new Rectangle(0, 0, 107, 134), Vector3.Empty, new Vector3(gf.Width / 2 - 50, 200, 0), Color.FromArgb(countdownAlpha, 255, 255, 255));

                        sprite.End();
                    }
                }

                if (paused)
                {
                    using (Sprite sprite = new Sprite(device))
                    {
                        sprite.Begin(SpriteFlags.AlphaBlend);

                        sprite.Draw(pausebg, new Rectangle(0, 0, 1024, 768), Vector3.Empty, Vector3.Empty, Color.FromArgb(250, 255, 255, 255));

                        sprite.End();
                    }
                    // The shared button list holds the pause buttons added in Load.
                    SydaTro.GameStates.GameMenus.GameButtons.ButtonList.Render(gf);
                }

                // Drawn last so the hit effect shows above everything else, the pause overlay
                // included.
                if (ca != null && !ca.IsComplete)
                {
                    using (Sprite _sprite = new Sprite(device))
                    {
                        _sprite.Begin(SpriteFlags.AlphaBlend);
                        Characters.Frame f = ca.GetFrame();

                        _sprite.Draw(f.Texture, f.Rectangle, Vector3.Empty, collideLocation, Color.FromArgb(255, 255, 255, 255));
                        _sprite.End();
                    }
                }
            }

            device.EndScene();
            device.Present();

            // Invalidating the form asks for another paint, which keeps frames coming.
            gf.Invalidate();
        }

#endregion Public Methods

        #region Game Controls
        /// <summary>
        /// Maps the keyboard to both fighters: A, S, D, W, Q, Z and X for player 1, and J, K, L, I,
        /// O, M and comma for player 2. The walk keys undo their move on key release, so each walk
        /// lasts only as long as the key is held.
        /// </summary>
        private void GameInput(InputMethod im, EventArgs e)
        {
            switch (im)
            {
                case InputMethod.OnKeyUp:
                    KeyEventArgs uk = (KeyEventArgs)e;
                    switch (uk.KeyCode)
                    {
                        case Keys.J:
                            player2.Input(InputMethod.OnUndoMove, new Characters.MoveEventArgs(Characters.Move.MoveForward));
                            break;
                        case Keys.L:
                            player2.Input(InputMethod.OnUndoMove, new Characters.MoveEventArgs(Characters.Move.MoveBack));
                            break;

                        case Keys.A:
                            player1.Input(InputMethod.OnUndoMove, new Characters.MoveEventArgs(Characters.Move.MoveBack));
                            break;
                        case Keys.D:
                            player1.Input(InputMethod.OnUndoMove, new Characters.MoveEventArgs(Characters.Move.MoveForward));
                            break;
                    }
                    break;
                case InputMethod.OnKeyDown:
                    KeyEventArgs k = (KeyEventArgs)e;
                    switch (k.KeyCode)
                    {
                        case Keys.J:
                            player2.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.MoveForward));
                            break;
                        case Keys.K:
                            player2.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.Block));
                            break;
                        case Keys.L:
                            player2.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.MoveBack));
                            break;
                        case Keys.Oemcomma:
                            player2.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.RightKick));
                            break;
                        case Keys.M:
                            player2.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.LeftKick));
                            break;
                        case Keys.I:
                            player2.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.LeftPunch));
                            break;
                        case Keys.O:
                            player2.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.RightPunch));
                            break;
                        case Keys.A:
                            player1.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.MoveBack));
                            break;
                        case Keys.S:
                            player1.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.Block));
                            break;
                        case Keys.D:
                            player1.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.MoveForward));
                            break;
                        case Keys.Z:
                            player1.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.RightKick));
                            break;
                        case Keys.X:
                            player1.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.LeftKick));
                            break;
                        case Keys.W:
                            player1.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.LeftPunch));
                            break;
                        case Keys.Q:
                            player1.Input(InputMethod.OnDoMove, new Characters.MoveEventArgs(Characters.Move.RightPunch));
                            break;
                    }
                    break;
                case InputMethod.OnMouseDown:
                    // Clicking re-rolls both fighter tints; Next(50, 255) returns 50 to 254, so no
                    // channel goes fully dark.
                    Random rand = new Random();
                    r1 = rand.Next(50, 255);
                    g1 = rand.Next(50, 255);
                    b1 = rand.Next(50, 255);

                    r2 = rand.Next(50, 255);
                    g2 = rand.Next(50, 255);
                    b2 = rand.Next(50, 255);
                    break;
            }
        }

        /// <summary>
        /// The game input that uses the mesg loop for input
        /// </summary>
        public void Input(InputMethod im, EventArgs e)
        {
            // Escape toggles pause before routing, so the same key press is then routed according
            // to the new pause state.
            switch (im)
            {
                case InputMethod.OnKeyDown:
                    KeyEventArgs k = (KeyEventArgs)e;
                    if (k.KeyCode == Keys.Escape)
                        paused = !paused;
                    break;
                case InputMethod.OnMouseWheel:
                    break;
                case InputMethod.OnFormClosed:
                    break;
            }

            // While paused or after a win, events go to the shared button list instead of the
            // fighters.
            if (!paused && !player1Win && !player2Win)
                GameInput(im, e);
            else
                GameStates.GameMenus.GameButtons.ButtonList.Input(im, e);
        }

        #endregion

        #region WIN

        /// <summary>
        /// Dims the scene with the victory background at alpha 180, centres the winner's avatar and
        /// message, and draws the win buttons only after UpdateWin has built them.
        /// </summary>
        private void RenderWin()
        {
            Texture avatar;

            using (Sprite sprite = new Sprite(device))
            {
                sprite.Begin(SpriteFlags.AlphaBlend);

                // Drawn over a cleared target, since Render skips the level layers once there is a
                // winner.
                sprite.Draw(over, new Rectangle(0, 0, 1024, 768), Vector3.Empty, Vector3.Empty, Color.FromArgb(180, 255, 255, 255));

                sprite.End();
            }

            string t = "";

            if (player1Win)
            {
                t = "Player 1 Wins!";
                avatar = player1.WinAvatar;
            }
            else
            {
                t = "Player 2 Wins!";
                avatar = player2.WinAvatar;
            }

            using (Sprite sprite = new Sprite(device))
            {
                sprite.Begin(SpriteFlags.AlphaBlend);

                // The avatar is centred on the form horizontally and drawn 90 pixels from the top.
                sprite.Draw(avatar, new Rectangle(0, 0, 327, 377), Vector3.Empty, new Vector3(gf.Width / 2 - 157, 90, 0), Color.FromArgb(255, 255, 255, 255));

                sprite.End();
            }

            Rectangle sRect = font.MeasureString(null, t, 0, Color.Black);
            font.DrawText(null, t, new Point(gf.Width / 2 - sRect.Width / 2, gf.Height / 2 + 70), Color.White);
            if (RenderedWin)
                SydaTro.GameStates.GameMenus.GameButtons.ButtonList.Render(gf);
        }
        /// <summary>
        /// Set by UpdateWin so the win menu is built only once and RenderWin knows the button list
        /// now holds it.
        /// </summary>
        bool RenderedWin = false;
        /// <summary>
        /// Called from Update on every frame after a win; the first call replaces the pause buttons
        /// with Return to Main Menu and Quit Game, centred for buttons treated as 240 pixels wide.
        /// </summary>
        private void UpdateWin()
        {
            if (!RenderedWin)
            {
                RenderedWin = true;

                SydaTro.GameStates.GameMenus.GameButtons.SmallButton.Initialize(device);
                SydaTro.GameStates.GameMenus.GameButtons.ButtonList.Clear();

                SydaTro.GameStates.GameMenus.GameButtons.ButtonList.Add(new SydaTro.GameStates.GameMenus.GameButtons.SmallButton(gf.Width / 2 - (240 / 2), 480, "Return to Main Menu", font, Transition.LoadMenu, this, gr));
                SydaTro.GameStates.GameMenus.GameButtons.ButtonList.Add(new SydaTro.GameStates.GameMenus.GameButtons.SmallButton(gf.Width / 2 - (240 / 2), 530, "Quit Game", font, Transition.QuitGame, this, gr));
            }
        }
        #endregion
    }
}
