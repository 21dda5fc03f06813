/*
 * Checks that a new Game opens on the main menu and that its buttons carry these five labels in
 * this order, read from each button's text field.
 */
using System.Linq;
using SydaTro.GameStates.GameMenus;
using SydaTro.GameStates.GameMenus.GameButtons;
using Xunit;

namespace SydaTro.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesTheMainMenuWithItsFiveButtons()
        {
            using (Game game = new Game())
            {
                Assert.IsType<MainMenu>(game.State);
                Assert.Equal(new[] { "Play Game", "Story", "How To Play", "Quit", "Credits" },
                    ButtonList.Items.Select(b => Game.Field<string>(b, "text")));
            }
        }
    }
}
