/*
 * Defines what a menu button exposes to ButtonList: drawing, position and size for hit tests, a
 * three-value visual state, and a click action.
 */
using System.Windows.Forms;
using SydaTro.GameStates.GamePlay;
using SydaTro.GameStates.GamePlay.GameLevels;

namespace SydaTro.GameStates.GameMenus.GameButtons
{
    public enum ButtonState 
    {
       Idle, Over, Down
    }


    public delegate void Click(IGameState gs, GameReference gr);

    public interface IGameButton
    {

        void Draw(GameForm gf);

        void Reset();

        void DoClick();

        ButtonState State { get; set; }

        int Left { get; set; }

        int Top { get; set; }

        int Width { get; }

        int Height { get; }

    }
}
