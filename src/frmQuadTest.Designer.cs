namespace Selnotor
{
    partial class frmQuadTest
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQuadTest));
            this.labelQuadNum = new System.Windows.Forms.Label();
            this.textBoxQuadNum = new System.Windows.Forms.TextBox();
            this.labelMsEnable = new System.Windows.Forms.Label();
            this.groupBoxMSEnable = new System.Windows.Forms.GroupBox();
            this.radioButtonMSOff = new System.Windows.Forms.RadioButton();
            this.radioButtonMSOn = new System.Windows.Forms.RadioButton();
            this.labelMass = new System.Windows.Forms.Label();
            this.dropBoxMass = new System.Windows.Forms.ComboBox();
            this.labelRes = new System.Windows.Forms.Label();
            this.textBoxRes = new System.Windows.Forms.TextBox();
            this.labelCal = new System.Windows.Forms.Label();
            this.textBoxCal = new System.Windows.Forms.TextBox();
            this.labelPoleBias = new System.Windows.Forms.Label();
            this.textBoxPoleBias = new System.Windows.Forms.TextBox();
            this.labelScanWidth = new System.Windows.Forms.Label();
            this.buttonRtCurve = new System.Windows.Forms.Button();
            this.buttonDecRun = new System.Windows.Forms.Button();
            this.buttonResRun = new System.Windows.Forms.Button();
            this.dropBoxScanWidth = new System.Windows.Forms.ComboBox();
            this.buttonSetBaseline = new System.Windows.Forms.Button();
            this.buttonStopRun = new System.Windows.Forms.Button();
            this.buttonPrecursor = new System.Windows.Forms.Button();
            this.buttonOptimize = new System.Windows.Forms.Button();
            this.groupBoxOptimize = new System.Windows.Forms.GroupBox();
            this.labelPeakWidth = new System.Windows.Forms.Label();
            this.radioButtonBoth = new System.Windows.Forms.RadioButton();
            this.radioButtonRes = new System.Windows.Forms.RadioButton();
            this.radioButtonCal = new System.Windows.Forms.RadioButton();
            this.dropBoxPeakWidth = new System.Windows.Forms.ComboBox();
            this.textBoxBaseline = new System.Windows.Forms.TextBox();
            this.labelBaseline = new System.Windows.Forms.Label();
            this.textBoxScanTime = new System.Windows.Forms.TextBox();
            this.textBoxPointsperMZ = new System.Windows.Forms.TextBox();
            this.labelScanTime = new System.Windows.Forms.Label();
            this.labelPointsperamu = new System.Windows.Forms.Label();
            this.vScrollBarBigRes = new System.Windows.Forms.VScrollBar();
            this.vScrollBarBigCal = new System.Windows.Forms.VScrollBar();
            this.vScrollBarBigPoleBias = new System.Windows.Forms.VScrollBar();
            this.vScrollBarSmallRes = new System.Windows.Forms.VScrollBar();
            this.vScrollBarSmallCal = new System.Windows.Forms.VScrollBar();
            this.vScrollBarSmallPoleBias = new System.Windows.Forms.VScrollBar();
            this.groupBoxMSEnable.SuspendLayout();
            this.groupBoxOptimize.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelQuadNum
            // 
            this.labelQuadNum.AutoSize = true;
            this.labelQuadNum.Location = new System.Drawing.Point(13, 16);
            this.labelQuadNum.Name = "labelQuadNum";
            this.labelQuadNum.Size = new System.Drawing.Size(74, 13);
            this.labelQuadNum.TabIndex = 0;
            this.labelQuadNum.Text = "Quad number:";
            // 
            // textBoxQuadNum
            // 
            this.textBoxQuadNum.Location = new System.Drawing.Point(92, 13);
            this.textBoxQuadNum.Name = "textBoxQuadNum";
            this.textBoxQuadNum.Size = new System.Drawing.Size(100, 20);
            this.textBoxQuadNum.TabIndex = 1;
            this.textBoxQuadNum.Leave += new System.EventHandler(this.textBoxQuadNum_Leave);
            this.textBoxQuadNum.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxQuadNum_KeyUp);
            // 
            // labelMsEnable
            // 
            this.labelMsEnable.AutoSize = true;
            this.labelMsEnable.Location = new System.Drawing.Point(13, 49);
            this.labelMsEnable.Name = "labelMsEnable";
            this.labelMsEnable.Size = new System.Drawing.Size(61, 13);
            this.labelMsEnable.TabIndex = 2;
            this.labelMsEnable.Text = "MS enable:";
            // 
            // groupBoxMSEnable
            // 
            this.groupBoxMSEnable.Controls.Add(this.radioButtonMSOff);
            this.groupBoxMSEnable.Controls.Add(this.radioButtonMSOn);
            this.groupBoxMSEnable.Location = new System.Drawing.Point(92, 33);
            this.groupBoxMSEnable.Name = "groupBoxMSEnable";
            this.groupBoxMSEnable.Size = new System.Drawing.Size(100, 34);
            this.groupBoxMSEnable.TabIndex = 2;
            this.groupBoxMSEnable.TabStop = false;
            // 
            // radioButtonMSOff
            // 
            this.radioButtonMSOff.AutoSize = true;
            this.radioButtonMSOff.Location = new System.Drawing.Point(52, 11);
            this.radioButtonMSOff.Name = "radioButtonMSOff";
            this.radioButtonMSOff.Size = new System.Drawing.Size(39, 17);
            this.radioButtonMSOff.TabIndex = 3;
            this.radioButtonMSOff.TabStop = true;
            this.radioButtonMSOff.Text = "Off";
            this.radioButtonMSOff.UseVisualStyleBackColor = true;
            // 
            // radioButtonMSOn
            // 
            this.radioButtonMSOn.AutoSize = true;
            this.radioButtonMSOn.Location = new System.Drawing.Point(10, 11);
            this.radioButtonMSOn.Name = "radioButtonMSOn";
            this.radioButtonMSOn.Size = new System.Drawing.Size(39, 17);
            this.radioButtonMSOn.TabIndex = 2;
            this.radioButtonMSOn.TabStop = true;
            this.radioButtonMSOn.Text = "On";
            this.radioButtonMSOn.UseVisualStyleBackColor = true;
            this.radioButtonMSOn.CheckedChanged += new System.EventHandler(this.radioButtonMSOn_CheckedChanged);
            // 
            // labelMass
            // 
            this.labelMass.AutoSize = true;
            this.labelMass.Location = new System.Drawing.Point(13, 77);
            this.labelMass.Name = "labelMass";
            this.labelMass.Size = new System.Drawing.Size(35, 13);
            this.labelMass.TabIndex = 6;
            this.labelMass.Text = "Mass:";
            // 
            // dropBoxMass
            // 
            this.dropBoxMass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropBoxMass.FormattingEnabled = true;
            this.dropBoxMass.Location = new System.Drawing.Point(92, 74);
            this.dropBoxMass.Name = "dropBoxMass";
            this.dropBoxMass.Size = new System.Drawing.Size(100, 21);
            this.dropBoxMass.TabIndex = 4;
            this.dropBoxMass.SelectionChangeCommitted += new System.EventHandler(this.dropBoxMass_SelectionChangeCommitted);
            // 
            // labelRes
            // 
            this.labelRes.AutoSize = true;
            this.labelRes.Location = new System.Drawing.Point(13, 107);
            this.labelRes.Name = "labelRes";
            this.labelRes.Size = new System.Drawing.Size(60, 13);
            this.labelRes.TabIndex = 8;
            this.labelRes.Text = "Resolution:";
            // 
            // textBoxRes
            // 
            this.textBoxRes.Location = new System.Drawing.Point(92, 103);
            this.textBoxRes.Name = "textBoxRes";
            this.textBoxRes.Size = new System.Drawing.Size(72, 20);
            this.textBoxRes.TabIndex = 5;
            this.textBoxRes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyDown);
            this.textBoxRes.Leave += new System.EventHandler(this.textBoxRes_Leave);
            this.textBoxRes.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxRes_KeyUp);
            this.textBoxRes.Enter += new System.EventHandler(this.anyTextBox_Enter);
            // 
            // labelCal
            // 
            this.labelCal.AutoSize = true;
            this.labelCal.Location = new System.Drawing.Point(13, 134);
            this.labelCal.Name = "labelCal";
            this.labelCal.Size = new System.Drawing.Size(59, 13);
            this.labelCal.TabIndex = 10;
            this.labelCal.Text = "Calibration:";
            // 
            // textBoxCal
            // 
            this.textBoxCal.Location = new System.Drawing.Point(92, 131);
            this.textBoxCal.Name = "textBoxCal";
            this.textBoxCal.Size = new System.Drawing.Size(72, 20);
            this.textBoxCal.TabIndex = 6;
            this.textBoxCal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyDown);
            this.textBoxCal.Leave += new System.EventHandler(this.textBoxCal_Leave);
            this.textBoxCal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxCal_KeyUp);
            this.textBoxCal.Enter += new System.EventHandler(this.anyTextBox_Enter);
            // 
            // labelPoleBias
            // 
            this.labelPoleBias.AutoSize = true;
            this.labelPoleBias.Location = new System.Drawing.Point(13, 164);
            this.labelPoleBias.Name = "labelPoleBias";
            this.labelPoleBias.Size = new System.Drawing.Size(53, 13);
            this.labelPoleBias.TabIndex = 12;
            this.labelPoleBias.Text = "Pole bias:";
            // 
            // textBoxPoleBias
            // 
            this.textBoxPoleBias.Location = new System.Drawing.Point(92, 159);
            this.textBoxPoleBias.Name = "textBoxPoleBias";
            this.textBoxPoleBias.Size = new System.Drawing.Size(72, 20);
            this.textBoxPoleBias.TabIndex = 7;
            this.textBoxPoleBias.KeyDown += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyDown);
            this.textBoxPoleBias.Leave += new System.EventHandler(this.textBoxPoleBias_Leave);
            this.textBoxPoleBias.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxPoleBias_KeyUp);
            this.textBoxPoleBias.Enter += new System.EventHandler(this.anyTextBox_Enter);
            // 
            // labelScanWidth
            // 
            this.labelScanWidth.AutoSize = true;
            this.labelScanWidth.Location = new System.Drawing.Point(13, 193);
            this.labelScanWidth.Name = "labelScanWidth";
            this.labelScanWidth.Size = new System.Drawing.Size(63, 13);
            this.labelScanWidth.TabIndex = 14;
            this.labelScanWidth.Text = "Scan width:";
            // 
            // buttonRtCurve
            // 
            this.buttonRtCurve.Enabled = false;
            this.buttonRtCurve.Location = new System.Drawing.Point(12, 401);
            this.buttonRtCurve.Name = "buttonRtCurve";
            this.buttonRtCurve.Size = new System.Drawing.Size(93, 23);
            this.buttonRtCurve.TabIndex = 18;
            this.buttonRtCurve.Text = "RT Curve...";
            this.buttonRtCurve.UseVisualStyleBackColor = true;
            this.buttonRtCurve.Click += new System.EventHandler(this.buttonRtCurve_Click);
            // 
            // buttonDecRun
            // 
            this.buttonDecRun.Enabled = false;
            this.buttonDecRun.Location = new System.Drawing.Point(112, 401);
            this.buttonDecRun.Name = "buttonDecRun";
            this.buttonDecRun.Size = new System.Drawing.Size(93, 23);
            this.buttonDecRun.TabIndex = 19;
            this.buttonDecRun.Text = "Decade Run...";
            this.buttonDecRun.UseVisualStyleBackColor = true;
            this.buttonDecRun.Click += new System.EventHandler(this.buttonDecRun_Click);
            // 
            // buttonResRun
            // 
            this.buttonResRun.Enabled = false;
            this.buttonResRun.Location = new System.Drawing.Point(112, 430);
            this.buttonResRun.Name = "buttonResRun";
            this.buttonResRun.Size = new System.Drawing.Size(93, 23);
            this.buttonResRun.TabIndex = 21;
            this.buttonResRun.Text = "Res Run...";
            this.buttonResRun.UseVisualStyleBackColor = true;
            this.buttonResRun.Click += new System.EventHandler(this.buttonResRun_Click);
            // 
            // dropBoxScanWidth
            // 
            this.dropBoxScanWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropBoxScanWidth.FormattingEnabled = true;
            this.dropBoxScanWidth.Location = new System.Drawing.Point(92, 189);
            this.dropBoxScanWidth.Name = "dropBoxScanWidth";
            this.dropBoxScanWidth.Size = new System.Drawing.Size(100, 21);
            this.dropBoxScanWidth.TabIndex = 8;
            this.dropBoxScanWidth.SelectionChangeCommitted += new System.EventHandler(this.dropBoxScanWidth_SelectionChangeCommitted);
            // 
            // buttonSetBaseline
            // 
            this.buttonSetBaseline.Location = new System.Drawing.Point(167, 218);
            this.buttonSetBaseline.Name = "buttonSetBaseline";
            this.buttonSetBaseline.Size = new System.Drawing.Size(38, 24);
            this.buttonSetBaseline.TabIndex = 10;
            this.buttonSetBaseline.Text = "Auto";
            this.buttonSetBaseline.UseVisualStyleBackColor = true;
            this.buttonSetBaseline.Click += new System.EventHandler(this.buttonSetBaseline_Click);
            // 
            // buttonStopRun
            // 
            this.buttonStopRun.Enabled = false;
            this.buttonStopRun.Location = new System.Drawing.Point(12, 459);
            this.buttonStopRun.Name = "buttonStopRun";
            this.buttonStopRun.Size = new System.Drawing.Size(193, 23);
            this.buttonStopRun.TabIndex = 22;
            this.buttonStopRun.Text = "Abort Run";
            this.buttonStopRun.UseVisualStyleBackColor = true;
            this.buttonStopRun.Click += new System.EventHandler(this.buttonStopRun_Click);
            // 
            // buttonPrecursor
            // 
            this.buttonPrecursor.Enabled = false;
            this.buttonPrecursor.Location = new System.Drawing.Point(12, 430);
            this.buttonPrecursor.Name = "buttonPrecursor";
            this.buttonPrecursor.Size = new System.Drawing.Size(93, 23);
            this.buttonPrecursor.TabIndex = 20;
            this.buttonPrecursor.Text = "Precursor Run...";
            this.buttonPrecursor.UseVisualStyleBackColor = true;
            this.buttonPrecursor.Click += new System.EventHandler(this.buttonPrecursor_Click);
            // 
            // buttonOptimize
            // 
            this.buttonOptimize.Location = new System.Drawing.Point(100, 64);
            this.buttonOptimize.Name = "buttonOptimize";
            this.buttonOptimize.Size = new System.Drawing.Size(87, 23);
            this.buttonOptimize.TabIndex = 17;
            this.buttonOptimize.Text = "Optimize...";
            this.buttonOptimize.UseVisualStyleBackColor = true;
            this.buttonOptimize.Click += new System.EventHandler(this.buttonOptimize_Click);
            // 
            // groupBoxOptimize
            // 
            this.groupBoxOptimize.Controls.Add(this.labelPeakWidth);
            this.groupBoxOptimize.Controls.Add(this.radioButtonBoth);
            this.groupBoxOptimize.Controls.Add(this.radioButtonRes);
            this.groupBoxOptimize.Controls.Add(this.radioButtonCal);
            this.groupBoxOptimize.Controls.Add(this.dropBoxPeakWidth);
            this.groupBoxOptimize.Controls.Add(this.buttonOptimize);
            this.groupBoxOptimize.Location = new System.Drawing.Point(12, 302);
            this.groupBoxOptimize.Name = "groupBoxOptimize";
            this.groupBoxOptimize.Size = new System.Drawing.Size(193, 93);
            this.groupBoxOptimize.TabIndex = 13;
            this.groupBoxOptimize.TabStop = false;
            this.groupBoxOptimize.Text = "Auto-optimize";
            // 
            // labelPeakWidth
            // 
            this.labelPeakWidth.AutoSize = true;
            this.labelPeakWidth.Location = new System.Drawing.Point(99, 19);
            this.labelPeakWidth.Name = "labelPeakWidth";
            this.labelPeakWidth.Size = new System.Drawing.Size(66, 13);
            this.labelPeakWidth.TabIndex = 27;
            this.labelPeakWidth.Text = "Peak Width:";
            // 
            // radioButtonBoth
            // 
            this.radioButtonBoth.AutoSize = true;
            this.radioButtonBoth.Location = new System.Drawing.Point(14, 67);
            this.radioButtonBoth.Name = "radioButtonBoth";
            this.radioButtonBoth.Size = new System.Drawing.Size(47, 17);
            this.radioButtonBoth.TabIndex = 15;
            this.radioButtonBoth.TabStop = true;
            this.radioButtonBoth.Text = "Both";
            this.radioButtonBoth.UseVisualStyleBackColor = true;
            // 
            // radioButtonRes
            // 
            this.radioButtonRes.AutoSize = true;
            this.radioButtonRes.Location = new System.Drawing.Point(13, 21);
            this.radioButtonRes.Name = "radioButtonRes";
            this.radioButtonRes.Size = new System.Drawing.Size(75, 17);
            this.radioButtonRes.TabIndex = 13;
            this.radioButtonRes.TabStop = true;
            this.radioButtonRes.Text = "Resolution";
            this.radioButtonRes.UseVisualStyleBackColor = true;
            // 
            // radioButtonCal
            // 
            this.radioButtonCal.AutoSize = true;
            this.radioButtonCal.Location = new System.Drawing.Point(13, 44);
            this.radioButtonCal.Name = "radioButtonCal";
            this.radioButtonCal.Size = new System.Drawing.Size(74, 17);
            this.radioButtonCal.TabIndex = 14;
            this.radioButtonCal.TabStop = true;
            this.radioButtonCal.Text = "Calibration";
            this.radioButtonCal.UseVisualStyleBackColor = true;
            // 
            // dropBoxPeakWidth
            // 
            this.dropBoxPeakWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropBoxPeakWidth.FormattingEnabled = true;
            this.dropBoxPeakWidth.Location = new System.Drawing.Point(100, 37);
            this.dropBoxPeakWidth.Name = "dropBoxPeakWidth";
            this.dropBoxPeakWidth.Size = new System.Drawing.Size(87, 21);
            this.dropBoxPeakWidth.TabIndex = 16;
            // 
            // textBoxBaseline
            // 
            this.textBoxBaseline.Location = new System.Drawing.Point(92, 220);
            this.textBoxBaseline.Name = "textBoxBaseline";
            this.textBoxBaseline.Size = new System.Drawing.Size(72, 20);
            this.textBoxBaseline.TabIndex = 9;
            this.textBoxBaseline.KeyDown += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyDown);
            this.textBoxBaseline.Leave += new System.EventHandler(this.textBoxBaseline_Leave);
            this.textBoxBaseline.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxBaseline_KeyUp);
            this.textBoxBaseline.Enter += new System.EventHandler(this.anyTextBox_Enter);
            // 
            // labelBaseline
            // 
            this.labelBaseline.AutoSize = true;
            this.labelBaseline.Location = new System.Drawing.Point(13, 224);
            this.labelBaseline.Name = "labelBaseline";
            this.labelBaseline.Size = new System.Drawing.Size(74, 13);
            this.labelBaseline.TabIndex = 24;
            this.labelBaseline.Text = "Baseline (mV):";
            // 
            // textBoxScanTime
            // 
            this.textBoxScanTime.Location = new System.Drawing.Point(92, 274);
            this.textBoxScanTime.Name = "textBoxScanTime";
            this.textBoxScanTime.Size = new System.Drawing.Size(100, 20);
            this.textBoxScanTime.TabIndex = 12;
            this.textBoxScanTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyDown);
            this.textBoxScanTime.Leave += new System.EventHandler(this.textBoxScanTime_Leave);
            this.textBoxScanTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxScanTime_KeyUp);
            this.textBoxScanTime.Enter += new System.EventHandler(this.anyTextBox_Enter);
            // 
            // textBoxPointsperMZ
            // 
            this.textBoxPointsperMZ.Location = new System.Drawing.Point(92, 248);
            this.textBoxPointsperMZ.Name = "textBoxPointsperMZ";
            this.textBoxPointsperMZ.Size = new System.Drawing.Size(100, 20);
            this.textBoxPointsperMZ.TabIndex = 11;
            this.textBoxPointsperMZ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyDown);
            this.textBoxPointsperMZ.Leave += new System.EventHandler(this.textBoxPointsperMZ_Leave);
            this.textBoxPointsperMZ.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxPointsperMZ_KeyUp);
            this.textBoxPointsperMZ.Enter += new System.EventHandler(this.anyTextBox_Enter);
            // 
            // labelScanTime
            // 
            this.labelScanTime.AutoSize = true;
            this.labelScanTime.Location = new System.Drawing.Point(13, 277);
            this.labelScanTime.Name = "labelScanTime";
            this.labelScanTime.Size = new System.Drawing.Size(75, 13);
            this.labelScanTime.TabIndex = 27;
            this.labelScanTime.Text = "Scan Time (s):";
            // 
            // labelPointsperamu
            // 
            this.labelPointsperamu.AutoSize = true;
            this.labelPointsperamu.Location = new System.Drawing.Point(13, 251);
            this.labelPointsperamu.Name = "labelPointsperamu";
            this.labelPointsperamu.Size = new System.Drawing.Size(63, 13);
            this.labelPointsperamu.TabIndex = 28;
            this.labelPointsperamu.Text = "Points / mz:";
            // 
            // vScrollBarBigRes
            // 
            this.vScrollBarBigRes.Location = new System.Drawing.Point(167, 100);
            this.vScrollBarBigRes.Name = "vScrollBarBigRes";
            this.vScrollBarBigRes.Size = new System.Drawing.Size(17, 27);
            this.vScrollBarBigRes.TabIndex = 6;
            this.vScrollBarBigRes.TabStop = true;
            this.vScrollBarBigRes.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarBigRes_Scroll);
            // 
            // vScrollBarBigCal
            // 
            this.vScrollBarBigCal.Location = new System.Drawing.Point(167, 130);
            this.vScrollBarBigCal.Name = "vScrollBarBigCal";
            this.vScrollBarBigCal.Size = new System.Drawing.Size(17, 27);
            this.vScrollBarBigCal.TabIndex = 9;
            this.vScrollBarBigCal.TabStop = true;
            this.vScrollBarBigCal.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarBigCal_Scroll);
            // 
            // vScrollBarBigPoleBias
            // 
            this.vScrollBarBigPoleBias.Location = new System.Drawing.Point(167, 157);
            this.vScrollBarBigPoleBias.Name = "vScrollBarBigPoleBias";
            this.vScrollBarBigPoleBias.Size = new System.Drawing.Size(17, 27);
            this.vScrollBarBigPoleBias.TabIndex = 12;
            this.vScrollBarBigPoleBias.TabStop = true;
            this.vScrollBarBigPoleBias.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarBigPoleBias_Scroll);
            // 
            // vScrollBarSmallRes
            // 
            this.vScrollBarSmallRes.Location = new System.Drawing.Point(188, 102);
            this.vScrollBarSmallRes.Name = "vScrollBarSmallRes";
            this.vScrollBarSmallRes.Size = new System.Drawing.Size(17, 20);
            this.vScrollBarSmallRes.TabIndex = 7;
            this.vScrollBarSmallRes.TabStop = true;
            this.vScrollBarSmallRes.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarSmallRes_Scroll);
            // 
            // vScrollBarSmallCal
            // 
            this.vScrollBarSmallCal.Location = new System.Drawing.Point(188, 132);
            this.vScrollBarSmallCal.Name = "vScrollBarSmallCal";
            this.vScrollBarSmallCal.Size = new System.Drawing.Size(17, 20);
            this.vScrollBarSmallCal.TabIndex = 10;
            this.vScrollBarSmallCal.TabStop = true;
            this.vScrollBarSmallCal.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarSmallCal_Scroll);
            // 
            // vScrollBarSmallPoleBias
            // 
            this.vScrollBarSmallPoleBias.Location = new System.Drawing.Point(188, 159);
            this.vScrollBarSmallPoleBias.Name = "vScrollBarSmallPoleBias";
            this.vScrollBarSmallPoleBias.Size = new System.Drawing.Size(17, 20);
            this.vScrollBarSmallPoleBias.TabIndex = 13;
            this.vScrollBarSmallPoleBias.TabStop = true;
            this.vScrollBarSmallPoleBias.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarSmallPoleBias_Scroll);
            // 
            // frmQuadTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(217, 489);
            this.Controls.Add(this.vScrollBarSmallPoleBias);
            this.Controls.Add(this.vScrollBarSmallCal);
            this.Controls.Add(this.vScrollBarSmallRes);
            this.Controls.Add(this.vScrollBarBigPoleBias);
            this.Controls.Add(this.vScrollBarBigCal);
            this.Controls.Add(this.vScrollBarBigRes);
            this.Controls.Add(this.labelPointsperamu);
            this.Controls.Add(this.labelScanTime);
            this.Controls.Add(this.textBoxPointsperMZ);
            this.Controls.Add(this.textBoxScanTime);
            this.Controls.Add(this.labelBaseline);
            this.Controls.Add(this.textBoxBaseline);
            this.Controls.Add(this.groupBoxOptimize);
            this.Controls.Add(this.buttonPrecursor);
            this.Controls.Add(this.buttonStopRun);
            this.Controls.Add(this.buttonSetBaseline);
            this.Controls.Add(this.dropBoxScanWidth);
            this.Controls.Add(this.buttonResRun);
            this.Controls.Add(this.buttonDecRun);
            this.Controls.Add(this.buttonRtCurve);
            this.Controls.Add(this.labelScanWidth);
            this.Controls.Add(this.textBoxPoleBias);
            this.Controls.Add(this.labelPoleBias);
            this.Controls.Add(this.textBoxCal);
            this.Controls.Add(this.labelCal);
            this.Controls.Add(this.textBoxRes);
            this.Controls.Add(this.labelRes);
            this.Controls.Add(this.dropBoxMass);
            this.Controls.Add(this.labelMass);
            this.Controls.Add(this.groupBoxMSEnable);
            this.Controls.Add(this.labelMsEnable);
            this.Controls.Add(this.textBoxQuadNum);
            this.Controls.Add(this.labelQuadNum);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmQuadTest";
            this.Text = "Quad Test";
            this.Activated += new System.EventHandler(this.frmQuadTest_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmQuadTest_FormClosing);
            this.groupBoxMSEnable.ResumeLayout(false);
            this.groupBoxMSEnable.PerformLayout();
            this.groupBoxOptimize.ResumeLayout(false);
            this.groupBoxOptimize.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelQuadNum;
        private System.Windows.Forms.TextBox textBoxQuadNum;
        private System.Windows.Forms.Label labelMsEnable;
        private System.Windows.Forms.GroupBox groupBoxMSEnable;
        private System.Windows.Forms.RadioButton radioButtonMSOff;
        private System.Windows.Forms.RadioButton radioButtonMSOn;
        private System.Windows.Forms.Label labelMass;
        private System.Windows.Forms.ComboBox dropBoxMass;
        private System.Windows.Forms.Label labelRes;
        private System.Windows.Forms.TextBox textBoxRes;
        private System.Windows.Forms.Label labelCal;
        private System.Windows.Forms.TextBox textBoxCal;
        private System.Windows.Forms.Label labelPoleBias;
        private System.Windows.Forms.TextBox textBoxPoleBias;

        private System.Windows.Forms.Label labelScanWidth;
        private System.Windows.Forms.Button buttonRtCurve;
        private System.Windows.Forms.Button buttonDecRun;
        private System.Windows.Forms.Button buttonResRun;
        private System.Windows.Forms.ComboBox dropBoxScanWidth;
        private System.Windows.Forms.Button buttonSetBaseline;
        private System.Windows.Forms.Button buttonStopRun;
        private System.Windows.Forms.Button buttonPrecursor;
        private System.Windows.Forms.Button buttonOptimize;
        private System.Windows.Forms.GroupBox groupBoxOptimize;
        private System.Windows.Forms.ComboBox dropBoxPeakWidth;
        private System.Windows.Forms.RadioButton radioButtonCal;
        private System.Windows.Forms.RadioButton radioButtonRes;
        private System.Windows.Forms.Label labelPeakWidth;
        private System.Windows.Forms.RadioButton radioButtonBoth;
        private System.Windows.Forms.TextBox textBoxBaseline;
        private System.Windows.Forms.Label labelBaseline;
        private System.Windows.Forms.TextBox textBoxScanTime;
        private System.Windows.Forms.TextBox textBoxPointsperMZ;
        private System.Windows.Forms.Label labelScanTime;
        private System.Windows.Forms.Label labelPointsperamu;
        private System.Windows.Forms.VScrollBar vScrollBarBigRes;
        private System.Windows.Forms.VScrollBar vScrollBarBigCal;
        private System.Windows.Forms.VScrollBar vScrollBarBigPoleBias;
        private System.Windows.Forms.VScrollBar vScrollBarSmallRes;
        private System.Windows.Forms.VScrollBar vScrollBarSmallCal;
        private System.Windows.Forms.VScrollBar vScrollBarSmallPoleBias;
    }
}
