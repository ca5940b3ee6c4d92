namespace Selnotor
{
    partial class frmScanQuadSetup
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScanQuadSetup));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelStartmass = new System.Windows.Forms.Label();
            this.labelEndMass = new System.Windows.Forms.Label();
            this.textBoxStartMass = new System.Windows.Forms.TextBox();
            this.textBoxEndMass = new System.Windows.Forms.TextBox();
            this.checkBoxInvertSig = new System.Windows.Forms.CheckBox();
            this.labelBaseline = new System.Windows.Forms.Label();
            this.textBoxBaseLine = new System.Windows.Forms.TextBox();
            this.labelPntsMz = new System.Windows.Forms.Label();
            this.textBoxPntsMz = new System.Windows.Forms.TextBox();
            this.labeSampleRate = new System.Windows.Forms.Label();
            this.textBoxSampleRate = new System.Windows.Forms.TextBox();
            this.labelOverSample = new System.Windows.Forms.Label();
            this.textBoxOverSample = new System.Windows.Forms.TextBox();
            this.labelSampleSec = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxScanTime = new System.Windows.Forms.TextBox();
            this.labelSec = new System.Windows.Forms.Label();
            this.labelPreScan = new System.Windows.Forms.Label();
            this.textBoxPreScan = new System.Windows.Forms.TextBox();
            this.textBoxPostScan = new System.Windows.Forms.TextBox();
            this.labelPostScan = new System.Windows.Forms.Label();
            this.textBoxFlightDelay = new System.Windows.Forms.TextBox();
            this.labelFlightDelay = new System.Windows.Forms.Label();
            this.labelSamples = new System.Windows.Forms.Label();
            this.labelSamples2 = new System.Windows.Forms.Label();
            this.labelMicroSec = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonApplyScan = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.labelFileName = new System.Windows.Forms.Label();
            this.labelmV = new System.Windows.Forms.Label();
            this.labelQuadCtrlChanged = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(254, 24);
            this.menuStrip1.TabIndex = 0;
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
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.loadToolStripMenuItem.Text = "&Load Quadrupole Scan Setup File...";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.saveToolStripMenuItem.Text = "Save Quadrupole Scan Setup File";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.saveAsToolStripMenuItem.Text = "Save Quadrupole Scan Setup File &As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // labelStartmass
            // 
            this.labelStartmass.AutoSize = true;
            this.labelStartmass.Location = new System.Drawing.Point(11, 57);
            this.labelStartmass.Name = "labelStartmass";
            this.labelStartmass.Size = new System.Drawing.Size(59, 13);
            this.labelStartmass.TabIndex = 1;
            this.labelStartmass.Text = "Start mass:";
            // 
            // labelEndMass
            // 
            this.labelEndMass.AutoSize = true;
            this.labelEndMass.Location = new System.Drawing.Point(11, 83);
            this.labelEndMass.Name = "labelEndMass";
            this.labelEndMass.Size = new System.Drawing.Size(56, 13);
            this.labelEndMass.TabIndex = 2;
            this.labelEndMass.Text = "End mass:";
            // 
            // textBoxStartMass
            // 
            this.textBoxStartMass.Location = new System.Drawing.Point(83, 55);
            this.textBoxStartMass.Name = "textBoxStartMass";
            this.textBoxStartMass.Size = new System.Drawing.Size(100, 20);
            this.textBoxStartMass.TabIndex = 1;
            this.textBoxStartMass.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxStartMass.Leave += new System.EventHandler(this.textBoxStartMass_Leave);
            this.textBoxStartMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxEndMass
            // 
            this.textBoxEndMass.Location = new System.Drawing.Point(83, 79);
            this.textBoxEndMass.Name = "textBoxEndMass";
            this.textBoxEndMass.Size = new System.Drawing.Size(100, 20);
            this.textBoxEndMass.TabIndex = 2;
            this.textBoxEndMass.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxEndMass.Leave += new System.EventHandler(this.textBoxEndMass_Leave);
            this.textBoxEndMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // checkBoxInvertSig
            // 
            this.checkBoxInvertSig.AutoSize = true;
            this.checkBoxInvertSig.Location = new System.Drawing.Point(83, 119);
            this.checkBoxInvertSig.Name = "checkBoxInvertSig";
            this.checkBoxInvertSig.Size = new System.Drawing.Size(83, 17);
            this.checkBoxInvertSig.TabIndex = 3;
            this.checkBoxInvertSig.Text = "Invert signal";
            this.checkBoxInvertSig.UseVisualStyleBackColor = true;
            this.checkBoxInvertSig.CheckStateChanged += new System.EventHandler(this.checkBoxInvertSig_CheckStateChanged);
            // 
            // labelBaseline
            // 
            this.labelBaseline.AutoSize = true;
            this.labelBaseline.Location = new System.Drawing.Point(13, 140);
            this.labelBaseline.Name = "labelBaseline";
            this.labelBaseline.Size = new System.Drawing.Size(50, 13);
            this.labelBaseline.TabIndex = 6;
            this.labelBaseline.Text = "Baseline:";
            // 
            // textBoxBaseLine
            // 
            this.textBoxBaseLine.Location = new System.Drawing.Point(83, 138);
            this.textBoxBaseLine.Name = "textBoxBaseLine";
            this.textBoxBaseLine.Size = new System.Drawing.Size(100, 20);
            this.textBoxBaseLine.TabIndex = 4;
            this.textBoxBaseLine.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBaseLine.Leave += new System.EventHandler(this.textBoxBaseLine_Leave);
            this.textBoxBaseLine.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelPntsMz
            // 
            this.labelPntsMz.AutoSize = true;
            this.labelPntsMz.Location = new System.Drawing.Point(12, 185);
            this.labelPntsMz.Name = "labelPntsMz";
            this.labelPntsMz.Size = new System.Drawing.Size(63, 13);
            this.labelPntsMz.TabIndex = 8;
            this.labelPntsMz.Text = "Points / mz:";
            // 
            // textBoxPntsMz
            // 
            this.textBoxPntsMz.Location = new System.Drawing.Point(83, 184);
            this.textBoxPntsMz.Name = "textBoxPntsMz";
            this.textBoxPntsMz.Size = new System.Drawing.Size(100, 20);
            this.textBoxPntsMz.TabIndex = 5;
            this.textBoxPntsMz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxPntsMz.Leave += new System.EventHandler(this.textBoxPntsMz_Leave);
            this.textBoxPntsMz.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labeSampleRate
            // 
            this.labeSampleRate.AutoSize = true;
            this.labeSampleRate.Location = new System.Drawing.Point(12, 210);
            this.labeSampleRate.Name = "labeSampleRate";
            this.labeSampleRate.Size = new System.Drawing.Size(66, 13);
            this.labeSampleRate.TabIndex = 10;
            this.labeSampleRate.Text = "Sample rate:";
            // 
            // textBoxSampleRate
            // 
            this.textBoxSampleRate.Location = new System.Drawing.Point(83, 208);
            this.textBoxSampleRate.Name = "textBoxSampleRate";
            this.textBoxSampleRate.Size = new System.Drawing.Size(100, 20);
            this.textBoxSampleRate.TabIndex = 6;
            this.textBoxSampleRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSampleRate.Leave += new System.EventHandler(this.textBoxSampleRate_Leave);
            this.textBoxSampleRate.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelOverSample
            // 
            this.labelOverSample.AutoSize = true;
            this.labelOverSample.Location = new System.Drawing.Point(12, 235);
            this.labelOverSample.Name = "labelOverSample";
            this.labelOverSample.Size = new System.Drawing.Size(66, 13);
            this.labelOverSample.TabIndex = 12;
            this.labelOverSample.Text = "Oversample:";
            // 
            // textBoxOverSample
            // 
            this.textBoxOverSample.Location = new System.Drawing.Point(83, 233);
            this.textBoxOverSample.Name = "textBoxOverSample";
            this.textBoxOverSample.Size = new System.Drawing.Size(100, 20);
            this.textBoxOverSample.TabIndex = 7;
            this.textBoxOverSample.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxOverSample.Leave += new System.EventHandler(this.textBoxOverSample_Leave);
            this.textBoxOverSample.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelSampleSec
            // 
            this.labelSampleSec.AutoSize = true;
            this.labelSampleSec.Location = new System.Drawing.Point(183, 211);
            this.labelSampleSec.Name = "labelSampleSec";
            this.labelSampleSec.Size = new System.Drawing.Size(73, 13);
            this.labelSampleSec.TabIndex = 14;
            this.labelSampleSec.Text = "samples / sec";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 259);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Scan time:";
            // 
            // textBoxScanTime
            // 
            this.textBoxScanTime.Location = new System.Drawing.Point(83, 257);
            this.textBoxScanTime.Name = "textBoxScanTime";
            this.textBoxScanTime.Size = new System.Drawing.Size(100, 20);
            this.textBoxScanTime.TabIndex = 8;
            this.textBoxScanTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxScanTime.Leave += new System.EventHandler(this.textBoxScanTime_Leave);
            this.textBoxScanTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelSec
            // 
            this.labelSec.AutoSize = true;
            this.labelSec.Location = new System.Drawing.Point(184, 260);
            this.labelSec.Name = "labelSec";
            this.labelSec.Size = new System.Drawing.Size(24, 13);
            this.labelSec.TabIndex = 17;
            this.labelSec.Text = "sec";
            // 
            // labelPreScan
            // 
            this.labelPreScan.AutoSize = true;
            this.labelPreScan.Location = new System.Drawing.Point(15, 302);
            this.labelPreScan.Name = "labelPreScan";
            this.labelPreScan.Size = new System.Drawing.Size(52, 13);
            this.labelPreScan.TabIndex = 18;
            this.labelPreScan.Text = "Pre scan:";
            // 
            // textBoxPreScan
            // 
            this.textBoxPreScan.Location = new System.Drawing.Point(83, 299);
            this.textBoxPreScan.Name = "textBoxPreScan";
            this.textBoxPreScan.Size = new System.Drawing.Size(100, 20);
            this.textBoxPreScan.TabIndex = 9;
            this.textBoxPreScan.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxPreScan.Leave += new System.EventHandler(this.textBoxPreScan_Leave);
            this.textBoxPreScan.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxPostScan
            // 
            this.textBoxPostScan.Location = new System.Drawing.Point(83, 324);
            this.textBoxPostScan.Name = "textBoxPostScan";
            this.textBoxPostScan.Size = new System.Drawing.Size(100, 20);
            this.textBoxPostScan.TabIndex = 10;
            this.textBoxPostScan.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxPostScan.Leave += new System.EventHandler(this.textBoxPostScan_Leave);
            this.textBoxPostScan.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelPostScan
            // 
            this.labelPostScan.AutoSize = true;
            this.labelPostScan.Location = new System.Drawing.Point(15, 327);
            this.labelPostScan.Name = "labelPostScan";
            this.labelPostScan.Size = new System.Drawing.Size(57, 13);
            this.labelPostScan.TabIndex = 20;
            this.labelPostScan.Text = "Post scan:";
            // 
            // textBoxFlightDelay
            // 
            this.textBoxFlightDelay.Location = new System.Drawing.Point(83, 350);
            this.textBoxFlightDelay.Name = "textBoxFlightDelay";
            this.textBoxFlightDelay.Size = new System.Drawing.Size(100, 20);
            this.textBoxFlightDelay.TabIndex = 11;
            this.textBoxFlightDelay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxFlightDelay.Leave += new System.EventHandler(this.textBoxFlightDelay_Leave);
            this.textBoxFlightDelay.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelFlightDelay
            // 
            this.labelFlightDelay.AutoSize = true;
            this.labelFlightDelay.Location = new System.Drawing.Point(15, 353);
            this.labelFlightDelay.Name = "labelFlightDelay";
            this.labelFlightDelay.Size = new System.Drawing.Size(63, 13);
            this.labelFlightDelay.TabIndex = 22;
            this.labelFlightDelay.Text = "Flight delay:";
            // 
            // labelSamples
            // 
            this.labelSamples.AutoSize = true;
            this.labelSamples.Location = new System.Drawing.Point(187, 301);
            this.labelSamples.Name = "labelSamples";
            this.labelSamples.Size = new System.Drawing.Size(45, 13);
            this.labelSamples.TabIndex = 24;
            this.labelSamples.Text = "samples";
            // 
            // labelSamples2
            // 
            this.labelSamples2.AutoSize = true;
            this.labelSamples2.Location = new System.Drawing.Point(186, 327);
            this.labelSamples2.Name = "labelSamples2";
            this.labelSamples2.Size = new System.Drawing.Size(45, 13);
            this.labelSamples2.TabIndex = 25;
            this.labelSamples2.Text = "samples";
            // 
            // labelMicroSec
            // 
            this.labelMicroSec.AutoSize = true;
            this.labelMicroSec.Location = new System.Drawing.Point(186, 352);
            this.labelMicroSec.Name = "labelMicroSec";
            this.labelMicroSec.Size = new System.Drawing.Size(52, 13);
            this.labelMicroSec.TabIndex = 26;
            this.labelMicroSec.Text = "micro sec";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(91, 380);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 26);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonApplyScan
            // 
            this.buttonApplyScan.Enabled = false;
            this.buttonApplyScan.Location = new System.Drawing.Point(171, 381);
            this.buttonApplyScan.Name = "buttonApplyScan";
            this.buttonApplyScan.Size = new System.Drawing.Size(75, 26);
            this.buttonApplyScan.TabIndex = 14;
            this.buttonApplyScan.Text = "&Apply";
            this.buttonApplyScan.UseVisualStyleBackColor = true;
            this.buttonApplyScan.Click += new System.EventHandler(this.buttonApplyScan_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(11, 381);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 12;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // labelFileName
            // 
            this.labelFileName.AutoSize = true;
            this.labelFileName.Location = new System.Drawing.Point(14, 30);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(108, 13);
            this.labelFileName.TabIndex = 0;
            this.labelFileName.Text = "File Name Goes Here";
            // 
            // labelmV
            // 
            this.labelmV.AutoSize = true;
            this.labelmV.Location = new System.Drawing.Point(184, 141);
            this.labelmV.Name = "labelmV";
            this.labelmV.Size = new System.Drawing.Size(22, 13);
            this.labelmV.TabIndex = 27;
            this.labelmV.Text = "mV";
            // 
            // labelQuadCtrlChanged
            // 
            this.labelQuadCtrlChanged.AutoSize = true;
            this.labelQuadCtrlChanged.BackColor = System.Drawing.SystemColors.Info;
            this.labelQuadCtrlChanged.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelQuadCtrlChanged.Location = new System.Drawing.Point(164, 408);
            this.labelQuadCtrlChanged.Name = "labelQuadCtrlChanged";
            this.labelQuadCtrlChanged.Size = new System.Drawing.Size(92, 13);
            this.labelQuadCtrlChanged.TabIndex = 28;
            this.labelQuadCtrlChanged.Text = "Baseline changed";
            this.labelQuadCtrlChanged.Visible = false;
            // 
            // frmScanQuadSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 422);
            this.Controls.Add(this.labelQuadCtrlChanged);
            this.Controls.Add(this.labelmV);
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonApplyScan);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelMicroSec);
            this.Controls.Add(this.labelSamples2);
            this.Controls.Add(this.labelSamples);
            this.Controls.Add(this.textBoxFlightDelay);
            this.Controls.Add(this.labelFlightDelay);
            this.Controls.Add(this.textBoxPostScan);
            this.Controls.Add(this.labelPostScan);
            this.Controls.Add(this.textBoxPreScan);
            this.Controls.Add(this.labelPreScan);
            this.Controls.Add(this.labelSec);
            this.Controls.Add(this.textBoxScanTime);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelSampleSec);
            this.Controls.Add(this.textBoxOverSample);
            this.Controls.Add(this.labelOverSample);
            this.Controls.Add(this.textBoxSampleRate);
            this.Controls.Add(this.labeSampleRate);
            this.Controls.Add(this.textBoxPntsMz);
            this.Controls.Add(this.labelPntsMz);
            this.Controls.Add(this.textBoxBaseLine);
            this.Controls.Add(this.labelBaseline);
            this.Controls.Add(this.checkBoxInvertSig);
            this.Controls.Add(this.textBoxEndMass);
            this.Controls.Add(this.textBoxStartMass);
            this.Controls.Add(this.labelEndMass);
            this.Controls.Add(this.labelStartmass);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmScanQuadSetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Quadrupole Scan Setup";
            this.Load += new System.EventHandler(this.frmScanQuadSetup_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmScanQuadSetup_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.Label labelStartmass;
        private System.Windows.Forms.Label labelEndMass;
        private System.Windows.Forms.TextBox textBoxStartMass;
        private System.Windows.Forms.TextBox textBoxEndMass;
        private System.Windows.Forms.CheckBox checkBoxInvertSig;
        private System.Windows.Forms.Label labelBaseline;
        private System.Windows.Forms.TextBox textBoxBaseLine;
        private System.Windows.Forms.Label labelPntsMz;
        private System.Windows.Forms.TextBox textBoxPntsMz;
        private System.Windows.Forms.Label labeSampleRate;
        private System.Windows.Forms.TextBox textBoxSampleRate;
        private System.Windows.Forms.Label labelOverSample;
        private System.Windows.Forms.TextBox textBoxOverSample;
        private System.Windows.Forms.Label labelSampleSec;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxScanTime;
        private System.Windows.Forms.Label labelSec;
        private System.Windows.Forms.Label labelPreScan;
        private System.Windows.Forms.TextBox textBoxPreScan;
        private System.Windows.Forms.TextBox textBoxPostScan;
        private System.Windows.Forms.Label labelPostScan;
        private System.Windows.Forms.TextBox textBoxFlightDelay;
        private System.Windows.Forms.Label labelFlightDelay;
        private System.Windows.Forms.Label labelSamples;
        private System.Windows.Forms.Label labelSamples2;
        private System.Windows.Forms.Label labelMicroSec;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonApplyScan;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelFileName;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.Label labelmV;
        private System.Windows.Forms.Label labelQuadCtrlChanged;
    }
}
