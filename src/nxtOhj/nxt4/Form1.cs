/*
 * Lets a user build a program by dragging move icons from the action column into the program
 * panel, then runs that program on an NXT brick, and also drives the brick directly from the
 * keyboard or a DirectInput game controller. The program runs on a worker thread started by
 * pbGo_Click, which disables the form, so the key handlers and the controller poller stop sending
 * motor commands until WakeApp enables it again. The controller is read by a second thread every
 * 50 ms, and both threads share flags such as interruptProcessingAlgorithm and
 * gameControllerThreadRunning with the UI thread. robotMode, restored from saved settings, sets
 * motor speed and motor flip and decides how each icon, key or button turns into motor commands.
 * Movement by angle resets a motor's tacho count, starts the motor, polls BlockTachoCount until it
 * passes the target and then brakes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using nxt4.Properties;
using Bram.NxtSharp;
using SlimDX;
using SlimDX.DirectInput;
using DragDropLib;

namespace nxt4
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Selects the motor mapping used by Start, the key handlers, PollGameController,
        /// steerRobot and the Rotate methods; it is chosen by comparing the saved label text with
        /// the menu item texts.
        /// </summary>
        private enum ROBOTMODE { DRIVER = 0, ALLIGATOR = 1, ROBOHUMAN = 2 };

        private ROBOTMODE robotMode;
        /// <summary>
        /// Index in flpProgram.Controls of the program item last highlighted during a drag, or -1
        /// when none is highlighted; On_DragOver uses it to clear the old highlight when the cursor
        /// moves to another item.
        /// </summary>
        private int lastDraggedOverPb = -1;
        /// <summary>
        /// Power passed to Turn for every manual and programmed move; setDriverMode always
        /// overwrites it with 90 for driver, 75 for alligator or 35 for robohuman before any motor
        /// runs.
        /// </summary>
        private int motorSpeed = 75;
        /// <summary>
        /// Holds the number typed in tsTxtMotorTurn, doubled in alligator mode; the saved setting
        /// always keeps the undoubled number.
        /// </summary>
        private int motorTurnDelay;
        /// <summary>
        /// Dead-zone threshold for the controller axes, compared with the axis reading divided by
        /// 10, so with the ±1000 range set in setJoystick a value of 50 ignores any deflection
        /// under half travel.
        /// </summary>
        private int joystickSensitivity = 50;
        /// <summary>
        /// Latest new program item made by flpProgram_DragDrop.
        /// </summary>
        private PictureBox pbJustDropped;
        /// <summary>
        /// Item being dragged: a detached copy when the drag starts from the action column, or the
        /// program item itself when it starts inside the program; flpProgram_DragDrop tells the two
        /// apart by their margin.
        /// </summary>
        private PictureBox pbCurrentDraggedItem;
        /// <summary>
        /// Margin given to every program item; its left 80 or top 50 is larger than the default 3
        /// of a fresh copy, which is what marks an item as already in the program.
        /// </summary>
        private Padding instructionsPadding;
        /// <summary>
        /// Set by SetRobotSteady and cleared on KeyUp, so in robohuman mode repeated KeyDown events
        /// from a held arrow key do not restart the steadying sequence.
        /// </summary>
        private bool robotIsWalking = false;
        /// <summary>
        /// Loop flag of gameControllerPoller; the poller sets it true itself and OnApplicationExit
        /// sets it false to end the loop.
        /// </summary>
        private bool gameControllerThreadRunning = false;
        /// <summary>
        /// Set by Escape on the splash form while a program runs; Start checks it after each item
        /// and WakeApp clears it.
        /// </summary>
        private bool interruptProcessingAlgorithm = false;
        /// <summary>
        /// bmp is the hover gradient; the bmpDrag bitmaps are clear images with a 5 px bar on one
        /// edge; bmpUp and bmpDown are the pair chosen for the current flow direction, and bmpDrag
        /// is the one picked in each DragOver.
        /// </summary>
        private Bitmap bmp, bmpDrag, bmpDragUp, bmpDragDown, bmpDragLeft, bmpDragRight, bmpUp, bmpDown;
        /// <summary>
        /// Small borderless topmost form shown while a program runs; its KeyPress is the only place
        /// the program can be interrupted.
        /// </summary>
        private Form frmSplashProcessing;
        /// <summary>
        /// Worker thread that runs Start.
        /// </summary>
        private Thread executeAlgorithm;
        /// <summary>
        /// Thread that runs gameControllerPoller; setJoystick starts one only when none is alive.
        /// </summary>
        private Thread gameControllerThread;

        /// <summary>
        /// Controller device taken by setJoystick; null means none, and the poller then skips
        /// polling.
        /// </summary>
        private Joystick joystick;
        private JoystickState joystickState;
        /// <summary>
        /// Previous axis and button values, kept so coast commands are sent once when the stick or
        /// buttons go back to neutral rather than on every poll.
        /// </summary>
        private int prevJoystickX;
        private int prevJoystickY;
        private int prevJoystickAction;
        /// <summary>
        /// Arrow keys currently held in driver and alligator modes; CheckArrowsKeys turns them into
        /// a steering vector.
        /// </summary>
        private bool keyUpPressed, keyDownPressed, keyLeftPressed, keyRightPressed;

        public Form1()
        {
            // Must run first: CreatePbBackgrounds reads pbRight's size and the rest of the
            // constructor uses controls made here.
            this.InitializeComponent();
            // Builds the hover and drop-marker bitmaps sized like the action icons.
            CreatePbBackgrounds();
            joystickState = new JoystickState();
            // On exit the handler stops the poller, waits for both threads, then releases the
            // controller and disconnects the brick.
            Application.ApplicationExit += new EventHandler(this.OnApplicationExit);

            // Starting margin for program items; its left 80 matches the bottom-up flow set on
            // flpProgram in the designer.
            instructionsPadding = new Padding(80, 0, 10, 0);

            //show last used com port
            this.tsTxtComPort.Text = nxtBrick.COMPortName;
            //show last used motor degrees value
            this.motorTurnDelay = Settings.Default.TurnDelay;
            // Assigning Text raises tsTxtMotorTurn_TextChanged, which parses the value and saves
            // it again; robotMode still holds its default DRIVER here, so no doubling happens, and
            // setDriverMode below recomputes the field anyway.
            this.tsTxtMotorTurn.Text = motorTurnDelay.ToString();
            //show last used joystick sensitivity
            this.joystickSensitivity = Settings.Default.JoystickSensitivity;
            // Assigning Text raises tsTxtJoystickSensitivity_TextChanged, which stores and saves
            // the same value again.
            tsTxtJoystickSensitivity.Text = joystickSensitivity.ToString();

            // The splash form is built in code; its label just fills it, and the main form is
            // disabled while it shows.
            this.frmSplashProcessing = new Form();
            frmSplashProcessing.StartPosition = FormStartPosition.CenterScreen;
            frmSplashProcessing.ClientSize = new Size(300, 30);
            frmSplashProcessing.FormBorderStyle = FormBorderStyle.None;
            frmSplashProcessing.TopMost = true;
            frmSplashProcessing.AutoSize = true;
            frmSplashProcessing.ShowInTaskbar = false;
            // Escape on the splash form is the way to stop a running program, since the main form
            // is disabled then.
            frmSplashProcessing.KeyPress += new KeyPressEventHandler(this.frmSplashProcessing_KeyPress);
            Label lab = new Label();
            lab.Font = new Font("Verdana", 14.25F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            lab.Dock = DockStyle.Fill;
            lab.Text = "Käsittely...";
            lab.TextAlign = ContentAlignment.MiddleCenter;
            lab.BorderStyle = BorderStyle.FixedSingle;
            frmSplashProcessing.Controls.Add(lab);

            //show last used robot mode
            this.driverModeLabel.Text = Settings.Default.DriverMode;
            // Restores the mode by matching the saved label text to a menu item's text, for
            // example saved text equal to the alligator item's text gives ALLIGATOR; any other
            // text falls back to DRIVER.
            if (this.driverModeLabel.Text.Equals(driverToolStripMenuItem.Text))
            {
                robotMode = ROBOTMODE.DRIVER;
            }
            else if (this.driverModeLabel.Text.Equals(alligatorToolStripMenuItem.Text))
            {
                robotMode = ROBOTMODE.ALLIGATOR;
            }
            else if (driverModeLabel.Text.Equals(robohumanToolStripMenuItem.Text))
            {
                robotMode = ROBOTMODE.ROBOHUMAN;
            }
            else
            {
                robotMode = ROBOTMODE.DRIVER;
            }
            // Applies speed, motor flip and turn value for the mode and writes the label text back
            // to the settings, so an unmatched saved text is replaced by the driver item's text.
            this.setDriverMode(robotMode);

            // Replaces the designer's connection label text with the not-connected text until
            // nxtBrick_Connected runs.
            connectedLabel.Text = "Ei yhteyttä robottiin";

            keyUpPressed = false;
            keyDownPressed = false;
            keyLeftPressed = false;
            keyRightPressed = false;
        }

        /// <summary>
        /// Only raises the flag; the running Start loop sees it after its current item and stops
        /// there.
        /// </summary>
        private void frmSplashProcessing_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.interruptProcessingAlgorithm = true;
            }
        }

        /// <summary>
        /// Signature for marshalling setInfoText back to the UI thread.
        /// </summary>
        delegate void SetInfoTextCallback(string text);
        /// <summary>
        /// Can be called from the poller thread through releaseJoystick, so it hands itself to the
        /// UI thread with Invoke when the strip needs it, and does nothing if the label has no
        /// parent strip.
        /// </summary>
        private void setInfoText(string text)
        {
            if (this.tsTxtInfo != null && this.tsTxtInfo.GetCurrentParent() != null)
            {
                if (this.tsTxtInfo.GetCurrentParent().InvokeRequired)
                {
                    SetInfoTextCallback d = new SetInfoTextCallback(setInfoText);
                    this.Invoke(d, new object[] { text });
                }
                else
                {
                    this.tsTxtInfo.Text = text;
                }
            }
        }

        /// <summary>
        /// Runs on gameControllerThread, polling every 50 ms while the flag is set; it skips
        /// polling when no controller is held or while the form is disabled during a program run,
        /// so the stick cannot fight Start for the motors.
        /// </summary>
        private void gameControllerPoller()
        {
            gameControllerThreadRunning = true;
            Console.Out.WriteLine("gameControllerPoller start");
            while (gameControllerThreadRunning)
            {
                if (gameControllerThreadRunning && joystick != null && this.Enabled)
                {
                    PollGameController();
                }
                Thread.Sleep(50);
            }
            Console.Out.WriteLine("gameControllerPoller abort");
            // After the loop ends, the thread aborts itself, which ends it by raising
            // ThreadAbortException on this thread.
            this.gameControllerThread.Abort();
            
        }
        
        /// <summary>
        /// Reads one controller state and turns it into motor commands: buttons drive motor 3, or
        /// bite in alligator mode, and the stick steers motors 1 and 2.
        /// </summary>
        private void PollGameController()
        {
            try
            {
                // Acquire and Poll are called on each pass; if either fails, this pass does
                // nothing and the previous values stay.
                if (joystick.Acquire().IsSuccess && joystick.Poll().IsSuccess)
                {
                    joystickState = joystick.GetCurrentState();
                    bool[] buttons = joystickState.GetButtons();
                    // The first pressed button picks the action: button 0 gives +motorSpeed and
                    // button 1 gives -motorSpeed, and with several buttons held the lowest index
                    // wins.
                    int action = 0;
                    for (int i = 0; i < buttons.Length; i++)
                    {
                        if (buttons[i])
                        {
                            if (i % 2 == 0)
                            {
                                action = motorSpeed;
                            }
                            else
                            {
                                action = -motorSpeed;
                            }
                            break;
                        }
                    }
                    // Bite blocks this poller thread for about a second or more, as it waits on
                    // RotateMotor and sleeps 400 and 600 ms.
                    if (action != 0 && nxtBrick.IsConnected)
                    {
                        switch(robotMode)
                        {
                            case ROBOTMODE.DRIVER:
                            case ROBOTMODE.ROBOHUMAN:
                                turnMotor(3, action);
                                break;
                            case ROBOTMODE.ALLIGATOR:
                                Bite();
                                break;
                        }
                    }
                    else if (action != this.prevJoystickAction && nxtBrick.IsConnected)
                    {
                        coastMotor(3);
                    }

                    // setJoystick sets the axes to -1000..1000, so dividing by 10 gives the motor
                    // power range -100..100; for example with sensitivity 50 a reading of 430
                    // becomes 43 and then 0, while 700 becomes 70 and is kept.
                    int x = joystickState.X / 10;
                    int y = joystickState.Y / 10;
                    if (Math.Abs(x) < joystickSensitivity)
                    {
                        x = 0;
                    }
                    if (Math.Abs(y) < this.joystickSensitivity)
                    {
                        y = 0;
                    }
                    if (nxtBrick.IsConnected)
                    {
                        if (y != 0 || x != 0)
                        {
                            // Y is negated before steering; steerRobot treats positive y as
                            // forward.
                            steerRobot(x, -y);
                        }
                        else if (x != this.prevJoystickX || y != this.prevJoystickY)
                        {
                            coastMotor(1);
                            coastMotor(2);
                        }
                    }
                    // The stored values are after the dead zone, so the change test above compares
                    // zeroed values.
                    this.prevJoystickX = x;
                    this.prevJoystickY = y;
                    this.prevJoystickAction = action;
                }
            }
            catch (Exception)
            {
                releaseJoystick();
            }
        }

        /// <summary>
        /// Frees the controller and sets the field to null, which the poller reads as no
        /// controller; the info text goes through setInfoText because this can run on the poller
        /// thread.
        /// </summary>
        private void releaseJoystick()
        {
            if (joystick != null)
            {
                joystick.Unacquire();
                joystick.Dispose();
                joystick = null;
                Console.Out.WriteLine("joystick disconnected");
                setInfoText("Joystik ei löydy");
            }
        }

        /// <summary>
        /// Mixes a steering vector into two motor powers: forward y goes to both motors and x is
        /// added to one and subtracted from the other; when y is negative the x signs swap, so the
        /// turn side stays the same when reversing. Example: x=50, y=50 gives powers 100 and 0, and
        /// x=50, y=-50 gives -100 and 0.
        /// </summary>
        private void steerRobot(int x, int y)
        {
            int motor1Power = 0;
            int motor2Power = 0;
            if (y >= 0)
            {
                motor1Power = x + y;
                motor2Power = -x + y;
            }
            else
            {
                motor1Power = -x + y;
                motor2Power = x + y;
            }
            // If either power is past ±100, both are scaled by the same factor so the larger one
            // becomes exactly ±100. Example: x=80, y=60 gives 140 and -20, which become 100 and
            // -20*100/140 = -14 with integer division.
            if (motor1Power > 100 || motor1Power < -100)
            {
                motor2Power = (motor2Power * 100) / Math.Abs(motor1Power);
                motor1Power = (motor1Power * 100) / Math.Abs(motor1Power);
            }
            if (motor2Power > 100 || motor2Power < -100)
            {
                motor1Power = (motor1Power * 100) / Math.Abs(motor2Power);
                motor2Power = (motor2Power * 100) / Math.Abs(motor2Power);
            }
            // The powers are crossed: motor 1 gets motor2Power and motor 2 gets motor1Power; in
            // robohuman mode stick steering sends no drive commands.
            switch (this.robotMode)
            {
                case ROBOTMODE.DRIVER:
                case ROBOTMODE.ALLIGATOR:
                    turnMotor(1, motor2Power);
                    turnMotor(2, motor1Power);
                    break;
                case ROBOTMODE.ROBOHUMAN:
                    break;
            }
        }

        /// <summary>
        /// Loads an icon image from a PNG path; if the file does not exist it writes a placeholder
        /// the size of bmp with the file name drawn on it, tells the user, then loads that. bmp
        /// must already exist, so CreatePbBackgrounds has to run before this.
        /// </summary>
        private void LoadPbImage(PictureBox pb, string pngPath)
        {
            if (!File.Exists(pngPath))
            {
                try
                {
                    Bitmap bitmap = new Bitmap(bmp.Width, bmp.Height);
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        graphics.DrawString(
                            Path.GetFileNameWithoutExtension(pngPath),
                            new Font("Arial", 10, FontStyle.Regular),
                            SystemBrushes.InfoText,
                            new PointF(1, 35));
                        bitmap.Save(pngPath, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    MessageBox.Show("Graphics file was not found.\n\nCreated an empty image\n" + pngPath + "\n\nReplace it with your own image.", "Missing file", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    pb.Image = Image.FromFile(pngPath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was a problem opening and saving the image\n" + pngPath + "\n\n" + ex.ToString());
                }
            }
            else
                pb.Image = Image.FromFile(pngPath);
        }

        /// <summary>
        /// All bitmaps take pbRight's size, 80x80 from the designer.
        /// </summary>
        private void CreatePbBackgrounds()
        {
            int w = pbRight.Width, h = pbRight.Height;

            bmp = new Bitmap(w, h);
            // The four marker bitmaps are copied from bmp before the gradient is drawn, so each
            // stays clear apart from the 5 px navy bar drawn on it below.
            bmpDragUp = new Bitmap(bmp);
            bmpDragDown = new Bitmap(bmp);
            bmpDragLeft = new Bitmap(bmp);
            bmpDragRight = new Bitmap(bmp);

            Graphics g = Graphics.FromImage(bmp);
            System.Drawing.Drawing2D.LinearGradientBrush gb = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, 0), new Point(w, h), Color.LightSkyBlue, Color.DeepSkyBlue);
            g.FillRectangle(gb, 0, 0, w, h);

            SolidBrush b = new SolidBrush(Color.Navy);
            g = Graphics.FromImage(bmpDragDown);
            // Bar along the bottom 5 rows, rows 75 to 79 for an 80 px icon; the next ones draw the
            // top, left and right bars the same way.
            g.FillRectangle(b, 0, h - 5, w, 5);
            g = Graphics.FromImage(bmpDragUp);
            g.FillRectangle(b, 0, 0, w, 5);
            g = Graphics.FromImage(bmpDragLeft);
            g.FillRectangle(b, 0, 0, 5, h);
            g = Graphics.FromImage(bmpDragRight);
            g.FillRectangle(b, w - 5, 0, w, h);

            // Bottom-up flow is the designer default, so the matching pair is chosen here; the
            // program direction menu handlers change it later.
            bmpDown = bmpDragDown;
            bmpUp = bmpDragUp;

            b.Dispose();
            gb.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// Disabling the form stops the key handlers and the controller poller from driving motors
        /// while Start runs on its own thread; WakeApp undoes this when Start ends.
        /// </summary>
        private void pbGo_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.frmSplashProcessing.Show();
            executeAlgorithm = new Thread(new ThreadStart(this.Start));
            executeAlgorithm.Start();
        }

        /// <summary>
        /// Takes the port name from the text box on each attempt and shows a message box on
        /// failure; it is called both from the worker thread in Start and from the UI thread in
        /// Form1_KeyDown.
        /// </summary>
        private void ConnectToNXT()
        {
            try
            {
                nxtBrick.COMPortName = tsTxtComPort.Text;
                nxtBrick.Connect();
                Console.Write(">>connected");
            }
            catch (NxtChannelBusyException nxtex)
            {
                MessageBox.Show("NXT robotti on varattu:\n\n" + nxtex.ToString(), "Connection Failure", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception ex)
            {
                MessageBox.Show("NXT robottiin ei saada yhteyttä:\n\n" + ex.ToString(), "Connection Failure", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Escape stops all three motors and disconnects; 'j' clears the held-arrow flags, searches
        /// for a controller again and stops the motors so nothing keeps running from the old input.
        /// </summary>
        private void Form1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                if (nxtBrick.IsConnected)
                {
                    coastMotor(1);
                    coastMotor(2);
                    coastMotor(3);
                    nxtBrick.Disconnect();
                }
            }
            else if (e.KeyChar == 'j')
            {
                
                keyUpPressed = false;
                keyDownPressed = false;
                keyLeftPressed = false;
                keyRightPressed = false;
                this.setJoystick();
                if (this.nxtBrick.IsConnected && this.Enabled)
                {
                    coastMotor(1);
                    coastMotor(2);
                    coastMotor(3);
                    
                }  
            }
        }

        /// <summary>
        /// Start calls this from the worker thread, so the form changes are sent to the UI thread
        /// with Invoke; it also clears the interrupt flag so the next run starts clean.
        /// </summary>
        private void WakeApp()
        {
            this.Invoke(new MethodInvoker(() =>
            {
                this.Enabled = true;
                this.interruptProcessingAlgorithm = false;
                this.frmSplashProcessing.Hide();
                this.Focus();
            }));
        }

        /// <summary>
        /// Runs the program on the worker thread; it connects first only when the program has
        /// items, and if no connection exists it goes straight to WakeApp.
        /// </summary>
        private void Start()
        {
            if (!nxtBrick.IsConnected && flpProgram.Controls.Count != 0)
            {
                ConnectToNXT();
            }

            if (nxtBrick.IsConnected)
            {
                coastMotor(1);
                coastMotor(2);
                coastMotor(3);
                // Items run in Controls order, the order flpProgram_DragDrop keeps; the flow
                // direction only changes where they appear on screen, and each item is chosen by
                // its Name, copied from the source icon.
                foreach (PictureBox pb in flpProgram.Controls)
                {
                    switch (robotMode)
                    {
                        case ROBOTMODE.ROBOHUMAN:
                            // Robohuman moves first call SetRobotSteady, which moves each leg
                            // until its touch sensor is pressed, then give one motor an extra half
                            // turn before both motors run a number of degrees; backward runs at
                            // half speed.
                            if (pb.Name.Equals("pbForward1"))
                            {
                                SetRobotSteady();
                                RotateMotor(1, 180);
                                RotateMotors(1800, 1800, motorSpeed);
                            }
                            else if (pb.Name.Equals("pbBackward1"))
                            {
                                SetRobotSteady();
                                RotateMotor(1, -180);
                                RotateMotors(-1800, -1800, motorSpeed / 2);
                            }
                            else if (pb.Name.Equals("pbRight"))
                            {
                                SetRobotSteady();
                                RotateMotor(2, 180);
                                RotateMotors(4320, 0, motorSpeed);
                            }
                            else if (pb.Name.Equals("pbLeft"))
                            {
                                SetRobotSteady();
                                RotateMotor(1, 180);
                                RotateMotors(0, 4320, motorSpeed);
                            }
                            else if (pb.Name.Equals("pbAction"))
                            {
                                RotateMotor(3, 180);
                            }
                            break;
                        case ROBOTMODE.DRIVER:
                            // Driver mode: forward and back turn both motors 720 degrees, and
                            // turns run them 360 degrees in opposite directions.
                            if (pb.Name.Equals("pbForward1"))
                            {
                                RotateMotors(720, 720, motorSpeed);
                            }
                            else if (pb.Name.Equals("pbBackward1"))
                            {
                                RotateMotors(-720, -720, motorSpeed);
                            }
                            else if (pb.Name.Equals("pbRight"))
                            {
                                RotateMotors(-360, 360, motorSpeed);
                            }
                            else if (pb.Name.Equals("pbLeft"))
                            {
                                RotateMotors(360, -360, motorSpeed);
                            }
                            else if (pb.Name.Equals("pbAction"))
                            {
                                RotateMotor(3, 900);
                            }
                            break;
                        case ROBOTMODE.ALLIGATOR:
                            // Alligator mode: turns run a single motor 720 degrees, and the action
                            // icon bites.
                            if (pb.Name.Equals("pbForward1"))
                            {
                                RotateMotors(1800, 1800, motorSpeed);
                            }
                            else if (pb.Name.Equals("pbBackward1"))
                            {
                                RotateMotors(-1800, -1800, motorSpeed);
                            }
                            else if (pb.Name.Equals("pbRight"))
                            {
                                RotateMotor(2, 720);
                            }
                            else if (pb.Name.Equals("pbLeft"))
                            {
                                RotateMotor(1, 720);
                            }
                            else if (pb.Name.Equals("pbAction"))
                            {
                                Bite();
                            }
                            break;
                    }
                    Console.Write(">>" + pb.Name);
                    // The flag is checked only after an item has finished, so an interrupt stops
                    // before the next item, never in the middle of a move.
                    if (this.interruptProcessingAlgorithm)
                    {
                        Console.WriteLine(" >>Interrupted<<");
                        break;
                    }
                }
                // Motors are coasted after a finished or interrupted run.
                coastMotor(1);
                coastMotor(2);
                coastMotor(3);
            }
            this.WakeApp();
            Console.WriteLine(" >>Finished<<");
            // The worker thread ends itself here with Abort, after WakeApp has enabled the form
            // again.
            executeAlgorithm.Abort();
        }

        /// <summary>
        /// Motor numbers follow the designer wiring: 1 is nxtMotor1 on port B, 2 is nxtMotor2 on
        /// port C and 3 is nxtMotor3 on port A; any other number does nothing, and each call here
        /// passes 0 as Turn's second argument.
        /// </summary>
        private void turnMotor(int no, int value)
        {
            if (no == 1)
            {
                nxtMotor1.Turn(value, 0);
            }
            else if (no == 2)
            {
                nxtMotor2.Turn(value, 0);
            }
            else if (no == 3)
            {
                nxtMotor3.Turn(value, 0);
            }
        }

        /// <summary>
        /// Coasting cuts power and lets the motor run down freely; it uses the same numbering as
        /// turnMotor.
        /// </summary>
        private void coastMotor(int no)
        {
            if (no == 1)
            {
                nxtMotor1.Coast();
            }
            else if (no == 2)
            {
                nxtMotor2.Coast();
            }
            else if (no == 3)
            {
                nxtMotor3.Coast();
            }
        }

        /// <summary>
        /// Braking actively stops the motor; it is used where a move must end at its target angle.
        /// </summary>
        private void brakeMotor(int no)
        {
            if (no == 1)
            {
                nxtMotor1.Brake();
            }
            else if (no == 2)
            {
                nxtMotor2.Brake();
            }
            else if (no == 3)
            {
                nxtMotor3.Brake();
            }
        }

        /// <summary>
        /// When not connected, any key tries to connect on the UI thread and resets the arrow
        /// flags; when connected but disabled during a program run, the key only changes the
        /// connection label.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (!nxtBrick.IsConnected)
            {
                ConnectToNXT();
                this.Focus();
                keyUpPressed = false;
                keyDownPressed = false;
                keyLeftPressed = false;
                keyRightPressed = false;
            }
            else if (nxtBrick.IsConnected && this.Enabled)
            {
                // In robohuman mode each move key steadies the legs, adds a half turn to one
                // motor, then leaves the drive motors running until KeyUp; robotIsWalking makes
                // repeat key-downs do nothing. Home acts like Left and Prior like Right.
                if (robotMode == ROBOTMODE.ROBOHUMAN)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Up:
                            if (this.robotIsWalking)
                            {
                                break;
                            }
                            SetRobotSteady();
                            RotateMotor(1, 180);
                            turnMotor(1, motorSpeed);
                            turnMotor(2, motorSpeed);
                            break;
                        case Keys.Down:
                            if (this.robotIsWalking)
                            {
                                break;
                            }
                            SetRobotSteady();
                            RotateMotor(1, -180);
                            turnMotor(1, -motorSpeed / 2);
                            turnMotor(2, -motorSpeed / 2);
                            break;
                        case Keys.Left:
                            if (this.robotIsWalking)
                            {
                                break;
                            }
                            SetRobotSteady();
                            RotateMotor(1, 180);
                            turnMotor(2, motorSpeed);
                            break;
                        case Keys.Right:
                            if (this.robotIsWalking)
                            {
                                break;
                            }
                            SetRobotSteady();
                            RotateMotor(2, 180);
                            turnMotor(1, motorSpeed);
                            break;
                        case Keys.Home:
                            if (this.robotIsWalking)
                            {
                                break;
                            }
                            SetRobotSteady();
                            RotateMotor(1, 180);
                            turnMotor(2, motorSpeed);
                            break;
                       case Keys.Prior:
                            if (this.robotIsWalking)
                            {
                                break;
                            }
                            SetRobotSteady();
                            RotateMotor(2, 180);
                            turnMotor(1, motorSpeed);
                            break;
                        case Keys.Space:
                            turnMotor(3, motorSpeed);
                            break;
                    }
                }
                else
                {
                    // In the other modes arrow keys only set flags, and CheckArrowsKeys below
                    // turns the held set into motor powers, so two held arrows combine into a
                    // diagonal.
                    switch (e.KeyCode)
                    {
                        case Keys.Up:
                            keyUpPressed = true;
                            break;
                        case Keys.Down:
                            keyDownPressed = true;
                            break;
                        case Keys.Left:
                            keyLeftPressed = true;
                            break;
                        case Keys.Right:
                            keyRightPressed = true;
                            break;
                        case Keys.Space:
                        // Next and Space run motor 3 forward and End runs it backward in driver
                        // mode; in alligator mode all three keys bite.
                        case Keys.Next:
                            switch (robotMode)
                            {
                                case ROBOTMODE.ALLIGATOR:
                                    Bite();
                                    break;
                                case ROBOTMODE.DRIVER:
                                    turnMotor(3, motorSpeed);
                                    break;
                            }
                            break;
                        case Keys.End:
                            switch (robotMode)
                            {
                                case ROBOTMODE.ALLIGATOR:
                                    Bite();
                                    break;
                                case ROBOTMODE.DRIVER:
                                    turnMotor(3, -motorSpeed);
                                    break;
                            }
                            break;
                    }
                    this.CheckArrowsKeys();
                }
            }
            else
            {
                Console.Out.WriteLine("Can't");
                connectedLabel.Text = "Yhteys meni poikki";
            }
        }

        /// <summary>
        /// Builds a steering vector from the held arrows, each adding ±motorSpeed. Example: Up and
        /// Right at speed 90 give x=90, y=90, which steerRobot turns into powers 180 and 0 and then
        /// scales to 100 and 0; Up and Down together cancel and coast.
        /// </summary>
        private void CheckArrowsKeys()
        {
            int x = 0;
            int y = 0;
            if (keyUpPressed)
            {
                y += motorSpeed;
            }
            if (keyDownPressed)
            {
                y -= motorSpeed;
            }
            if (keyRightPressed)
            {
                x += motorSpeed;
            }
            if (keyLeftPressed)
            {
                x -= motorSpeed;
            }
            if (x == 0 && y == 0)
            {
                coastMotor(1);
                coastMotor(2);
            }
            else
            {
                this.steerRobot(x, y);
            }
        }

        /// <summary>
        /// Runs motor 1 until touch sensor 1 reads pressed and brakes it, then does the same with
        /// motor 2 and sensor 2; the sensors have AutoPoll off, so each is polled explicitly every
        /// 10 ms, and the loops also end if the brick disconnects. This blocks the calling thread,
        /// the UI thread when called from a key handler.
        /// </summary>
        private void SetRobotSteady()
        {
            this.robotIsWalking = true;
            turnMotor(1, motorSpeed);
            nxtPressureSensor1.Poll();
            while (nxtBrick.IsConnected && !nxtPressureSensor1.IsPressed)
            {

                Thread.Sleep(10);
                nxtPressureSensor1.Poll();
            }
            brakeMotor(1);
            turnMotor(2, motorSpeed);
            nxtPressureSensor2.Poll();
            while (nxtBrick.IsConnected && !nxtPressureSensor2.IsPressed)
            {

                Thread.Sleep(10);
                nxtPressureSensor2.Poll();
            }
            brakeMotor(2);

        }

        /// <summary>
        /// Key releases stop motor 3 in driver and robohuman modes and clear the arrow flags;
        /// driver and alligator then re-steer from the arrows still held.
        /// </summary>
        private void Form1_KeyUp(object sender, KeyEventArgs e)
        {
            if (nxtBrick.IsConnected && this.Enabled)
            {
                switch (e.KeyCode)
                {
                    case Keys.Space:
                    case Keys.Next:
                    case Keys.End:
                        switch (robotMode)
                        {
                            case ROBOTMODE.ALLIGATOR:
                                break;
                            case ROBOTMODE.DRIVER:
                                coastMotor(3);
                                break;
                            case ROBOTMODE.ROBOHUMAN:
                                coastMotor(3);
                                break;
                        }
                        break;

                    case Keys.Up:
                        keyUpPressed = false;
                        break;
                    case Keys.Down:
                        keyDownPressed = false;
                        break;
                    case Keys.Right:
                        keyRightPressed = false;
                        break;
                    case Keys.Left:
                        keyLeftPressed = false;
                        break;
                }
                switch (robotMode)
                {
                    case ROBOTMODE.DRIVER:
                    case ROBOTMODE.ALLIGATOR:
                        this.CheckArrowsKeys();
                        break;
                    case ROBOTMODE.ROBOHUMAN:
                        // In robohuman mode KeyDown never sets the arrow flags, so any key release
                        // that gets here clears robotIsWalking and coasts the drive motors.
                        if (keyUpPressed == false && keyDownPressed == false && keyRightPressed == false && keyLeftPressed == false)
                        {
                            this.robotIsWalking = false;
                            coastMotor(1);
                            coastMotor(2);
                        }
                        break;
                }
            }
            else
            {
                Console.Out.WriteLine("Can't");
            }
        }

        /// <summary>
        /// Drives both motors forward while motor 3 turns -360 degrees, waits 400 ms, then drives
        /// back while motor 3 turns +360 degrees, waits 600 ms and coasts everything; each
        /// RotateMotor call blocks until its turn is done.
        /// </summary>
        private void Bite()
        {
            turnMotor(1, motorSpeed);
            turnMotor(2, motorSpeed);
            RotateMotor(3, -360);
            Thread.Sleep(400);
            turnMotor(1, -motorSpeed);
            turnMotor(2, -motorSpeed);
            RotateMotor(3, 360);
            Thread.Sleep(600);
            coastMotor(1);
            coastMotor(2);
            coastMotor(3);
        }

        /// <summary>
        /// Turns motors 1 and 2 by given angles at one speed: tachos are reset, each motor with a
        /// nonzero angle is started in that angle's direction, and the states are polled every 50
        /// ms; a motor is coasted once it reaches its target while the other keeps going, and both
        /// are braked when the loop ends.
        /// </summary>
        private void RotateMotors(int angle1, int angle2, int speed)
        {
            nxtMotor1.ResetPosition(true);
            nxtMotor2.ResetPosition(true);
            NxtGetOutputState output1, output2;
            if (angle1 != 0)
                turnMotor(1, Math.Sign(angle1) * speed);
            if (angle2 != 0)
                turnMotor(2, Math.Sign(angle2) * speed);
            output1 = nxtBrick.Comm.GetOutputState(nxtMotor1.Port);
            output2 = nxtBrick.Comm.GetOutputState(nxtMotor2.Port);
            // In driver and robohuman modes a positive angle waits for the count to reach it and a
            // negative one for the count to drop to it; in alligator mode, where setDriverMode
            // flips every motor, the targets are the negated angles. Example: alligator angle 1800
            // loops while the count is above -1800. The loop also ends if the brick disconnects.
            while (((output1.BlockTachoCount < angle1 && angle1 > 0 && (robotMode == ROBOTMODE.DRIVER || robotMode == ROBOTMODE.ROBOHUMAN))
                || (output1.BlockTachoCount > (-angle1) && angle1 > 0 && robotMode == ROBOTMODE.ALLIGATOR)
                || ((robotMode == ROBOTMODE.DRIVER || robotMode == ROBOTMODE.ROBOHUMAN) && (angle1 < 0 && output1.BlockTachoCount > angle1))
                || (output1.BlockTachoCount < (-angle1) && angle1 < 0 && robotMode == ROBOTMODE.ALLIGATOR)
                || (output2.BlockTachoCount < angle2 && angle2 > 0 && (robotMode == ROBOTMODE.DRIVER || robotMode == ROBOTMODE.ROBOHUMAN) )
                || (output2.BlockTachoCount > (-angle2) && angle2 > 0 && robotMode == ROBOTMODE.ALLIGATOR)
                || ((robotMode == ROBOTMODE.DRIVER || robotMode == ROBOTMODE.ROBOHUMAN) && (angle2 < 0 && output2.BlockTachoCount > angle2))
                || (output2.BlockTachoCount < (-angle2) && angle2 < 0 && robotMode == ROBOTMODE.ALLIGATOR))
                && nxtBrick.IsConnected)
            {
                // The same per-motor test as the loop, negated: true once this motor has reached
                // its target, and skipped when the motor was never started.
                if (angle1 != 0 && !(output1.BlockTachoCount < angle1 && angle1 > 0 && (robotMode == ROBOTMODE.DRIVER || robotMode == ROBOTMODE.ROBOHUMAN)
                || (output1.BlockTachoCount > (-angle1) && angle1 > 0 && robotMode == ROBOTMODE.ALLIGATOR)
                || ((robotMode == ROBOTMODE.DRIVER || robotMode == ROBOTMODE.ROBOHUMAN) && (angle1 < 0 && output1.BlockTachoCount > angle1))
                || (output1.BlockTachoCount < (-angle1) && angle1 < 0 && robotMode == ROBOTMODE.ALLIGATOR)))
                {
                    this.coastMotor(1);
                }
                if (angle2 != 0 && !(output2.BlockTachoCount < angle2 && angle2 > 0 && (robotMode == ROBOTMODE.DRIVER || robotMode == ROBOTMODE.ROBOHUMAN)
                || (output2.BlockTachoCount > (-angle2) && angle2 > 0 && robotMode == ROBOTMODE.ALLIGATOR)
                || ((robotMode == ROBOTMODE.DRIVER || robotMode == ROBOTMODE.ROBOHUMAN) && (angle2 < 0 && output2.BlockTachoCount > angle2))
                || (output2.BlockTachoCount < (-angle2) && angle2 < 0 && robotMode == ROBOTMODE.ALLIGATOR)))
                {
                    this.coastMotor(2);
                }
                Thread.Sleep(50);
                output1 = nxtBrick.Comm.GetOutputState(nxtMotor1.Port);
                output2 = nxtBrick.Comm.GetOutputState(nxtMotor2.Port);
            }
            brakeMotor(1);
            brakeMotor(2);
        }

        /// <summary>
        /// Turns one motor by an angle: a negative angle runs it backward and 0 counts as forward;
        /// any number other than 1 or 2 means motor 3. The loop uses &lt;= and &gt;=, so it runs
        /// until the count is past the angle, for example angle 180 in driver mode loops while the
        /// count is at most 180.
        /// </summary>
        private void RotateMotor(int motor, int angle)
        {
            NxtGetOutputState output;
            NxtMotor motorRotated;
            int power = 0;
            if (motor == 1)
            {
                motorRotated = nxtMotor1;
                output = nxtBrick.Comm.GetOutputState(motorRotated.Port);
            }
            else if (motor == 2)
            {
                motorRotated = nxtMotor2;
                output = nxtBrick.Comm.GetOutputState(motorRotated.Port);
            }
            else
            {
                motorRotated = nxtMotor3;
                output = nxtBrick.Comm.GetOutputState(motorRotated.Port);
            }
            if (angle >= 0)
            {
                power = 1;
            }
            else
            {
                power = -1;
            }
            motorRotated.ResetPosition(true);
            this.turnMotor(motor, power * motorSpeed);
            output = nxtBrick.Comm.GetOutputState(motorRotated.Port);
            // As in RotateMotors, alligator mode compares against the negated angle; for Bite's
            // RotateMotor(3, -360) in alligator mode, power is -1 and the loop runs while the
            // count is at most 360.
            while (((output.BlockTachoCount <= angle && power >= 0 && (robotMode == ROBOTMODE.DRIVER || robotMode == ROBOTMODE.ROBOHUMAN))
                || (output.BlockTachoCount >= (-angle) && power >= 0 && robotMode == ROBOTMODE.ALLIGATOR)
                || ((robotMode == ROBOTMODE.DRIVER || robotMode == ROBOTMODE.ROBOHUMAN) && (power < 0 && output.BlockTachoCount >= angle))
                || (output.BlockTachoCount <= (-angle) && power < 0 && robotMode == ROBOTMODE.ALLIGATOR))
                && nxtBrick.IsConnected)
            {
                Thread.Sleep(50);
                output = nxtBrick.Comm.GetOutputState(motorRotated.Port);
            }
            this.brakeMotor(motor);
        }

        /// <summary>
        /// Drives both motors forward until each tacho count passes the given value, positive in
        /// driver mode and negated in alligator mode, braking each motor as it arrives and polling
        /// every 100 ms; no condition here matches robohuman mode, so there it brakes at once.
        /// </summary>
        private void MoveForward1(int delay)
        {
            nxtMotor1.ResetPosition(true);
            nxtMotor2.ResetPosition(true);
            turnMotor(1, motorSpeed);
            turnMotor(2, motorSpeed);
            NxtGetOutputState output1 = nxtBrick.Comm.GetOutputState(nxtMotor1.Port);
            NxtGetOutputState output2 = nxtBrick.Comm.GetOutputState(nxtMotor2.Port);
            while ((output1.BlockTachoCount < delay && robotMode == ROBOTMODE.DRIVER)
                || (output2.BlockTachoCount < delay && robotMode == ROBOTMODE.DRIVER)
                || (output1.BlockTachoCount > (-delay) && robotMode == ROBOTMODE.ALLIGATOR)
                || (output2.BlockTachoCount > (-delay) && robotMode == ROBOTMODE.ALLIGATOR
                && nxtBrick.IsConnected))
            {
                if (!((output1.BlockTachoCount < delay || robotMode != ROBOTMODE.DRIVER)
                && (output1.BlockTachoCount > (-delay) || robotMode != ROBOTMODE.ALLIGATOR)))
                {
                    brakeMotor(1);
                }
                if (!((output2.BlockTachoCount < delay || robotMode != ROBOTMODE.DRIVER)
                && (output2.BlockTachoCount > (-delay) || robotMode != ROBOTMODE.ALLIGATOR)))
                {
                    brakeMotor(2);
                }
                Thread.Sleep(100);
                output1 = nxtBrick.Comm.GetOutputState(nxtMotor1.Port);
                output2 = nxtBrick.Comm.GetOutputState(nxtMotor2.Port);
            }
            brakeMotor(1);
            brakeMotor(2);
        }

        /// <summary>
        /// Backward version of MoveForward1: in driver mode the counts must fall to -delay and in
        /// alligator mode rise to delay, and each motor is braked once its state reads past the
        /// target.
        /// </summary>
        private void MoveBackward1(int delay)
        {
            nxtMotor1.ResetPosition(true);
            nxtMotor2.ResetPosition(true);
            turnMotor(1, -motorSpeed);
            turnMotor(2, -motorSpeed);
            NxtGetOutputState output1 = nxtBrick.Comm.GetOutputState(nxtMotor1.Port);
            NxtGetOutputState output2 = nxtBrick.Comm.GetOutputState(nxtMotor2.Port);
            while ((output1.BlockTachoCount < delay && robotMode == ROBOTMODE.ALLIGATOR)
                || (output2.BlockTachoCount < delay && robotMode == ROBOTMODE.ALLIGATOR)
                || (output1.BlockTachoCount > (-delay) && robotMode == ROBOTMODE.DRIVER)
                || (output2.BlockTachoCount > (-delay) && robotMode == ROBOTMODE.DRIVER
                && nxtBrick.IsConnected))
            {

                Thread.Sleep(100);
                output1 = nxtBrick.Comm.GetOutputState(nxtMotor1.Port);
                output2 = nxtBrick.Comm.GetOutputState(nxtMotor2.Port);
                if (!((output1.BlockTachoCount < delay || robotMode != ROBOTMODE.ALLIGATOR)
                && (output1.BlockTachoCount > (-delay) || robotMode != ROBOTMODE.DRIVER)))
                {
                    brakeMotor(1);
                }
                if (!((output2.BlockTachoCount < delay || robotMode != ROBOTMODE.ALLIGATOR)
                && (output2.BlockTachoCount > (-delay) || robotMode != ROBOTMODE.DRIVER)))
                {
                    brakeMotor(2);
                }
            }
        }

        /// <summary>
        /// Spins in place with motor 1 forward and motor 2 backward until each passes its target,
        /// with the signs inverted for alligator mode, polling every 100 ms.
        /// </summary>
        private void TurnLeft(int delay)
        {
            nxtMotor1.ResetPosition(true);
            nxtMotor2.ResetPosition(true);
            turnMotor(1, motorSpeed);
            turnMotor(2, -motorSpeed);
            NxtGetOutputState output1 = nxtBrick.Comm.GetOutputState(nxtMotor1.Port);
            NxtGetOutputState output2 = nxtBrick.Comm.GetOutputState(nxtMotor2.Port);
            while ((output1.BlockTachoCount < delay && robotMode == ROBOTMODE.DRIVER)
                || (output2.BlockTachoCount > (-delay) && robotMode == ROBOTMODE.DRIVER)
                || (output1.BlockTachoCount > (-delay) && robotMode == ROBOTMODE.ALLIGATOR)
                || (output2.BlockTachoCount < delay && robotMode == ROBOTMODE.ALLIGATOR
                && nxtBrick.IsConnected))
            {

                Thread.Sleep(100);
                output1 = nxtBrick.Comm.GetOutputState(nxtMotor1.Port);
                output2 = nxtBrick.Comm.GetOutputState(nxtMotor2.Port);
                if (!((output1.BlockTachoCount < delay || robotMode != ROBOTMODE.DRIVER)
                && (output1.BlockTachoCount > (-delay) || robotMode != ROBOTMODE.ALLIGATOR)))
                {
                    brakeMotor(1);
                }
                if (!((output2.BlockTachoCount > (-delay) || robotMode != ROBOTMODE.DRIVER)
                && (output2.BlockTachoCount < delay || robotMode != ROBOTMODE.ALLIGATOR)))
                {
                    brakeMotor(2);
                }
            }
        }

        /// <summary>
        /// Mirror of TurnLeft: motor 2 forward and motor 1 backward, with the same sign rules per
        /// mode.
        /// </summary>
        private void TurnRight(int delay)
        {
            nxtMotor1.ResetPosition(true);
            nxtMotor2.ResetPosition(true);
            turnMotor(2, motorSpeed);
            turnMotor(1, -motorSpeed);
            NxtGetOutputState output1 = nxtBrick.Comm.GetOutputState(nxtMotor1.Port);
            NxtGetOutputState output2 = nxtBrick.Comm.GetOutputState(nxtMotor2.Port);
            while ((output1.BlockTachoCount > (-delay) && robotMode == ROBOTMODE.DRIVER)
                || (output2.BlockTachoCount < delay && robotMode == ROBOTMODE.DRIVER)
                || (output1.BlockTachoCount < delay && robotMode == ROBOTMODE.ALLIGATOR)
                || (output2.BlockTachoCount > (-delay) && robotMode == ROBOTMODE.ALLIGATOR
                && nxtBrick.IsConnected))
            {

                Thread.Sleep(100);
                output1 = nxtBrick.Comm.GetOutputState(nxtMotor1.Port);
                output2 = nxtBrick.Comm.GetOutputState(nxtMotor2.Port);
                if (!((output1.BlockTachoCount > (-delay) || robotMode != ROBOTMODE.DRIVER)
                && (output1.BlockTachoCount < delay || robotMode != ROBOTMODE.ALLIGATOR)))
                {
                    brakeMotor(1);
                }
                if (!((output2.BlockTachoCount < delay || robotMode != ROBOTMODE.DRIVER)
                && (output2.BlockTachoCount > (-delay) || robotMode != ROBOTMODE.ALLIGATOR)))
                {
                    brakeMotor(2);
                }
            }
        }

        /// <summary>
        /// Shows the gradient behind an icon while the mouse is over it; the icons' padding leaves
        /// a border of it visible.
        /// </summary>
        private void pb_MouseEnter(object sender, EventArgs e)
        {
            PictureBox pb = sender as PictureBox;
            pb.BackgroundImage = bmp;
        }

        private void pb_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pb = sender as PictureBox;
            pb.BackgroundImage = null;
        }

        /// <summary>
        /// Empties the program; the removed items are no longer reachable from the form.
        /// </summary>
        private void pbClr_Click(object sender, EventArgs e)
        {
            flpProgram.Controls.Clear();
        }

        private void tsBtnExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        // actions
        private void pb_MouseDown(object sender, MouseEventArgs e)
        {
            // Starts a drag from the action column: the dragged item is a new detached PictureBox
            // carrying the icon's image and Name, Name being what Start matches on, and its
            // default margin marks it as new for flpProgram_DragDrop.
            PictureBox pb = sender as PictureBox;

            pbCurrentDraggedItem = new PictureBox();
            pbCurrentDraggedItem.Size = new Size(80, 80);
            pbCurrentDraggedItem.Padding = new Padding(10);
            pbCurrentDraggedItem.SizeMode = PictureBoxSizeMode.StretchImage;
            pbCurrentDraggedItem.TabStop = false;
            pbCurrentDraggedItem.Image = pb.Image;
            pbCurrentDraggedItem.Name = pb.Name;

            // 1. Get the Bitmap
            Bitmap bm = (Bitmap)pb.Image;

            // 2. Create the data object
            DragDropLib.DataObject obj = new DragDropLib.DataObject();
            System.Windows.Forms.DataObject winFormsDataObject = new System.Windows.Forms.DataObject(obj);

            // 3. Indicate the offset of the drag-cursor in relation to the image
            ShDragImage dragImage = new ShDragImage();
            // The shell drag helper draws the icon under the cursor, offset by where it was
            // clicked, with magenta as the transparent color.
            dragImage.sizeDragImage = new Win32Size { cx = bm.Width, cy = bm.Height };
            dragImage.ptOffset = new Win32Point { x = e.Location.X, y = e.Location.Y };
            dragImage.hbmpDragImage = bm.GetHbitmap();
            dragImage.crColorKey = Color.Magenta.ToArgb();
            IDragSourceHelper ipDragSourceHelper = new DragDropHelper() as IDragSourceHelper;
            ipDragSourceHelper.InitializeFromBitmap(ref dragImage, (System.Runtime.InteropServices.ComTypes.IDataObject)winFormsDataObject);

            // DoDragDrop returns only after the drop or cancel, when the drop handlers have
            // already run.
            DoDragDrop(winFormsDataObject, DragDropEffects.Copy);
        }

        /// <summary>
        /// Places the dragged item at the position of the program item under the cursor, or at the
        /// end when the cursor is over no item; an existing item is moved and a new one is created
        /// and inserted.
        /// </summary>
        private void flpProgram_DragDrop(object sender, DragEventArgs e)
        {
            PictureBox pbDraggedIt = pbCurrentDraggedItem;
            pbCurrentDraggedItem.BorderStyle = BorderStyle.None;
            e.Effect = DragDropEffects.Copy;

            //-------------------------------------------
            Point pt = Cursor.Position;
            Win32Point w32Pt = new Win32Point { x = pt.X, y = pt.Y };
            IDropTargetHelper ipDropHelper = (IDropTargetHelper)new DragDropHelper();
            // Tells the shell helper the drop happened so it removes its drag image.
            ipDropHelper.Drop((System.Runtime.InteropServices.ComTypes.IDataObject)e.Data, ref w32Pt, (int)e.Effect);

            //--------------------------------------------
            // This will only work with PictureBox-controls.
            Point clientPoint = flpProgram.PointToClient(new Point(e.X, e.Y));
            int addPosition = flpProgram.Controls.Count;

            try
            {
                // GetChildAtPoint gives null over empty space, and IndexOf(null) gives -1, which
                // means append at the end; over an item, its drop highlight is cleared.
                PictureBox pb = (PictureBox)flpProgram.GetChildAtPoint(clientPoint);
                addPosition = flpProgram.Controls.IndexOf(pb);
                if (addPosition != -1)
                    pb.BackgroundImage = null;
                else
                    addPosition = flpProgram.Controls.Count;
            }
            catch (Exception)
            {
                throw;
            }
            //--------------------------------------------

            //an item already in the program is moved,
            //a new one is added
            if (pbDraggedIt.Margin.Left > 10 | pbDraggedIt.Margin.Top > 10)
            {
                flpProgram.Controls.SetChildIndex(pbDraggedIt, addPosition);
                pbCurrentDraggedItem = null;
            }
            else
            {
                // A new item gets the program margin and its own MouseDown handler so it can be
                // dragged again; after Add it sits last and is then moved to the drop index.
                // Example: dropped on item 2 of 5, it becomes item 2 and the old item 2 becomes 3.
                pbJustDropped = new PictureBox();
                pbJustDropped.Image = pbDraggedIt.Image;
                pbJustDropped.Name = pbDraggedIt.Name;
                pbJustDropped.Size = new Size(80, 80);
                pbJustDropped.Margin = instructionsPadding;
                pbJustDropped.Padding = new Padding(10);
                pbJustDropped.SizeMode = PictureBoxSizeMode.StretchImage;
                pbJustDropped.TabStop = false;
                pbJustDropped.MouseDown += new MouseEventHandler(this.prg_MouseDown);
                flpProgram.Controls.Add(pbJustDropped);
                flpProgram.Controls.SetChildIndex(pbJustDropped, addPosition);
            }
        }

        /// <summary>
        /// Drags an existing program item: the item itself becomes the dragged item and gets a
        /// raised border until it is dropped in the program.
        /// </summary>
        private void prg_MouseDown(object sender, MouseEventArgs e)
        {
            pbCurrentDraggedItem = sender as PictureBox;
            pbCurrentDraggedItem.BorderStyle = BorderStyle.Fixed3D;

            // 1. Get the Bitmap
            System.Drawing.Bitmap bm = (System.Drawing.Bitmap)pbCurrentDraggedItem.Image;

            // 2. Create the data object
            DragDropLib.DataObject obj = new DragDropLib.DataObject();
            System.Windows.Forms.DataObject winFormsDataObject = new System.Windows.Forms.DataObject(obj);

            // 3. Indicate the offset of the drag-cursor in relation to the image
            DragDropLib.ShDragImage dragImage = new ShDragImage();
            dragImage.sizeDragImage = new Win32Size { cx = bm.Width, cy = bm.Height };
            dragImage.ptOffset = new Win32Point { x = e.Location.X, y = e.Location.Y };
            dragImage.hbmpDragImage = bm.GetHbitmap();
            dragImage.crColorKey = Color.Magenta.ToArgb();

            IDragSourceHelper ipDragSourceHelper = new DragDropHelper() as IDragSourceHelper;
            ipDragSourceHelper.InitializeFromBitmap(ref dragImage, (System.Runtime.InteropServices.ComTypes.IDataObject)winFormsDataObject);

            DoDragDrop(winFormsDataObject, DragDropEffects.Copy);
        }

        /// <summary>
        /// Dropping on the action column or on the run control panel removes the dragged program
        /// item from the program.
        /// </summary>
        private void flpActions_DragDrop(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;

            Point pt = Cursor.Position;
            Win32Point w32Pt = new Win32Point { x = pt.X, y = pt.Y };
            IDropTargetHelper ipDropHelper = (IDropTargetHelper)new DragDropHelper();
            ipDropHelper.Drop((System.Runtime.InteropServices.ComTypes.IDataObject)e.Data, ref w32Pt, (int)e.Effect);
            // Removes whatever was dragged out of the panel.
            flpProgram.Controls.Remove(pbCurrentDraggedItem);
        }

        // sets instructions down-up
        private void downUpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The direction handlers set the flow and the pair of marker bitmaps, so the bar shows
            // on the side where a moved item will land; existing items get the new margin when the
            // handler's test on the current direction passes, and new items take it from
            // instructionsPadding.
            if (flpProgram.FlowDirection != FlowDirection.BottomUp)
            {
                instructionsPadding = new Padding(80, 0, 0, 0);
                foreach (PictureBox pb in flpProgram.Controls)
                    pb.Margin = instructionsPadding;
            }

            bmpUp = bmpDragUp;
            bmpDown = bmpDragDown;
            flpProgram.FlowDirection = FlowDirection.BottomUp;
        }
        // sets instructions up-down
        private void upDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Top-down flow reverses the screen order, so the up and down marker bitmaps swap.
            if (flpProgram.FlowDirection != FlowDirection.BottomUp)
            {
                instructionsPadding = new Padding(80, 0, 0, 0);
                foreach (PictureBox pb in flpProgram.Controls)
                    pb.Margin = instructionsPadding;
            }

            bmpUp = bmpDragDown;
            bmpDown = bmpDragUp;
            flpProgram.FlowDirection = FlowDirection.TopDown;
        }
        // sets instructions left-right
        private void leftRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Horizontal flows use a top margin of 50 instead of a left margin, which still keeps
            // items above the 10 px threshold used to spot program items.
            if (flpProgram.FlowDirection != FlowDirection.RightToLeft)
            {
                instructionsPadding = new Padding(0, 50, 0, 0);
                foreach (PictureBox pb in flpProgram.Controls)
                    pb.Margin = instructionsPadding;
            }

            bmpUp = bmpDragRight;
            bmpDown = bmpDragLeft;
            flpProgram.FlowDirection = FlowDirection.LeftToRight;
        }
        // sets instructions right-left
        private void rightLeftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (flpProgram.FlowDirection != FlowDirection.RightToLeft)
            {
                instructionsPadding = new Padding(0, 50, 0, 0);
                foreach (PictureBox pb in flpProgram.Controls)
                    pb.Margin = instructionsPadding;
            }

            bmpUp = bmpDragLeft;
            bmpDown = bmpDragRight;
            flpProgram.FlowDirection = FlowDirection.RightToLeft;
        }


        /****************************************************/
        /* DragDropInterfaces                               */
        private void On_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts every drag as a copy and lets the shell helper start drawing the drag image
            // over this window.
            e.Effect = DragDropEffects.Copy;

            Point pt = Cursor.Position;
            Win32Point w32Pt = new Win32Point { x = pt.X, y = pt.Y };
            IDropTargetHelper ddHelper = (IDropTargetHelper)new DragDropHelper();
            ddHelper.DragEnter(IntPtr.Zero, (System.Runtime.InteropServices.ComTypes.IDataObject)e.Data, ref w32Pt, (int)e.Effect);
        }

        /// <summary>
        /// Highlights the program item under the cursor with a bar on the side where the drop will
        /// land. A move to a higher index takes bmpUp because the item goes past the target,
        /// hovering over the dragged item itself shows nothing, and a new item or a move down takes
        /// bmpDown. In bottom-up flow, moving item 1 onto item 3 shows the bar on top, since the
        /// item ends above it.
        /// </summary>
        private void On_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;

            Point pt = Cursor.Position;
            Win32Point w32Pt = new Win32Point { x = pt.X, y = pt.Y };
            IDropTargetHelper ddHelper = (IDropTargetHelper)new DragDropHelper();
            ddHelper.DragOver(ref w32Pt, (int)e.Effect);

            // Coordinates are always taken relative to flpProgram, even when this handler runs for
            // the action column or the run control panel.
            Point clientPoint = flpProgram.PointToClient(new Point(e.X, e.Y));

            try
            {
                PictureBox pb = (PictureBox)flpProgram.GetChildAtPoint(clientPoint);
                int addPosition = flpProgram.Controls.IndexOf(pb);
                int draggedFromIndex = flpProgram.Controls.IndexOf(pbCurrentDraggedItem);
                if (addPosition > draggedFromIndex && draggedFromIndex != -1)
                    bmpDrag = bmpUp;
                else if (addPosition == draggedFromIndex)
                    bmpDrag = null;
                else
                    bmpDrag = bmpDown;


                // Only the item under the cursor keeps a highlight: the previous one is cleared
                // when the cursor moves to another item or into empty space.
                if (addPosition != -1)
                {
                    if (lastDraggedOverPb == -1)
                        pb.BackgroundImage = bmpDrag;
                    else if (lastDraggedOverPb != addPosition)
                    {
                        flpProgram.Controls[lastDraggedOverPb].BackgroundImage = null;
                        pb.BackgroundImage = bmpDrag;
                    }
                }
                else
                {
                    if (addPosition == -1)
                        if (lastDraggedOverPb != -1)
                            flpProgram.Controls[lastDraggedOverPb].BackgroundImage = null;
                }
                lastDraggedOverPb = addPosition;
            }
            catch (System.ArgumentOutOfRangeException)
            {
            }

        }

        private void On_DragLeave(object sender, EventArgs e)
        {
            // Tells the shell helper the cursor left, so it hides the drag image; this handler is
            // wired only to the action column.
            IDropTargetHelper ddHelper = (IDropTargetHelper)new DragDropHelper();
            ddHelper.DragLeave();
        }
        /* DragDropInterfaces end                           */
        /****************************************************/


        private void OnApplicationExit(object sender, EventArgs e)
        {
            // Stops the poller loop, then waits for both threads; a running program thread ends
            // only after its Start finishes.
            gameControllerThreadRunning = false;
            while ((executeAlgorithm != null && executeAlgorithm.IsAlive) || (gameControllerThread != null && gameControllerThread.IsAlive))
            {
                Thread.Sleep(200);
            }
            // The controller is released and the brick disconnected only after both threads have
            // stopped using them.
            this.releaseJoystick();
            if (this.nxtBrick.IsConnected)
            {
                nxtBrick.Disconnect();
            }
        }

        /// <summary>
        /// setDriverMode has already copied the label text into the settings, so Save persists the
        /// chosen mode.
        /// </summary>
        private void driverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.setDriverMode(ROBOTMODE.DRIVER);
            Settings.Default.Save();
        }

        private void alligatorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.setDriverMode(ROBOTMODE.ALLIGATOR);
            Settings.Default.Save();
        }

        private void robohumanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.setDriverMode(ROBOTMODE.ROBOHUMAN);
            Settings.Default.Save();
        }

        /// <summary>
        /// Applies a mode: label text, motor flip, turn value and speed. Alligator flips all three
        /// motors and doubles the turn value; the turn text is parsed directly, relying on
        /// tsTxtMotorTurn_TextChanged to keep a valid number in the box.
        /// </summary>
        private void setDriverMode(ROBOTMODE mode)
        {
            this.robotMode = mode;
            switch (mode)
            {
                case ROBOTMODE.DRIVER:
                    driverModeLabel.Text = driverToolStripMenuItem.Text;
                    nxtMotor1.Flip = false;
                    nxtMotor2.Flip = false;
                    nxtMotor3.Flip = false;
                    this.motorTurnDelay = Convert.ToInt32(this.tsTxtMotorTurn.Text);
                    motorSpeed = 90;
                    break;
                case ROBOTMODE.ALLIGATOR:
                    driverModeLabel.Text = alligatorToolStripMenuItem.Text;
                    nxtMotor1.Flip = true;
                    nxtMotor2.Flip = true;
                    nxtMotor3.Flip = true;
                    this.motorTurnDelay = Convert.ToInt32(this.tsTxtMotorTurn.Text) * 2;
                    motorSpeed = 75;
                    break;
                case ROBOTMODE.ROBOHUMAN:
                    driverModeLabel.Text = robohumanToolStripMenuItem.Text;
                    nxtMotor1.Flip = false;
                    nxtMotor2.Flip = false;
                    nxtMotor3.Flip = false;
                    this.motorTurnDelay = Convert.ToInt32(this.tsTxtMotorTurn.Text);
                    motorSpeed = 35;
                    break;
            }
            // The saved mode is the label text, which the constructor later matches against the
            // menu item texts.
            Settings.Default.DriverMode = driverModeLabel.Text;
        }

        /// <summary>
        /// After each connection the controller search runs again.
        /// </summary>
        private void nxtBrick_Connected(object sender, EventArgs e)
        {
            this.connectedLabel.Text = "Yhdistetty porttiin " + nxtBrick.COMPortName;
            this.setJoystick();
        }

        private void nxtBrick_Disconnected(object sender, EventArgs e)
        {
            this.connectedLabel.Text = "Ei yhteyttä robottiin";
        }

        /// <summary>
        /// Each edit of the port text drops a live connection and saves the text; the next
        /// connection attempt uses it.
        /// </summary>
        private void tsTxtComPort_TextChanged(object sender, EventArgs e)
        {
            if (nxtBrick.IsConnected)
            {
                nxtBrick.Disconnect();
            }
            Settings.Default.ComPort = tsTxtComPort.Text;
            Settings.Default.Save();
        }

        /// <summary>
        /// Example: typing 30 in alligator mode sets the field to 60 but saves 30. Text that does
        /// not parse, including an empty box, is replaced with the saved value, which raises this
        /// handler again with a valid number.
        /// </summary>
        private void tsTxtMotorTurn_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.motorTurnDelay = Convert.ToInt32(tsTxtMotorTurn.Text);
                if (this.robotMode == ROBOTMODE.ALLIGATOR)
                {
                    this.motorTurnDelay *= 2;
                }
                Settings.Default.TurnDelay = Convert.ToInt32(tsTxtMotorTurn.Text);
                Settings.Default.Save();
            }
            catch (Exception)
            {
                tsTxtMotorTurn.Text = Settings.Default.TurnDelay.ToString();
            }
        }

        /// <summary>
        /// Gives focus back to the form so arrow keys reach its key handlers after the menu closes.
        /// </summary>
        private void tsMenuBtn_DropDownClosed(object sender, EventArgs e)
        {
            this.Focus();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Runs on Load, when the form has a window handle, which SetCooperativeLevel needs.
            setJoystick();
        }

        # region peliohjain
        /// <summary>
        /// Releases any held controller, then takes the first attached game controller that accepts
        /// exclusive foreground access; devices that throw DirectInputException are skipped.
        /// </summary>
        private void setJoystick()
        {
            releaseJoystick();

            DirectInput directInput = new DirectInput();

            foreach (var deviceInstance in directInput.GetDevices(DeviceClass.GameController, DeviceEnumerationFlags.AttachedOnly))
            {
                try
                {
                    joystick = new Joystick(directInput, deviceInstance.InstanceGuid);
                    joystick.SetCooperativeLevel(this, CooperativeLevel.Foreground | CooperativeLevel.Exclusive);
                    break;
                }
                catch (DirectInputException)
                {
                }
            }

            if (joystick == null)
            {
                Console.Out.WriteLine("There are no joysticks attached to the system.");
            }
            else
            {
                // Sets each axis to -1000..1000, the range PollGameController divides by 10 to get
                // motor power.
                foreach (DeviceObjectInstance deviceObject in joystick.GetObjects())
                {
                    if ((deviceObject.ObjectType & ObjectDeviceType.Axis) != 0)
                        joystick.GetObjectPropertiesById((int)deviceObject.ObjectType).SetRange(-1000, 1000);
                }
                joystick.Acquire();
                setInfoText("Joystik liitetty");
                // Previous values start at neutral, and motors are stopped so no command from
                // earlier input keeps running.
                this.prevJoystickX = 0;
                this.prevJoystickY = 0;
                this.prevJoystickAction = 0;
                if (nxtBrick.IsConnected)
                {
                    coastMotor(1);
                    coastMotor(2);
                    coastMotor(3);
                }
                // Starts a poller only when none is alive, so calling this again does not start a
                // second thread.
                if (gameControllerThread == null || !gameControllerThread.IsAlive)
                {
                    gameControllerThread = new Thread(new ThreadStart(this.gameControllerPoller));
                    gameControllerThread.Start();
                }

            }
        }

        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.setJoystick();
        }

        #endregion

        private void playNXTSound()
        {
        }

        /// <summary>
        /// Any integer is accepted and saved; text that does not parse is replaced with the saved
        /// value, which raises this handler again with valid text.
        /// </summary>
        private void tsTxtJoystickSensitivity_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.joystickSensitivity = Convert.ToInt32(tsTxtJoystickSensitivity.Text);
                Settings.Default.JoystickSensitivity = this.joystickSensitivity;
                Settings.Default.Save();
            }
            catch (Exception)
            {
                tsTxtJoystickSensitivity.Text = Settings.Default.JoystickSensitivity.ToString();
            }
        }
    }
}
