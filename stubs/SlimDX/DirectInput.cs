// Replacement for SlimDX's DirectInput, which wraps a Windows API and which no package
// registry serves: the members that Form1 calls, reading a game controller through the
// Linux joystick API from the devices /dev/input/js0, js1 ...
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace SlimDX
{
    public struct Result
    {
        internal Result(bool isSuccess)
        {
            this.IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; }
    }
}

namespace SlimDX.DirectInput
{
    public enum DeviceClass
    {
        GameController
    }

    public enum DeviceEnumerationFlags
    {
        AttachedOnly
    }

    [Flags]
    public enum CooperativeLevel
    {
        Exclusive = 1,
        Foreground = 4
    }

    [Flags]
    public enum ObjectDeviceType
    {
        Axis = 3
    }

    public class DirectInputException : Exception
    {
        public DirectInputException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class DeviceInstance
    {
        internal DeviceInstance(Guid instanceGuid)
        {
            this.InstanceGuid = instanceGuid;
        }

        public Guid InstanceGuid { get; }
    }

    public class DeviceObjectInstance
    {
        internal DeviceObjectInstance(ObjectDeviceType objectType)
        {
            this.ObjectType = objectType;
        }

        public ObjectDeviceType ObjectType { get; }
    }

    public class DirectInput
    {
        private const string DeviceFolder = "/dev/input";
        private readonly Dictionary<Guid, string> devices = new Dictionary<Guid, string>();

        // The joystick devices that exist now, each under a Guid made from its path.
        public IList<DeviceInstance> GetDevices(DeviceClass deviceClass, DeviceEnumerationFlags enumerationFlags)
        {
            List<DeviceInstance> found = new List<DeviceInstance>();
            if (Directory.Exists(DeviceFolder))
            {
                string[] paths = Directory.GetFiles(DeviceFolder, "js*");
                Array.Sort(paths);
                foreach (string path in paths)
                {
                    using (MD5 md5 = MD5.Create())
                    {
                        Guid guid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(path)));
                        this.devices[guid] = path;
                        found.Add(new DeviceInstance(guid));
                    }
                }
            }
            return found;
        }

        internal string GetPath(Guid instanceGuid)
        {
            string path;
            if (!this.devices.TryGetValue(instanceGuid, out path))
            {
                throw new DirectInputException("No game controller " + instanceGuid, null);
            }
            return path;
        }
    }

    public class ObjectProperties
    {
        private readonly Joystick joystick;

        internal ObjectProperties(Joystick joystick)
        {
            this.joystick = joystick;
        }

        public void SetRange(int lowerBound, int upperBound)
        {
            this.joystick.SetRange(lowerBound, upperBound);
        }
    }

    public class JoystickState
    {
        internal readonly bool[] Buttons = new bool[128];

        public int X { get; internal set; }
        /// <summary>
        /// Only X, Y and the buttons exist here. The other axes, sliders and point-of-view hats of
        /// SlimDX's JoystickState are absent.
        /// </summary>
        public int Y { get; internal set; }

        public bool[] GetButtons()
        {
            return (bool[])this.Buttons.Clone();
        }
    }

    // The device gives events of 8 bytes: time (ms, u32), value (s16), type (0x01 button,
    // 0x02 axis, 0x80 marks the first state), number. A reader thread keeps the latest state.
    public class Joystick : IDisposable
    {
        private const int AxisLimit = 32767;
        private readonly FileStream device;
        private readonly JoystickState raw = new JoystickState();
        private Thread reader;
        private int lowerBound = -AxisLimit;
        private int upperBound = AxisLimit;
        private volatile bool acquired;
        private volatile bool failed;

        public Joystick(DirectInput directInput, Guid instanceGuid)
        {
            string path = directInput.GetPath(instanceGuid);
            try
            {
                this.device = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new DirectInputException(path + " cannot be opened", ex);
            }
        }

        // Nothing to arrange on Linux.
        public Result SetCooperativeLevel(Control control, CooperativeLevel flags)
        {
            return new Result(true);
        }

        public IList<DeviceObjectInstance> GetObjects()
        {
            // This always gives two axes, whatever the device has, while DirectInput lists the
            // device's actual axes, buttons and other objects.
            return new DeviceObjectInstance[] { new DeviceObjectInstance(ObjectDeviceType.Axis), new DeviceObjectInstance(ObjectDeviceType.Axis) };
        }

        // All the axes share one range.
        public ObjectProperties GetObjectPropertiesById(int objectId)
        {
            // The object id is not checked, so a call for any id, even one that is not an axis,
            // changes the scaling of X and Y.
            return new ObjectProperties(this);
        }

        internal void SetRange(int lowerBound, int upperBound)
        {
            this.lowerBound = lowerBound;
            this.upperBound = upperBound;
        }

        public Result Acquire()
        {
            if (this.reader == null)
            {
                this.reader = new Thread(this.ReadEvents);
                this.reader.IsBackground = true;
                this.reader.Start();
            }
            this.acquired = true;
            return new Result(true);
        }

        public Result Unacquire()
        {
            // The reader thread keeps running, so GetCurrentState still follows the device after
            // this, where DirectInput fails on an unacquired device. Only Poll checks the flag.
            this.acquired = false;
            return new Result(true);
        }

        public Result Poll()
        {
            if (!this.acquired || this.failed)
            {
                throw new DirectInputException("The game controller cannot be read.", null);
            }
            return new Result(true);
        }

        public JoystickState GetCurrentState()
        {
            JoystickState state = new JoystickState();
            lock (this.raw)
            {
                state.X = this.Scale(this.raw.X);
                state.Y = this.Scale(this.raw.Y);
                this.raw.Buttons.CopyTo(state.Buttons, 0);
            }
            return state;
        }

        public void Dispose()
        {
            this.acquired = false;
            this.device.Dispose();
        }

        private int Scale(int value)
        {
            return this.lowerBound + (int)Math.Round((value + AxisLimit) * (double)(this.upperBound - this.lowerBound) / (2 * AxisLimit));
        }

        private void ReadEvents()
        {
            byte[] buffer = new byte[8];
            int filled = 0;
            try
            {
                while (true)
                {
                    int read = this.device.Read(buffer, filled, buffer.Length - filled);
                    if (read == 0)
                    {
                        // the end of what is written so far: wait for more
                        Thread.Sleep(10);
                        continue;
                    }
                    filled += read;
                    if (filled < buffer.Length)
                    {
                        continue;
                    }
                    filled = 0;
                    short value = BitConverter.ToInt16(buffer, 4);
                    int type = buffer[6] & ~0x80;
                    int number = buffer[7];
                    lock (this.raw)
                    {
                        if (type == 0x01 && number < this.raw.Buttons.Length)
                        {
                            this.raw.Buttons[number] = value != 0;
                        }
                        else if (type == 0x02 && number == 0)
                        {
                            this.raw.X = value;
                        }
                        else if (type == 0x02 && number == 1)
                        {
                            this.raw.Y = value;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // read failed or the device was closed
                this.failed = true;
            }
        }
    }
}
