/*
 * Drives the main form through the FormTest helpers and checks what a user sees: the tiles and
 * buttons at start, how the saved DriverMode picks the label and the motor flip, building a
 * program by dragging tiles, keeping the driver settings across a reload, and the two layouts of
 * the program panel. Each test calls Open before it reads any control. The tests change
 * Settings.Default, and the values stored there shape what later Opens show.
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
    public class WindowTests : FormTest
    {
        [Fact]
        public void StartShowsTilesButtonsAndTheSavedRobotType()
        {
            // DriverMode is set before Open, and the asserts below show that the form reads it at
            // start to choose the label and whether the motor is flipped.
            Settings.Default.DriverMode = "alligaattori";
            this.Open();
            // Only tiles that carry an image are counted, so this checks both which five tiles
            // have a picture and their order in the panel.
            Assert.Equal(new[] { "pbForward1", "pbBackward1", "pbLeft", "pbRight", "pbAction" },
                this.Get<FlowLayoutPanel>("flpActions").Controls.OfType<PictureBox>().Where(pb => pb.Image != null).Select(pb => pb.Name));
            Panel buttons = this.Get<Panel>("panExecControl");
            Assert.True(buttons.Height >= 80 && this.Get<PictureBox>("pbGo").Visible && this.Get<PictureBox>("pbClear").Visible);
            Assert.Equal("alligaattori", this.Get<ToolStripLabel>("driverModeLabel").Text);
            Assert.True(this.Get<NxtMotor>("nxtMotor1").Flip);
            Assert.Equal("Ei yhteyttä robottiin", this.Get<ToolStripLabel>("connectedLabel").Text);

            // An unknown mode falls back to ajaja, and the motor is not flipped.
            Settings.Default.DriverMode = "tuntematon";
            this.Open();
            Assert.Equal("ajaja", this.Get<ToolStripLabel>("driverModeLabel").Text);
            Assert.False(this.Get<NxtMotor>("nxtMotor1").Flip);
        }

        [Fact]
        public void ComposeByDragging()
        {
            this.Open();
            FlowLayoutPanel program = this.Get<FlowLayoutPanel>("flpProgram");
            FlowLayoutPanel actions = this.Get<FlowLayoutPanel>("flpActions");
            // This point lies away from any tile in the program panel, so a drop there appends:
            // Forward1 and then Right give [pbForward1, pbRight].
            Point empty = new Point(300, 50);

            this.Drag(this.Get<PictureBox>("pbForward1"), program, empty);
            this.Drag(this.Get<PictureBox>("pbRight"), program, empty);
            Assert.Equal(new[] { "pbForward1", "pbRight" }, this.Program());

            // a drop on a tile goes before it
            this.Drag(this.Get<PictureBox>("pbAction"), program.Controls[0], new Point(40, 40));
            Assert.Equal(new[] { "pbAction", "pbForward1", "pbRight" }, this.Program());

            // Dropping the third tile on the first moves it rather than copying it, so [pbAction,
            // pbForward1, pbRight] becomes [pbRight, pbAction, pbForward1].
            this.Drag(program.Controls[2], program.Controls[0], new Point(40, 40));
            Assert.Equal(new[] { "pbRight", "pbAction", "pbForward1" }, this.Program());

            // dragged out onto the tiles: removed
            this.Drag(program.Controls[1], actions, new Point(40, 40));
            Assert.Equal(new[] { "pbRight", "pbForward1" }, this.Program());

            // The clear handler is called directly, with the form as sender, instead of through a
            // click on pbClear.
            this.Call("pbClr_Click", this.Form, EventArgs.Empty);
            Assert.Empty(this.Program());
        }

        [Fact]
        public void SettingsAreKept()
        {
            this.Open();
            this.Click("driverToolStripMenuItem");
            this.Get<ToolStripTextBox>("tsTxtComPort").Text = "COM5";
            this.Get<ToolStripTextBox>("tsTxtMotorTurn").Text = "200";
            this.Get<ToolStripTextBox>("tsTxtJoystickSensitivity").Text = "30";
            // not a number: back to the saved value
            this.Get<ToolStripTextBox>("tsTxtMotorTurn").Text = "paljon";
            this.Get<ToolStripTextBox>("tsTxtJoystickSensitivity").Text = "x";
            // A rejected entry restores the last accepted number, here 200 and 30.
            Assert.Equal("200", this.Get<ToolStripTextBox>("tsTxtMotorTurn").Text);
            Assert.Equal("30", this.Get<ToolStripTextBox>("tsTxtJoystickSensitivity").Text);
            this.Click("alligatorToolStripMenuItem");
            // Reload reads the stored values back, so these asserts pass only if the form saved
            // the settings and did not just hold them in memory.
            Settings.Default.Reload();
            Assert.Equal("COM5", Settings.Default.ComPort);
            Assert.Equal(200, Settings.Default.TurnDelay);
            Assert.Equal(30, Settings.Default.JoystickSensitivity);
            Assert.Equal("alligaattori", Settings.Default.DriverMode);

            // alligaattori turns twice the degrees typed, and keeps the number typed
            this.Get<ToolStripTextBox>("tsTxtMotorTurn").Text = "365";
            // Typing 365 in alligaattori mode gives a motorTurnDelay of 2 × 365 = 730, while the
            // reopened text box still shows 365.
            Assert.Equal(730, this.Get<int>("motorTurnDelay"));
            Settings.Default.Reload();
            this.Open();
            Assert.Equal("365", this.Get<ToolStripTextBox>("tsTxtMotorTurn").Text);
        }

        [Fact]
        public void DirectionItemsLayTheProgramOut()
        {
            this.Open();
            this.AddProgram("pbForward1", "pbLeft");
            FlowLayoutPanel program = this.Get<FlowLayoutPanel>("flpProgram");

            this.Click("leftRightToolStripMenuItem");
            Assert.Equal(FlowDirection.LeftToRight, program.FlowDirection);
            // Every program tile is checked here: left-to-right flow gives each one a 50-pixel top
            // margin, and top-down flow gives an 80-pixel left margin instead.
            Assert.All(program.Controls.Cast<Control>(), pb => Assert.Equal(new Padding(0, 50, 0, 0), pb.Margin));

            this.Click("upDownToolStripMenuItem");
            Assert.Equal(FlowDirection.TopDown, program.FlowDirection);
            Assert.All(program.Controls.Cast<Control>(), pb => Assert.Equal(new Padding(80, 0, 0, 0), pb.Margin));
        }
    }
}
