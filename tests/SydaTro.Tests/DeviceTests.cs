using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.DirectX.AudioVideoPlayback;
using Microsoft.DirectX.DirectInput;
using SydaTro.GameStates.GameMenus;
using WiimoteLib;
using Xunit;
using MainMenu = SydaTro.GameStates.GameMenus.MainMenu;

namespace SydaTro.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// Builds a report with only the battery and the A, Down and Home buttons set; every other
        /// field keeps its default.
        /// </summary>
        public static WiimoteState Remote(int battery, bool a = false, bool down = false, bool home = false)
        {
            WiimoteState state = new WiimoteState();
            state.Battery = battery;
            state.ButtonState.A = a;
            state.ButtonState.Down = down;
            state.ButtonState.Home = home;
            return state;
        }

        [Fact]
        public void RemoteButtonsAreTheMenuKeys()
        {
            using (Game game = new Game())
            {
                // Battery 0 reads as no remote, yet its buttons still drive the menu. Down
                // followed by a report with nothing held moves the selection to the next button.
                game.Remote(Remote(0, down: true));
                game.Remote(Remote(0));
                game.Remote(Remote(0, a: true));
                // While A is still held, a frame leaves the main menu in place. Only the report
                // that releases A, and the frame after it, opens Story.
                game.Frame();
                Assert.IsType<MainMenu>(game.State);
                game.Remote(Remote(0));
                game.Frame();
                Assert.IsType<Story>(game.State);
            }
        }

        [Fact]
        public void RemoteIsSetUpFollowsTheNunchukAndIsLetGoAtQuit()
        {
            using (Game game = new Game())
            {
                Wiimote wm = game.Form.wm;
                // The game connects the remote when it starts, asks for accelerometer reports and
                // lights only the first LED.
                Assert.True(wm.Connected);
                Assert.Equal(Wiimote.InputReport.IRAccel, wm.ReportType);
                Assert.Equal(new[] { true, false, false, false }, wm.LEDs);

                wm.PlugNunchuk(true);
                // The report type follows the Nunchuk: plugging it in switches to reports that
                // include the extension, and pulling it out switches back.
                game.Pump();
                Assert.Equal(Wiimote.InputReport.IRExtensionAccel, wm.ReportType);
                wm.PlugNunchuk(false);
                game.Pump();
                Assert.Equal(Wiimote.InputReport.IRAccel, wm.ReportType);

                // Home quits; a remote with battery is on, so its LEDs go out.
                game.Remote(Remote(100, home: true));
                game.Remote(Remote(100));
                Assert.True(game.Form.IsDisposed);
                Assert.Equal(new bool[4], wm.LEDs);
                Assert.False(wm.Connected);
            }
        }

        [Fact]
        public void ControllerKeepsTheAverageOfItsLastFourRates()
        {
            DeviceInstance pad = Manager.Attach();
            try
            {
                using (Game game = new Game())
                {
                    // Builds Controls directly over the form with a fresh clock, so the timed
                    // rates come from this test's own sleeps.
                    Controls controls = new Controls(game.Form, Stopwatch.StartNew());
                    Assert.Equal(1, controls.NumJoysticks);
                    List<float> rates = new List<float>();
                    for (int i = 1; i <= 5; i++)
                    {
                        // X rises by 100 for each reading while Y and Z stay at 1. The 10 ms sleep
                        // gives each rate a time step that is not zero.
                        pad.Reading = new JoystickState { X = 100 * i, Y = 1, Z = 1 };
                        Thread.Sleep(10);
                        Controls.ControllerState state = controls.UpdateJoystick()[0];
                        rates.Add(Game.Field<float>(state.Acceleration, "x"));
                        float average = Game.Field<float>(state.HistoryPoint, "x");
                        // The history point holds the mean of the last four rates and stays at 0
                        // until four are in. For i = 4 it is (r1+r2+r3+r4)/4, and for i = 5 it is
                        // (r2+r3+r4+r5)/4. Three decimal places allow for timing noise.
                        Assert.Equal(i < 4 ? 0 : rates.Skip(i - 4).Sum() / 4, average, 3);
                    }
                }
            }
            finally
            {
                // The Manager's controller list is static, so the pad is removed even when an
                // assertion fails.
                Manager.DetachAll();
            }
        }

        [Fact]
        public void MusicPlaysItsTracksInTurnAndStartsOver()
        {
            Game.EnterBinFolder();
            Sound music = Sound.QueueDirectory("..\\..\\Audio\\Music\\");
            // The argument true makes the list start over after its last track. The volume is set
            // after playback has begun, so the playing track must also pick it up.
            music.playList(true);
            music.Volume = -1000;
            List<Audio> tracks = Game.Field<List<Audio>>(music, "pList");
            Assert.Equal(Directory.GetFiles(@"../../Audio/Music").Length, tracks.Count);

            List<Audio> played = new List<Audio>();
            // Runs one more time than there are tracks. Ending each track in turn should start the
            // next one, and ending the last should bring back the first.
            for (int i = 0; i <= tracks.Count; i++)
            {
                Audio playing = null;
                SpinWait.SpinUntil(() => (playing = tracks.SingleOrDefault(t => t.Playing)) != null, 5000);
                Assert.NotNull(playing);
                Assert.Equal(-1000, playing.Volume);
                played.Add(playing);
                playing.End();
            }
            // The first pass plays every track exactly once, and the extra step plays the first
            // track again.
            Assert.Equal(tracks.Count, played.Take(tracks.Count).Distinct().Count());
            Assert.Same(played[0], played[tracks.Count]);

            // A track that can't be loaded is left out.
            List<string> files = new List<string> { "..\\..\\Audio\\Music\\Track1.mp3", "..\\..\\Audio\\Music\\Missing.mp3" };
            // Loading runs on a task with a five-second wait, so a load that hangs on the missing
            // file fails the test instead of blocking it.
            Task<Sound> load = Task.Run(() => new Sound(files));
            Assert.True(load.Wait(5000));
            Assert.Single(Game.Field<List<Audio>>(load.Result, "pList"));
        }

        [Fact]
        public void ASoundRepeatsAsOftenAsAsked()
        {
            Game.EnterBinFolder();
            Sound hit = new Sound("..\\..\\Audio\\Hit1.mp3");
            // Asking for 2 plays the sound twice. The first End restarts the track, and the second
            // End leaves it stopped.
            hit.playSound(2);
            Audio track = Game.Field<Audio>(hit, "snd");
            Assert.True(SpinWait.SpinUntil(() => track.Playing, 5000));
            track.End();
            Assert.True(track.Playing);
            track.End();
            Assert.False(track.Playing);
        }

        [Fact]
        public void StatsWritesTheLinesAppendedBeforeStop()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // Works in a fresh temporary folder, so exactly one out*.txt file can exist there.
            Directory.SetCurrentDirectory(folder);
            Stats stats = new Stats();
            // It doesn't keep the game from quitting.
            Assert.True(Game.Field<Thread>(stats, "writer").IsBackground);
            // Gives the writer thread time to start before lines are appended.
            Thread.Sleep(50);
            stats.Append("first");
            stats.Append("second");
            stats.Stop();
            // Join returns once the writer has finished after Stop, so everything it will write is
            // in the file.
            Game.Field<Thread>(stats, "writer").Join();

            // FileShare.ReadWrite lets the file open even if the writer still holds it. Removing
            // carriage returns makes the check pass whichever line ending is written.
            using (FileStream file = new FileStream(Directory.GetFiles(folder, "out*.txt").Single(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Assert.Equal("first\nsecond\n", new StreamReader(file).ReadToEnd().Replace("\r", ""));
            }
        }
    }
}
