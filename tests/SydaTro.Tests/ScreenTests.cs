/*
 * Drives a Game through its menus with simulated key presses and mouse clicks, then checks which
 * screen state it reaches after each input. Each test starts from a new Game on the main menu. It
 * moves the selection with Down and Return, or clicks at fixed pixel positions, and then reads
 * game.State. Fields such as loaded text, chosen characters and button images are read by name
 * through Game.Field and compared with expected values. Text files are loaded by relative path, so
 * the tests depend on the working directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SydaTro.GameStates.GameMenus;
using SydaTro.GameStates.GameMenus.GameButtons;
using SydaTro.GameStates.GamePlay.Characters;
using SydaTro.GameStates.GamePlay.GameLevels;
using Xunit;
using MainMenu = SydaTro.GameStates.GameMenus.MainMenu;

namespace SydaTro.Tests
{
    public class ScreenTests
    {
        // Play Game, the main menu's first button: 739 pixels wide from x 147, 41 high from y 420.
        public const int PlayGame = 440;

        [Fact]
        public void StoryScrollsItsLinesUntilAKeyIsPressed()
        {
            using (Game game = new Game())
            {
                // Opened by keys, whose release comes after the story is current.
                game.Press(Keys.Down);
                game.Press(Keys.Return);
                Assert.IsType<Story>(game.State);
                // The story's lines must equal the file's lines exactly and in order, read from a
                // path relative to the working directory.
                Assert.Equal(File.ReadAllLines(@"../../Text/Story2.txt"), Game.Field<List<string>>(game.State, "StoryText"));

                // Moving the mouse and running a frame with no key down must leave the story
                // showing.
                game.MouseMove(10, 10);
                game.Frame();
                Assert.IsType<Story>(game.State);
                game.Press(Keys.Space);
                Assert.IsType<MainMenu>(game.State);
            }
        }

        [Fact]
        public void HowToPlayShowsTwoPagesThenTheMainMenu()
        {
            using (Game game = new Game())
            {
                game.Press(Keys.Down);
                game.Press(Keys.Down);
                game.Press(Keys.Return);
                Assert.IsType<HowToPlay>(game.State);
                game.Press(Keys.Space);
                Assert.IsType<HowToPlay2>(game.State);
                game.Press(Keys.Space);
                Assert.IsType<MainMenu>(game.State);
            }
        }

        [Fact]
        public void CreditsShowItsLinesUntilAKeyIsPressed()
        {
            using (Game game = new Game())
            {
                // Four Downs move the selection from Play Game at index 0 to Credits at index 4.
                for (int i = 0; i < 4; i++)
                {
                    game.Press(Keys.Down);
                }
                game.Press(Keys.Return);
                Assert.IsType<Credits>(game.State);
                Assert.Equal(File.ReadAllLines(@"../../Text/Credits.txt"), Game.Field<List<string>>(game.State, "CreditText"));
                game.Press(Keys.Space);
                Assert.IsType<MainMenu>(game.State);
            }
        }

        [Fact]
        public void ChoosingBothFightersStartsTheMatch()
        {
            using (Game game = new Game())
            {
                game.Click(500, PlayGame);
                Assert.IsType<CharSelect>(game.State);
                Assert.Equal(4, ButtonList.Items.OfType<CharButton>().Count());

                // This first pick alone keeps character select open, and the match starts only
                // once the second player picks.
                game.Click(100, 400);
                Assert.IsType<CharSelect>(game.State);
                game.Click(850, 400);

                Assert.IsType<GameStates.GamePlay.GamePlay>(game.State);
                Character player1 = Game.Field<Character>(game.State, "player1");
                Character player2 = Game.Field<Character>(game.State, "player2");
                IGameLevel level = Game.Field<IGameLevel>(game.State, "Level");
                // Either level is accepted, since the test does not fix which one is loaded.
                Assert.True(level is Cataclysm || level is Volcanus);
                // Player 1 starts at position 0 and player 2 at 1000, both at the level's player
                // height.
                Assert.Equal(new object[] { "Rockslide", 0, level.PlayerHeight }, new object[] { player1.CharName, player1.CurrentPosition, player1.CurrentY });
                Assert.Equal(new object[] { "Tempest", 1000, level.PlayerHeight }, new object[] { player2.CharName, player2.CurrentPosition, player2.CurrentY });
            }
        }

        [Fact]
        public void AChangedPickUnpressesOnlyThatPlayersEarlierFighter()
        {
            using (Game game = new Game())
            {
                game.Click(500, PlayGame);
                // Taken before the clicks, so index i pairs with the i-th expected image name
                // below.
                List<IGameButton> buttons = ButtonList.Items.ToList();
                game.Click(100, 400);
                game.Click(350, 400);
                game.Click(600, 400);

                // The 350 click replaced player 1's Rockslide with Tempest, while the 600 click
                // went to player 2.
                Assert.Equal("Tempest", Game.Field<Character>(game.State, "player1").CharName);
                // What each button draws after the last click: player 1's Rockslide is normal
                // again, Tempest and player 2's Rockslide are pressed.
                Assert.Equal(
                    new[] { "btnO", "btnDownO", "btnDownO", "btnO" }.Select((name, i) => Game.Field<object>(buttons[i], name)),
                    buttons.Select(b => Game.Field<object>(b, "curState")));
            }
        }

        [Fact]
        public void EscapeLeavesCharacterSelectForTheMainMenu()
        {
            using (Game game = new Game())
            {
                game.Click(500, PlayGame);
                game.Click(350, 400);
                // Escape returns to the main menu even after one fighter has been picked.
                game.Press(Keys.Escape);
                Assert.IsType<MainMenu>(game.State);
            }
        }
    }
}
