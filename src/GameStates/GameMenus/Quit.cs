/*
 * A closing game state. Load switches off all four LEDs through wm when the form reports a
 * connection, then closes the main form; its other members do nothing.
 */
using System;

namespace SydaTro.GameStates.GameMenus
{
    public class Quit : IGameState
    {
        /// <summary>
        /// Closes everything off
        /// </summary>
        GameReference gr;

        public Quit(GameReference gr)
        {
            this.gr = gr;
        }

        public void ChangeState(IGameState ns)
        {            
        }

        public void Load()
        {
            if (gr.frm.IsConnected)
            {
                gr.frm.wm.SetLEDs(false, false, false, false);
            }
            gr.frm.Close();
        }

        public void Update()
        {

        }

        public void Render()
        {

        }

        public void Input(InputMethod im, EventArgs e)
        {

        }
    }
}
