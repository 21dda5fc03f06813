/*
 * Wraps DirectInput keyboard, mouse and attached game controllers behind one object bound to a
 * form and a shared stopwatch. The constructor creates and acquires every device at once, so later
 * calls expect acquired devices. UpdateKeyboard and UpdateMouse return current snapshots.
 * UpdateJoystick polls each ControllerState, which turns axis readings into per-millisecond rates
 * and keeps a rolling average of the last numHistory samples in HistoryPoint.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;
using System.Diagnostics;
using System.Text;

namespace SydaTro
{
    /// <summary>
    /// Keeps all the DirectInput stuff in one place so it can be extended from there.
    /// </summary>
    public class Controls
    {
        private Device keyboard;
        private Device mouse;
        /// <summary>
        /// One entry per controller found attached during construction. Controllers plugged in
        /// later are not picked up, and NumJoysticks stays at this count.
        /// </summary>
        private List<ControllerState> joystickStates;
        private Form target;
        private int _numJoysticks;
        private Stopwatch timer;

        /// <summary>
        /// Size of each controller's sample history. HistoryPoint stays at zero until this many
        /// samples have been queued.
        /// </summary>
        private static int numHistory = 4;

        /// <summary>
        /// Three-component value used for controller samples and their averages. Because it is a
        /// struct, its operators change copies of their operands and return them, so the caller's
        /// values are left untouched.
        /// </summary>
        public struct Point
        {
            float x, y, z;

            public Point(float x, float y, float z)
            {
                this.x = x;
                this.y = y;
                this.z = z;
            }

            public static Point operator +(Point p1, Point p2)
            {
                p1.x = p1.x + p2.x;
                p1.y = p1.y + p2.y;
                p1.z = p1.z + p2.z;
                return  p1;
            }
            public double Magnitude
            {
                get
                {
                    // Any nonzero vector gives a positive sum, so only the zero vector takes the
                    // return-0 path. Otherwise the result is the Euclidean length minus 133, which
                    // is negative for short vectors: (30, 40, 0) has length 50 and gives -83.
                    double val = Math.Pow(x, 2) + Math.Pow(y, 2) + Math.Pow(z, 2);
                    if (val > 0)
                    {
                        return Math.Sqrt(val)-133;
                    }
                    return 0;
                }
            }
            public int MagMod
            {
                get
                {
                    // Magnitude is divided by 25 and rounded to the nearest integer. For example,
                    // a Magnitude of 62 gives 2.48 and rounds to 2, while 63 gives 2.52 and rounds
                    // to 3.
                    return (int)Math.Round(Magnitude/25);
                }
            }
            /// <summary>
            /// Divides each component by pd. GetMoves uses this to turn the summed history into its
            /// mean.
            /// </summary>
            public static Point operator /(Point p1, long pd)
            {
                p1.x = p1.x / pd;
                p1.y = p1.y / pd;
                p1.z = p1.z / pd;
                return p1;
            }
            public override string ToString()
            {
                StringBuilder str = new StringBuilder();
                str.Append("(");
                str.Append(x);
                str.Append(",");
                str.Append(y);
                str.Append(",");
                str.Append(z);
                str.Append(") P:");
                str.Append(Math.Round(Pitch, 2).ToString("##0.0"));
                str.Append(" R:");
                str.Append(Math.Round(Roll, 2).ToString("##0.0"));
                str.Append("\n");
                return str.ToString();
            }
            public double Pitch
            {
                get
                {
                    // Angle in radians of x against the length of the (y, z) part, between -π/2
                    // and π/2; (1, 0, 1) gives atan(1) ≈ 0.785. When y and z are both zero, the
                    // double division gives infinity and the result is ±π/2, or NaN if x is zero
                    // too.
                    return Math.Atan(x / Math.Sqrt(Math.Pow(y, 2) + Math.Pow(z, 2)));
                }
            }
            public double Roll
            {
                get
                {
                    // Same as Pitch with y in place of x, measured against the length of the (x,
                    // z) part.
                    return Math.Atan(y / Math.Sqrt(Math.Pow(x, 2) + Math.Pow(z, 2)));
                }
            }
        }

        public int NumJoysticks
        {
           get
           {
               return _numJoysticks;
           }
        }

        public Controls(Form f, Stopwatch timer)
        {            
            target = f;
            this.timer = timer;
            InitDevices();
        }

        private void InitDevices()
        {
            keyboard = new Device(SystemGuid.Keyboard);
            mouse = new Device(SystemGuid.Mouse);
            joystickStates = new List<ControllerState>();

            foreach (DeviceInstance device in Manager.GetDevices(DeviceClass.GameControl, EnumDevicesFlags.AttachedOnly))
            {
                // Every controller gets its own ControllerState on the same stopwatch, so all rate
                // calculations use one clock.
                joystickStates.Add(new ControllerState(new Device(device.InstanceGuid),timer));
            }


            _numJoysticks = joystickStates.Count;

            if (_numJoysticks > 0)
            {
                foreach (ControllerState ctlState in joystickStates)
                {
                    foreach (DeviceObjectInstance deviceObject in ctlState.RawDevice.Objects)
                    {
                        // Only objects whose id carries the axis flag get a range, so every axis
                        // reports values from -2000 to +2000. Buttons and other objects are left
                        // unchanged.
                        if ((deviceObject.ObjectId & (int)DeviceObjectTypeFlags.Axis) != 0)
                        {
                            ctlState.RawDevice.Properties.SetRange(
                                ParameterHow.ById,
                                deviceObject.ObjectId,
                                new InputRange(-2000, +2000));
                        }
                    }
                    // In absolute mode, axis readings are positions within that range rather than
                    // changes since the last poll.
                    ctlState.RawDevice.Properties.AxisModeAbsolute = true;
                    // Non-exclusive background access lets input be read while the form is not in
                    // the foreground, without locking other applications out of the device.
                    ctlState.RawDevice.SetCooperativeLevel(
                        target,
                        CooperativeLevelFlags.NonExclusive
                        | CooperativeLevelFlags.Background);

                    // Acquire the joystick
                    ctlState.RawDevice.Acquire();

                }
            }


            // The mouse is also in absolute mode, so CurrentMouseState gives accumulated
            // coordinates rather than per-poll movement.
            mouse.Properties.AxisModeAbsolute = true;
            keyboard.SetCooperativeLevel(target, CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.Background);
            mouse.SetCooperativeLevel(target, CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.Background);
                          
            keyboard.Acquire();
            mouse.Acquire();         
        }

        public Key[] UpdateKeyboard()
        {
            // Returns only the keys held at this moment, so a key pressed and released between
            // calls is never seen.
            return keyboard.GetPressedKeys();
        }
      
        public MouseState UpdateMouse()
        {
            return mouse.CurrentMouseState;
        }

        /// <summary>
        /// Polls every controller in list order. The same list object is returned each time, so
        /// callers read the updated states through it.
        /// </summary>
        public List<ControllerState> UpdateJoystick()
        {
            foreach (ControllerState joystick in joystickStates)
            {                
                joystick.Update();           
            }
            return joystickStates;
        }
        
        public class ControllerState
        {
            private Device _rawDevice;

            /// <summary>
            /// Latest axis reading divided by the milliseconds since the previous accepted sample.
            /// </summary>
            private Point _acceleration;

            private Stopwatch timer;
            /// <summary>
            /// Stopwatch time of the last accepted sample. timeFrame is the gap between it and the
            /// current poll.
            /// </summary>
            private long timeElapsed;
            private long timeFrame;

            private Point historyPoint;
            private Queue<Point> history;           

            public Point HistoryPoint
            {
                get { return historyPoint; }
            }

            public ControllerState(Device rawDevice, Stopwatch timer)
            {
                this.timer = timer;
                timeElapsed = timer.ElapsedMilliseconds;
                _rawDevice = rawDevice;
                history = new Queue<Point>(numHistory);
            }

            public void Reset()
            {
            }

            public void Update()
            {
                // The interval is measured from the last accepted sample, not the last poll, so
                // rejected polls lengthen the next interval.
                timeFrame = timer.ElapsedMilliseconds - timeElapsed;
                JoystickState state = CurrentJoystickState;
                // A sample is taken only when all three axes are nonzero. A reading with any axis
                // at exactly zero, including the default state returned after a read failure,
                // leaves the acceleration and history unchanged.
                if (state.X != 0 && state.Y != 0 && state.Z != 0)
                {
                    try
                    {
                        // Int axis values divided by the long interval give whole-number
                        // quotients; X = 1000 over 30 ms gives 33. A zero interval throws, the
                        // catch drops that sample, and timeElapsed is not advanced.
                        _acceleration = new Point(state.X / timeFrame, state.Y / timeFrame, state.Z / timeFrame);
                        timeElapsed = timer.ElapsedMilliseconds;
                        // The queue holds at most numHistory samples, so the oldest one is dropped
                        // before a new one is added.
                        if (history.Count >= numHistory)
                        {
                            history.Dequeue();
                        }
                        history.Enqueue(_acceleration);
                    }
                    catch (Exception)
                    { }
                }
                // The average is recomputed on every poll, even when no new sample was accepted.
                GetMoves();
            }

            public void GetMoves()
            {
                // Starts from zero on each call, so a history shorter than numHistory yields (0,
                // 0, 0).
                historyPoint = new Point(0, 0, 0);
                if (history.Count >= numHistory)
                {
                    foreach (Point p in history)
                    {
                        historyPoint += p;
                    }
                    // Mean of the four samples: X values 8, 4, 0 and -4 sum to 8 and divide to 2.
                    historyPoint /= numHistory;
                }
            }

            public Device RawDevice
            {
                get { return _rawDevice; }
            }

            public Point Acceleration
            {
                get { return _acceleration; }
            }
            public int JoystickId
            {
                get { return _rawDevice.Properties.JoystickId; }
            }

            public JoystickState CurrentJoystickState
            {
                get {
                    try
                    {
                        // Any read failure, such as a lost device, becomes a default JoystickState
                        // with zero axes, which Update then ignores.
                        return _rawDevice.CurrentJoystickState;
                    }
                    catch (Exception)
                    {
                        return new JoystickState();
                    }
               
                }
            }
        }
    }
}
