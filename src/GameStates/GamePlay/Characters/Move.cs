namespace SydaTro.GameStates.GamePlay.Characters
{
    /// <summary>
    /// Enumeration of all of the character moves.
    /// </summary>
    public enum Move
    {
        /// <summary>
        /// Moves a character can perform, including movement and idle as well as attacks.
        /// </summary>
        RightKick,
        LeftKick,
        LeftPunch,
        RightPunch,
        Jump,
        Block,
        MoveForward,
        MoveBack,
        Idle
    }
}
