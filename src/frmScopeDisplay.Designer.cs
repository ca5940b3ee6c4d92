namespace Selnotor
{
    partial class frmScopeDisplay
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScopeDisplay));
            this.groupBoxDisplay = new System.Windows.Forms.GroupBox();
            this.groupBoxSpectrum = new System.Windows.Forms.GroupBox();
            this.radioButtonProfile = new System.Windows.Forms.RadioButton();
            this.radioButtonCentroid = new System.Windows.Forms.RadioButton();
            this.checkBoxHLines = new System.Windows.Forms.CheckBox();
            this.checkBoxVLines = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.labelScale = new System.Windows.Forms.Label();
            this.comboBoxScale = new System.Windows.Forms.ComboBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.textBoxMaxInt = new System.Windows.Forms.TextBox();
            this.textBoxMinInt = new System.Windows.Forms.TextBox();
            this.textBoxMaxMass = new System.Windows.Forms.TextBox();
            this.textBoxMinMass = new System.Windows.Forms.TextBox();
            this.labelMaxInt = new System.Windows.Forms.Label();
            this.labelMinIn = new System.Windows.Forms.Label();
            this.labelMaxMass = new System.Windows.Forms.Label();
            this.labelMinMass = new System.Windows.Forms.Label();
            this.buttonResetX = new System.Windows.Forms.Button();
            this.checkBoxBaseline = new System.Windows.Forms.CheckBox();
            this.groupBoxAveraging = new System.Windows.Forms.GroupBox();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.numericUpDownScans = new System.Windows.Forms.NumericUpDown();
            this.labelScans = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonAverage = new System.Windows.Forms.RadioButton();
            this.radioButtonBufB = new System.Windows.Forms.RadioButton();
            this.radioButtonBufA = new System.Windows.Forms.RadioButton();
            this.radioButtonRealTm = new System.Windows.Forms.RadioButton();
            this.checkBoxAverage = new System.Windows.Forms.CheckBox();
            this.checkBoxBufB = new System.Windows.Forms.CheckBox();
            this.checkBoxBufA = new System.Windows.Forms.CheckBox();
            this.checkBoxRealTm = new System.Windows.Forms.CheckBox();
            this.groupBoxDisplay.SuspendLayout();
            this.groupBoxSpectrum.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxAveraging.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScans)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxDisplay
            // 
            this.groupBoxDisplay.Controls.Add(this.groupBoxSpectrum);
            this.groupBoxDisplay.Controls.Add(this.checkBoxHLines);
            this.groupBoxDisplay.Controls.Add(this.checkBoxVLines);
            this.groupBoxDisplay.Controls.Add(this.groupBox2);
            this.groupBoxDisplay.Controls.Add(this.buttonResetX);
            this.groupBoxDisplay.Controls.Add(this.checkBoxBaseline);
            this.groupBoxDisplay.Location = new System.Drawing.Point(15, 26);
            this.groupBoxDisplay.Name = "groupBoxDisplay";
            this.groupBoxDisplay.Size = new System.Drawing.Size(316, 287);
            this.groupBoxDisplay.TabIndex = 0;
            this.groupBoxDisplay.TabStop = false;
            this.groupBoxDisplay.Text = "Display";
            // 
            // groupBoxSpectrum
            // 
            this.groupBoxSpectrum.Controls.Add(this.radioButtonProfile);
            this.groupBoxSpectrum.Controls.Add(this.radioButtonCentroid);
            this.groupBoxSpectrum.Location = new System.Drawing.Point(132, 26);
            this.groupBoxSpectrum.Name = "groupBoxSpectrum";
            this.groupBoxSpectrum.Size = new System.Drawing.Size(82, 64);
            this.groupBoxSpectrum.TabIndex = 2;
            this.groupBoxSpectrum.TabStop = false;
            this.groupBoxSpectrum.Text = "Spectrum";
            // 
            // radioButtonProfile
            // 
            this.radioButtonProfile.AutoSize = true;
            this.radioButtonProfile.Location = new System.Drawing.Point(15, 43);
            this.radioButtonProfile.Name = "radioButtonProfile";
            this.radioButtonProfile.Size = new System.Drawing.Size(54, 17);
            this.radioButtonProfile.TabIndex = 1;
            this.radioButtonProfile.TabStop = true;
            this.radioButtonProfile.Text = "Profile";
            this.radioButtonProfile.UseVisualStyleBackColor = true;
            // 
            // radioButtonCentroid
            // 
            this.radioButtonCentroid.AutoSize = true;
            this.radioButtonCentroid.Enabled = false;
            this.radioButtonCentroid.Location = new System.Drawing.Point(15, 19);
            this.radioButtonCentroid.Name = "radioButtonCentroid";
            this.radioButtonCentroid.Size = new System.Drawing.Size(64, 17);
            this.radioButtonCentroid.TabIndex = 0;
            this.radioButtonCentroid.TabStop = true;
            this.radioButtonCentroid.Text = "Centroid";
            this.radioButtonCentroid.UseVisualStyleBackColor = true;
            this.radioButtonCentroid.CheckedChanged += new System.EventHandler(this.radioButtonCentroid_CheckedChanged);
            // 
            // checkBoxHLines
            // 
            this.checkBoxHLines.AutoSize = true;
            this.checkBoxHLines.Location = new System.Drawing.Point(33, 222);
            this.checkBoxHLines.Name = "checkBoxHLines";
            this.checkBoxHLines.Size = new System.Drawing.Size(101, 17);
            this.checkBoxHLines.TabIndex = 5;
            this.checkBoxHLines.Text = "Horizontal Lines";
            this.checkBoxHLines.UseVisualStyleBackColor = true;
            this.checkBoxHLines.CheckedChanged += new System.EventHandler(this.checkBoxHLines_CheckedChanged);
            // 
            // checkBoxVLines
            // 
            this.checkBoxVLines.AutoSize = true;
            this.checkBoxVLines.Location = new System.Drawing.Point(33, 199);
            this.checkBoxVLines.Name = "checkBoxVLines";
            this.checkBoxVLines.Size = new System.Drawing.Size(89, 17);
            this.checkBoxVLines.TabIndex = 4;
            this.checkBoxVLines.Text = "Vertical Lines";
            this.checkBoxVLines.UseVisualStyleBackColor = true;
            this.checkBoxVLines.CheckedChanged += new System.EventHandler(this.checkBoxVLines_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonRefresh);
            this.groupBox2.Controls.Add(this.labelScale);
            this.groupBox2.Controls.Add(this.comboBoxScale);
            this.groupBox2.Controls.Add(this.buttonApply);
            this.groupBox2.Controls.Add(this.textBoxMaxInt);
            this.groupBox2.Controls.Add(this.textBoxMinInt);
            this.groupBox2.Controls.Add(this.textBoxMaxMass);
            this.groupBox2.Controls.Add(this.textBoxMinMass);
            this.groupBox2.Controls.Add(this.labelMaxInt);
            this.groupBox2.Controls.Add(this.labelMinIn);
            this.groupBox2.Controls.Add(this.labelMaxMass);
            this.groupBox2.Controls.Add(this.labelMinMass);
            this.groupBox2.Location = new System.Drawing.Point(132, 100);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(171, 178);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Min, max, and scale";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Location = new System.Drawing.Point(7, 146);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(75, 23);
            this.buttonRefresh.TabIndex = 6;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // labelScale
            // 
            this.labelScale.AutoSize = true;
            this.labelScale.Location = new System.Drawing.Point(15, 121);
            this.labelScale.Name = "labelScale";
            this.labelScale.Size = new System.Drawing.Size(37, 13);
            this.labelScale.TabIndex = 0;
            this.labelScale.Text = "Scale:";
            // 
            // comboBoxScale
            // 
            this.comboBoxScale.FormattingEnabled = true;
            this.comboBoxScale.Location = new System.Drawing.Point(88, 118);
            this.comboBoxScale.Name = "comboBoxScale";
            this.comboBoxScale.Size = new System.Drawing.Size(68, 21);
            this.comboBoxScale.TabIndex = 5;
            this.comboBoxScale.SelectedValueChanged += new System.EventHandler(this.comboBoxScale_SelectedValueChanged);
            // 
            // buttonApply
            // 
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(85, 146);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 7;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // textBoxMaxInt
            // 
            this.textBoxMaxInt.Location = new System.Drawing.Point(87, 90);
            this.textBoxMaxInt.Name = "textBoxMaxInt";
            this.textBoxMaxInt.Size = new System.Drawing.Size(68, 20);
            this.textBoxMaxInt.TabIndex = 4;
            this.textBoxMaxInt.Leave += new System.EventHandler(this.textBoxMaxInt_Leave);
            this.textBoxMaxInt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxMinInt
            // 
            this.textBoxMinInt.Location = new System.Drawing.Point(87, 66);
            this.textBoxMinInt.Name = "textBoxMinInt";
            this.textBoxMinInt.Size = new System.Drawing.Size(68, 20);
            this.textBoxMinInt.TabIndex = 3;
            this.textBoxMinInt.Leave += new System.EventHandler(this.textBoxMinInt_Leave);
            this.textBoxMinInt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxMaxMass
            // 
            this.textBoxMaxMass.Location = new System.Drawing.Point(87, 42);
            this.textBoxMaxMass.Name = "textBoxMaxMass";
            this.textBoxMaxMass.Size = new System.Drawing.Size(68, 20);
            this.textBoxMaxMass.TabIndex = 2;
            this.textBoxMaxMass.Leave += new System.EventHandler(this.textBoxMaxMass_Leave);
            this.textBoxMaxMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxMinMass
            // 
            this.textBoxMinMass.Location = new System.Drawing.Point(87, 18);
            this.textBoxMinMass.Name = "textBoxMinMass";
            this.textBoxMinMass.Size = new System.Drawing.Size(68, 20);
            this.textBoxMinMass.TabIndex = 1;
            this.textBoxMinMass.Text = "999,999.999";
            this.textBoxMinMass.Leave += new System.EventHandler(this.textBoxMinMass_Leave);
            this.textBoxMinMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelMaxInt
            // 
            this.labelMaxInt.AutoSize = true;
            this.labelMaxInt.Location = new System.Drawing.Point(15, 91);
            this.labelMaxInt.Name = "labelMaxInt";
            this.labelMaxInt.Size = new System.Drawing.Size(71, 13);
            this.labelMaxInt.TabIndex = 0;
            this.labelMaxInt.Text = "Max intensity:";
            // 
            // labelMinIn
            // 
            this.labelMinIn.AutoSize = true;
            this.labelMinIn.Location = new System.Drawing.Point(15, 68);
            this.labelMinIn.Name = "labelMinIn";
            this.labelMinIn.Size = new System.Drawing.Size(68, 13);
            this.labelMinIn.TabIndex = 0;
            this.labelMinIn.Text = "Min intensity:";
            // 
            // labelMaxMass
            // 
            this.labelMaxMass.AutoSize = true;
            this.labelMaxMass.Location = new System.Drawing.Point(15, 45);
            this.labelMaxMass.Name = "labelMaxMass";
            this.labelMaxMass.Size = new System.Drawing.Size(57, 13);
            this.labelMaxMass.TabIndex = 0;
            this.labelMaxMass.Text = "Max mass:";
            // 
            // labelMinMass
            // 
            this.labelMinMass.AutoSize = true;
            this.labelMinMass.Location = new System.Drawing.Point(15, 21);
            this.labelMinMass.Name = "labelMinMass";
            this.labelMinMass.Size = new System.Drawing.Size(54, 13);
            this.labelMinMass.TabIndex = 0;
            this.labelMinMass.Text = "Min mass:";
            // 
            // buttonResetX
            // 
            this.buttonResetX.Location = new System.Drawing.Point(47, 247);
            this.buttonResetX.Name = "buttonResetX";
            this.buttonResetX.Size = new System.Drawing.Size(75, 23);
            this.buttonResetX.TabIndex = 6;
            this.buttonResetX.Text = "Reset X-axis";
            this.buttonResetX.UseVisualStyleBackColor = true;
            this.buttonResetX.Click += new System.EventHandler(this.buttonResetX_Click);
            // 
            // checkBoxBaseline
            // 
            this.checkBoxBaseline.AutoSize = true;
            this.checkBoxBaseline.Location = new System.Drawing.Point(33, 176);
            this.checkBoxBaseline.Name = "checkBoxBaseline";
            this.checkBoxBaseline.Size = new System.Drawing.Size(66, 17);
            this.checkBoxBaseline.TabIndex = 3;
            this.checkBoxBaseline.Text = "Baseline";
            this.checkBoxBaseline.UseVisualStyleBackColor = true;
            this.checkBoxBaseline.CheckedChanged += new System.EventHandler(this.checkBoxBaseline_CheckedChanged);
            // 
            // groupBoxAveraging
            // 
            this.groupBoxAveraging.Controls.Add(this.buttonStop);
            this.groupBoxAveraging.Controls.Add(this.buttonStart);
            this.groupBoxAveraging.Controls.Add(this.numericUpDownScans);
            this.groupBoxAveraging.Controls.Add(this.labelScans);
            this.groupBoxAveraging.Location = new System.Drawing.Point(33, 319);
            this.groupBoxAveraging.Name = "groupBoxAveraging";
            this.groupBoxAveraging.Size = new System.Drawing.Size(283, 55);
            this.groupBoxAveraging.TabIndex = 8;
            this.groupBoxAveraging.TabStop = false;
            this.groupBoxAveraging.Text = "Averaging";
            // 
            // buttonStop
            // 
            this.buttonStop.Enabled = false;
            this.buttonStop.Location = new System.Drawing.Point(199, 22);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(75, 23);
            this.buttonStop.TabIndex = 3;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(121, 22);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(75, 23);
            this.buttonStart.TabIndex = 2;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // numericUpDownScans
            // 
            this.numericUpDownScans.Location = new System.Drawing.Point(53, 22);
            this.numericUpDownScans.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownScans.Name = "numericUpDownScans";
            this.numericUpDownScans.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownScans.TabIndex = 1;
            this.numericUpDownScans.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownScans.Leave += new System.EventHandler(this.numericUpDownScans_Leave);
            // 
            // labelScans
            // 
            this.labelScans.AutoSize = true;
            this.labelScans.Location = new System.Drawing.Point(7, 24);
            this.labelScans.Name = "labelScans";
            this.labelScans.Size = new System.Drawing.Size(40, 13);
            this.labelScans.TabIndex = 0;
            this.labelScans.Text = "Scans:";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(7, 7);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(164, 13);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Name of Scope parent goes here";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonAverage);
            this.groupBox1.Controls.Add(this.radioButtonBufB);
            this.groupBox1.Controls.Add(this.radioButtonBufA);
            this.groupBox1.Controls.Add(this.radioButtonRealTm);
            this.groupBox1.Controls.Add(this.checkBoxAverage);
            this.groupBox1.Controls.Add(this.checkBoxBufB);
            this.groupBox1.Controls.Add(this.checkBoxBufA);
            this.groupBox1.Controls.Add(this.checkBoxRealTm);
            this.groupBox1.Location = new System.Drawing.Point(34, 50);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(112, 124);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Display selections";
            // 
            // radioButtonAverage
            // 
            this.radioButtonAverage.AutoSize = true;
            this.radioButtonAverage.Location = new System.Drawing.Point(86, 47);
            this.radioButtonAverage.Name = "radioButtonAverage";
            this.radioButtonAverage.Size = new System.Drawing.Size(14, 13);
            this.radioButtonAverage.TabIndex = 4;
            this.radioButtonAverage.UseVisualStyleBackColor = true;
            this.radioButtonAverage.Visible = false;
            this.radioButtonAverage.CheckedChanged += new System.EventHandler(this.radioButtonGeneric_CheckedChanged);
            // 
            // radioButtonBufB
            // 
            this.radioButtonBufB.AutoSize = true;
            this.radioButtonBufB.Location = new System.Drawing.Point(86, 99);
            this.radioButtonBufB.Name = "radioButtonBufB";
            this.radioButtonBufB.Size = new System.Drawing.Size(14, 13);
            this.radioButtonBufB.TabIndex = 8;
            this.radioButtonBufB.UseVisualStyleBackColor = true;
            this.radioButtonBufB.Visible = false;
            this.radioButtonBufB.CheckedChanged += new System.EventHandler(this.radioButtonGeneric_CheckedChanged);
            // 
            // radioButtonBufA
            // 
            this.radioButtonBufA.AutoSize = true;
            this.radioButtonBufA.Location = new System.Drawing.Point(86, 72);
            this.radioButtonBufA.Name = "radioButtonBufA";
            this.radioButtonBufA.Size = new System.Drawing.Size(14, 13);
            this.radioButtonBufA.TabIndex = 6;
            this.radioButtonBufA.UseVisualStyleBackColor = true;
            this.radioButtonBufA.Visible = false;
            this.radioButtonBufA.CheckedChanged += new System.EventHandler(this.radioButtonGeneric_CheckedChanged);
            // 
            // radioButtonRealTm
            // 
            this.radioButtonRealTm.AutoSize = true;
            this.radioButtonRealTm.Location = new System.Drawing.Point(86, 20);
            this.radioButtonRealTm.Name = "radioButtonRealTm";
            this.radioButtonRealTm.Size = new System.Drawing.Size(14, 13);
            this.radioButtonRealTm.TabIndex = 2;
            this.radioButtonRealTm.UseVisualStyleBackColor = true;
            this.radioButtonRealTm.Visible = false;
            this.radioButtonRealTm.CheckedChanged += new System.EventHandler(this.radioButtonGeneric_CheckedChanged);
            // 
            // checkBoxAverage
            // 
            this.checkBoxAverage.AutoSize = true;
            this.checkBoxAverage.Location = new System.Drawing.Point(16, 51);
            this.checkBoxAverage.Name = "checkBoxAverage";
            this.checkBoxAverage.Size = new System.Drawing.Size(69, 17);
            this.checkBoxAverage.TabIndex = 3;
            this.checkBoxAverage.Text = "Average ";
            this.checkBoxAverage.UseVisualStyleBackColor = true;
            this.checkBoxAverage.CheckedChanged += new System.EventHandler(this.checkBoxAverage_CheckedChanged);
            // 
            // checkBoxBufB
            // 
            this.checkBoxBufB.AutoSize = true;
            this.checkBoxBufB.Location = new System.Drawing.Point(16, 103);
            this.checkBoxBufB.Name = "checkBoxBufB";
            this.checkBoxBufB.Size = new System.Drawing.Size(70, 17);
            this.checkBoxBufB.TabIndex = 7;
            this.checkBoxBufB.Text = "Buffer B  ";
            this.checkBoxBufB.UseVisualStyleBackColor = true;
            this.checkBoxBufB.CheckedChanged += new System.EventHandler(this.checkBoxBufB_CheckedChanged);
            // 
            // checkBoxBufA
            // 
            this.checkBoxBufA.AutoSize = true;
            this.checkBoxBufA.Location = new System.Drawing.Point(16, 76);
            this.checkBoxBufA.Name = "checkBoxBufA";
            this.checkBoxBufA.Size = new System.Drawing.Size(70, 17);
            this.checkBoxBufA.TabIndex = 5;
            this.checkBoxBufA.Text = "Buffer A  ";
            this.checkBoxBufA.UseVisualStyleBackColor = true;
            this.checkBoxBufA.CheckedChanged += new System.EventHandler(this.checkBoxBufA_CheckedChanged);
            // 
            // checkBoxRealTm
            // 
            this.checkBoxRealTm.AutoSize = true;
            this.checkBoxRealTm.Location = new System.Drawing.Point(16, 24);
            this.checkBoxRealTm.Name = "checkBoxRealTm";
            this.checkBoxRealTm.Size = new System.Drawing.Size(70, 17);
            this.checkBoxRealTm.TabIndex = 1;
            this.checkBoxRealTm.Text = "Real time";
            this.checkBoxRealTm.UseVisualStyleBackColor = true;
            this.checkBoxRealTm.CheckedChanged += new System.EventHandler(this.checkBoxRealTm_CheckedChanged);
            // 
            // frmScopeDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 384);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.groupBoxAveraging);
            this.Controls.Add(this.groupBoxDisplay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmScopeDisplay";
            this.Text = "Additional Display Settings";
            this.Load += new System.EventHandler(this.frmScopeDisplay_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmScopeDisplay_FormClosing);
            this.groupBoxDisplay.ResumeLayout(false);
            this.groupBoxDisplay.PerformLayout();
            this.groupBoxSpectrum.ResumeLayout(false);
            this.groupBoxSpectrum.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBoxAveraging.ResumeLayout(false);
            this.groupBoxAveraging.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScans)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxDisplay;
        private System.Windows.Forms.GroupBox groupBoxAveraging;
        private System.Windows.Forms.NumericUpDown numericUpDownScans;
        private System.Windows.Forms.Label labelScans;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonAverage;
        private System.Windows.Forms.RadioButton radioButtonBufB;
        private System.Windows.Forms.RadioButton radioButtonBufA;
        private System.Windows.Forms.RadioButton radioButtonRealTm;
        private System.Windows.Forms.CheckBox checkBoxAverage;
        private System.Windows.Forms.CheckBox checkBoxBufB;
        private System.Windows.Forms.CheckBox checkBoxBufA;
        private System.Windows.Forms.CheckBox checkBoxRealTm;
        private System.Windows.Forms.CheckBox checkBoxBaseline;
        private System.Windows.Forms.Button buttonResetX;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Label labelScale;
        private System.Windows.Forms.ComboBox comboBoxScale;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.TextBox textBoxMaxInt;
        private System.Windows.Forms.TextBox textBoxMinInt;
        private System.Windows.Forms.TextBox textBoxMaxMass;
        private System.Windows.Forms.TextBox textBoxMinMass;
        private System.Windows.Forms.Label labelMaxInt;
        private System.Windows.Forms.Label labelMinIn;
        private System.Windows.Forms.Label labelMaxMass;
        private System.Windows.Forms.Label labelMinMass;
        private System.Windows.Forms.CheckBox checkBoxHLines;
        private System.Windows.Forms.CheckBox checkBoxVLines;
        private System.Windows.Forms.GroupBox groupBoxSpectrum;
        private System.Windows.Forms.RadioButton radioButtonProfile;
        private System.Windows.Forms.RadioButton radioButtonCentroid;
    }
}
