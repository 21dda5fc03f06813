/*
 * Carries shared objects between game states: the Direct3D device, the form, both characters, the
 * level and a loaded flag. Each constructor creates its own disabled BooleanSwitch, which states
 * lock on and enable to signal that loading is done. Fields that a constructor does not take stay
 * null.
 */
using Microsoft.DirectX.Direct3D;
using SydaTro.GameStates.GamePlay.GameLevels;
using SydaTro.GameStates.GamePlay.Characters;

namespace SydaTro.GameStates
{
    public class GameReference
    {
        public Device device;
        public GameForm frm;
        /// <summary>
        /// Used as a flag and as a lock object, not for tracing, so a new reference always starts
        /// unloaded.
        /// </summary>
        public System.Diagnostics.BooleanSwitch loaded;
        public Character player1;
        public Character player2;
        public IGameLevel Level;

        public GameReference(Device device, GameForm gf, Character player1, Character player2,
                                IGameLevel Level)
        {
            this.device = device;
            frm = gf;
            loaded = new System.Diagnostics.BooleanSwitch("Loaded Bool", "");
            loaded.Enabled = false;
            this.player1 = player1;
            this.player2 = player2;
            this.Level = Level;

        }

        public GameReference(Device device, GameForm gf, Character player1, Character player2)
        {
            this.device = device;
            frm = gf;
            loaded = new System.Diagnostics.BooleanSwitch("Loaded Bool", "");
            loaded.Enabled = false;
            this.player1 = player1;
            this.player2 = player2;

        }

        public GameReference(Device device, GameForm gf)
        {
            this.device = device;
            frm = gf;
            loaded = new System.Diagnostics.BooleanSwitch("Loaded Bool", "");
            loaded.Enabled = false;
        }
    }


}
