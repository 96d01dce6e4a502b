/*
 * Runs Form1 against the brick process in three ways. The first builds tile programs in driver and
 * alligator modes. The second drives with keys, starting with a connection failure and then
 * entering the port. The third starts robohuman walking from its touch sensors. Assertions read
 * motor states and braking counts from the lines the process prints.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bram.NxtSharp;
using nxt4.Properties;
using Xunit;

namespace nxt4.Tests
{
    public class RobotTests : FormTest
    {
        /// <summary>
        /// robotType is the field name of the menu item that picks the robot.
        /// </summary>
        private void OpenOnStandIn(string robotType)
        {
            this.Open();
            this.Get<ToolStripTextBox>("tsTxtComPort").Text = BrickStandIn.Port;
            this.Click(robotType);
        }

        [Fact]
        public void RunProgramInEachMode()
        {
            using (BrickStandIn brick = new BrickStandIn())
            {
                this.OpenOnStandIn("driverToolStripMenuItem");
                this.AddProgram("pbForward1", "pbRight", "pbAction");
                this.Run();
                brick.WaitFor(() => brick.Is('A', "0, idle"));
                // each tile turns its motors by its angle and brakes them there
                int[] b = brick.Brakes('B'), c = brick.Brakes('C');
                Assert.InRange(b[0], 720, 1000);
                // On the right turn, B's second brake comes 360 to 640 below its first and C's
                // comes as far above, so the two motors turned opposite ways.
                Assert.InRange(b[1], b[0] - 640, b[0] - 360);
                Assert.InRange(c[0], 720, 1000);
                Assert.InRange(c[1], c[0] + 360, c[0] + 640);
                Assert.InRange(brick.Brakes('A')[0], 900, 1180);
                Assert.True(brick.Is('B', "0, idle") && brick.Is('C', "0, idle"));
                Assert.Equal("Yhdistetty porttiin COM7", this.Get<ToolStripLabel>("connectedLabel").Text);

                // alligaattori: motors flipped, forward counts down; the bite opens and closes the jaw
                this.Click("alligatorToolStripMenuItem");
                // Clears the program panel so only the new tiles run.
                this.Call("pbClr_Click", this.Form, EventArgs.Empty);
                this.AddProgram("pbForward1", "pbAction");
                // from marks where this run's lines begin, and start is B's count before the run.
                int from = brick.Lines.Length;
                int start = brick.Count('B');
                this.Run();
                brick.WaitFor(() => brick.Motor('A', from)?.Groups[2].Value == "idle");
                string[] run = brick.Lines.Skip(from).ToArray();
                // The first nonzero B power of this run must be -75.
                Assert.StartsWith("motor B: power -75,", run.First(l => l.StartsWith("motor B: power") && !l.StartsWith("motor B: power 0")));
                int open = Array.FindIndex(run, l => l.StartsWith("motor A: power 75,"));
                // A must go to +75 before it goes to -75.
                Assert.True(open >= 0 && Array.FindIndex(run, l => l.StartsWith("motor A: power -75,")) > open);
                // B must brake 1800 to 2100 degrees below where it started.
                Assert.InRange(brick.Brakes('B', from)[0] - start, -2100, -1800);
            }
        }

        [Fact]
        public void DriveWithKeysAndStopWithEsc()
        {
            // no brick at the port: the box, then the keys come back to the window
            this.OpenOnStandIn("driverToolStripMenuItem");
            // No brick process runs yet, so the Up key is expected to bring a message box, which
            // is answered here.
            string message = this.AnswerMessageBox(() => this.Press("key Up"));
            Assert.Contains("NXT robottiin ei saada yhteyttä", message);
            Assert.False(this.Get<NxtBrick>("nxtBrick").IsConnected);

            using (BrickStandIn brick = new BrickStandIn())
            {
                // With the brick process running, the same key is expected to connect.
                this.Press("key Up");
                Assert.True(this.Get<NxtBrick>("nxtBrick").IsConnected);

                this.KeyDown(Keys.Up);
                this.KeyDown(Keys.Right);
                brick.WaitFor(() => brick.Is('B', "0, running") && brick.Is('C', "100, running"));
                this.KeyUp(Keys.Right);
                brick.WaitFor(() => brick.Is('B', "90, running") && brick.Is('C', "90, running"));
                this.KeyUp(Keys.Up);
                brick.WaitFor(() => brick.Is('B', "0, idle") && brick.Is('C', "0, idle"));
                this.KeyDown(Keys.Space);
                brick.WaitFor(() => brick.Is('A', "90, running"));
                this.KeyUp(Keys.Space);
                brick.WaitFor(() => brick.Is('A', "0, idle"));

                // (char)Keys.Escape is character 27, passed as a key press.
                this.Call("Form1_KeyPress", this.Form, new KeyPressEventArgs((char)Keys.Escape));
                Assert.False(this.Get<NxtBrick>("nxtBrick").IsConnected);
                Assert.Equal("Ei yhteyttä robottiin", this.Get<ToolStripLabel>("connectedLabel").Text);

                // the port typed in its box: once the menu is closed, the keys come back to the window
                this.Get<ToolStripDropDownButton>("tsMenuBtn").ShowDropDown();
                this.Get<ToolStripMenuItem>("tsBtnComPortSelection").ShowDropDown();
                Point box = At(this.Get<ToolStripTextBox>("tsTxtComPort")), menu = At(this.Get<ToolStripDropDownButton>("tsMenuBtn"));
                // Clicks into the port box, replaces its last character with 7 and clicks the menu
                // button to close the menu.
                Xdotool("mousemove " + box.X + " " + box.Y + " click 1 sleep 0.2 key End BackSpace 7 sleep 0.2 mousemove " + menu.X + " " + menu.Y + " click 1");
                // Ends by holding Up down, so the motors keep running until keyup.
                this.Press("key j sleep 0.3 key Up sleep 0.3 keydown Up");
                brick.WaitFor(() => brick.Is('B', "90, running") && brick.Is('C', "90, running"));
                this.Press("keyup Up");
                brick.WaitFor(() => brick.Is('B', "0, idle") && brick.Is('C', "0, idle"));
                // The entered port must be saved in the user settings.
                Assert.Equal(BrickStandIn.Port, Settings.Default.ComPort);
            }
        }

        [Fact]
        public void RobohumanStartsWalkingFromItsSensors()
        {
            using (BrickStandIn brick = new BrickStandIn())
            {
                this.OpenOnStandIn("robohumanToolStripMenuItem");
                // Up down twice and then released before the counted press.
                this.KeyDown(Keys.Up);
                this.KeyDown(Keys.Up);
                this.KeyUp(Keys.Up);
                Pump(300);
                int from = brick.Lines.Length;
                this.KeyDown(Keys.Up);

                // each leg turns to its touch sensor and stops there, then both walk
                brick.WaitFor(() => brick.Is('B', "35, running") && brick.Is('C', "35, running"));
                foreach (char leg in "BC")
                {
                    string stop = brick.Lines.Skip(from).First(l => l.StartsWith("motor " + leg + ": power 0, brake"));
                    // Brings the count into 0 to 359 even when it is negative: -350 gives (-350 +
                    // 360) % 360 = 10.
                    Assert.InRange((int.Parse(stop.Split(' ').Last()) % 360 + 360) % 360, 0, 44);
                }
                this.KeyUp(Keys.Up);
                brick.WaitFor(() => brick.Is('B', "0, idle") && brick.Is('C', "0, idle"));
            }
        }
    }
}
