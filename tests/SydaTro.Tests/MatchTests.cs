using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;
using SydaTro.GameStates.GameMenus.GameButtons;
using SydaTro.GameStates.GamePlay.Characters;
using WiimoteLib;
using Xunit;
using GamePlay = SydaTro.GameStates.GamePlay.GamePlay;
using MainMenu = SydaTro.GameStates.GameMenus.MainMenu;

namespace SydaTro.Tests
{
    public class MatchTests : IDisposable
    {
        /// <summary>
        /// Created once for each test, since xUnit builds a new instance per test. Constructing it
        /// loads the game and runs its first frame.
        /// </summary>
        private readonly Game game = new Game();
        private Character player1, player2;

        /// <summary>
        /// Rockslide for player 1 against Tempest for player 2, chosen with the mouse.
        /// </summary>
        private void StartMatch()
        {
            // Opens character selection from the main menu. The next two clicks choose a fighter
            // for each player.
            game.Click(500, ScreenTests.PlayGame);
            game.Click(100, 400);
            game.Click(850, 400);
            player1 = Game.Field<Character>(game.State, "player1");
            player2 = Game.Field<Character>(game.State, "player2");
        }

        public void Dispose()
        {
            game.Dispose();
            Manager.DetachAll();
        }

        private bool Is(string field)
        {
            return Game.Field<bool>(game.State, field);
        }

        private void Fight()
        {
            // Frames run until the play state clears its countdown flag; before that, held keys do
            // not move the fighters.
            game.FramesUntil(() => !Is("countdown"));
        }

        /// <summary>
        /// Player 1 walks forward until the fighters touch.
        /// </summary>
        private void CloseIn()
        {
            game.KeyDown(Keys.D);
            // Waits on Intersects, so the loop ends on the first frame the fighters overlap, and D
            // is released straight after.
            game.FramesUntil(() => player1.Intersects(player2));
            game.KeyUp(Keys.D);
        }

        private void Attack(Keys key)
        {
            game.KeyDown(key);
            // Key down and key up arrive with no frame between them, so the move must start from
            // the press alone. The loop then runs until player 1 is idle again.
            game.KeyUp(key);
            game.FramesUntil(() => player1.CurrentMove == Move.Idle);
        }

        [Fact]
        public void AfterTheCountdownKeysWalkTheFighters()
        {
            StartMatch();
            // D is held through the countdown. Afterwards the step counter is back at 0 and player
            // 1 has not moved from 0.
            game.KeyDown(Keys.D);
            Fight();
            Assert.Equal(0, Game.Field<int>(game.State, "countdownStep"));
            Assert.Equal(0, player1.CurrentPosition);

            game.FramesUntil(() => player1.CurrentPosition < -100);
            game.KeyUp(Keys.D);
            game.Frame();
            // One frame after D is released, the position must stay the same for 100 ms: walking
            // stops when the key comes up.
            int stopped = player1.CurrentPosition;
            game.FramesFor(100);
            Assert.Equal(stopped, player1.CurrentPosition);

            game.KeyDown(Keys.A);
            game.FramesUntil(() => player1.CurrentPosition > stopped);
            // J is held while A is still down, so player 2 walks at the same time as player 1.
            game.KeyDown(Keys.J);
            game.FramesUntil(() => player2.CurrentPosition < 1000);
        }

        [Fact]
        public void AttacksInReachDamageAndPushTheOther()
        {
            StartMatch();
            Fight();
            // Player 2 leaves the arena's edge, so the pushes below don't reach it.
            game.KeyDown(Keys.J);
            game.FramesUntil(() => player2.CurrentPosition < 850);
            game.KeyUp(Keys.J);
            CloseIn();
            int touching = player1.CurrentPosition;
            game.KeyDown(Keys.D);
            game.FramesFor(100);
            // Once the fighters touch, holding D does not move player 1 any further.
            Assert.Equal(touching, player1.CurrentPosition);
            game.KeyUp(Keys.D);

            // A punch adds no kick values.
            int health = player2.Health, position = player2.CurrentPosition;
            Attack(Keys.Q);
            // A punch takes 20 health and pushes player 2 35 units further.
            Assert.Equal(new[] { health - 20, position + 35 }, new[] { player2.Health, player2.CurrentPosition });
            Assert.NotNull(Game.Field<CollideAnimation>(game.State, "ca"));

            // Against a block: a quarter of the damage and half the push. Walking can't cut the
            // punch short.
            CloseIn();
            health = player2.Health;
            position = player2.CurrentPosition;
            // Player 2 blocks with K and player 1 punches with W. D, pressed during the punch,
            // must not replace it.
            game.KeyDown(Keys.K);
            game.KeyDown(Keys.W);
            game.KeyDown(Keys.D);
            Assert.Equal(Move.LeftPunch, player1.CurrentMove);
            game.KeyUp(Keys.D);
            Attack(Keys.W);
            // A blocked punch does a quarter of the damage, 20 / 4 = 5, and half the push, 35 / 2
            // = 17 in integer division.
            Assert.Equal(new[] { health - 5, position + 17 }, new[] { player2.Health, player2.CurrentPosition });

            // A kick adds its kick values to the punch's.
            game.FramesUntil(() => player2.CurrentMove == Move.Idle);
            CloseIn();
            health = player2.Health;
            position = player2.CurrentPosition;
            Attack(Keys.Z);
            // A kick adds 5 damage and 10 push to the punch's 20 and 35.
            Assert.Equal(new[] { health - 25, position + 45 }, new[] { player2.Health, player2.CurrentPosition });
        }

        [Fact]
        public void HealthOf30EndsTheMatchWithAVictoryMenu()
        {
            StartMatch();
            // The pause menu's last button is left selected.
            game.Press(Keys.Escape);
            game.Press(Keys.Down);
            game.Press(Keys.Down);
            game.Press(Keys.Escape);
            Fight();

            // Setting health to 30 makes player 2 the winner. The victory menu is ready once the
            // shared button list holds its two buttons.
            player1.Health = 30;
            game.FramesUntil(() => ButtonList.Items.Count == 2);
            Assert.True(Is("player2Win"));
            Assert.False(Is("player1Win"));
            Assert.Equal(new[] { "Return to Main Menu", "Quit Game" }, ButtonList.Items.Select(b => Game.Field<string>(b, "text")));

            // Return picks the victory menu's first button even though the pause menu left its
            // last one selected, so the victory menu starts from its own first button.
            game.Press(Keys.Return);
            Assert.IsType<MainMenu>(game.State);
        }

        [Fact]
        public void EscapePausesAMatchChosenByKeys()
        {
            // Reaches character selection with Return twice, then moves the cursor three times
            // before confirming.
            game.Press(Keys.Return);
            game.Press(Keys.Return);
            for (int i = 0; i < 3; i++)
            {
                game.Press(Keys.Right);
            }
            game.Press(Keys.Return);
            Assert.IsType<GamePlay>(game.State);
            player1 = Game.Field<Character>(game.State, "player1");

            game.Press(Keys.Escape);
            Assert.True(Is("paused"));
            // While the game is paused, D does not start a move for player 1.
            game.KeyDown(Keys.D);
            Assert.Equal(Move.Idle, player1.CurrentMove);
            game.KeyUp(Keys.D);

            // Return on the pause menu's first button resumes the match.
            game.Press(Keys.Return);
            Assert.False(Is("paused"));

            game.Press(Keys.Escape);
            game.Press(Keys.Down);
            game.Press(Keys.Down);
            // The third pause button quits on key down alone, and disposes the form.
            game.KeyDown(Keys.Return);
            Assert.True(game.Form.IsDisposed);
        }

        [Fact]
        public void RemoteSwingPunchesAndItsHitRumbles()
        {
            StartMatch();
            Fight();
            CloseIn();
            // Battery 100 makes the remote count as on. A Y of 1.2 and a Z of 1.3, sent in two
            // reports 70 ms apart, count as a swing and give a punch.
            WiimoteState swing = DeviceTests.Remote(100);
            swing.AccelState.Y = 1.2f;
            swing.AccelState.Z = 1.3f;
            game.Remote(swing);
            Thread.Sleep(70);
            game.Remote(swing);
            Assert.Equal(Move.LeftPunch, player1.CurrentMove);

            // The hit that follows turns rumble on. After 250 ms, the next report turns it off.
            game.FramesUntil(() => game.Form.wm.Rumble);
            Thread.Sleep(250);
            game.Remote(DeviceTests.Remote(100));
            Assert.False(game.Form.wm.Rumble);
        }

        [Fact]
        public void ControllerSwingsKick()
        {
            // Two controllers are attached before the match starts. A swing of X = 900 on the
            // first gives a left kick, and X = -900 on the second gives a right kick, both for
            // player 1.
            DeviceInstance first = Manager.Attach(), second = Manager.Attach();
            first.Reading = new JoystickState { X = 900, Y = 10, Z = 900 };
            StartMatch();
            game.Frame();
            Assert.Equal(Move.LeftKick, player1.CurrentMove);

            first.Reading = new JoystickState();
            game.FramesUntil(() => player1.CurrentMove == Move.Idle);
            second.Reading = new JoystickState { X = -900, Y = 10, Z = 900 };
            game.Frame();
            Assert.Equal(Move.RightKick, player1.CurrentMove);

            // Unplugged in the match, the controllers read as idle.
            Manager.DetachAll();
            game.FramesUntil(() => player1.CurrentMove == Move.Idle);
        }
    }
}
