/*
 * Base for a fighter, holding position, health, attack stats and one MoveAnimation per move; the
 * protected animation fields are never assigned in this class, so a subclass must set them. Input
 * sets the current move. Update advances the animation at most once per 28 ms tick and steps X for
 * walking, and Render draws the chosen frame, mirrored when flipC is set. Attacks lock out new
 * moves until their animation completes, and then NextFrame returns the character to Idle. Because
 * Render mirrors the whole transform, a flipped character's X runs reversed on screen, and
 * Intersects and Reach compare the negated X against the other character's X.
 */
using System.Diagnostics;
using System.Windows.Forms;
using SydaTro;
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace SydaTro.GameStates.GamePlay.Characters
{
    public abstract class Character
    {
        private delegate void MoveEventEventHandler(object sender, MoveEventArgs e);
        private GameReference gr;
        private string name;
        private Point position;
        private Frame drawFrame;
        private int health;
        private int moveRate;
        private int kickDamage;
        private int punchDamage;
        private int kickPush;
        private int punchPush;
        private bool secret;
        private Texture winAvatar;
        /// <summary>
        /// Health value that HealthPercentage treats as 100 percent; this class never assigns it.
        /// </summary>
        protected int fullHealth;

        protected MoveAnimation m_walk;
        protected MoveAnimation m_idle;
        protected MoveAnimation m_back;
        protected MoveAnimation m_rkick;
        protected MoveAnimation m_lkick;
        protected MoveAnimation m_rpunch;
        protected MoveAnimation m_lpunch;
        protected MoveAnimation m_block;

        /// <summary>
        /// When true, Render mirrors the sprite and OutsideBounds uses the X limit of 97 instead of
        /// 1050.
        /// </summary>
        private bool flipC = true;

        private Stopwatch timer = new Stopwatch();

        private Move cMove = Move.Idle;

        /// <summary>
        /// Cleared while an attack animation plays, so further OnDoMove input is ignored; NextFrame
        /// sets it again when that animation completes.
        /// </summary>
        private bool ableToDoMove = true;


        public Character(GameReference gr, string name, Texture winAvatar, bool flipCharacter, int moveRate, int kickDamage, int kickPush,
                                int punchDamage, int punchPush)
        {
            this.gr = gr;
            this.name = name;
            this.winAvatar = winAvatar;
            this.moveRate = moveRate;
            this.kickDamage = kickDamage;
            this.kickPush = kickPush;
            this.punchDamage = punchDamage;
            this.punchPush = punchPush;
            this.flipC = flipCharacter;
            position = new Point(0, 0);
            timer.Start();
        }

        /// <summary>
        /// The win avatar for the character.
        /// </summary>
        public Texture WinAvatar
        {
            get
            {
                return winAvatar;
            }
        }

        public int KickDamage
        {
            get
            {
                return kickDamage;
            }
        }

        public int PunchDamage
        {
            get
            {
                return punchDamage;
            }
        }

        public int KickPush
        {
            get
            {
                return kickPush;
            }
        }

        public int PunchPush
        {
            get
            {
                return punchPush;
            }
        }

        /// <summary>
        /// Returns the remaining health percentage.
        /// </summary>
        public int HealthPercentage
        {
            get
            {
                // The float division keeps the fraction before the cast truncates it: health 37 of
                // 120 gives 30.83, returned as 30.
                return (int)(((float)health / fullHealth) * 100);
            }
        }

        /// <summary>
        /// Get or sets the X co-ordinate of the character.
        /// </summary>
        public int CurrentPosition
        {
            get
            {
                return position.X;
            }
            set
            {
                position.X = value;
            }
        }
        /// <summary>
        /// Gets or sets the Y co-ordinate of the character.
        /// </summary>
        public int CurrentY
        {
            get
            {
                return position.Y;
            }
            set
            {
                position.Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the current health value.
        /// </summary>
        public int Health
        {
            get
            {
                return health;
            }
            set
            {
                health = value;
            }
        }

        public bool Intersects(Character b)
        {
            int center_b = b.CurrentPosition;
            // Tests X + b.X < 115: with this X at -200 and b at 300, 315 > 300 gives true; with b
            // at 340 it gives false.
            if (((-1)*(position.X - 115)) > center_b)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// While true, Update skips both walking directions. The check comes before the step, so X
        /// can end up to one moveRate past the limit.
        /// </summary>
        public bool OutsideBounds
        {
            get
            {
                if (flipC == false)
                {
                    if (position.X > 1050)
                        return true;
                }
                else if (position.X > 97)
                {
                    return true;
                }
                return false;
            }
        }

        public bool Reach(Character b)
        {
            int center_b = b.CurrentPosition;
            // Same test as Intersects with a wider margin of 160. At X -200 and b at 340, 360 >
            // 340 gives true where Intersects gives false, so Reach holds at larger gaps.
            if (((-1) * (position.X - 160)) > center_b)
            {
                return true;
            }
            return false;
        }

        public int MoveRate
        {
          get
          {
              return moveRate;
          }
        }

        /// <summary>
        /// False until the first Update tick has set a frame; Render reads drawFrame, so callers
        /// can check this before drawing.
        /// </summary>
        public bool IsInit
        {
            get
            {
                return (drawFrame != null);
            }
        }

        public string CharName
        {
            get
            {
                return name;
            }
        }

        public MoveAnimation MoveAnimation
        {
            get
            {
                // Idle returns the walk animation here, although NextFrame draws Idle from its own
                // animation.
                if (cMove == Move.MoveForward)
                {
                    return m_walk;
                }
                else if (cMove == Move.MoveBack)
                {
                    return m_back;
                }
                else if (cMove == Move.Block)
                {
                    return m_block;

                }
                else if (cMove == Move.LeftKick)
                {
                    return m_lkick;
                }
                else if (cMove == Move.RightKick)
                {
                    return m_rkick;
                }
                else if (cMove == Move.LeftPunch)
                {
                    return m_lpunch;
                }
                else if (cMove == Move.RightPunch)
                {
                    return m_rpunch;
                }
                return m_walk;
            }
        }

        public Move CurrentMove
        {
            get
            {
                return cMove;
            }
            set
            {
                cMove = value;
            }
        }

        public void Input(InputMethod im, EventArgs e)
        {
            if (im == InputMethod.OnDoMove)
            {     
                if ( ableToDoMove == true)
                {
                    // The explicit cast means OnDoMove must come with MoveEventArgs; any other
                    // argument type throws InvalidCastException.
                    MoveEventArgs ev = (MoveEventArgs)e;
                    cMove = ev.Move;

                    // Relies on the Move enumeration's order: every value from RightKick through
                    // RightPunch counts as a one-shot attack and locks input.
                    if (cMove >= Move.RightKick && cMove <= Move.RightPunch)
                    {
                        ableToDoMove = false;
                    }
                }
  
            }
            else if (im == InputMethod.OnUndoMove)
            {
                MoveEventArgs ev = (MoveEventArgs)e;
                // A release only cancels the move if it is still the current one, so releasing an
                // older key does not stop a newer move.
                if (ev.Move == cMove)
                {
                    cMove = Move.Idle;
                }
            }
        }

        private Frame NextFrame
        {
            get
            {
                // A move with no branch here leaves f null, which then clears drawFrame in Update.
                Frame f = null;
                if (CurrentMove == Move.MoveForward)
                {
                    f = m_walk.GetFrame();
                }
                else if (CurrentMove == Move.Idle)
                {
                    f = m_idle.GetFrame();
                }
                else if (CurrentMove == Move.MoveBack)
                {
                    f = m_back.GetFrame();
                }
                else if (CurrentMove == Move.Block)
                {
                    f = m_block.GetFrame();
                    // The completing frame is still returned for this tick. The animation is reset
                    // so its next use starts from the first frame, and the character falls back to
                    // Idle.
                    if (m_block.IsComplete == true)
                    {
                        ableToDoMove = true;
                        CurrentMove = Move.Idle;
                        m_block.Reset();
                    }
                }
                else if (CurrentMove == Move.RightKick)
                {
                    f = m_rkick.GetFrame();
                    if (m_rkick.IsComplete == true)
                    {
                        ableToDoMove = true;
                        CurrentMove = Move.Idle;
                        m_rkick.Reset();
                    }
                }
                else if (CurrentMove == Move.LeftKick)
                {
                    f = m_lkick.GetFrame();
                    if (m_lkick.IsComplete == true)
                    {
                        ableToDoMove = true;
                        CurrentMove = Move.Idle;
                        m_lkick.Reset();
                    }
                }
                else if (CurrentMove == Move.LeftPunch)
                {
                    f = m_lpunch.GetFrame();
                    if (m_lpunch.IsComplete == true)
                    {
                        ableToDoMove = true;
                        CurrentMove = Move.Idle;
                        m_lpunch.Reset();
                    }
                }
                else if (CurrentMove == Move.RightPunch)
                {
                    f = m_rpunch.GetFrame();
                    if (m_rpunch.IsComplete == true)
                    {
                        ableToDoMove = true;
                        CurrentMove = Move.Idle;
                        m_rpunch.Reset();
                    }
                }
                return f;
            }
        }

        public void Update()
        {
            // Ticks run only after more than 28 ms, so animation and walking speed do not depend
            // on how often Update is called; moveRate is X units per tick.
            if (timer.ElapsedMilliseconds > 28)
            {
                drawFrame = NextFrame;
                if (CurrentMove == Move.MoveBack && OutsideBounds == false)
                {
                    // Back increases X and forward decreases it; for a mirrored character Render
                    // reverses that direction on screen.
                    position.X = position.X + moveRate;
                }
                if (CurrentMove == Move.MoveForward && OutsideBounds == false)
                {
                    position.X = position.X - moveRate;
                }
                // Reset followed by Start restarts timing from zero, which drops any time past the
                // 28 ms threshold.
                timer.Reset();
                timer.Start();
            }
        }

        public bool Secret
        {
            get
            {
                return secret;
            }
            set
            {
                secret = value;
            }
        }

        public void Render(int r, int g, int b)
        {
            // Y is offset from the form's height, so a Y of 0 puts the sprite's top at the form's
            // bottom edge before the 0.8 scale; a negative Y lifts the sprite.
            Vector3 v3 = new Vector3(position.X, gr.frm.Height + position.Y, 0);
            using (Sprite sprite = new Sprite(gr.device))
            {
                Matrix m1 = Matrix.Translation(0, 0, 0);
                // Translating by the frame width and negating M11 turns x into width - x,
                // mirroring the sprite. Draw's position passes through the same transform, so the
                // stored X is reversed as well.
                if (flipC == true)
                {
                    m1 = Matrix.Translation(drawFrame.Rectangle.Width, 0, 0);
                    m1.M11 = -m1.M11;
                }
                // The scale applies to the position too. When flipped, a frame 200 wide with X at
                // -500 lands at 0.8 × (200 + 500) = 560 on screen.
                m1 *= Matrix.Scaling(0.8f, 0.8f, 0);
                
                 

                sprite.Begin(SpriteFlags.AlphaBlend);
                sprite.Transform = m1;
                sprite.Draw(drawFrame.Texture, drawFrame.Rectangle, Vector3.Empty, v3,
                            System.Drawing.Color.FromArgb(255, r, g, b));
                sprite.End();
            }
        }
    }
}
