/*
 * Runs a game inside a Windows form that hands rendering, updating and input to whichever
 * IGameState is stored in gs. Main sizes and centres the window, starts a looping music playlist,
 * then creates and loads a GameLoad state and copies its Direct3D device before running the
 * message loop. Each paint renders and updates the state, then invalidates the form, so frames
 * repeat for as long as the form is open. Mouse, key and close events go to gs.Input with an
 * InputMethod tag. Wiimote reports arrive on the library's thread and are queued to the UI thread.
 * UpdateWiimoteState turns them into synthetic key events for gs and into moves for the Character
 * set through Player.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WiimoteLib;
using System.Threading;
using SydaTro.GameStates;
using SydaTro.GameStates.GamePlay.Characters;
using SydaTro.GameStates.GamePlay;
using System.Diagnostics;
using System.Collections.Generic;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
namespace SydaTro
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    /// 

    public class GameForm : System.Windows.Forms.Form
    {
        //Writing our device and game state variables to the form
        private Microsoft.DirectX.Direct3D.Device device;
        /// <summary>
        /// Every event handler calls this without a null check, so it must be set before input
        /// arrives; Main assigns it before Application.Run starts the message loop.
        /// </summary>
        public IGameState gs;
        //Writing our timers
        protected Stopwatch timer;

        private System.ComponentModel.Container components;

        public GameForm()
        {
            InitializeComponent();
            // With Opaque and AllPaintingInWmPaint, Windows Forms does not erase the background
            // before painting, so the Direct3D frame drawn in OnPaint is not first cleared to the
            // form's background colour.
            this.SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            // This runs after InitializeComponent, so it replaces the "Form1" caption set there.
            this.Text = "Intergalactic ComBOT";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameForm));
            this.SuspendLayout();
            // 
            // GameForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1008, 732);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GameForm";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.GameForm_Load);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseWheel);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.GameForm_MouseClick);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GameForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GameForm_KeyUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GameForm_KeyDown);
            this.ResumeLayout(false);

        }


        [STAThread] 
        public static void Main()
        {
          
            using (GameForm form = new GameForm())
            {

                // Showing the form raises Load, which connects the Wiimote, before the size,
                // position and game state below are set.
                form.Show();
                
                
                form.Width = 1024;
                form.Height = 768;
                form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
                // Centres the window on the primary screen's working area; for example, a
                // 1920-pixel-wide area gives 960 - 512 = 448.
                form.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 2 - form.Width/2;
                form.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / 2 - form.Height /2;
                
                // The relative path is resolved against the process's current directory, not the
                // location of the executable.
                Sound s = Sound.QueueDirectory("..\\..\\Audio\\Music\\");
                s.playList(true); 
              s.Volume = -1000;
                GameLoad gm = new GameLoad(form);
                form.gs = gm;
                form.gs.Load();
                // The device is read once, after Load has run, so the form keeps whatever device
                // GameLoad held at that moment.
                form.device = gm.gameDevice;
                System.Windows.Forms.Application.Run(form);
            }
            // Reached after Run returns and the using block has disposed the form.
            System.Windows.Forms.Application.Exit();


        }

        /// <summary>
        /// Render comes before Update, so each frame shows the state from the previous update.
        /// Invalidate queues another paint, which keeps the loop going through the message pump.
        /// </summary>
        protected  override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            gs.Render();
            gs.Update();
            this.Invalidate();
        }
      
        private  void Form1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            gs.Input(InputMethod.OnMouseDown, e);
        }
        private void Form1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            gs.Input(InputMethod.OnMouseUp, e);
        }
        private void Form1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            gs.Input(InputMethod.OnMouseMove, e);
        }
        private  void Form1_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            gs.Input(InputMethod.OnMouseWheel, e);
        }
        private void GameForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            gs.Input(InputMethod.OnFormClosed, e);
        }
        private void GameForm_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {

              gs.Input(InputMethod.OnMouseClick, e);
        }

        /// <summary>
        /// The Wiimote object is created with the form but is only connected in GameForm_Load.
        /// </summary>
        public Wiimote wm = new Wiimote();
      
        private void GameForm_KeyDown(object sender, KeyEventArgs e)
        {
          gs.Input(InputMethod.OnKeyDown, e);
        }
        private void GameForm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            gs.Input(InputMethod.OnKeyUp, e);
        }

        /// <summary>
        /// These edge flags record that a button or stick direction was seen held in an earlier
        /// report, so that a later report can detect its release.
        /// </summary>
        private bool dRightPressed = false;
        private bool dLeftPressed = false;
        private bool dUpPressed = false;
        private bool dDownPressed = false;

        private bool homePressed = false;
     

       

        private bool bPressed = false;
      
        private bool aPressed = false;

        private bool analogStickDown = false;
        private bool analogStickUp = false;
        private bool analogStickLeft = false;
        private bool analogStickRight = false;

        /// <summary>
        /// This is write-only. Until a Character is set, every motion-based move and B block is
        /// skipped.
        /// </summary>
        public Character Player
        {
            set
            {
                player1 = value;
            }
        }
        /// <summary>
        /// The handlers are attached before Connect. Any failure is swallowed, so the game keeps
        /// running without a Wiimote.
        /// </summary>
        private void GameForm_Load(object sender, EventArgs e)
        {
            try
            {
                wm.WiimoteChanged += wm_WiimoteChanged;
                wm.WiimoteExtensionChanged += wm_WiimoteExtensionChanged;

                wm.Connect();
                Thread.Sleep(50);
                wm.SetReportType(Wiimote.InputReport.IRAccel, true);
                Thread.Sleep(50);
                // Worked example: if Battery is 100, then 4800 × 100/48 / 192 ≈ 52.08, which
                // truncates to 52, and 52 / 25 = 2, so LEDs 1 to 3 light. A Battery of 48 gives 25
                // / 25 = 1, which lights LEDs 1 and 2.
                int status = (int)((600 * 8) * (wm.WiimoteState.Battery / 48f) / 192) / 25;

                wm.SetLEDs(status >= 0,
                 status >= 1,
                  status >= 2,
                  status >= 3);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// A battery reading of 0 is treated as disconnected, and that also covers the time before
        /// any report has arrived.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (wm.WiimoteState.Battery == 0) return false;
                else return true;
            }
        }
        /// <summary>
        /// Switching the report type when a nunchuk is plugged in or removed decides whether
        /// extension data, needed by the nunchuk branch of UpdateWiimoteState, arrives at all.
        /// </summary>
        private void UpdateExtensionChanged(WiimoteExtensionChangedEventArgs args)
        {
            if (args.Inserted)
            {
                wm.SetReportType(Wiimote.InputReport.IRExtensionAccel, true);
            }
            else
            {


                wm.SetReportType(Wiimote.InputReport.IRAccel, true);
            }
        }

        /// <summary>
        /// moveDelay is shared by the Wiimote swing and the nunchuk swing. The rumble is switched
        /// off after more than twice lengthOfRumble (200 ms), but that check only runs when a
        /// Wiimote report arrives.
        /// </summary>
        private Stopwatch rumbleTimer = new Stopwatch();
        private Stopwatch moveDelay = new Stopwatch();
        private int lengthOfRumble = 100;

        /// <summary>
        /// Runs on the UI thread through BeginInvoke, so it can call gs and player1 directly.
        /// </summary>
        private void UpdateWiimoteState(WiimoteChangedEventArgs args)
        {

            WiimoteState ws = args.WiimoteState;
            double x = ws.AccelState.X;
            double y = ws.AccelState.Y;
            double z = ws.AccelState.Z;
            double magnitude = Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2) + Math.Pow(z, 2));
            int moveInterval = 60;
            if (player1 != null)
            {

                if (magnitude > 1.70f && player1 != null)
                {

                    // Calling Start on a Stopwatch that is already running has no effect, so the
                    // delay counts from the first strong reading.
                    moveDelay.Start();
                }
                if (moveDelay.ElapsedMilliseconds > moveInterval)
                {
                    // A punch needs more than 60 ms since that reading and a strong y-z component
                    // with positive z. For example, y = 1.2 and z = 1.3 give √3.13 ≈ 1.77 > 1.7.
                    // The reset then leaves the timer idle until the next strong reading.
                    if (Math.Sqrt(Math.Pow(y, 2) + Math.Pow(z, 2)) > 1.7f && z > 0)
                    {
                        player1.Input(InputMethod.OnDoMove, new MoveEventArgs(SydaTro.GameStates.GamePlay.Characters.Move.LeftPunch));

                        moveDelay.Stop();
                        moveDelay.Reset();

                    }
                }
            }

            // The d-pad's left and right send A or D as KeyDown on every report while held. On
            // release they send a KeyUp, followed by a KeyDown for Left or Right.
            if (ws.ButtonState.Left == true)
            {
                gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.A));
                dLeftPressed = true;
            }

            if (ws.ButtonState.Right == true)
            {
                gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.D));
                dRightPressed = true;
            }

            if (dLeftPressed == true && ws.ButtonState.Left == false)
            {
                gs.Input(InputMethod.OnKeyUp, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.A));
                gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Left));
              
              
                dLeftPressed = false;
            }

            if (dRightPressed == true && ws.ButtonState.Right == false)
            {
                gs.Input(InputMethod.OnKeyUp, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.D));
                gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Right));
               
               
                dRightPressed = false;
            }
         
            // Home, Up, Down and A send one KeyDown (Escape, Up, Down or Return) only on release,
            // and never send a KeyUp.
            if (ws.ButtonState.Home == true)
                homePressed = true;
            if (homePressed == true && ws.ButtonState.Home == false)
            {
                homePressed = false;
                gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Escape));
            }
            if (ws.ButtonState.Up == true)
                dUpPressed = true;
            if (dUpPressed == true && ws.ButtonState.Up == false)
            {
                gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Up));
                dUpPressed = false;
            }
            if (ws.ButtonState.Down == true)
                dDownPressed = true;
            if (dDownPressed == true && ws.ButtonState.Down == false)
            {
                gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Down));
                dDownPressed = false;
            }
            if (ws.ButtonState.A == true)
                aPressed = true;
            if (aPressed == true && ws.ButtonState.A == false)
            {
                gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Return));
                aPressed = false;
            }

         
            // The nunchuk branch only runs when the report includes extension data, which needs
            // the extension report type set by UpdateExtensionChanged.
            if (ws.ExtensionType == ExtensionType.Nunchuk)
            {
                double x1 = ws.NunchukState.AccelState.X;
                double y1 = ws.NunchukState.AccelState.Y;
                double z1 = ws.NunchukState.AccelState.Z;
                double magnitude1 = Math.Sqrt(Math.Pow(x1, 2) + Math.Pow(y1, 2) + Math.Pow(z1, 2));

                if (player1 != null)
                {
                   
                  

                    if (magnitude1 > 1.70f && player1 != null)
                    {
                        moveDelay.Start();
                    }
                    if (moveDelay.ElapsedMilliseconds > moveInterval)
                    {
                        if (Math.Sqrt(Math.Pow(y1, 2) + Math.Pow(z1, 2)) > 1.7f && z1 > 0)
                        {
                           player1.Input(InputMethod.OnDoMove, new MoveEventArgs(SydaTro.GameStates.GamePlay.Characters.Move.RightPunch));

                            moveDelay.Stop();
                            moveDelay.Reset();

                        }
                    }
                  
                    // Blocking fires on every report in which both controllers exceed 1.5 on X, or
                    // while B is held. It has no delay, so a held pose sends repeated Block moves.
                    if (Math.Abs(x1) > 1.5 && Math.Abs(x) > 1.5)
                    {
                        player1.Input(InputMethod.OnDoMove, new MoveEventArgs(SydaTro.GameStates.GamePlay.Characters.Move.Block));
                    }
                 
                    if (ws.ButtonState.B)
                    {
                        player1.Input(InputMethod.OnDoMove, new MoveEventArgs(SydaTro.GameStates.GamePlay.Characters.Move.Block));
                    }

                }
                // The stick has a ±0.1 dead zone. Pushing it sets a flag, and returning inside the
                // zone sends Up or Down once; for example, Y = 0.5 followed by Y = 0.05 sends a
                // single Up.
                if (ws.NunchukState.Y > 0.1f)
                {
                    analogStickUp = true;
                }
                else if (ws.NunchukState.Y < -0.1f)
                {
                    analogStickDown = true;
                }

                if (analogStickUp && ws.NunchukState.Y > -0.1f && ws.NunchukState.Y < 0.1f)
                {
                    gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Up));
                    analogStickUp = false;
                }
                if (analogStickDown && ws.NunchukState.Y > -0.1f && ws.NunchukState.Y < 0.1f)
                {
                    gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Down));
                    analogStickDown = false;
                }
                // Stick X works like the d-pad: D or A is sent on every report outside the dead
                // zone. Because of the else-if chain, at most one release is handled per report,
                // and left is checked first.
                if (ws.NunchukState.X > 0.1f)
                {
                    gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.D));
                    analogStickRight = true;
                }
                else if (ws.NunchukState.X < -0.1f)
                { gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.A));
                    analogStickLeft = true;
                }

                else if (ws.NunchukState.X < 0.1f && ws.NunchukState.X > -0.1f && analogStickLeft == true)
                {
                    gs.Input(InputMethod.OnKeyUp, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.A));
                    gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Left));
                    analogStickLeft = false;
                }

                else if (ws.NunchukState.X < 0.1f && ws.NunchukState.X > -0.1f && analogStickRight == true)
                {
                    gs.Input(InputMethod.OnKeyUp, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.D));
                    gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Right));
                    analogStickRight = false;
                }

                // C and Z send Z and X as KeyDown on every report while held, with no matching
                // KeyUp.
                if (ws.NunchukState.C == true)
                {
                     
                    gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Z));
                

                }
                if (ws.NunchukState.Z == true)
                {

                    gs.Input(InputMethod.OnKeyDown, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.X));
                }
            }

            // Reset both stops the timer and zeroes it. Any error while turning the motor off is
            // ignored, and the timer is still reset.
            if (rumbleTimer.ElapsedMilliseconds > (lengthOfRumble * 2))
            {
                try
                {
                    wm.SetRumble(false);
                }
                catch (Exception ex) { }
                rumbleTimer.Reset();
            }
         
          
        }
        /// <summary>
        /// If rumble is already running, Start does not restart the timer, so switch-off is timed
        /// from the first call since the last reset.
        /// </summary>
        public void SetRumble()
        {
            wm.SetRumble(true);
            rumbleTimer.Start();
        }
        /// <summary>
        /// BeginInvoke queues the update without waiting. Exceptions it throws, for example before
        /// the window handle exists or after disposal, are discarded.
        /// </summary>
        void wm_WiimoteChanged(object sender, WiimoteChangedEventArgs args)
        {
            try
            {
                BeginInvoke(new UpdateWiimoteStateDelegate(UpdateWiimoteState), args);
            }
            catch { }
        }

        void wm_WiimoteExtensionChanged(object sender, WiimoteExtensionChangedEventArgs args)
        {
            try
            {
                BeginInvoke(new UpdateExtensionChangedDelegate(UpdateExtensionChanged), args);
            }
            catch { }
        }

     

        /// <summary>
        /// Disconnects while the form is closing, before FormClosed is passed on to the game state.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            wm.Disconnect();
        }

        delegate void UpdateWiimoteStateDelegate(WiimoteChangedEventArgs args);
        delegate void UpdateExtensionChangedDelegate(WiimoteExtensionChangedEventArgs args);

        /// <summary>
        /// Stays null until the Player setter is called.
        /// </summary>
        private Character player1;
    }


}
