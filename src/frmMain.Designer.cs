namespace Selnotor
{
    partial class frmMain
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
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tuneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quadScanSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tofScanSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.qgaScanSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.quadCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tofCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quadScanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quadTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quadProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tofToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tofScanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tofTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tofMassToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.qgaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.qgaScanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.qgaWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.qgaScopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trendReviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optimizeScopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scriptsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.luaConsoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pythonConsoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusTOF = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelFiles = new System.Windows.Forms.Label();
            this.menuStripMain.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.setupToolStripMenuItem,
            this.quadToolStripMenuItem,
            this.tofToolStripMenuItem,
            this.qgaToolStripMenuItem,
            this.windowsToolStripMenuItem,
            this.scriptsToolStripMenuItem});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new System.Drawing.Size(584, 24);
            this.menuStripMain.TabIndex = 0;
            this.menuStripMain.Text = "menuStripMain";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configurationToolStripMenuItem,
            this.tuneToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
            this.configurationToolStripMenuItem.Text = "&Configuration...";
            this.configurationToolStripMenuItem.Click += new System.EventHandler(this.configurationToolStripMenuItem_Click);
            this.tuneToolStripMenuItem.Name = "tuneToolStripMenuItem";
            this.tuneToolStripMenuItem.Text = "&Tune...";
            this.tuneToolStripMenuItem.Click += new System.EventHandler(this.tuneToolStripMenuItem_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // setupToolStripMenuItem
            // 
            this.setupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.quadScanSetupToolStripMenuItem,
            this.tofScanSetupToolStripMenuItem,
            this.qgaScanSetupToolStripMenuItem,
            this.toolStripSeparator2,
            this.quadCalibrationToolStripMenuItem,
            this.tofCalibrationToolStripMenuItem});
            this.setupToolStripMenuItem.Name = "setupToolStripMenuItem";
            this.setupToolStripMenuItem.Text = "&Setup";
            this.quadScanSetupToolStripMenuItem.Name = "quadScanSetupToolStripMenuItem";
            this.quadScanSetupToolStripMenuItem.Text = "&Quad Scan Setup...";
            this.quadScanSetupToolStripMenuItem.Click += new System.EventHandler(this.quadScanSetupToolStripMenuItem_Click);
            this.tofScanSetupToolStripMenuItem.Name = "tofScanSetupToolStripMenuItem";
            this.tofScanSetupToolStripMenuItem.Text = "&TOF Scan Setup...";
            this.tofScanSetupToolStripMenuItem.Click += new System.EventHandler(this.tofScanSetupToolStripMenuItem_Click);
            this.qgaScanSetupToolStripMenuItem.Name = "qgaScanSetupToolStripMenuItem";
            this.qgaScanSetupToolStripMenuItem.Text = "Q&GA Scan Setup...";
            this.qgaScanSetupToolStripMenuItem.Click += new System.EventHandler(this.qgaScanSetupToolStripMenuItem_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.quadCalibrationToolStripMenuItem.Name = "quadCalibrationToolStripMenuItem";
            this.quadCalibrationToolStripMenuItem.Text = "Quad &Calibration...";
            this.quadCalibrationToolStripMenuItem.Click += new System.EventHandler(this.quadCalibrationToolStripMenuItem_Click);
            this.tofCalibrationToolStripMenuItem.Name = "tofCalibrationToolStripMenuItem";
            this.tofCalibrationToolStripMenuItem.Text = "TOF Ca&libration...";
            this.tofCalibrationToolStripMenuItem.Click += new System.EventHandler(this.tofCalibrationToolStripMenuItem_Click);
            // 
            // quadToolStripMenuItem
            // 
            this.quadToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.quadScanToolStripMenuItem,
            this.quadTestToolStripMenuItem,
            this.quadProfileToolStripMenuItem});
            this.quadToolStripMenuItem.Name = "quadToolStripMenuItem";
            this.quadToolStripMenuItem.Text = "&Quad";
            this.quadScanToolStripMenuItem.Name = "quadScanToolStripMenuItem";
            this.quadScanToolStripMenuItem.Text = "Quad &Scan On";
            this.quadScanToolStripMenuItem.Click += new System.EventHandler(this.quadScanToolStripMenuItem_Click);
            this.quadTestToolStripMenuItem.Name = "quadTestToolStripMenuItem";
            this.quadTestToolStripMenuItem.Text = "Quad &Test...";
            this.quadTestToolStripMenuItem.Click += new System.EventHandler(this.quadTestToolStripMenuItem_Click);
            this.quadProfileToolStripMenuItem.Name = "quadProfileToolStripMenuItem";
            this.quadProfileToolStripMenuItem.Text = "Quad &Profile Scope";
            this.quadProfileToolStripMenuItem.Click += new System.EventHandler(this.quadProfileToolStripMenuItem_Click);
            // 
            // tofToolStripMenuItem
            // 
            this.tofToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tofScanToolStripMenuItem,
            this.tofTimeToolStripMenuItem,
            this.tofMassToolStripMenuItem});
            this.tofToolStripMenuItem.Name = "tofToolStripMenuItem";
            this.tofToolStripMenuItem.Text = "&TOF";
            this.tofScanToolStripMenuItem.Name = "tofScanToolStripMenuItem";
            this.tofScanToolStripMenuItem.Text = "TOF &Scan On";
            this.tofScanToolStripMenuItem.Click += new System.EventHandler(this.tofScanToolStripMenuItem_Click);
            this.tofTimeToolStripMenuItem.Name = "tofTimeToolStripMenuItem";
            this.tofTimeToolStripMenuItem.Text = "TOF &Time Scope";
            this.tofTimeToolStripMenuItem.Click += new System.EventHandler(this.tofTimeToolStripMenuItem_Click);
            this.tofMassToolStripMenuItem.Name = "tofMassToolStripMenuItem";
            this.tofMassToolStripMenuItem.Text = "TOF &Mass Scope";
            this.tofMassToolStripMenuItem.Click += new System.EventHandler(this.tofMassToolStripMenuItem_Click);
            // 
            // qgaToolStripMenuItem
            // 
            this.qgaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.qgaScanToolStripMenuItem,
            this.qgaWindowToolStripMenuItem,
            this.qgaScopeToolStripMenuItem});
            this.qgaToolStripMenuItem.Name = "qgaToolStripMenuItem";
            this.qgaToolStripMenuItem.Text = "Q&GA";
            this.qgaScanToolStripMenuItem.Name = "qgaScanToolStripMenuItem";
            this.qgaScanToolStripMenuItem.Text = "QGA &Scan On";
            this.qgaScanToolStripMenuItem.Click += new System.EventHandler(this.qgaScanToolStripMenuItem_Click);
            this.qgaWindowToolStripMenuItem.Name = "qgaWindowToolStripMenuItem";
            this.qgaWindowToolStripMenuItem.Text = "QGA &Window";
            this.qgaWindowToolStripMenuItem.Click += new System.EventHandler(this.qgaWindowToolStripMenuItem_Click);
            this.qgaScopeToolStripMenuItem.Name = "qgaScopeToolStripMenuItem";
            this.qgaScopeToolStripMenuItem.Text = "QGA S&cope";
            this.qgaScopeToolStripMenuItem.Click += new System.EventHandler(this.qgaScopeToolStripMenuItem_Click);
            // 
            // windowsToolStripMenuItem
            // 
            this.windowsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trendReviewToolStripMenuItem,
            this.optimizeScopeToolStripMenuItem});
            this.windowsToolStripMenuItem.Name = "windowsToolStripMenuItem";
            this.windowsToolStripMenuItem.Text = "&Windows";
            this.trendReviewToolStripMenuItem.Name = "trendReviewToolStripMenuItem";
            this.trendReviewToolStripMenuItem.Text = "&Trend Review";
            this.trendReviewToolStripMenuItem.Click += new System.EventHandler(this.trendReviewToolStripMenuItem_Click);
            this.optimizeScopeToolStripMenuItem.Name = "optimizeScopeToolStripMenuItem";
            this.optimizeScopeToolStripMenuItem.Text = "&Optimize Scope";
            this.optimizeScopeToolStripMenuItem.Click += new System.EventHandler(this.optimizeScopeToolStripMenuItem_Click);
            // 
            // scriptsToolStripMenuItem
            // 
            this.scriptsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.luaConsoleToolStripMenuItem,
            this.pythonConsoleToolStripMenuItem});
            this.scriptsToolStripMenuItem.Name = "scriptsToolStripMenuItem";
            this.scriptsToolStripMenuItem.Text = "S&cripts";
            this.luaConsoleToolStripMenuItem.Name = "luaConsoleToolStripMenuItem";
            this.luaConsoleToolStripMenuItem.Text = "&Lua Console";
            this.luaConsoleToolStripMenuItem.Click += new System.EventHandler(this.luaConsoleToolStripMenuItem_Click);
            this.pythonConsoleToolStripMenuItem.Name = "pythonConsoleToolStripMenuItem";
            this.pythonConsoleToolStripMenuItem.Text = "&Python Console";
            this.pythonConsoleToolStripMenuItem.Click += new System.EventHandler(this.pythonConsoleToolStripMenuItem_Click);
            // 
            // statusStripMain
            // 
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusTOF,
            this.toolStripStatusMessage});
            this.statusStripMain.Location = new System.Drawing.Point(0, 118);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.Size = new System.Drawing.Size(584, 22);
            this.statusStripMain.TabIndex = 2;
            this.toolStripStatusTOF.Name = "toolStripStatusTOF";
            this.toolStripStatusTOF.Text = "";
            this.toolStripStatusMessage.Name = "toolStripStatusMessage";
            this.toolStripStatusMessage.Spring = true;
            this.toolStripStatusMessage.Text = "";
            this.toolStripStatusMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelFiles
            // 
            this.labelFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelFiles.Location = new System.Drawing.Point(0, 24);
            this.labelFiles.Name = "labelFiles";
            this.labelFiles.Padding = new System.Windows.Forms.Padding(8);
            this.labelFiles.Size = new System.Drawing.Size(584, 94);
            this.labelFiles.TabIndex = 1;
            this.labelFiles.Text = "";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 140);
            this.Controls.Add(this.labelFiles);
            this.Controls.Add(this.statusStripMain);
            this.Controls.Add(this.menuStripMain);
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "frmMain";
            this.Text = "Selnotor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tuneToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quadScanSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tofScanSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem qgaScanSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem quadCalibrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tofCalibrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quadScanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quadTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quadProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tofToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tofScanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tofTimeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tofMassToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem qgaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem qgaScanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem qgaWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem qgaScopeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem windowsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem trendReviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optimizeScopeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scriptsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem luaConsoleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pythonConsoleToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStripMain;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusTOF;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusMessage;
        private System.Windows.Forms.Label labelFiles;
    }
}
