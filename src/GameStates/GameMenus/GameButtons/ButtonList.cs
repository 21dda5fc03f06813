/*
 * Holds the one shared set of menu buttons and routes keyboard and mouse input to them. Everything
 * is static, so all menus share the list and the selection, and a menu must Clear before adding
 * its own buttons. Arrow keys move a selection index clamped to the list bounds, and Return or
 * Space clicks the selected button. Mouse events hit-test each button's rectangle, edges included.
 * A hover sound plays only when a button changes into the Over state.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SydaTro.GameStates.GameMenus.GameButtons
{
    public class ButtonList
    {
        /// <summary>
        /// Clear sets it back to the first button, so a new menu starts from there.
        /// </summary>
        private static int selectedIndex = 0;
        private static List<IGameButton> gbs = new List<IGameButton>();

        public static void Add(IGameButton gb)
        {
            gbs.Add(gb);
        }

        public static List<IGameButton> Items
        {
            get { return gbs; }
        }

        public static void Input(InputMethod im, System.EventArgs e)
        {
            if (im == InputMethod.OnKeyDown)
            {
                KeyEventArgs ke = (KeyEventArgs)e;
                if (ke.KeyCode == Keys.Return || ke.KeyCode == Keys.Space)
                {
                    // Throws if the list is empty.
                    gbs[selectedIndex].DoClick();
                    return;
                }
                else if (ke.KeyCode == Keys.Up || ke.KeyCode == Keys.Down || ke.KeyCode == Keys.Left || ke.KeyCode == Keys.Right)
                {
                    if (ke.KeyCode == Keys.Up || ke.KeyCode == Keys.Left)
                    {
                        // Up and Left stop at the first button rather than wrapping, so index 0
                        // stays 0.
                        selectedIndex = (selectedIndex > 0) ? selectedIndex - 1 : 0;
                    }
                    else if (ke.KeyCode == Keys.Down || ke.KeyCode == Keys.Right)
                    {

                        // Down and Right stop at the last button: with three buttons, index 2
                        // stays 2.
                        selectedIndex = (selectedIndex < gbs.Count - 1) ? selectedIndex + 1 : gbs.Count - 1;
                    }
                    // Every button is rewritten so that only the selected one is Over. This also
                    // clears any Down or Over state left by the mouse.
                    for (int i = 0; i < gbs.Count; i++)
                    {
                        if (i == selectedIndex)
                        {
                            // The sound plays only if the selected button was not already
                            // highlighted, so pressing against either end of the list is silent.
                            if (gbs[i].State != ButtonState.Over)
                            {
                                Sound s = new Sound("..\\..\\Audio\\Ting.mp3");
                                s.playSound();
                            }
                            gbs[i].State = ButtonState.Over;

                        }
                        else
                        {
                            gbs[i].State = ButtonState.Idle;
                        }
                    }
                    return;
                }
            }
            else
            {


                if (im == InputMethod.OnMouseMove)
                {
                    MouseEventArgs me = (MouseEventArgs)e;
                    foreach (IGameButton gb in gbs)
                    {
                        // The test is inclusive on all sides, so a point exactly at Left + Width
                        // or Top + Height still counts as inside.
                        if (me.X >= gb.Left && me.X <= gb.Left + gb.Width && me.Y >= gb.Top && me.Y <= gb.Top + gb.Height)
                        {
                            // Staying over a button that is already highlighted changes nothing
                            // and plays no sound. Moving off a button resets it to Idle.
                            if (gb.State != ButtonState.Over)
                            {
                                gb.State = ButtonState.Over;
                                Sound s = new Sound("..\\..\\Audio\\Ting.mp3");
                                s.playSound();
                            }
                        }
                        else
                        {
                            gb.State = ButtonState.Idle;
                        }
                    }
                }
                else if (im == InputMethod.OnMouseDown)
                {
                    MouseEventArgs me = (MouseEventArgs)e;
                    foreach (IGameButton gb in gbs)
                    {
                        if (me.X >= gb.Left && me.X <= gb.Left + gb.Width && me.Y >= gb.Top && me.Y <= gb.Top + gb.Height)
                        {
                            // Shows the pressed texture on every button under the pointer and
                            // returns all others to Idle.
                            gb.State = ButtonState.Down;
                        }
                        else
                        {
                            gb.State = ButtonState.Idle;
                        }
                    }
                }
                else if (im == InputMethod.OnMouseClick)
                {
                    MouseEventArgs me = (MouseEventArgs)e;
                    foreach (IGameButton gb in gbs)
                    {
                        // Only the first button in list order that contains the point is clicked.
                        // The method then returns at once, so overlapping buttons never both fire.
                        if (me.X >= gb.Left && me.X <= gb.Left + gb.Width && me.Y >= gb.Top && me.Y <= gb.Top + gb.Height)
                        {
                            gb.DoClick();
                            return;
                        }
                    }
                }
            }
        }

        public static void Clear()
        {
            gbs.Clear();
            selectedIndex = 0;
        }

        public static void Render(GameForm gf)
        {
            foreach (IGameButton gb in gbs)
            {
                // Buttons are drawn in insertion order, so later ones appear over earlier ones
                // where they overlap.
                gb.Draw(gf);
            } 
        }

    }
}
