// Replacement for Bram.NxtSharp, the .NET library for the LEGO Mindstorms NXT, which no
// package registry serves: the members that Form1 calls, speaking LEGO's direct commands
// to the brick over its Bluetooth serial port. On Linux the port is a device file.
using System;
using System.ComponentModel;
using System.IO;

namespace Bram.NxtSharp
{
    public enum NxtMotorPort
    {
        PortA,
        PortB,
        PortC
    }

    public enum NxtSensorPort
    {
        Port1,
        Port2,
        Port3,
        Port4
    }

    // The port exists, but the brick's channel is in use or not permitted.
    public class NxtChannelBusyException : Exception
    {
        public NxtChannelBusyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class NxtBrick : Component
    {
        public NxtBrick(IContainer container)
        {
            container.Add(this);
            this.Comm = new NxtComm();
        }

        public event EventHandler Connected;
        public event EventHandler Disconnected;

        // Sensors and motors are polled by the program itself.
        public bool AutoPoll { get; set; }
        public string COMPortName { get; set; }
        public NxtMotor MotorA { get; set; }
        public NxtMotor MotorB { get; set; }
        public NxtMotor MotorC { get; set; }
        public NxtSensor Sensor1 { get; set; }
        public NxtSensor Sensor2 { get; set; }
        public NxtSensor Sensor3 { get; set; }
        public NxtSensor Sensor4 { get; set; }
        public NxtComm Comm { get; private set; }

        public bool IsConnected
        {
            get { return this.Comm.IsOpen; }
        }

        public void Connect()
        {
            // The library opens this name as a serial port. This stub opens it as a file instead,
            // with no baud rate or read timeout.
            FileStream port;
            try
            {
                port = new FileStream(this.COMPortName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new NxtChannelBusyException(this.COMPortName + " is not permitted", ex);
            }
            catch (IOException ex) when (!(ex is FileNotFoundException || ex is DirectoryNotFoundException))
            {
                throw new NxtChannelBusyException(this.COMPortName + " is in use", ex);
            }
            // Mono's FileStream would write back what it has read: reading gets a stream of its own
            this.Comm.Open(port, new FileStream(port.SafeFileHandle, FileAccess.Read));
            try
            {
                foreach (NxtSensor sensor in new NxtSensor[] { this.Sensor1, this.Sensor2, this.Sensor3, this.Sensor4 })
                {
                    if (sensor != null)
                    {
                        sensor.SetUp();
                    }
                }
            }
            catch
            {
                this.Comm.Close();
                throw;
            }
            this.Connected?.Invoke(this, EventArgs.Empty);
        }

        public void Disconnect()
        {
            this.Comm.Close();
            this.Disconnected?.Invoke(this, EventArgs.Empty);
        }
    }

    public struct NxtGetOutputState
    {
        public int BlockTachoCount;
    }

    // The direct commands. Over Bluetooth each telegram goes with its length, two bytes
    // little-endian, before it; one request and its reply at a time.
    public class NxtComm
    {
        private const byte ReplyRequired = 0x00;
        private const byte NoReply = 0x80;

        private readonly object channel = new object();
        private Stream port;
        private Stream input;

        internal bool IsOpen
        {
            get { return this.port != null; }
        }

        internal void Open(Stream port, Stream input)
        {
            this.port = port;
            this.input = input;
        }

        internal void Close()
        {
            lock (this.channel)
            {
                if (this.port != null)
                {
                    this.input.Dispose();
                    this.port.Dispose();
                    this.port = null;
                }
            }
        }

        public NxtGetOutputState GetOutputState(NxtMotorPort motor)
        {
            byte[] reply = this.Send(new byte[] { ReplyRequired, 0x06, (byte)motor }, 25);
            return new NxtGetOutputState { BlockTachoCount = BitConverter.ToInt32(reply, 17) };
        }

        internal short GetScaledValue(NxtSensorPort sensor)
        {
            byte[] reply = this.Send(new byte[] { ReplyRequired, 0x07, (byte)sensor }, 16);
            return BitConverter.ToInt16(reply, 12);
        }

        internal void SetOutputState(NxtMotorPort motor, int power, byte mode, byte regulationMode, byte runState, int tachoLimit)
        {
            byte[] limit = BitConverter.GetBytes(tachoLimit);
            this.Send(new byte[] { NoReply, 0x04, (byte)motor, (byte)(sbyte)power, mode, regulationMode, 0, runState,
                limit[0], limit[1], limit[2], limit[3] }, 0);
        }

        internal void SetInputMode(NxtSensorPort sensor, byte type, byte mode)
        {
            this.Send(new byte[] { ReplyRequired, 0x05, (byte)sensor, type, mode }, 3);
        }

        internal void ResetMotorPosition(NxtMotorPort motor, bool relative)
        {
            this.Send(new byte[] { NoReply, 0x0A, (byte)motor, (byte)(relative ? 1 : 0) }, 0);
        }

        private byte[] Send(byte[] telegram, int replyLength)
        {
            lock (this.channel)
            {
                if (this.port == null)
                {
                    throw new InvalidOperationException("The NXT brick is not connected.");
                }
                byte[] packet = new byte[telegram.Length + 2];
                BitConverter.GetBytes((ushort)telegram.Length).CopyTo(packet, 0);
                telegram.CopyTo(packet, 2);
                this.port.Write(packet, 0, packet.Length);
                this.port.Flush();
                if (telegram[0] == NoReply)
                {
                    return null;
                }
                byte[] reply = this.Read(BitConverter.ToUInt16(this.Read(2), 0));
                if (reply.Length != replyLength || reply[0] != 0x02 || reply[1] != telegram[1])
                {
                    throw new IOException("The NXT brick gave a reply that does not fit the command.");
                }
                if (reply[2] != 0)
                {
                    throw new IOException("The NXT brick refused the command: status 0x" + reply[2].ToString("X2"));
                }
                return reply;
            }
        }

        private byte[] Read(int count)
        {
            byte[] buffer = new byte[count];
            for (int done = 0; done < count;)
            {
                int read = this.input.Read(buffer, done, count - done);
                if (read == 0)
                {
                    throw new EndOfStreamException("The NXT brick does not answer.");
                }
                done += read;
            }
            return buffer;
        }
    }

    public class NxtMotor : Component
    {
        private const byte MotorOn = 0x01;
        private const byte BrakeMode = 0x02;
        private const byte Regulated = 0x04;
        private const byte RegulationSpeed = 0x01;
        private const byte RunStateIdle = 0x00;
        private const byte RunStateRunning = 0x20;

        public NxtMotor(IContainer container)
        {
            container.Add(this);
        }

        public NxtBrick Brick { get; set; }
        public bool Flip { get; set; }
        public NxtMotorPort Port { get; set; }

        // degrees 0: no limit
        public void Turn(int power, int degrees)
        {
            this.Brick.Comm.SetOutputState(this.Port, this.Flip ? -power : power, MotorOn | Regulated, RegulationSpeed, RunStateRunning, degrees);
        }

        public void Coast()
        {
            this.Brick.Comm.SetOutputState(this.Port, 0, 0, 0, RunStateIdle, 0);
        }

        public void Brake()
        {
            this.Brick.Comm.SetOutputState(this.Port, 0, MotorOn | BrakeMode | Regulated, RegulationSpeed, RunStateRunning, 0);
        }

        // relative: the count since the last movement, else the whole rotation count
        public void ResetPosition(bool relative)
        {
            this.Brick.Comm.ResetMotorPosition(this.Port, relative);
        }
    }

    public abstract class NxtSensor : Component
    {
        protected NxtSensor(IContainer container)
        {
            container.Add(this);
        }

        // Read when the program calls Poll.
        public bool AutoPoll { get; set; }
        public int AutoPollDelay { get; set; }
        public NxtBrick Brick { get; set; }
        public NxtSensorPort Port { get; set; }

        public abstract void Poll();

        internal abstract void SetUp();
    }

    public class NxtPressureSensor : NxtSensor
    {
        private const byte Switch = 0x01;
        private const byte BooleanMode = 0x20;

        public NxtPressureSensor(IContainer container)
            : base(container)
        {
        }

        public bool IsPressed { get; private set; }

        public override void Poll()
        {
            this.IsPressed = this.Brick.Comm.GetScaledValue(this.Port) == 1;
        }

        internal override void SetUp()
        {
            this.Brick.Comm.SetInputMode(this.Port, Switch, BooleanMode);
        }
    }

    public class NxtTankDrive : Component
    {
        public NxtTankDrive(IContainer container)
        {
            container.Add(this);
        }

        public NxtBrick Brick { get; set; }
        public NxtMotor Motor1 { get; set; }
        public NxtMotor Motor2 { get; set; }
    }
}
