/*
 * Checks that events appended to a file at /dev/input/js0 drive the motors through the brick
 * process, and that setting the controller up again leaves only one polling thread alive. The file
 * is created empty before the form opens, and the form is expected to report a connected joystick
 * at once. The finally block removes the file even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace nxt4.Tests
{
    public class GameControllerTests : FormTest
    {
        private const string Device = "/dev/input/js0";

        // An event as the Linux joystick device gives it: time, value, type (1 button, 2 axis), number.
        private static void Send(byte type, byte number, short value)
        {
            // Appending puts each event after the earlier ones. FileShare.ReadWrite lets the form
            // keep the file open while it reads.
            using (FileStream device = new FileStream(Device, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                byte[] e = new byte[8];
                // Bytes 0 to 3, the time, stay zero. The value is in machine byte order, so -32767
                // becomes 0x01, 0x80 on a little-endian machine.
                BitConverter.GetBytes(value).CopyTo(e, 4);
                e[6] = type;
                e[7] = number;
                device.Write(e, 0, e.Length);
            }
        }

        [Fact]
        public void StickAndButtonDriveTheRobot()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Device));
            // Overwrites any earlier file, so no old events remain.
            File.WriteAllBytes(Device, new byte[0]);
            try
            {
                using (BrickStandIn brick = new BrickStandIn())
                {
                    this.Open();
                    Assert.Equal("Joystik liitetty", this.Get<ToolStripLabel>("tsTxtInfo").Text);
                    this.Get<ToolStripTextBox>("tsTxtComPort").Text = BrickStandIn.Port;
                    this.Get<ToolStripTextBox>("tsTxtJoystickSensitivity").Text = "50";
                    this.Click("driverToolStripMenuItem");
                    // set up again on connect, with the j key and from the menu: one poller goes on
                    List<Thread> pollers = new List<Thread> { this.Get<Thread>("gameControllerThread") };
                    this.KeyDown(Keys.Up);
                    pollers.Add(this.Get<Thread>("gameControllerThread"));
                    this.Call("Form1_KeyPress", this.Form, new KeyPressEventArgs('j'));
                    pollers.Add(this.Get<Thread>("gameControllerThread"));
                    this.Click("connectToolStripMenuItem");
                    pollers.Add(this.Get<Thread>("gameControllerThread"));
                    Pump(200);
                    Assert.Single(pollers.Distinct(), t => t.IsAlive);

                    // Axis 1 fully one way is expected to run B and C at full power.
                    Send(2, 1, -32767);
                    brick.WaitFor(() => brick.Is('B', "100, running") && brick.Is('C', "100, running"));
                    Send(2, 1, 0);
                    Send(2, 0, 20000);
                    // The expected 61 equals 20000 as a percentage of 32767, cut to a whole number
                    // (61.04). B and C get opposite signs.
                    brick.WaitFor(() => brick.Is('B', "-61, running") && brick.Is('C', "61, running"));
                    Send(2, 0, 0);
                    brick.WaitFor(() => brick.Is('B', "0, idle") && brick.Is('C', "0, idle"));
                    // Button 0 pressed, then released.
                    Send(1, 0, 1);
                    brick.WaitFor(() => brick.Is('A', "90, running"));
                    Send(1, 0, 0);
                    brick.WaitFor(() => brick.Is('A', "0, idle"));

                    // inside the dead zone that the sensitivity gives
                    int from = brick.Lines.Length;
                    Send(2, 0, 10000);
                    Pump(500);
                    // No line at all may come from the brick for 500 ms.
                    Assert.Equal(from, brick.Lines.Length);
                    this.Get<ToolStripTextBox>("tsTxtJoystickSensitivity").Text = "20";
                    // No new event is sent: changing the sensitivity alone is expected to apply
                    // the last axis value again. 10000 as a percentage of 32767 is 30.52, and the
                    // test expects 30.
                    brick.WaitFor(() => brick.Is('B', "-30, running") && brick.Is('C', "30, running"));
                }
            }
            finally
            {
                File.Delete(Device);
            }
        }
    }
}
