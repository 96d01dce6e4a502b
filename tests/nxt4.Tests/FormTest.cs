/*
 * Base for xUnit tests that open Form1 and drive it either by calling its private handlers through
 * reflection or by real mouse and key input sent with xdotool through the X server. Between steps
 * the message loop is pumped, so the window keeps answering while a test waits. The assembly
 * attribute runs the tests one at a time, so no two of them use the screen, the joystick file or
 * the port file at once. Open disposes any earlier form before making a new one, and Dispose runs
 * the form's OnApplicationExit before disposing it. BrickStandIn starts NxtBrickStandIn.exe under
 * mono and keeps the lines it prints, and tests match those lines for motor power, state and
 * count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace nxt4.Tests
{
    // Form1 as Program creates it, its private members reached by reflection.
    public abstract class FormTest : IDisposable
    {
        /// <summary>
        /// Lets Get and Call reach private as well as public instance members of Form1.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        protected Form1 Form;

        protected void Open()
        {
            // Disposing first means a form from an earlier Open gets its exit handler and is
            // disposed before it is replaced.
            this.Dispose();
            this.Form = new Form1();
            this.Form.Show();
            // Lets the window handle its show and layout messages before the test goes on.
            Pump(200);
        }

        protected T Get<T>(string field)
        {
            // A field name that Form1 lacks gives a null FieldInfo, so the call fails with a
            // NullReferenceException rather than a clear message.
            return (T)typeof(Form1).GetField(field, Members).GetValue(this.Form);
        }

        protected object Call(string method, params object[] args)
        {
            // Exceptions thrown by the handler arrive wrapped in a TargetInvocationException, and
            // a name with several overloads throws AmbiguousMatchException.
            return typeof(Form1).GetMethod(method, Members).Invoke(this.Form, args);
        }

        protected void KeyDown(Keys key)
        {
            // The handler is called directly with the form as sender, so no key message passes
            // through the window and focus plays no part.
            this.Call("Form1_KeyDown", this.Form, new KeyEventArgs(key));
        }

        protected void KeyUp(Keys key)
        {
            this.Call("Form1_KeyUp", this.Form, new KeyEventArgs(key));
        }

        protected void Click(string item)
        {
            this.Get<ToolStripMenuItem>(item).PerformClick();
        }

        protected string[] Program()
        {
            // Gives the names of the program panel's controls in their display order.
            return this.Get<FlowLayoutPanel>("flpProgram").Controls.Cast<Control>().Select(c => c.Name).ToArray();
        }

        // Tiles in the program panel, as a drop leaves them.
        protected void AddProgram(params string[] tiles)
        {
            foreach (string tile in tiles)
            {
                // Each tile gets the margin held in the form's instructionsPadding field.
                this.Get<FlowLayoutPanel>("flpProgram").Controls.Add(new PictureBox { Name = tile, Margin = this.Get<Padding>("instructionsPadding") });
            }
        }

        // A mouse drag as the user makes it, through the X server.
        protected void Drag(Control from, Control to, Point at)
        {
            // The drag starts at the centre of the source control, in screen coordinates.
            Point a = from.PointToScreen(new Point(from.Width / 2, from.Height / 2));
            Point b = to.PointToScreen(at);
            // Four steps evenly spaced, 0.1 s apart. For example, from (100,100) to (300,500) the
            // pointer moves to (150,200), (200,300), (250,400) and (300,500); integer division is
            // done after the multiplication.
            string moves = string.Join(" ", Enumerable.Range(1, 4).Select(i =>
                "mousemove " + (a.X + (b.X - a.X) * i / 4) + " " + (a.Y + (b.Y - a.Y) * i / 4) + " sleep 0.1"));
            Xdotool("mousemove " + a.X + " " + a.Y + " sleep 0.2 mousedown 1 sleep 0.2 " + moves + " sleep 0.2 mouseup 1");
        }

        // Keys pressed as the user presses them, the pointer inside the window.
        protected void Press(string keys)
        {
            // The pointer goes to the centre of the client area before the keys are sent.
            Point p = this.Form.PointToScreen(new Point(this.Form.ClientSize.Width / 2, this.Form.ClientSize.Height / 2));
            Xdotool("mousemove " + p.X + " " + p.Y + " sleep 0.2 " + keys);
        }

        // Where an item of a tool strip or menu is on the screen.
        protected static Point At(ToolStripItem item)
        {
            // Bounds are in the owner's client coordinates, so their centre is mapped to the
            // screen through the owner.
            return item.Owner.PointToScreen(new Point(item.Bounds.X + item.Bounds.Width / 2, item.Bounds.Y + item.Bounds.Height / 2));
        }

        // Mouse and keys through the X server while the window goes on answering.
        protected static void Xdotool(string commands)
        {
            Process xdotool = Process.Start("xdotool", commands);
            // The loop pumps messages instead of blocking in WaitForExit, so the form handles the
            // input as it comes. If the UI thread were blocked, the events would only queue up.
            while (!xdotool.HasExited)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // A further 300 ms gives the form time for events that arrive last.
            Pump(300);
        }

        // Runs the program and waits until the window comes back.
        protected void Run()
        {
            this.Call("pbGo_Click", this.Form, EventArgs.Empty);
            // Waits up to 30 s until the form is enabled again and its executeAlgorithm thread has
            // ended.
            PumpUntil(() => this.Form.Enabled && !this.Get<Thread>("executeAlgorithm").IsAlive, 30000);
        }

        // Does what shows a message box, answers it, and gives its texts.
        protected string AnswerMessageBox(Action action)
        {
            string text = null;
            // A WinForms timer ticks on the UI thread, and that thread goes on pumping inside the
            // box's own modal loop, so the tick can find the box while action is still blocked
            // showing it.
            System.Windows.Forms.Timer close = new System.Windows.Forms.Timer { Interval = 50 };
            close.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (box != null)
                {
                    close.Stop();
                    // Gathers every string instance field of the box, joined with newlines. If no
                    // modal form ever appears, the method returns null.
                    text = string.Join("\n", box.GetType().GetFields(Members).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box)));
                    box.Close();
                }
            };
            close.Start();
            action();
            close.Dispose();
            return text;
        }

        protected static void Pump(int milliseconds)
        {
            // Runs for at least the given time, calling DoEvents every 10 ms or so.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        internal static void PumpUntil(Func<bool> done, int milliseconds = 10000, Func<string> failure = null)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // done is checked once more after the loop, so a condition met at the very end still
            // passes. failure, when given, is called to build the message in every case.
            Assert.True(done(), failure == null ? "timed out" : failure());
        }

        public void Dispose()
        {
            if (this.Form != null)
            {
                // The test itself is passed as sender. Setting Form to null makes a second Dispose
                // do nothing.
                this.Call("OnApplicationExit", this, EventArgs.Empty);
                this.Form.Dispose();
                this.Form = null;
            }
        }
    }

    // The NXT brick stand-in at COM7 in the working folder, and what it prints.
    public sealed class BrickStandIn : IDisposable
    {
        /// <summary>
        /// Used both as the port name typed into the form and as a file in the working folder,
        /// which Dispose deletes.
        /// </summary>
        public const string Port = "COM7";
        private readonly Process process;
        private readonly List<string> lines = new List<string>();

        public BrickStandIn()
        {
            // The path is quoted so a base folder with spaces stays one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NxtBrickStandIn.exe") + "\" " + Port);
            // Redirecting output requires UseShellExecute to be false.
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            this.process = Process.Start(start);
            // Output lines arrive on another thread, so the list is locked. A null Data marks the
            // end of the stream and is skipped.
            this.process.OutputDataReceived += (sender, e) =>
            {
                lock (this.lines)
                {
                    if (e.Data != null)
                    {
                        this.lines.Add(e.Data);
                    }
                }
            };
            this.process.BeginOutputReadLine();
            // The constructor returns only after the process has printed its first line, and fails
            // the test after 10 s otherwise.
            this.WaitFor(() => this.Lines.Length > 0);
        }

        public string[] Lines
        {
            get
            {
                lock (this.lines)
                {
                    // Returns a copy, so callers can enumerate it while new lines keep arriving.
                    return this.lines.ToArray();
                }
            }
        }

        // The motor's last state line after line 'from': power, run state, count.
        public Match Motor(char port, int from = 0)
        {
            // For "motor B: power -61, running, count 123" the groups are "-61", "running" and
            // "123". If no line matches, the result is null.
            return this.Lines.Skip(from).Select(l => Regex.Match(l, "^motor " + port + @": power (-?\d+), (\w+), count (-?\d+)$")).LastOrDefault(m => m.Success);
        }

        public int Count(char port)
        {
            Match motor = this.Motor(port);
            // Gives 0 when the motor has printed no state line yet.
            return motor == null ? 0 : int.Parse(motor.Groups[3].Value);
        }

        // The counts at which the motor was braked, after line 'from'.
        public int[] Brakes(char port, int from = 0)
        {
            return this.Lines.Skip(from).Select(l => Regex.Match(l, "^motor " + port + @": power 0, brake, count (-?\d+)$"))
                .Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        }

        public bool Is(char port, string state)
        {
            Match motor = this.Motor(port);
            // Compares power and state as one string, for example "100, running".
            return motor != null && motor.Groups[1].Value + ", " + motor.Groups[2].Value == state;
        }

        public void WaitFor(Func<bool> done)
        {
            // The failure message shows the last ten lines; with fewer lines, a negative Skip
            // skips none.
            FormTest.PumpUntil(done, 10000, () => "the brick did not get there: " + string.Join("\n", this.Lines.Skip(this.Lines.Length - 10)));
        }

        public void Dispose()
        {
            // The process is killed and waited for before the port file is deleted.
            this.process.Kill();
            this.process.WaitForExit();
            File.Delete(Port);
        }
    }
}
