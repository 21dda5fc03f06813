// Stand-in for Managed DirectX 1.1, Microsoft.DirectX.DirectInput. No input device can be had
// here: the keyboard and mouse report nothing pressed, and the only game controllers are those
// that a test attaches with Manager.Attach and gives a reading. Once unplugged (DetachAll), a
// controller has lost its input and can't be read.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
    public enum DeviceClass { GameControl }
    public enum EnumDevicesFlags { AttachedOnly }
    public enum ParameterHow { ById }
    public enum DeviceObjectTypeFlags { Axis = 3 }
    public enum Key { }

    [Flags]
    public enum CooperativeLevelFlags { NonExclusive = 2, Background = 8 }

    public static class SystemGuid
    {
        public static readonly Guid Keyboard = Guid.NewGuid();
        public static readonly Guid Mouse = Guid.NewGuid();
    }

    public struct InputRange
    {
        public int Min, Max;

        public InputRange(int min, int max)
        {
            Min = min;
            Max = max;
        }
    }

    public struct JoystickState
    {
        public int X, Y, Z;
    }

    public struct MouseState
    {
    }

    /// <summary>
    /// An attached game controller. Reading is what the controller reports, as a test sets it.
    /// </summary>
    public class DeviceInstance
    {
        public readonly Guid InstanceGuid = Guid.NewGuid();
        public JoystickState Reading;
    }

    public class DeviceObjectInstance
    {
        public int ObjectId;
    }

    public class DeviceProperties
    {
        public bool AxisModeAbsolute;

        public int JoystickId
        {
            get { return 0; }
        }

        public void SetRange(ParameterHow parameterHow, int obj, InputRange range)
        {
        }
    }

    public static class Manager
    {
        private static readonly List<DeviceInstance> attached = new List<DeviceInstance>();

        public static List<DeviceInstance> GetDevices(DeviceClass deviceClass, EnumDevicesFlags flags)
        {
            return new List<DeviceInstance>(attached);
        }

        /// <summary>
        /// Stand-in only: plugs a game controller in.
        /// </summary>
        public static DeviceInstance Attach()
        {
            DeviceInstance controller = new DeviceInstance();
            attached.Add(controller);
            return controller;
        }

        /// <summary>
        /// Stand-in only: unplugs every game controller.
        /// </summary>
        public static void DetachAll()
        {
            attached.Clear();
        }

        internal static DeviceInstance Find(Guid instanceGuid)
        {
            return attached.Find(d => d.InstanceGuid == instanceGuid);
        }
    }

    public class InputLostException : DirectXException
    {
    }

    public class Device
    {
        // The attached controller this device reads; null for the keyboard and the mouse.
        private DeviceInstance controller;
        private DeviceProperties properties = new DeviceProperties();

        public Device(Guid deviceGuid)
        {
            controller = Manager.Find(deviceGuid);
        }

        public DeviceProperties Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// A game controller has an X, a Y and a Z axis.
        /// </summary>
        public List<DeviceObjectInstance> Objects
        {
            get
            {
                List<DeviceObjectInstance> objects = new List<DeviceObjectInstance>();
                for (int axis = 0; controller != null && axis < 3; axis++)
                {
                    objects.Add(new DeviceObjectInstance { ObjectId = (axis << 8) | (int)DeviceObjectTypeFlags.Axis });
                }
                return objects;
            }
        }

        public JoystickState CurrentJoystickState
        {
            get
            {
                if (controller != null && Manager.Find(controller.InstanceGuid) == null)
                {
                    throw new InputLostException();
                }
                return controller != null ? controller.Reading : new JoystickState();
            }
        }

        public MouseState CurrentMouseState
        {
            get { return new MouseState(); }
        }

        public Key[] GetPressedKeys()
        {
            return new Key[0];
        }

        public void SetCooperativeLevel(Control parent, CooperativeLevelFlags flags)
        {
        }

        public void Acquire()
        {
        }
    }
}
