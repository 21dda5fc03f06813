// Stand-in for WiimoteLib: no Wii remote can be had here. The remote connects idle, with Battery 0,
// which the game reads as no remote. It keeps the LEDs, rumble and report type last set, and
// raises its events when a test hands it a state to report or plugs a Nunchuk in or out.
using System;

namespace WiimoteLib
{
    public enum ExtensionType { None, Nunchuk }

    public struct AccelState
    {
        public float X, Y, Z;
    }

    public struct ButtonState
    {
        public bool A, B, Home, Up, Down, Left, Right;
    }

    public struct NunchukState
    {
        public AccelState AccelState;
        public float X, Y;
        public bool C, Z;
    }

    public class WiimoteState
    {
        public AccelState AccelState;
        public ButtonState ButtonState;
        public NunchukState NunchukState;
        public ExtensionType ExtensionType;
        public int Battery;
    }

    public class WiimoteChangedEventArgs : EventArgs
    {
        public readonly WiimoteState WiimoteState;

        public WiimoteChangedEventArgs(WiimoteState state)
        {
            WiimoteState = state;
        }
    }

    public class WiimoteExtensionChangedEventArgs : EventArgs
    {
        public readonly bool Inserted;

        public WiimoteExtensionChangedEventArgs(bool inserted)
        {
            Inserted = inserted;
        }
    }

    public class Wiimote
    {
        public enum InputReport { IRAccel, IRExtensionAccel }

        public event EventHandler<WiimoteChangedEventArgs> WiimoteChanged;
        public event EventHandler<WiimoteExtensionChangedEventArgs> WiimoteExtensionChanged;

        public WiimoteState WiimoteState = new WiimoteState();
        public bool Connected;
        public InputReport ReportType;
        public bool[] LEDs = new bool[4];
        public bool Rumble;

        public void Connect()
        {
            Connected = true;
        }

        public void Disconnect()
        {
            Connected = false;
        }

        public void SetReportType(InputReport type, bool continuous)
        {
            ReportType = type;
        }

        public void SetLEDs(bool led1, bool led2, bool led3, bool led4)
        {
            LEDs = new bool[] { led1, led2, led3, led4 };
        }

        public void SetRumble(bool on)
        {
            Rumble = on;
        }

        /// <summary>
        /// Stand-in only: the remote sends a report of this state.
        /// </summary>
        public void Report(WiimoteState state)
        {
            WiimoteState = state;
            if (WiimoteChanged != null)
            {
                WiimoteChanged(this, new WiimoteChangedEventArgs(state));
            }
        }

        /// <summary>
        /// Stand-in only: a Nunchuk is plugged in or pulled out.
        /// </summary>
        public void PlugNunchuk(bool inserted)
        {
            WiimoteState.ExtensionType = inserted ? ExtensionType.Nunchuk : ExtensionType.None;
            if (WiimoteExtensionChanged != null)
            {
                WiimoteExtensionChanged(this, new WiimoteExtensionChangedEventArgs(inserted));
            }
        }
    }
}
