namespace nxt4
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.flpActions = new System.Windows.Forms.FlowLayoutPanel();
            this.lblUltrasonic = new System.Windows.Forms.Label();
            this.flpProgram = new System.Windows.Forms.FlowLayoutPanel();
            this.tsMenu = new System.Windows.Forms.ToolStrip();
            this.tsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.driverModeLabel = new System.Windows.Forms.ToolStripLabel();
            this.connectedLabel = new System.Windows.Forms.ToolStripLabel();
            this.debugLabel = new System.Windows.Forms.ToolStripLabel();
            this.tsTxtInfo = new System.Windows.Forms.ToolStripLabel();
            this.nxtMotor1 = new Bram.NxtSharp.NxtMotor(this.components);
            this.nxtBrick = new Bram.NxtSharp.NxtBrick(this.components);
            this.nxtMotor3 = new Bram.NxtSharp.NxtMotor(this.components);
            this.nxtMotor2 = new Bram.NxtSharp.NxtMotor(this.components);
            this.nxtPressureSensor1 = new Bram.NxtSharp.NxtPressureSensor(this.components);
            this.nxtPressureSensor2 = new Bram.NxtSharp.NxtPressureSensor(this.components);
            this.nxtTankDrive = new Bram.NxtSharp.NxtTankDrive(this.components);
            this.panExecControl = new System.Windows.Forms.Panel();
            this.pbClear = new System.Windows.Forms.PictureBox();
            this.pbGo = new System.Windows.Forms.PictureBox();
            this.pbForward1 = new System.Windows.Forms.PictureBox();
            this.pbBackward1 = new System.Windows.Forms.PictureBox();
            this.pbLeft = new System.Windows.Forms.PictureBox();
            this.pbRight = new System.Windows.Forms.PictureBox();
            this.pbAction = new System.Windows.Forms.PictureBox();
            this.tsBtnExit = new System.Windows.Forms.ToolStripButton();
            this.tsMenuBtn = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsBtnComPortSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtComPort = new System.Windows.Forms.ToolStripTextBox();
            this.tsBtnMotorTurnSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtMotorTurn = new System.Windows.Forms.ToolStripTextBox();
            this.robotTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.driverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alligatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.robohumanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.joystickToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sensitivityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtJoystickSensitivity = new System.Windows.Forms.ToolStripTextBox();
            this.programDirectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flpActions.SuspendLayout();
            this.tsMenu.SuspendLayout();
            this.panExecControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbForward1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBackward1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAction)).BeginInit();
            this.SuspendLayout();
            // 
            // flpActions
            // 
            this.flpActions.AllowDrop = true;
            this.flpActions.Controls.Add(this.pbForward1);
            this.flpActions.Controls.Add(this.pbBackward1);
            this.flpActions.Controls.Add(this.pbLeft);
            this.flpActions.Controls.Add(this.pbRight);
            this.flpActions.Controls.Add(this.pbAction);
            this.flpActions.Controls.Add(this.lblUltrasonic);
            this.flpActions.Dock = System.Windows.Forms.DockStyle.Left;
            this.flpActions.Location = new System.Drawing.Point(0, 25);
            this.flpActions.Name = "flpActions";
            this.flpActions.Size = new System.Drawing.Size(86, 548);
            this.flpActions.TabIndex = 0;
            this.flpActions.DragDrop += new System.Windows.Forms.DragEventHandler(this.flpActions_DragDrop);
            this.flpActions.DragEnter += new System.Windows.Forms.DragEventHandler(this.On_DragEnter);
            this.flpActions.DragOver += new System.Windows.Forms.DragEventHandler(this.On_DragOver);
            this.flpActions.DragLeave += new System.EventHandler(this.On_DragLeave);
            // 
            // lblUltrasonic
            // 
            this.lblUltrasonic.AutoSize = true;
            this.lblUltrasonic.Location = new System.Drawing.Point(3, 430);
            this.lblUltrasonic.Name = "lblUltrasonic";
            this.lblUltrasonic.Size = new System.Drawing.Size(55, 13);
            this.lblUltrasonic.TabIndex = 4;
            this.lblUltrasonic.Text = "<sensors>";
            this.lblUltrasonic.Visible = false;
            // 
            // flpProgram
            // 
            this.flpProgram.AllowDrop = true;
            this.flpProgram.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpProgram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpProgram.FlowDirection = System.Windows.Forms.FlowDirection.BottomUp;
            this.flpProgram.Location = new System.Drawing.Point(86, 25);
            this.flpProgram.Name = "flpProgram";
            this.flpProgram.Size = new System.Drawing.Size(486, 462);
            this.flpProgram.TabIndex = 1;
            this.flpProgram.DragDrop += new System.Windows.Forms.DragEventHandler(this.flpProgram_DragDrop);
            this.flpProgram.DragEnter += new System.Windows.Forms.DragEventHandler(this.On_DragEnter);
            this.flpProgram.DragOver += new System.Windows.Forms.DragEventHandler(this.On_DragOver);
            // 
            // tsMenu
            // 
            this.tsMenu.AllowDrop = true;
            this.tsMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnExit,
            this.tsSeparator,
            this.tsMenuBtn,
            this.driverModeLabel,
            this.connectedLabel,
            this.debugLabel,
            this.tsTxtInfo});
            this.tsMenu.Location = new System.Drawing.Point(0, 0);
            this.tsMenu.Name = "tsMenu";
            this.tsMenu.Size = new System.Drawing.Size(572, 25);
            this.tsMenu.TabIndex = 2;
            this.tsMenu.Text = "menu";
            // 
            // tsSeparator
            // 
            this.tsSeparator.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsSeparator.Name = "tsSeparator";
            this.tsSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // driverModeLabel
            // 
            this.driverModeLabel.Name = "driverModeLabel";
            this.driverModeLabel.Size = new System.Drawing.Size(46, 22);
            this.driverModeLabel.Text = "Robotti";
            // 
            // connectedLabel
            // 
            this.connectedLabel.Name = "connectedLabel";
            this.connectedLabel.Size = new System.Drawing.Size(75, 22);
            this.connectedLabel.Text = "Yhdistetty: ei";
            // 
            // debugLabel
            // 
            this.debugLabel.Name = "debugLabel";
            this.debugLabel.Size = new System.Drawing.Size(0, 22);
            // 
            // tsTxtInfo
            // 
            this.tsTxtInfo.Name = "tsTxtInfo";
            this.tsTxtInfo.Size = new System.Drawing.Size(0, 22);
            // 
            // nxtMotor1
            // 
            this.nxtMotor1.Brick = this.nxtBrick;
            this.nxtMotor1.Flip = false;
            this.nxtMotor1.Port = Bram.NxtSharp.NxtMotorPort.PortB;
            // 
            // nxtBrick
            // 
            this.nxtBrick.AutoPoll = false;
            this.nxtBrick.COMPortName = global::nxt4.Properties.Settings.Default.ComPort;
            this.nxtBrick.MotorA = this.nxtMotor3;
            this.nxtBrick.MotorB = this.nxtMotor1;
            this.nxtBrick.MotorC = this.nxtMotor2;
            this.nxtBrick.Sensor1 = this.nxtPressureSensor1;
            this.nxtBrick.Sensor2 = this.nxtPressureSensor2;
            this.nxtBrick.Sensor3 = null;
            this.nxtBrick.Sensor4 = null;
            this.nxtBrick.Connected += new System.EventHandler(this.nxtBrick_Connected);
            this.nxtBrick.Disconnected += new System.EventHandler(this.nxtBrick_Disconnected);
            // 
            // nxtMotor3
            // 
            this.nxtMotor3.Brick = this.nxtBrick;
            this.nxtMotor3.Flip = false;
            this.nxtMotor3.Port = Bram.NxtSharp.NxtMotorPort.PortA;
            // 
            // nxtMotor2
            // 
            this.nxtMotor2.Brick = this.nxtBrick;
            this.nxtMotor2.Flip = false;
            this.nxtMotor2.Port = Bram.NxtSharp.NxtMotorPort.PortC;
            // 
            // nxtPressureSensor1
            // 
            this.nxtPressureSensor1.AutoPoll = false;
            this.nxtPressureSensor1.AutoPollDelay = 50;
            this.nxtPressureSensor1.Brick = this.nxtBrick;
            this.nxtPressureSensor1.Port = Bram.NxtSharp.NxtSensorPort.Port1;
            // 
            // nxtPressureSensor2
            // 
            this.nxtPressureSensor2.AutoPoll = false;
            this.nxtPressureSensor2.AutoPollDelay = 50;
            this.nxtPressureSensor2.Brick = this.nxtBrick;
            this.nxtPressureSensor2.Port = Bram.NxtSharp.NxtSensorPort.Port2;
            // 
            // nxtTankDrive
            // 
            this.nxtTankDrive.Brick = this.nxtBrick;
            this.nxtTankDrive.Motor1 = this.nxtMotor1;
            this.nxtTankDrive.Motor2 = this.nxtMotor2;
            // 
            // panExecControl
            // 
            this.panExecControl.AllowDrop = true;
            this.panExecControl.AutoSize = true;
            this.panExecControl.MinimumSize = new System.Drawing.Size(0, 86);
            this.panExecControl.Controls.Add(this.pbClear);
            this.panExecControl.Controls.Add(this.pbGo);
            this.panExecControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panExecControl.Location = new System.Drawing.Point(86, 487);
            this.panExecControl.Name = "panExecControl";
            this.panExecControl.Size = new System.Drawing.Size(486, 86);
            this.panExecControl.TabIndex = 3;
            this.panExecControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.flpActions_DragDrop);
            this.panExecControl.DragEnter += new System.Windows.Forms.DragEventHandler(this.On_DragEnter);
            this.panExecControl.DragOver += new System.Windows.Forms.DragEventHandler(this.On_DragOver);
            // 
            // pbClear
            // 
            this.pbClear.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbClear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbClear.Image = global::nxt4.Properties.Resources.tyhjenna;
            this.pbClear.Location = new System.Drawing.Point(168, 3);
            this.pbClear.Name = "pbClear";
            this.pbClear.Padding = new System.Windows.Forms.Padding(10);
            this.pbClear.Size = new System.Drawing.Size(80, 80);
            this.pbClear.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbClear.TabIndex = 5;
            this.pbClear.TabStop = false;
            this.pbClear.Click += new System.EventHandler(this.pbClr_Click);
            this.pbClear.MouseEnter += new System.EventHandler(this.pb_MouseEnter);
            this.pbClear.MouseLeave += new System.EventHandler(this.pb_MouseLeave);
            // 
            // pbGo
            // 
            this.pbGo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbGo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbGo.Image = global::nxt4.Properties.Resources.kaynnista;
            this.pbGo.InitialImage = null;
            this.pbGo.Location = new System.Drawing.Point(313, 3);
            this.pbGo.Name = "pbGo";
            this.pbGo.Size = new System.Drawing.Size(80, 80);
            this.pbGo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbGo.TabIndex = 5;
            this.pbGo.TabStop = false;
            this.pbGo.Click += new System.EventHandler(this.pbGo_Click);
            this.pbGo.MouseEnter += new System.EventHandler(this.pb_MouseEnter);
            this.pbGo.MouseLeave += new System.EventHandler(this.pb_MouseLeave);
            // 
            // pbForward1
            // 
            this.pbForward1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbForward1.Image = global::nxt4.Properties.Resources.fwd;
            this.pbForward1.Location = new System.Drawing.Point(3, 3);
            this.pbForward1.Name = "pbForward1";
            this.pbForward1.Padding = new System.Windows.Forms.Padding(10);
            this.pbForward1.Size = new System.Drawing.Size(80, 80);
            this.pbForward1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbForward1.TabIndex = 0;
            this.pbForward1.TabStop = false;
            this.pbForward1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_MouseDown);
            this.pbForward1.MouseEnter += new System.EventHandler(this.pb_MouseEnter);
            this.pbForward1.MouseLeave += new System.EventHandler(this.pb_MouseLeave);
            // 
            // pbBackward1
            // 
            this.pbBackward1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbBackward1.Image = global::nxt4.Properties.Resources.bkwd;
            this.pbBackward1.Location = new System.Drawing.Point(3, 89);
            this.pbBackward1.Name = "pbBackward1";
            this.pbBackward1.Padding = new System.Windows.Forms.Padding(10);
            this.pbBackward1.Size = new System.Drawing.Size(80, 80);
            this.pbBackward1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbBackward1.TabIndex = 1;
            this.pbBackward1.TabStop = false;
            this.pbBackward1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_MouseDown);
            this.pbBackward1.MouseEnter += new System.EventHandler(this.pb_MouseEnter);
            this.pbBackward1.MouseLeave += new System.EventHandler(this.pb_MouseLeave);
            // 
            // pbLeft
            // 
            this.pbLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbLeft.Image = global::nxt4.Properties.Resources.left;
            this.pbLeft.Location = new System.Drawing.Point(3, 175);
            this.pbLeft.Name = "pbLeft";
            this.pbLeft.Padding = new System.Windows.Forms.Padding(10);
            this.pbLeft.Size = new System.Drawing.Size(80, 80);
            this.pbLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbLeft.TabIndex = 2;
            this.pbLeft.TabStop = false;
            this.pbLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_MouseDown);
            this.pbLeft.MouseEnter += new System.EventHandler(this.pb_MouseEnter);
            this.pbLeft.MouseLeave += new System.EventHandler(this.pb_MouseLeave);
            // 
            // pbRight
            // 
            this.pbRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbRight.Image = global::nxt4.Properties.Resources.right;
            this.pbRight.Location = new System.Drawing.Point(3, 261);
            this.pbRight.Name = "pbRight";
            this.pbRight.Padding = new System.Windows.Forms.Padding(10);
            this.pbRight.Size = new System.Drawing.Size(80, 80);
            this.pbRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbRight.TabIndex = 3;
            this.pbRight.TabStop = false;
            this.pbRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_MouseDown);
            this.pbRight.MouseEnter += new System.EventHandler(this.pb_MouseEnter);
            this.pbRight.MouseLeave += new System.EventHandler(this.pb_MouseLeave);
            // 
            // pbAction
            // 
            this.pbAction.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbAction.Image = global::nxt4.Properties.Resources.action;
            this.pbAction.Location = new System.Drawing.Point(3, 347);
            this.pbAction.Name = "pbAction";
            this.pbAction.Padding = new System.Windows.Forms.Padding(10);
            this.pbAction.Size = new System.Drawing.Size(80, 80);
            this.pbAction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbAction.TabIndex = 5;
            this.pbAction.TabStop = false;
            this.pbAction.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_MouseDown);
            this.pbAction.MouseEnter += new System.EventHandler(this.pb_MouseEnter);
            this.pbAction.MouseLeave += new System.EventHandler(this.pb_MouseLeave);
            // 
            // tsBtnExit
            // 
            this.tsBtnExit.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsBtnExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnExit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsBtnExit.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnExit.Image")));
            this.tsBtnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnExit.Name = "tsBtnExit";
            this.tsBtnExit.Size = new System.Drawing.Size(44, 22);
            this.tsBtnExit.Text = "Lopeta";
            this.tsBtnExit.Click += new System.EventHandler(this.tsBtnExit_Click);
            // 
            // tsMenuBtn
            // 
            this.tsMenuBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsMenuBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsMenuBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnComPortSelection,
            this.tsBtnMotorTurnSelection,
            this.robotTypeToolStripMenuItem,
            this.joystickToolStripMenuItem,
            this.programDirectionToolStripMenuItem});
            this.tsMenuBtn.Image = ((System.Drawing.Image)(resources.GetObject("tsMenuBtn.Image")));
            this.tsMenuBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsMenuBtn.Name = "tsMenuBtn";
            this.tsMenuBtn.Size = new System.Drawing.Size(71, 22);
            this.tsMenuBtn.Text = "Asetukset";
            this.tsMenuBtn.DropDownClosed += new System.EventHandler(this.tsMenuBtn_DropDownClosed);
            // 
            // tsBtnComPortSelection
            // 
            this.tsBtnComPortSelection.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsBtnComPortSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnComPortSelection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtComPort});
            this.tsBtnComPortSelection.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsBtnComPortSelection.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnComPortSelection.Image")));
            this.tsBtnComPortSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnComPortSelection.Name = "tsBtnComPortSelection";
            this.tsBtnComPortSelection.Size = new System.Drawing.Size(159, 22);
            this.tsBtnComPortSelection.Text = "COM-portti";
            // 
            // tsTxtComPort
            // 
            this.tsTxtComPort.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tsTxtComPort.Name = "tsTxtComPort";
            this.tsTxtComPort.Size = new System.Drawing.Size(80, 23);
            this.tsTxtComPort.TextChanged += new System.EventHandler(this.tsTxtComPort_TextChanged);
            // 
            // tsBtnMotorTurnSelection
            // 
            this.tsBtnMotorTurnSelection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtMotorTurn});
            this.tsBtnMotorTurnSelection.Name = "tsBtnMotorTurnSelection";
            this.tsBtnMotorTurnSelection.Size = new System.Drawing.Size(159, 22);
            this.tsBtnMotorTurnSelection.Text = "kääntymisasteet";
            // 
            // tsTxtMotorTurn
            // 
            this.tsTxtMotorTurn.Name = "tsTxtMotorTurn";
            this.tsTxtMotorTurn.Size = new System.Drawing.Size(80, 23);
            this.tsTxtMotorTurn.TextChanged += new System.EventHandler(this.tsTxtMotorTurn_TextChanged);
            // 
            // robotTypeToolStripMenuItem
            // 
            this.robotTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.driverToolStripMenuItem,
            this.alligatorToolStripMenuItem,
            this.robohumanToolStripMenuItem});
            this.robotTypeToolStripMenuItem.Name = "robotTypeToolStripMenuItem";
            this.robotTypeToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.robotTypeToolStripMenuItem.Text = "Robotin tyyppi";
            // 
            // driverToolStripMenuItem
            // 
            this.driverToolStripMenuItem.Name = "driverToolStripMenuItem";
            this.driverToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.driverToolStripMenuItem.Text = "ajaja";
            this.driverToolStripMenuItem.Click += new System.EventHandler(this.driverToolStripMenuItem_Click);
            // 
            // alligatorToolStripMenuItem
            // 
            this.alligatorToolStripMenuItem.Name = "alligatorToolStripMenuItem";
            this.alligatorToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.alligatorToolStripMenuItem.Text = "alligaattori";
            this.alligatorToolStripMenuItem.Click += new System.EventHandler(this.alligatorToolStripMenuItem_Click);
            // 
            // robohumanToolStripMenuItem
            // 
            this.robohumanToolStripMenuItem.Name = "robohumanToolStripMenuItem";
            this.robohumanToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.robohumanToolStripMenuItem.Text = "roboihminen";
            this.robohumanToolStripMenuItem.Click += new System.EventHandler(this.robohumanToolStripMenuItem_Click);
            // 
            // joystickToolStripMenuItem
            // 
            this.joystickToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToolStripMenuItem,
            this.sensitivityToolStripMenuItem});
            this.joystickToolStripMenuItem.Name = "joystickToolStripMenuItem";
            this.joystickToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.joystickToolStripMenuItem.Text = "Joystik";
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
            this.connectToolStripMenuItem.Text = "yhdistä";
            this.connectToolStripMenuItem.Click += new System.EventHandler(this.connectToolStripMenuItem_Click);
            // 
            // sensitivityToolStripMenuItem
            // 
            this.sensitivityToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtJoystickSensitivity});
            this.sensitivityToolStripMenuItem.Name = "sensitivityToolStripMenuItem";
            this.sensitivityToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
            this.sensitivityToolStripMenuItem.Text = "herkkyys";
            // 
            // tsTxtJoystickSensitivity
            // 
            this.tsTxtJoystickSensitivity.Name = "tsTxtJoystickSensitivity";
            this.tsTxtJoystickSensitivity.Size = new System.Drawing.Size(100, 23);
            this.tsTxtJoystickSensitivity.TextChanged += new System.EventHandler(this.tsTxtJoystickSensitivity_TextChanged);
            // 
            // programDirectionToolStripMenuItem
            // 
            this.programDirectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downUpToolStripMenuItem,
            this.upDownToolStripMenuItem,
            this.leftRightToolStripMenuItem,
            this.rightLeftToolStripMenuItem});
            this.programDirectionToolStripMenuItem.Name = "programDirectionToolStripMenuItem";
            this.programDirectionToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.programDirectionToolStripMenuItem.Text = "ohjelman suunta";
            // 
            // downUpToolStripMenuItem
            // 
            this.downUpToolStripMenuItem.Name = "downUpToolStripMenuItem";
            this.downUpToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.downUpToolStripMenuItem.Text = "alhaalta ylös";
            this.downUpToolStripMenuItem.Click += new System.EventHandler(this.downUpToolStripMenuItem_Click);
            // 
            // upDownToolStripMenuItem
            // 
            this.upDownToolStripMenuItem.Name = "upDownToolStripMenuItem";
            this.upDownToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.upDownToolStripMenuItem.Text = "ylhäältä alas";
            this.upDownToolStripMenuItem.Click += new System.EventHandler(this.upDownToolStripMenuItem_Click);
            // 
            // leftRightToolStripMenuItem
            // 
            this.leftRightToolStripMenuItem.Name = "leftRightToolStripMenuItem";
            this.leftRightToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.leftRightToolStripMenuItem.Text = "vasemmalta oikealle";
            this.leftRightToolStripMenuItem.Click += new System.EventHandler(this.leftRightToolStripMenuItem_Click);
            // 
            // rightLeftToolStripMenuItem
            // 
            this.rightLeftToolStripMenuItem.Name = "rightLeftToolStripMenuItem";
            this.rightLeftToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.rightLeftToolStripMenuItem.Text = "oikealta vasemmalle";
            this.rightLeftToolStripMenuItem.Click += new System.EventHandler(this.rightLeftToolStripMenuItem_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(572, 573);
            this.Controls.Add(this.flpProgram);
            this.Controls.Add(this.panExecControl);
            this.Controls.Add(this.flpActions);
            this.Controls.Add(this.tsMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Form1";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NXT";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form1_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyUp);
            this.flpActions.ResumeLayout(false);
            this.flpActions.PerformLayout();
            this.tsMenu.ResumeLayout(false);
            this.tsMenu.PerformLayout();
            this.panExecControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbForward1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBackward1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAction)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.FlowLayoutPanel flpActions;
        private System.Windows.Forms.FlowLayoutPanel flpProgram;
        private System.Windows.Forms.PictureBox pbForward1;
        private System.Windows.Forms.PictureBox pbBackward1;
        private System.Windows.Forms.PictureBox pbLeft;
        private System.Windows.Forms.PictureBox pbRight;
        private System.Windows.Forms.ToolStrip tsMenu;
        private System.Windows.Forms.ToolStripButton tsBtnExit;
        public Bram.NxtSharp.NxtTankDrive nxtTankDrive;
        public Bram.NxtSharp.NxtMotor nxtMotor1;
        public Bram.NxtSharp.NxtMotor nxtMotor2;
        public Bram.NxtSharp.NxtBrick nxtBrick;
        private System.Windows.Forms.Label lblUltrasonic;
        private System.Windows.Forms.ToolStripMenuItem tsBtnComPortSelection;
        private System.Windows.Forms.ToolStripTextBox tsTxtComPort;
        private System.Windows.Forms.ToolStripSeparator tsSeparator;
        private System.Windows.Forms.PictureBox pbGo;
        private System.Windows.Forms.PictureBox pbClear;
        private System.Windows.Forms.ToolStripDropDownButton tsMenuBtn;
        private System.Windows.Forms.ToolStripMenuItem tsBtnMotorTurnSelection;
        private System.Windows.Forms.ToolStripTextBox tsTxtMotorTurn;
        private System.Windows.Forms.Panel panExecControl;
        private Bram.NxtSharp.NxtMotor nxtMotor3;
        private System.Windows.Forms.ToolStripMenuItem robotTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem driverToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alligatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel driverModeLabel;
        private System.Windows.Forms.ToolStripLabel connectedLabel;
        private System.Windows.Forms.PictureBox pbAction;
        private System.Windows.Forms.ToolStripMenuItem robohumanToolStripMenuItem;
        private Bram.NxtSharp.NxtPressureSensor nxtPressureSensor1;
        private Bram.NxtSharp.NxtPressureSensor nxtPressureSensor2;
        private System.Windows.Forms.ToolStripLabel debugLabel;
        private System.Windows.Forms.ToolStripMenuItem joystickToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sensitivityToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox tsTxtJoystickSensitivity;
        private System.Windows.Forms.ToolStripLabel tsTxtInfo;
        private System.Windows.Forms.ToolStripMenuItem programDirectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem upDownToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem leftRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rightLeftToolStripMenuItem;
    }
}
