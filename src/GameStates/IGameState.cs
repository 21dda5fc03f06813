using System;

namespace SydaTro.GameStates
{
    /// <summary>
    /// One screen of the game; the form runs whichever state is current.
    /// </summary>
    public interface IGameState
    {
        /// <summary>
        /// Everything that needs to be created gets implemented here
        /// </summary>
        void Load();

        /// <summary>
        /// Everything that needs to get done only on a state change gets done here
        /// </summary>
        void Update();

        /// <summary>
        /// DO NOT PERFORM UPDATES HERE. Draw computer graphics using this method.
        /// </summary>
        void Render();

        /// <summary>
        /// OnMouseDown, OnMouseUp, OnMouseMove, and OnMouseWheel all get logged here.
        /// </summary>
        void Input(InputMethod im, EventArgs e);

        /// <summary>
        /// Changes the current state over as soon as possible
        /// </summary>
        void ChangeState(IGameState ns);
    }

    /// <summary>
    /// Explicit values, so reordering the members does not change their meaning.
    /// </summary>
    public enum InputMethod : int { 
        OnKeyDown = 0,
        OnKeyUp = 1,
        OnMouseDown = 2,
        OnMouseUp = 3,
        OnMouseMove = 4,
        OnMouseWheel = 5,
        OnFormClosed = 6,
        OnMouseClick = 7,
        OnDoMove = 8,
        OnUndoMove = 9
    }
}
