/*
 * Event data holding one Move, set at construction and exposed read-only.
 */
using System;
namespace SydaTro.GameStates.GamePlay.Characters
{
    public class MoveEventArgs : EventArgs
    {
        private Move move;

        public Move Move
        {
            get { return move; }
        }

        public MoveEventArgs(Move Move)
        {
            move = Move;
        }
    }
}
