using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SydaTro.GameStates;
using WiimoteLib;
using Xunit;

// The game keeps its state in statics (ButtonList) and reads files from the working directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydaTro.Tests
{
    /// <summary>
    /// Starts the game as GameForm.Main does, and plays it as the form's own events would.
    /// </summary>
    public class Game : IDisposable
    {
        public readonly GameForm Form;

        public Game()
        {
            EnterBinFolder();
            Form = new GameForm();
            Form.Show();
            GameLoad gm = new GameLoad(Form);
            Form.gs = gm;
            Form.gs.Load();
            Frame();
        }

        /// <summary>
        /// The game reads its files from ..\..\, so it runs from src/bin/Debug.
        /// </summary>
        public static void EnterBinFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Graphics")))
            {
                dir = dir.Parent;
            }
            Directory.SetCurrentDirectory(Path.Combine(dir.FullName, "src", "bin", "Debug"));
        }

        public IGameState State
        {
            get { return Form.gs; }
        }

        /// <summary>
        /// One pass of the form's paint loop: Render, Update, Invalidate.
        /// </summary>
        public void Frame()
        {
            Call(Form, "OnPaint", new PaintEventArgs(Form.CreateGraphics(), Form.ClientRectangle));
        }

        /// <summary>
        /// Runs frames until the condition holds, for at most five seconds.
        /// </summary>
        public void FramesUntil(Func<bool> condition)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(sw.ElapsedMilliseconds < 5000, "timed out");
                Frame();
                Thread.Sleep(2);
            }
        }

        public void FramesFor(int milliseconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            FramesUntil(() => sw.ElapsedMilliseconds >= milliseconds);
        }

        public void KeyDown(Keys key)
        {
            Call(Form, "OnKeyDown", new KeyEventArgs(key));
        }

        public void KeyUp(Keys key)
        {
            Call(Form, "OnKeyUp", new KeyEventArgs(key));
        }

        /// <summary>
        /// A key pressed and released by a player, so frames pass while it is held.
        /// </summary>
        public void Press(Keys key)
        {
            KeyDown(key);
            Frame();
            KeyUp(key);
            Frame();
        }

        /// <summary>
        /// The Wii remote sends a report, and the form runs what its handler posted.
        /// </summary>
        public void Remote(WiimoteState state)
        {
            Form.wm.Report(state);
            Pump();
        }

        /// <summary>
        /// Runs what the remote's handlers posted to the form. The form is hidden meanwhile, as its
        /// paint loop would otherwise never let the queue run dry.
        /// </summary>
        public void Pump()
        {
            Form.Visible = false;
            Application.DoEvents();
            if (!Form.IsDisposed)
            {
                Form.Visible = true;
            }
        }

        public void MouseMove(int x, int y)
        {
            Call(Form, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
        }

        /// <summary>
        /// A left click at a point, in the order Windows Forms raises its events, then a frame.
        /// </summary>
        public void Click(int x, int y)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            MouseMove(x, y);
            Call(Form, "OnMouseDown", e);
            Call(Form, "OnMouseClick", e);
            Call(Form, "OnMouseUp", e);
            Frame();
        }

        public void Dispose()
        {
            Form.Dispose();
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static void Call(object target, string method, EventArgs e)
        {
            MethodInfo m = null;
            for (Type t = target.GetType(); m == null; t = t.BaseType)
            {
                m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            }
            m.Invoke(target, new object[] { e });
        }
    }
}
