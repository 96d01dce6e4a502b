// Stand-in for the LEGO Mindstorms NXT brick, a device that is not here. Started as
// "mono NxtBrickStandIn.exe COM3", it opens a pseudo-terminal, links its name as COM3 in the
// working folder and answers there the direct commands that Bram.NxtSharp sends, as a brick
// would: its motors turn about 10 degrees a second for each unit of power, and a touch sensor
// (input 1 watches motor B, input 2 motor C) reads pressed while its motor stands within the
// first 45 degrees of a turn. It prints a line for each command that changes a motor or sensor.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace NxtBrickStandIn
{
    static class Program
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int grantpt(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlockpt(int fd);

        [DllImport("libc")]
        private static extern IntPtr ptsname(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int tcgetattr(int fd, byte[] termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);

        [DllImport("libc", SetLastError = true)]
        private static extern int tcsetattr(int fd, int optionalActions, byte[] termios);

        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string target, string linkPath);

        static void Main(string[] args)
        {
            string link = args.Length > 0 ? args[0] : "COM3";
            FileStream master = new FileStream("/dev/ptmx", FileMode.Open, FileAccess.ReadWrite);
            int masterFd = (int)master.SafeFileHandle.DangerousGetHandle();
            if (grantpt(masterFd) != 0 || unlockpt(masterFd) != 0)
            {
                throw new IOException("No pseudo-terminal: error " + Marshal.GetLastWin32Error());
            }
            string slaveName = Marshal.PtrToStringAnsi(ptsname(masterFd));
            // kept open, so that the master does not fail while no program is connected
            FileStream slave = new FileStream(slaveName, FileMode.Open, FileAccess.ReadWrite);
            int slaveFd = (int)slave.SafeFileHandle.DangerousGetHandle();
            byte[] termios = new byte[256];
            if (tcgetattr(slaveFd, termios) != 0)
            {
                throw new IOException("No terminal settings: error " + Marshal.GetLastWin32Error());
            }
            cfmakeraw(termios);
            tcsetattr(slaveFd, 0, termios);
            File.Delete(link);
            if (symlink(slaveName, link) != 0)
            {
                throw new IOException("Cannot link " + link + ": error " + Marshal.GetLastWin32Error());
            }
            Console.CancelKeyPress += (sender, e) => File.Delete(link);
            Console.WriteLine("NXT brick at " + link + " (" + slaveName + ")");
            new Brick(master).Run();
        }
    }

    class Motor
    {
        public sbyte Power;
        public byte Mode;
        public byte RunState;
        public double TachoCount;
        public double BlockTachoCount;
        public double RotationCount;
        private DateTime updated = DateTime.UtcNow;

        // Brings the counts up to now.
        public void Update()
        {
            DateTime now = DateTime.UtcNow;
            if (this.RunState == 0x20 && (this.Mode & 0x01) != 0)
            {
                double turned = this.Power * 10 * (now - this.updated).TotalSeconds;
                this.TachoCount += turned;
                this.BlockTachoCount += turned;
                this.RotationCount += turned;
            }
            this.updated = now;
        }

        public override string ToString()
        {
            string state = (this.Mode & 0x02) != 0 ? "brake" : this.RunState == 0x20 ? "running" : "idle";
            return "power " + this.Power + ", " + state + ", count " + (int)this.RotationCount;
        }
    }

    class Brick
    {
        private readonly Stream port;
        private readonly Motor[] motors = { new Motor(), new Motor(), new Motor() };
        private readonly byte[] sensorTypes = new byte[4];
        private readonly byte[] sensorModes = new byte[4];

        public Brick(Stream port)
        {
            this.port = port;
        }

        public void Run()
        {
            while (true)
            {
                byte[] telegram = this.Read(BitConverter.ToUInt16(this.Read(2), 0));
                foreach (Motor motor in this.motors)
                {
                    motor.Update();
                }
                byte[] reply = this.Answer(telegram);
                // Only direct commands that ask for a reply (type 0x00) are answered. A real brick
                // also replies to system commands (type 0x01); here they get no reply, and their
                // opcodes still go through Answer as if they were direct commands.
                if (telegram[0] == 0x00)
                {
                    reply[0] = 0x02;
                    reply[1] = telegram[1];
                    byte[] packet = new byte[reply.Length + 2];
                    BitConverter.GetBytes((ushort)reply.Length).CopyTo(packet, 0);
                    reply.CopyTo(packet, 2);
                    this.port.Write(packet, 0, packet.Length);
                    this.port.Flush();
                }
            }
        }

        // The reply from its status byte on; the first two bytes are filled in by Run.
        private byte[] Answer(byte[] telegram)
        {
            int port = telegram[2];
            switch (telegram[1])
            {
                case 0x04:
                    {
                        Motor motor = this.motors[port];
                        string before = motor.ToString();
                        // Only power, mode and run state are kept. The regulation mode, turn ratio
                        // and tacho limit in bytes 5, 6 and 8 to 11 are ignored, so a motor given
                        // a limit turns on past it, where a real brick stops it. Port 0xFF, which
                        // a real brick takes as all motors, is not handled here.
                        motor.Power = (sbyte)telegram[3];
                        motor.Mode = telegram[4];
                        motor.RunState = telegram[7];
                        if (motor.ToString() != before)
                        {
                            Console.WriteLine("motor " + (char)('A' + port) + ": " + motor);
                        }
                        return new byte[3];
                    }
                case 0x05:
                    this.sensorTypes[port] = telegram[3];
                    this.sensorModes[port] = telegram[4];
                    Console.WriteLine("sensor " + (port + 1) + ": type 0x" + telegram[3].ToString("X2") + ", mode 0x" + telegram[4].ToString("X2"));
                    return new byte[3];
                case 0x06:
                    {
                        Motor motor = this.motors[port];
                        byte[] reply = new byte[25];
                        reply[3] = (byte)port;
                        reply[4] = (byte)motor.Power;
                        reply[5] = motor.Mode;
                        reply[8] = motor.RunState;
                        BitConverter.GetBytes((int)motor.TachoCount).CopyTo(reply, 13);
                        BitConverter.GetBytes((int)motor.BlockTachoCount).CopyTo(reply, 17);
                        BitConverter.GetBytes((int)motor.RotationCount).CopyTo(reply, 21);
                        return reply;
                    }
                case 0x07:
                    {
                        // input 1 watches motor B, input 2 motor C
                        bool pressed = port < 2 && ((int)this.motors[port + 1].RotationCount % 360 + 360) % 360 < 45;
                        byte[] reply = new byte[16];
                        reply[3] = (byte)port;
                        reply[4] = 1;
                        reply[6] = this.sensorTypes[port];
                        reply[7] = this.sensorModes[port];
                        byte[] raw = BitConverter.GetBytes((ushort)(pressed ? 183 : 1023));
                        raw.CopyTo(reply, 8);
                        raw.CopyTo(reply, 10);
                        BitConverter.GetBytes((short)(pressed ? 1 : 0)).CopyTo(reply, 12);
                        return reply;
                    }
                case 0x0A:
                    {
                        Motor motor = this.motors[port];
                        if (telegram[3] != 0)
                        {
                            motor.BlockTachoCount = 0;
                        }
                        else
                        {
                            motor.RotationCount = 0;
                        }
                        Console.WriteLine("motor " + (char)('A' + port) + ": " + (telegram[3] != 0 ? "block count" : "rotation count") + " reset, " + motor);
                        return new byte[3];
                    }
                default:
                    Console.WriteLine("unknown command 0x" + telegram[1].ToString("X2"));
                    return new byte[] { 0, 0, 0xBE };
            }
        }

        private byte[] Read(int count)
        {
            byte[] buffer = new byte[count];
            for (int done = 0; done < count;)
            {
                done += this.port.Read(buffer, done, count - done);
            }
            return buffer;
        }
    }
}
