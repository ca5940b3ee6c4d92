namespace Selnotor
{
	partial class frmScanTOFSetup
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private NationalInstruments.ModularInstruments.Scope.ScopeMultipleRecordReader scopeMultipleRecordReader;
		private System.Windows.Forms.Label labelStartMass;
		private System.Windows.Forms.TextBox textBoxStartMass;
		private System.Windows.Forms.Label labelEndMass;
		private System.Windows.Forms.Label labelDateColDelay;
		private System.Windows.Forms.Label labelMinSapRate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelBaseline;
		private System.Windows.Forms.TextBox textBoxEndMass;
		private System.Windows.Forms.TextBox textBoxDataColDelay;
		private System.Windows.Forms.TextBox textBoxMinSpecLen;
		private System.Windows.Forms.TextBox textBoxBaseline;
		private System.Windows.Forms.CheckBox checkBoxInvSig;
		private System.Windows.Forms.GroupBox groupBoxMode;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.Label labelFlName;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.RadioButton radioButtonConMode;
		private System.Windows.Forms.RadioButton radioButtonBurstMode;
		private System.Windows.Forms.GroupBox groupBoxBurstMode;
		private System.Windows.Forms.TextBox textBoxBPulseTime;
		private System.Windows.Forms.TextBox textBoxBFrequency;
		private System.Windows.Forms.TextBox textBoxNumSpec;
		private System.Windows.Forms.Label labelBPulseTime;
		private System.Windows.Forms.Label labelBFrequency;
		private System.Windows.Forms.Label labelNumOfSpec;
		private System.Windows.Forms.ComboBox dropListMinSampRate;
		private System.Windows.Forms.GroupBox groupBoxTrigger;
		private System.Windows.Forms.RadioButton radioButtonSelnotor;
		private System.Windows.Forms.RadioButton radioButtonExtern;
		private System.Windows.Forms.TextBox textBoxFreq;
		private System.Windows.Forms.Label labelFreq;
		private System.Windows.Forms.GroupBox groupSigInput;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton0;
		private System.Windows.Forms.GroupBox groupBoxNICard;
		private System.Windows.Forms.RadioButton radioButtonPFI1;
		private System.Windows.Forms.RadioButton radioButtonPFI0;
		private System.Windows.Forms.RadioButton radioButtonTRIG;
		private System.Windows.Forms.Label labelNICardInput;
		private System.Windows.Forms.Label labelSigInput;
		private System.Windows.Forms.Label labelTPulseTime;
		private System.Windows.Forms.TextBox textBoxTPulseTime;
		private System.Windows.Forms.Label labelDelayTime;
		private System.Windows.Forms.TextBox textBoxDelay;
		private System.Windows.Forms.Label labelPtsToAve;
		private System.Windows.Forms.TextBox textBoxPtsToAve;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selnotor.frmScanTOFSetup));
			this.scopeMultipleRecordReader = new NationalInstruments.ModularInstruments.Scope.ScopeMultipleRecordReader(this.components);
			this.labelStartMass = new System.Windows.Forms.Label();
			this.textBoxStartMass = new System.Windows.Forms.TextBox();
			this.labelEndMass = new System.Windows.Forms.Label();
			this.labelDateColDelay = new System.Windows.Forms.Label();
			this.labelMinSapRate = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.labelBaseline = new System.Windows.Forms.Label();
			this.textBoxEndMass = new System.Windows.Forms.TextBox();
			this.textBoxDataColDelay = new System.Windows.Forms.TextBox();
			this.textBoxMinSpecLen = new System.Windows.Forms.TextBox();
			this.textBoxBaseline = new System.Windows.Forms.TextBox();
			this.checkBoxInvSig = new System.Windows.Forms.CheckBox();
			this.groupBoxMode = new System.Windows.Forms.GroupBox();
			this.groupBoxBurstMode = new System.Windows.Forms.GroupBox();
			this.labelDelayTime = new System.Windows.Forms.Label();
			this.textBoxDelay = new System.Windows.Forms.TextBox();
			this.textBoxBPulseTime = new System.Windows.Forms.TextBox();
			this.textBoxBFrequency = new System.Windows.Forms.TextBox();
			this.textBoxNumSpec = new System.Windows.Forms.TextBox();
			this.labelBPulseTime = new System.Windows.Forms.Label();
			this.labelBFrequency = new System.Windows.Forms.Label();
			this.labelNumOfSpec = new System.Windows.Forms.Label();
			this.radioButtonConMode = new System.Windows.Forms.RadioButton();
			this.radioButtonBurstMode = new System.Windows.Forms.RadioButton();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.labelFlName = new System.Windows.Forms.Label();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dropListMinSampRate = new System.Windows.Forms.ComboBox();
			this.groupBoxTrigger = new System.Windows.Forms.GroupBox();
			this.groupBoxNICard = new System.Windows.Forms.GroupBox();
			this.labelNICardInput = new System.Windows.Forms.Label();
			this.radioButtonPFI1 = new System.Windows.Forms.RadioButton();
			this.radioButtonPFI0 = new System.Windows.Forms.RadioButton();
			this.radioButtonTRIG = new System.Windows.Forms.RadioButton();
			this.labelTPulseTime = new System.Windows.Forms.Label();
			this.textBoxTPulseTime = new System.Windows.Forms.TextBox();
			this.textBoxFreq = new System.Windows.Forms.TextBox();
			this.labelFreq = new System.Windows.Forms.Label();
			this.radioButtonSelnotor = new System.Windows.Forms.RadioButton();
			this.radioButtonExtern = new System.Windows.Forms.RadioButton();
			this.groupSigInput = new System.Windows.Forms.GroupBox();
			this.labelSigInput = new System.Windows.Forms.Label();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton0 = new System.Windows.Forms.RadioButton();
			this.labelPtsToAve = new System.Windows.Forms.Label();
			this.textBoxPtsToAve = new System.Windows.Forms.TextBox();
			this.groupBoxMode.SuspendLayout();
			this.groupBoxBurstMode.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.groupBoxTrigger.SuspendLayout();
			this.groupBoxNICard.SuspendLayout();
			this.groupSigInput.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelStartMass
			// 
			this.labelStartMass.AutoSize = true;
			this.labelStartMass.Location = new System.Drawing.Point(12, 53);
			this.labelStartMass.Name = "labelStartMass";
			this.labelStartMass.Size = new System.Drawing.Size(59, 13);
			this.labelStartMass.TabIndex = 0;
			this.labelStartMass.Text = "Start mass:";
			// 
			// textBoxStartMass
			// 
			this.textBoxStartMass.Location = new System.Drawing.Point(153, 50);
			this.textBoxStartMass.Name = "textBoxStartMass";
			this.textBoxStartMass.Size = new System.Drawing.Size(85, 20);
			this.textBoxStartMass.TabIndex = 1;
			this.textBoxStartMass.Leave += new System.EventHandler(this.textBoxStartMass_Leave);
			this.textBoxStartMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// labelEndMass
			// 
			this.labelEndMass.AutoSize = true;
			this.labelEndMass.Location = new System.Drawing.Point(12, 77);
			this.labelEndMass.Name = "labelEndMass";
			this.labelEndMass.Size = new System.Drawing.Size(56, 13);
			this.labelEndMass.TabIndex = 0;
			this.labelEndMass.Text = "End mass:";
			// 
			// labelDateColDelay
			// 
			this.labelDateColDelay.AutoSize = true;
			this.labelDateColDelay.Location = new System.Drawing.Point(12, 101);
			this.labelDateColDelay.Name = "labelDateColDelay";
			this.labelDateColDelay.Size = new System.Drawing.Size(129, 13);
			this.labelDateColDelay.TabIndex = 0;
			this.labelDateColDelay.Text = "Data collection delay: (μs)";
			// 
			// labelMinSapRate
			// 
			this.labelMinSapRate.AutoSize = true;
			this.labelMinSapRate.Location = new System.Drawing.Point(12, 125);
			this.labelMinSapRate.Name = "labelMinSapRate";
			this.labelMinSapRate.Size = new System.Drawing.Size(137, 13);
			this.labelMinSapRate.TabIndex = 0;
			this.labelMinSapRate.Text = "Minimal sample rate: (MS/s)";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 177);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(123, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Minimal spectrum length:";
			// 
			// labelBaseline
			// 
			this.labelBaseline.AutoSize = true;
			this.labelBaseline.Location = new System.Drawing.Point(12, 201);
			this.labelBaseline.Name = "labelBaseline";
			this.labelBaseline.Size = new System.Drawing.Size(74, 13);
			this.labelBaseline.TabIndex = 0;
			this.labelBaseline.Text = "Baseline (mV):";
			// 
			// textBoxEndMass
			// 
			this.textBoxEndMass.Location = new System.Drawing.Point(153, 74);
			this.textBoxEndMass.Name = "textBoxEndMass";
			this.textBoxEndMass.Size = new System.Drawing.Size(85, 20);
			this.textBoxEndMass.TabIndex = 2;
			this.textBoxEndMass.Leave += new System.EventHandler(this.textBoxEndMass_Leave);
			this.textBoxEndMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// textBoxDataColDelay
			// 
			this.textBoxDataColDelay.Location = new System.Drawing.Point(153, 98);
			this.textBoxDataColDelay.Name = "textBoxDataColDelay";
			this.textBoxDataColDelay.Size = new System.Drawing.Size(85, 20);
			this.textBoxDataColDelay.TabIndex = 3;
			this.textBoxDataColDelay.Leave += new System.EventHandler(this.textBoxDataColDelay_Leave);
			this.textBoxDataColDelay.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// textBoxMinSpecLen
			// 
			this.textBoxMinSpecLen.Location = new System.Drawing.Point(153, 174);
			this.textBoxMinSpecLen.Name = "textBoxMinSpecLen";
			this.textBoxMinSpecLen.ReadOnly = true;
			this.textBoxMinSpecLen.Size = new System.Drawing.Size(85, 20);
			this.textBoxMinSpecLen.TabIndex = 6;
			this.textBoxMinSpecLen.Leave += new System.EventHandler(this.textBoxMinSpecLen_Leave);
			this.textBoxMinSpecLen.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// textBoxBaseline
			// 
			this.textBoxBaseline.Location = new System.Drawing.Point(153, 198);
			this.textBoxBaseline.Name = "textBoxBaseline";
			this.textBoxBaseline.Size = new System.Drawing.Size(85, 20);
			this.textBoxBaseline.TabIndex = 7;
			this.textBoxBaseline.Leave += new System.EventHandler(this.textBoxBaseline_Leave);
			this.textBoxBaseline.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// checkBoxInvSig
			// 
			this.checkBoxInvSig.AutoSize = true;
			this.checkBoxInvSig.Location = new System.Drawing.Point(153, 224);
			this.checkBoxInvSig.Name = "checkBoxInvSig";
			this.checkBoxInvSig.Size = new System.Drawing.Size(83, 17);
			this.checkBoxInvSig.TabIndex = 8;
			this.checkBoxInvSig.Text = "Invert signal";
			this.checkBoxInvSig.UseVisualStyleBackColor = true;
			this.checkBoxInvSig.CheckedChanged += new System.EventHandler(this.checkBoxInvSig_CheckedChanged);
			// 
			// groupBoxMode
			// 
			this.groupBoxMode.Controls.Add(this.groupBoxBurstMode);
			this.groupBoxMode.Controls.Add(this.radioButtonConMode);
			this.groupBoxMode.Controls.Add(this.radioButtonBurstMode);
			this.groupBoxMode.Location = new System.Drawing.Point(15, 424);
			this.groupBoxMode.Name = "groupBoxMode";
			this.groupBoxMode.Size = new System.Drawing.Size(243, 165);
			this.groupBoxMode.TabIndex = 18;
			this.groupBoxMode.TabStop = false;
			this.groupBoxMode.Text = "Mode";
			// 
			// groupBoxBurstMode
			// 
			this.groupBoxBurstMode.Controls.Add(this.labelDelayTime);
			this.groupBoxBurstMode.Controls.Add(this.textBoxDelay);
			this.groupBoxBurstMode.Controls.Add(this.textBoxBPulseTime);
			this.groupBoxBurstMode.Controls.Add(this.textBoxBFrequency);
			this.groupBoxBurstMode.Controls.Add(this.textBoxNumSpec);
			this.groupBoxBurstMode.Controls.Add(this.labelBPulseTime);
			this.groupBoxBurstMode.Controls.Add(this.labelBFrequency);
			this.groupBoxBurstMode.Controls.Add(this.labelNumOfSpec);
			this.groupBoxBurstMode.Location = new System.Drawing.Point(6, 42);
			this.groupBoxBurstMode.Name = "groupBoxBurstMode";
			this.groupBoxBurstMode.Size = new System.Drawing.Size(231, 117);
			this.groupBoxBurstMode.TabIndex = 0;
			this.groupBoxBurstMode.TabStop = false;
			// 
			// labelDelayTime
			// 
			this.labelDelayTime.AutoSize = true;
			this.labelDelayTime.Location = new System.Drawing.Point(16, 94);
			this.labelDelayTime.Name = "labelDelayTime";
			this.labelDelayTime.Size = new System.Drawing.Size(83, 13);
			this.labelDelayTime.TabIndex = 21;
			this.labelDelayTime.Text = "Delay Time (μs):";
			// 
			// textBoxDelay
			// 
			this.textBoxDelay.Location = new System.Drawing.Point(132, 91);
			this.textBoxDelay.Name = "textBoxDelay";
			this.textBoxDelay.Size = new System.Drawing.Size(85, 20);
			this.textBoxDelay.TabIndex = 24;
			this.textBoxDelay.Leave += new System.EventHandler(this.textBoxDelay_Leave);
			this.textBoxDelay.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// textBoxBPulseTime
			// 
			this.textBoxBPulseTime.Location = new System.Drawing.Point(132, 65);
			this.textBoxBPulseTime.Name = "textBoxBPulseTime";
			this.textBoxBPulseTime.Size = new System.Drawing.Size(85, 20);
			this.textBoxBPulseTime.TabIndex = 23;
			this.textBoxBPulseTime.Leave += new System.EventHandler(this.textBoxBPulseTime_Leave);
			this.textBoxBPulseTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// textBoxBFrequency
			// 
			this.textBoxBFrequency.Location = new System.Drawing.Point(132, 39);
			this.textBoxBFrequency.Name = "textBoxBFrequency";
			this.textBoxBFrequency.Size = new System.Drawing.Size(85, 20);
			this.textBoxBFrequency.TabIndex = 22;
			this.textBoxBFrequency.Leave += new System.EventHandler(this.textBoxBFrequency_Leave);
			this.textBoxBFrequency.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// textBoxNumSpec
			// 
			this.textBoxNumSpec.Location = new System.Drawing.Point(132, 13);
			this.textBoxNumSpec.Name = "textBoxNumSpec";
			this.textBoxNumSpec.Size = new System.Drawing.Size(85, 20);
			this.textBoxNumSpec.TabIndex = 21;
			this.textBoxNumSpec.Leave += new System.EventHandler(this.textBoxNumSpec_Leave);
			this.textBoxNumSpec.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// labelBPulseTime
			// 
			this.labelBPulseTime.AutoSize = true;
			this.labelBPulseTime.Location = new System.Drawing.Point(16, 68);
			this.labelBPulseTime.Name = "labelBPulseTime";
			this.labelBPulseTime.Size = new System.Drawing.Size(82, 13);
			this.labelBPulseTime.TabIndex = 0;
			this.labelBPulseTime.Text = "Pulse Time (μs):";
			// 
			// labelBFrequency
			// 
			this.labelBFrequency.AutoSize = true;
			this.labelBFrequency.Location = new System.Drawing.Point(16, 42);
			this.labelBFrequency.Name = "labelBFrequency";
			this.labelBFrequency.Size = new System.Drawing.Size(82, 13);
			this.labelBFrequency.TabIndex = 0;
			this.labelBFrequency.Text = "Frequency (Hz):";
			// 
			// labelNumOfSpec
			// 
			this.labelNumOfSpec.AutoSize = true;
			this.labelNumOfSpec.Location = new System.Drawing.Point(16, 16);
			this.labelNumOfSpec.Name = "labelNumOfSpec";
			this.labelNumOfSpec.Size = new System.Drawing.Size(97, 13);
			this.labelNumOfSpec.TabIndex = 0;
			this.labelNumOfSpec.Text = "Number of spectra:";
			// 
			// radioButtonConMode
			// 
			this.radioButtonConMode.AutoSize = true;
			this.radioButtonConMode.Location = new System.Drawing.Point(16, 19);
			this.radioButtonConMode.Name = "radioButtonConMode";
			this.radioButtonConMode.Size = new System.Drawing.Size(107, 17);
			this.radioButtonConMode.TabIndex = 19;
			this.radioButtonConMode.TabStop = true;
			this.radioButtonConMode.Text = "Continuous mode";
			this.radioButtonConMode.UseVisualStyleBackColor = true;
			this.radioButtonConMode.CheckedChanged += new System.EventHandler(this.radioButtonConMode_CheckedChanged);
			// 
			// radioButtonBurstMode
			// 
			this.radioButtonBurstMode.AutoSize = true;
			this.radioButtonBurstMode.Location = new System.Drawing.Point(138, 19);
			this.radioButtonBurstMode.Name = "radioButtonBurstMode";
			this.radioButtonBurstMode.Size = new System.Drawing.Size(78, 17);
			this.radioButtonBurstMode.TabIndex = 20;
			this.radioButtonBurstMode.TabStop = true;
			this.radioButtonBurstMode.Text = "Burst mode";
			this.radioButtonBurstMode.UseVisualStyleBackColor = true;
			this.radioButtonBurstMode.CheckedChanged += new System.EventHandler(this.radioButtonBurstMode_CheckedChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(17, 595);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 25;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(98, 595);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 26;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonApply
			// 
			this.buttonApply.Enabled = false;
			this.buttonApply.Location = new System.Drawing.Point(179, 595);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(75, 23);
			this.buttonApply.TabIndex = 27;
			this.buttonApply.Text = "Apply";
			this.buttonApply.UseVisualStyleBackColor = true;
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// labelFlName
			// 
			this.labelFlName.AutoSize = true;
			this.labelFlName.Location = new System.Drawing.Point(10, 29);
			this.labelFlName.Name = "labelFlName";
			this.labelFlName.Size = new System.Drawing.Size(102, 13);
			this.labelFlName.TabIndex = 17;
			this.labelFlName.Text = "File name goes here";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(274, 24);
			this.menuStrip1.TabIndex = 18;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// loadToolStripMenuItem
			// 
			this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
			this.loadToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
			this.loadToolStripMenuItem.Text = "&Load TOF Scan Setup File...";
			this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
			this.saveToolStripMenuItem.Text = "Save TOF Scan Setup File";
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
			this.saveAsToolStripMenuItem.Text = "Save TOF Scan Setup File &As...";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
			// 
			// dropListMinSampRate
			// 
			this.dropListMinSampRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dropListMinSampRate.FormattingEnabled = true;
			this.dropListMinSampRate.Location = new System.Drawing.Point(153, 122);
			this.dropListMinSampRate.Name = "dropListMinSampRate";
			this.dropListMinSampRate.Size = new System.Drawing.Size(85, 21);
			this.dropListMinSampRate.TabIndex = 4;
			this.dropListMinSampRate.SelectionChangeCommitted += new System.EventHandler(this.dropListMinSampRate_SelectionChangeCommitted);
			// 
			// groupBoxTrigger
			// 
			this.groupBoxTrigger.Controls.Add(this.groupBoxNICard);
			this.groupBoxTrigger.Controls.Add(this.labelTPulseTime);
			this.groupBoxTrigger.Controls.Add(this.textBoxTPulseTime);
			this.groupBoxTrigger.Controls.Add(this.textBoxFreq);
			this.groupBoxTrigger.Controls.Add(this.labelFreq);
			this.groupBoxTrigger.Controls.Add(this.radioButtonSelnotor);
			this.groupBoxTrigger.Controls.Add(this.radioButtonExtern);
			this.groupBoxTrigger.Location = new System.Drawing.Point(15, 288);
			this.groupBoxTrigger.Name = "groupBoxTrigger";
			this.groupBoxTrigger.Size = new System.Drawing.Size(243, 130);
			this.groupBoxTrigger.TabIndex = 11;
			this.groupBoxTrigger.TabStop = false;
			this.groupBoxTrigger.Text = "Trigger";
			// 
			// groupBoxNICard
			// 
			this.groupBoxNICard.Controls.Add(this.labelNICardInput);
			this.groupBoxNICard.Controls.Add(this.radioButtonPFI1);
			this.groupBoxNICard.Controls.Add(this.radioButtonPFI0);
			this.groupBoxNICard.Controls.Add(this.radioButtonTRIG);
			this.groupBoxNICard.Location = new System.Drawing.Point(6, 13);
			this.groupBoxNICard.Name = "groupBoxNICard";
			this.groupBoxNICard.Size = new System.Drawing.Size(231, 33);
			this.groupBoxNICard.TabIndex = 10;
			this.groupBoxNICard.TabStop = false;
			// 
			// labelNICardInput
			// 
			this.labelNICardInput.AutoSize = true;
			this.labelNICardInput.Location = new System.Drawing.Point(6, 12);
			this.labelNICardInput.Name = "labelNICardInput";
			this.labelNICardInput.Size = new System.Drawing.Size(56, 13);
			this.labelNICardInput.TabIndex = 0;
			this.labelNICardInput.Text = "Acq Input:";
			// 
			// radioButtonPFI1
			// 
			this.radioButtonPFI1.AutoSize = true;
			this.radioButtonPFI1.Location = new System.Drawing.Point(178, 10);
			this.radioButtonPFI1.Name = "radioButtonPFI1";
			this.radioButtonPFI1.Size = new System.Drawing.Size(47, 17);
			this.radioButtonPFI1.TabIndex = 13;
			this.radioButtonPFI1.TabStop = true;
			this.radioButtonPFI1.Text = "PFI1";
			this.radioButtonPFI1.UseVisualStyleBackColor = true;
			this.radioButtonPFI1.CheckedChanged += new System.EventHandler(this.radioButtonPFI1_CheckedChanged);
			// 
			// radioButtonPFI0
			// 
			this.radioButtonPFI0.AutoSize = true;
			this.radioButtonPFI0.Location = new System.Drawing.Point(125, 10);
			this.radioButtonPFI0.Name = "radioButtonPFI0";
			this.radioButtonPFI0.Size = new System.Drawing.Size(47, 17);
			this.radioButtonPFI0.TabIndex = 12;
			this.radioButtonPFI0.TabStop = true;
			this.radioButtonPFI0.Text = "PFI0";
			this.radioButtonPFI0.UseVisualStyleBackColor = true;
			this.radioButtonPFI0.CheckedChanged += new System.EventHandler(this.radioButtonPFI0_CheckedChanged);
			// 
			// radioButtonTRIG
			// 
			this.radioButtonTRIG.AutoSize = true;
			this.radioButtonTRIG.Location = new System.Drawing.Point(68, 10);
			this.radioButtonTRIG.Name = "radioButtonTRIG";
			this.radioButtonTRIG.Size = new System.Drawing.Size(51, 17);
			this.radioButtonTRIG.TabIndex = 11;
			this.radioButtonTRIG.TabStop = true;
			this.radioButtonTRIG.Text = "TRIG";
			this.radioButtonTRIG.UseVisualStyleBackColor = true;
			this.radioButtonTRIG.CheckedChanged += new System.EventHandler(this.radioButtonTRIG_CheckedChanged);
			// 
			// labelTPulseTime
			// 
			this.labelTPulseTime.AutoSize = true;
			this.labelTPulseTime.Location = new System.Drawing.Point(12, 104);
			this.labelTPulseTime.Name = "labelTPulseTime";
			this.labelTPulseTime.Size = new System.Drawing.Size(82, 13);
			this.labelTPulseTime.TabIndex = 16;
			this.labelTPulseTime.Text = "Pulse Time (μs):";
			// 
			// textBoxTPulseTime
			// 
			this.textBoxTPulseTime.Location = new System.Drawing.Point(138, 101);
			this.textBoxTPulseTime.Name = "textBoxTPulseTime";
			this.textBoxTPulseTime.Size = new System.Drawing.Size(85, 20);
			this.textBoxTPulseTime.TabIndex = 17;
			this.textBoxTPulseTime.Leave += new System.EventHandler(this.textBoxTPulseTime_Leave);
			this.textBoxTPulseTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// textBoxFreq
			// 
			this.textBoxFreq.Location = new System.Drawing.Point(138, 75);
			this.textBoxFreq.Name = "textBoxFreq";
			this.textBoxFreq.Size = new System.Drawing.Size(85, 20);
			this.textBoxFreq.TabIndex = 16;
			this.textBoxFreq.Leave += new System.EventHandler(this.textBoxFreq_Leave);
			this.textBoxFreq.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// labelFreq
			// 
			this.labelFreq.AutoSize = true;
			this.labelFreq.Location = new System.Drawing.Point(12, 78);
			this.labelFreq.Name = "labelFreq";
			this.labelFreq.Size = new System.Drawing.Size(82, 13);
			this.labelFreq.TabIndex = 0;
			this.labelFreq.Text = "Frequency (Hz):";
			// 
			// radioButtonSelnotor
			// 
			this.radioButtonSelnotor.AutoSize = true;
			this.radioButtonSelnotor.Location = new System.Drawing.Point(138, 52);
			this.radioButtonSelnotor.Name = "radioButtonSelnotor";
			this.radioButtonSelnotor.Size = new System.Drawing.Size(95, 17);
			this.radioButtonSelnotor.TabIndex = 15;
			this.radioButtonSelnotor.TabStop = true;
			this.radioButtonSelnotor.Text = "Selnotor trigger";
			this.radioButtonSelnotor.UseVisualStyleBackColor = true;
			this.radioButtonSelnotor.CheckedChanged += new System.EventHandler(this.radioButtonSelnotor_CheckedChanged);
			// 
			// radioButtonExtern
			// 
			this.radioButtonExtern.AutoSize = true;
			this.radioButtonExtern.Location = new System.Drawing.Point(16, 52);
			this.radioButtonExtern.Name = "radioButtonExtern";
			this.radioButtonExtern.Size = new System.Drawing.Size(95, 17);
			this.radioButtonExtern.TabIndex = 14;
			this.radioButtonExtern.TabStop = true;
			this.radioButtonExtern.Text = "External trigger";
			this.radioButtonExtern.UseVisualStyleBackColor = true;
			this.radioButtonExtern.CheckedChanged += new System.EventHandler(this.radioButtonExtern_CheckedChanged);
			// 
			// groupSigInput
			// 
			this.groupSigInput.Controls.Add(this.labelSigInput);
			this.groupSigInput.Controls.Add(this.radioButton1);
			this.groupSigInput.Controls.Add(this.radioButton0);
			this.groupSigInput.Location = new System.Drawing.Point(15, 242);
			this.groupSigInput.Name = "groupSigInput";
			this.groupSigInput.Size = new System.Drawing.Size(243, 40);
			this.groupSigInput.TabIndex = 9;
			this.groupSigInput.TabStop = false;
			this.groupSigInput.Text = "Signal input";
			// 
			// labelSigInput
			// 
			this.labelSigInput.AutoSize = true;
			this.labelSigInput.Location = new System.Drawing.Point(13, 21);
			this.labelSigInput.Name = "labelSigInput";
			this.labelSigInput.Size = new System.Drawing.Size(0, 13);
			this.labelSigInput.TabIndex = 10;
			// 
			// radioButton1
			// 
			this.radioButton1.AutoSize = true;
			this.radioButton1.Location = new System.Drawing.Point(175, 12);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(31, 17);
			this.radioButton1.TabIndex = 10;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "1";
			this.radioButton1.UseVisualStyleBackColor = true;
			this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
			// 
			// radioButton0
			// 
			this.radioButton0.AutoSize = true;
			this.radioButton0.Location = new System.Drawing.Point(138, 12);
			this.radioButton0.Name = "radioButton0";
			this.radioButton0.Size = new System.Drawing.Size(31, 17);
			this.radioButton0.TabIndex = 9;
			this.radioButton0.TabStop = true;
			this.radioButton0.Text = "0";
			this.radioButton0.UseVisualStyleBackColor = true;
			this.radioButton0.CheckedChanged += new System.EventHandler(this.radioButton0_CheckedChanged);
			// 
			// labelPtsToAve
			// 
			this.labelPtsToAve.AutoSize = true;
			this.labelPtsToAve.Location = new System.Drawing.Point(12, 151);
			this.labelPtsToAve.Name = "labelPtsToAve";
			this.labelPtsToAve.Size = new System.Drawing.Size(118, 13);
			this.labelPtsToAve.TabIndex = 0;
			this.labelPtsToAve.Text = "Data points to average:";
			// 
			// textBoxPtsToAve
			// 
			this.textBoxPtsToAve.Location = new System.Drawing.Point(153, 148);
			this.textBoxPtsToAve.Name = "textBoxPtsToAve";
			this.textBoxPtsToAve.Size = new System.Drawing.Size(85, 20);
			this.textBoxPtsToAve.TabIndex = 5;
			this.textBoxPtsToAve.Leave += new System.EventHandler(this.textBoxPtsToAve_Leave);
			this.textBoxPtsToAve.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_AnyKeyUp);
			// 
			// frmScanTOFSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(274, 630);
			this.Controls.Add(this.textBoxPtsToAve);
			this.Controls.Add(this.labelPtsToAve);
			this.Controls.Add(this.groupSigInput);
			this.Controls.Add(this.groupBoxTrigger);
			this.Controls.Add(this.dropListMinSampRate);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.labelFlName);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxMode);
			this.Controls.Add(this.checkBoxInvSig);
			this.Controls.Add(this.textBoxBaseline);
			this.Controls.Add(this.textBoxMinSpecLen);
			this.Controls.Add(this.textBoxDataColDelay);
			this.Controls.Add(this.textBoxEndMass);
			this.Controls.Add(this.labelBaseline);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelMinSapRate);
			this.Controls.Add(this.labelDateColDelay);
			this.Controls.Add(this.labelEndMass);
			this.Controls.Add(this.textBoxStartMass);
			this.Controls.Add(this.labelStartMass);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmScanTOFSetup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "TOF Scan Setup";
			this.Load += new System.EventHandler(this.frmScanTOFSetup_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmScanTOFSetup_FormClosing);
			this.groupBoxMode.ResumeLayout(false);
			this.groupBoxMode.PerformLayout();
			this.groupBoxBurstMode.ResumeLayout(false);
			this.groupBoxBurstMode.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.groupBoxTrigger.ResumeLayout(false);
			this.groupBoxTrigger.PerformLayout();
			this.groupBoxNICard.ResumeLayout(false);
			this.groupBoxNICard.PerformLayout();
			this.groupSigInput.ResumeLayout(false);
			this.groupSigInput.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
