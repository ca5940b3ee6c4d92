namespace Selnotor
{
    partial class frmCalTOF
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCalTOF));
            this.calibrationGroupBox = new System.Windows.Forms.GroupBox();
            this.fortheorLabel = new System.Windows.Forms.Label();
            this.accvoltLabel = new System.Windows.Forms.Label();
            this.iondistanceLabel = new System.Windows.Forms.Label();
            this.textBoxAcv = new System.Windows.Forms.TextBox();
            this.textBoxFlightDis = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tofcalLabel = new System.Windows.Forms.Label();
            this.masscalLabel = new System.Windows.Forms.Label();
            this.ion1Label = new System.Windows.Forms.Label();
            this.textBoxIonMass1 = new System.Windows.Forms.TextBox();
            this.textBoxIonTof1 = new System.Windows.Forms.TextBox();
            this.textBoxIonToTheo1 = new System.Windows.Forms.TextBox();
            this.ion2Label = new System.Windows.Forms.Label();
            this.textBoxIonMass2 = new System.Windows.Forms.TextBox();
            this.textBoxIonTof2 = new System.Windows.Forms.TextBox();
            this.textBoxIonToTheo2 = new System.Windows.Forms.TextBox();
            this.ion3Label = new System.Windows.Forms.Label();
            this.textBoxIonMass3 = new System.Windows.Forms.TextBox();
            this.textBoxIonTof3 = new System.Windows.Forms.TextBox();
            this.textBoxIonToTheo3 = new System.Windows.Forms.TextBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadTOFCalibrationFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveTOFCalibrationFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveTOFCalibrationFileAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelFileName = new System.Windows.Forms.Label();
            this.calibrationGroupBox.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // calibrationGroupBox
            // 
            this.calibrationGroupBox.Controls.Add(this.fortheorLabel);
            this.calibrationGroupBox.Controls.Add(this.accvoltLabel);
            this.calibrationGroupBox.Controls.Add(this.iondistanceLabel);
            this.calibrationGroupBox.Controls.Add(this.textBoxAcv);
            this.calibrationGroupBox.Controls.Add(this.textBoxFlightDis);
            this.calibrationGroupBox.Controls.Add(this.label2);
            this.calibrationGroupBox.Controls.Add(this.tofcalLabel);
            this.calibrationGroupBox.Controls.Add(this.masscalLabel);
            this.calibrationGroupBox.Controls.Add(this.ion1Label);
            this.calibrationGroupBox.Controls.Add(this.textBoxIonMass1);
            this.calibrationGroupBox.Controls.Add(this.textBoxIonTof1);
            this.calibrationGroupBox.Controls.Add(this.textBoxIonToTheo1);
            this.calibrationGroupBox.Controls.Add(this.ion2Label);
            this.calibrationGroupBox.Controls.Add(this.textBoxIonMass2);
            this.calibrationGroupBox.Controls.Add(this.textBoxIonTof2);
            this.calibrationGroupBox.Controls.Add(this.textBoxIonToTheo2);
            this.calibrationGroupBox.Controls.Add(this.ion3Label);
            this.calibrationGroupBox.Controls.Add(this.textBoxIonMass3);
            this.calibrationGroupBox.Controls.Add(this.textBoxIonTof3);
            this.calibrationGroupBox.Controls.Add(this.textBoxIonToTheo3);
            this.calibrationGroupBox.Location = new System.Drawing.Point(20, 57);
            this.calibrationGroupBox.Name = "calibrationGroupBox";
            this.calibrationGroupBox.Size = new System.Drawing.Size(223, 213);
            this.calibrationGroupBox.TabIndex = 21;
            this.calibrationGroupBox.TabStop = false;
            this.calibrationGroupBox.Text = "Mass calibration";
            // 
            // fortheorLabel
            // 
            this.fortheorLabel.AutoSize = true;
            this.fortheorLabel.Location = new System.Drawing.Point(7, 135);
            this.fortheorLabel.Name = "fortheorLabel";
            this.fortheorLabel.Size = new System.Drawing.Size(212, 13);
            this.fortheorLabel.TabIndex = 0;
            this.fortheorLabel.Text = "For theoretical time-of-flight calculation only:";
            // 
            // accvoltLabel
            // 
            this.accvoltLabel.AutoSize = true;
            this.accvoltLabel.Location = new System.Drawing.Point(7, 182);
            this.accvoltLabel.Name = "accvoltLabel";
            this.accvoltLabel.Size = new System.Drawing.Size(124, 13);
            this.accvoltLabel.TabIndex = 0;
            this.accvoltLabel.Text = "Acceleration Voltage (V):";
            // 
            // iondistanceLabel
            // 
            this.iondistanceLabel.AutoSize = true;
            this.iondistanceLabel.Location = new System.Drawing.Point(7, 157);
            this.iondistanceLabel.Name = "iondistanceLabel";
            this.iondistanceLabel.Size = new System.Drawing.Size(115, 13);
            this.iondistanceLabel.TabIndex = 0;
            this.iondistanceLabel.Text = "Ion Flight Distance (m):";
            // 
            // textBoxAcv
            // 
            this.textBoxAcv.Location = new System.Drawing.Point(140, 179);
            this.textBoxAcv.Name = "textBoxAcv";
            this.textBoxAcv.Size = new System.Drawing.Size(77, 20);
            this.textBoxAcv.TabIndex = 14;
            this.textBoxAcv.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAcv.Leave += new System.EventHandler(this.textBoxAcv_Leave);
            this.textBoxAcv.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxFlightDis
            // 
            this.textBoxFlightDis.Location = new System.Drawing.Point(140, 153);
            this.textBoxFlightDis.Name = "textBoxFlightDis";
            this.textBoxFlightDis.Size = new System.Drawing.Size(77, 20);
            this.textBoxFlightDis.TabIndex = 13;
            this.textBoxFlightDis.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxFlightDis.Leave += new System.EventHandler(this.textBoxFlightDis_Leave);
            this.textBoxFlightDis.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(167, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 28);
            this.label2.TabIndex = 15;
            this.label2.Text = "Theor. TOF (us)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tofcalLabel
            // 
            this.tofcalLabel.Location = new System.Drawing.Point(111, 31);
            this.tofcalLabel.Name = "tofcalLabel";
            this.tofcalLabel.Size = new System.Drawing.Size(50, 13);
            this.tofcalLabel.TabIndex = 14;
            this.tofcalLabel.Text = "TOF (us)";
            this.tofcalLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // masscalLabel
            // 
            this.masscalLabel.Location = new System.Drawing.Point(55, 31);
            this.masscalLabel.Name = "masscalLabel";
            this.masscalLabel.Size = new System.Drawing.Size(50, 13);
            this.masscalLabel.TabIndex = 13;
            this.masscalLabel.Text = "Mass";
            this.masscalLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ion1Label
            // 
            this.ion1Label.AutoSize = true;
            this.ion1Label.Location = new System.Drawing.Point(14, 56);
            this.ion1Label.Name = "ion1Label";
            this.ion1Label.Size = new System.Drawing.Size(31, 13);
            this.ion1Label.TabIndex = 12;
            this.ion1Label.Text = "Ion 1";
            // 
            // textBoxIonMass1
            // 
            this.textBoxIonMass1.Location = new System.Drawing.Point(55, 53);
            this.textBoxIonMass1.Name = "textBoxIonMass1";
            this.textBoxIonMass1.Size = new System.Drawing.Size(50, 20);
            this.textBoxIonMass1.TabIndex = 1;
            this.textBoxIonMass1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIonMass1.Leave += new System.EventHandler(this.textBoxIonMass1_Leave);
            this.textBoxIonMass1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxIonTof1
            // 
            this.textBoxIonTof1.Location = new System.Drawing.Point(111, 53);
            this.textBoxIonTof1.Name = "textBoxIonTof1";
            this.textBoxIonTof1.Size = new System.Drawing.Size(50, 20);
            this.textBoxIonTof1.TabIndex = 2;
            this.textBoxIonTof1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIonTof1.Leave += new System.EventHandler(this.textBoxIonTof1_Leave);
            this.textBoxIonTof1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxIonToTheo1
            // 
            this.textBoxIonToTheo1.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxIonToTheo1.Enabled = false;
            this.textBoxIonToTheo1.Location = new System.Drawing.Point(167, 53);
            this.textBoxIonToTheo1.Name = "textBoxIonToTheo1";
            this.textBoxIonToTheo1.Size = new System.Drawing.Size(50, 20);
            this.textBoxIonToTheo1.TabIndex = 0;
            this.textBoxIonToTheo1.TabStop = false;
            this.textBoxIonToTheo1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIonToTheo1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // ion2Label
            // 
            this.ion2Label.AutoSize = true;
            this.ion2Label.Location = new System.Drawing.Point(14, 82);
            this.ion2Label.Name = "ion2Label";
            this.ion2Label.Size = new System.Drawing.Size(31, 13);
            this.ion2Label.TabIndex = 8;
            this.ion2Label.Text = "Ion 2";
            // 
            // textBoxIonMass2
            // 
            this.textBoxIonMass2.Location = new System.Drawing.Point(55, 79);
            this.textBoxIonMass2.Name = "textBoxIonMass2";
            this.textBoxIonMass2.Size = new System.Drawing.Size(50, 20);
            this.textBoxIonMass2.TabIndex = 3;
            this.textBoxIonMass2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIonMass2.Leave += new System.EventHandler(this.textBoxIonMass2_Leave);
            this.textBoxIonMass2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxIonTof2
            // 
            this.textBoxIonTof2.Location = new System.Drawing.Point(111, 79);
            this.textBoxIonTof2.Name = "textBoxIonTof2";
            this.textBoxIonTof2.Size = new System.Drawing.Size(50, 20);
            this.textBoxIonTof2.TabIndex = 4;
            this.textBoxIonTof2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIonTof2.Leave += new System.EventHandler(this.textBoxIonTof2_Leave);
            this.textBoxIonTof2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxIonToTheo2
            // 
            this.textBoxIonToTheo2.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxIonToTheo2.Enabled = false;
            this.textBoxIonToTheo2.Location = new System.Drawing.Point(167, 79);
            this.textBoxIonToTheo2.Name = "textBoxIonToTheo2";
            this.textBoxIonToTheo2.Size = new System.Drawing.Size(50, 20);
            this.textBoxIonToTheo2.TabIndex = 0;
            this.textBoxIonToTheo2.TabStop = false;
            this.textBoxIonToTheo2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIonToTheo2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // ion3Label
            // 
            this.ion3Label.AutoSize = true;
            this.ion3Label.Location = new System.Drawing.Point(14, 108);
            this.ion3Label.Name = "ion3Label";
            this.ion3Label.Size = new System.Drawing.Size(31, 13);
            this.ion3Label.TabIndex = 4;
            this.ion3Label.Text = "Ion 3";
            // 
            // textBoxIonMass3
            // 
            this.textBoxIonMass3.Location = new System.Drawing.Point(55, 105);
            this.textBoxIonMass3.Name = "textBoxIonMass3";
            this.textBoxIonMass3.Size = new System.Drawing.Size(50, 20);
            this.textBoxIonMass3.TabIndex = 5;
            this.textBoxIonMass3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIonMass3.Leave += new System.EventHandler(this.textBoxIonMass3_Leave);
            this.textBoxIonMass3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxIonTof3
            // 
            this.textBoxIonTof3.Location = new System.Drawing.Point(111, 105);
            this.textBoxIonTof3.Name = "textBoxIonTof3";
            this.textBoxIonTof3.Size = new System.Drawing.Size(50, 20);
            this.textBoxIonTof3.TabIndex = 6;
            this.textBoxIonTof3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIonTof3.Leave += new System.EventHandler(this.textBoxIonTof3_Leave);
            this.textBoxIonTof3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxIonToTheo3
            // 
            this.textBoxIonToTheo3.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxIonToTheo3.Enabled = false;
            this.textBoxIonToTheo3.Location = new System.Drawing.Point(167, 105);
            this.textBoxIonToTheo3.Name = "textBoxIonToTheo3";
            this.textBoxIonToTheo3.Size = new System.Drawing.Size(50, 20);
            this.textBoxIonToTheo3.TabIndex = 0;
            this.textBoxIonToTheo3.TabStop = false;
            this.textBoxIonToTheo3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxIonToTheo3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // buttonApply
            // 
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(174, 277);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 17;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(14, 277);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 15;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(94, 277);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 16;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(255, 24);
            this.menuStrip1.TabIndex = 22;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadTOFCalibrationFileToolStripMenuItem,
            this.saveTOFCalibrationFileToolStripMenuItem,
            this.saveTOFCalibrationFileAsToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // loadTOFCalibrationFileToolStripMenuItem
            // 
            this.loadTOFCalibrationFileToolStripMenuItem.Name = "loadTOFCalibrationFileToolStripMenuItem";
            this.loadTOFCalibrationFileToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.loadTOFCalibrationFileToolStripMenuItem.Text = "&Load TOF Calibration File...";
            this.loadTOFCalibrationFileToolStripMenuItem.Click += new System.EventHandler(this.loadTOFCalibrationFileToolStripMenuItem_Click);
            // 
            // saveTOFCalibrationFileToolStripMenuItem
            // 
            this.saveTOFCalibrationFileToolStripMenuItem.Name = "saveTOFCalibrationFileToolStripMenuItem";
            this.saveTOFCalibrationFileToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.saveTOFCalibrationFileToolStripMenuItem.Text = "Save TOF Calibration File";
            this.saveTOFCalibrationFileToolStripMenuItem.Click += new System.EventHandler(this.saveTOFCalibrationFileToolStripMenuItem_Click);
            // 
            // saveTOFCalibrationFileAsToolStripMenuItem
            // 
            this.saveTOFCalibrationFileAsToolStripMenuItem.Name = "saveTOFCalibrationFileAsToolStripMenuItem";
            this.saveTOFCalibrationFileAsToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.saveTOFCalibrationFileAsToolStripMenuItem.Text = "Save TOF Calibration File &As...";
            this.saveTOFCalibrationFileAsToolStripMenuItem.Click += new System.EventHandler(this.saveTOFCalibrationFileAsToolStripMenuItem_Click);
            // 
            // labelFileName
            // 
            this.labelFileName.AutoSize = true;
            this.labelFileName.Location = new System.Drawing.Point(4, 28);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(102, 13);
            this.labelFileName.TabIndex = 23;
            this.labelFileName.Text = "File name goes here";
            // 
            // frmCalTOF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(255, 317);
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.calibrationGroupBox);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmCalTOF";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TOF Calibration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCalTOF_FormClosing);
            this.calibrationGroupBox.ResumeLayout(false);
            this.calibrationGroupBox.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox calibrationGroupBox;
        private System.Windows.Forms.Label fortheorLabel;
        private System.Windows.Forms.Label accvoltLabel;
        private System.Windows.Forms.Label iondistanceLabel;
        private System.Windows.Forms.TextBox textBoxAcv;
        private System.Windows.Forms.TextBox textBoxFlightDis;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label tofcalLabel;
        private System.Windows.Forms.Label masscalLabel;
        private System.Windows.Forms.Label ion1Label;
        private System.Windows.Forms.TextBox textBoxIonMass1;
        private System.Windows.Forms.TextBox textBoxIonTof1;
        private System.Windows.Forms.TextBox textBoxIonToTheo1;
        private System.Windows.Forms.Label ion2Label;
        private System.Windows.Forms.TextBox textBoxIonMass2;
        private System.Windows.Forms.TextBox textBoxIonTof2;
        private System.Windows.Forms.TextBox textBoxIonToTheo2;
        private System.Windows.Forms.Label ion3Label;
        private System.Windows.Forms.TextBox textBoxIonMass3;
        private System.Windows.Forms.TextBox textBoxIonTof3;
        private System.Windows.Forms.TextBox textBoxIonToTheo3;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadTOFCalibrationFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveTOFCalibrationFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveTOFCalibrationFileAsToolStripMenuItem;
        private System.Windows.Forms.Label labelFileName;
    }
}
