namespace Selnotor
{
    partial class frmTuneDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            BrightIdeasSoftware.CellStyle cellStyle1 = new BrightIdeasSoftware.CellStyle();
            BrightIdeasSoftware.CellStyle cellStyle2 = new BrightIdeasSoftware.CellStyle();
            BrightIdeasSoftware.CellStyle cellStyle3 = new BrightIdeasSoftware.CellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTuneDlg));
            this.hyperlinkStyle1 = new BrightIdeasSoftware.HyperlinkStyle();
            this.baseRenderer1 = new BrightIdeasSoftware.BaseRenderer();
            this.treeListViewTune = new BrightIdeasSoftware.TreeListView();
            this.olvColumn1 = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumn2 = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumn3 = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumn4 = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.function1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SavetoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveTuneFileAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.hideMainSelnotorApplicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.advancedFeaturesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readbacksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusTuneText = new System.Windows.Forms.ToolStripStatusLabel();
            this.tuneFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.saveTune = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStripTune = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editConfigurationOfThisTuneToolStripMenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.optimizeTuneValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.periodicallyUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelAnalOut = new System.Windows.Forms.Label();
            this.contextMenuStripRdBcks = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editConfigurationOfThisTuneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateAllAnalogInReadbacksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelVersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.treeListViewTune)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStripTune.SuspendLayout();
            this.contextMenuStripRdBcks.SuspendLayout();
            this.SuspendLayout();
            // 
            // hyperlinkStyle1
            // 
            cellStyle1.Font = null;
            cellStyle1.ForeColor = System.Drawing.Color.Blue;
            this.hyperlinkStyle1.Normal = cellStyle1;
            cellStyle2.Font = null;
            cellStyle2.FontStyle = System.Drawing.FontStyle.Underline;
            this.hyperlinkStyle1.Over = cellStyle2;
            this.hyperlinkStyle1.OverCursor = System.Windows.Forms.Cursors.Hand;
            cellStyle3.Font = null;
            cellStyle3.ForeColor = System.Drawing.Color.Purple;
            this.hyperlinkStyle1.Visited = cellStyle3;
            // 
            // treeListViewTune
            // 
            this.treeListViewTune.AllColumns.Add(this.olvColumn1);
            this.treeListViewTune.AllColumns.Add(this.olvColumn2);
            this.treeListViewTune.AllColumns.Add(this.olvColumn3);
            this.treeListViewTune.AllColumns.Add(this.olvColumn4);
            this.treeListViewTune.CellEditActivation = BrightIdeasSoftware.ObjectListView.CellEditActivateMode.DoubleClick;
            this.treeListViewTune.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1,
            this.olvColumn2,
            this.olvColumn3,
            this.olvColumn4});
            this.treeListViewTune.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListViewTune.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListViewTune.EmptyListMsg = "No configuration file loaded";
            this.treeListViewTune.EmptyListMsgFont = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeListViewTune.FullRowSelect = true;
            this.treeListViewTune.Location = new System.Drawing.Point(0, 24);
            this.treeListViewTune.MultiSelect = false;
            this.treeListViewTune.Name = "treeListViewTune";
            this.treeListViewTune.OwnerDraw = true;
            this.treeListViewTune.RevealAfterExpand = false;
            this.treeListViewTune.SelectColumnsOnRightClick = false;
            this.treeListViewTune.ShowGroups = false;
            this.treeListViewTune.Size = new System.Drawing.Size(378, 459);
            this.treeListViewTune.TabIndex = 0;
            this.toolTip1.SetToolTip(this.treeListViewTune, "To edit a Value double left click on cell.\r\nFor context menu right click on row.\r" +
        "\n(An asterisk indicates state changed is enabled.)");
            this.treeListViewTune.UseCellFormatEvents = true;
            this.treeListViewTune.UseCompatibleStateImageBehavior = false;
            this.treeListViewTune.View = System.Windows.Forms.View.Details;
            this.treeListViewTune.VirtualMode = true;
            this.treeListViewTune.SelectionChanged += new System.EventHandler(this.treeListViewTune_SelectionChanged);
            this.treeListViewTune.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeListViewTune_MouseDown);
            this.treeListViewTune.BeforeSorting += new System.EventHandler<BrightIdeasSoftware.BeforeSortingEventArgs>(this.treeListView1_BeforeSorting);
            this.treeListViewTune.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeListViewTune_MouseUp);
            this.treeListViewTune.DoubleClick += new System.EventHandler(this.treeListViewTune_DoubleClick);
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "Element";
            this.olvColumn1.HeaderFont = null;
            this.olvColumn1.IsEditable = false;
            this.olvColumn1.MinimumWidth = 150;
            this.olvColumn1.Text = "Element Name";
            this.olvColumn1.ToolTipText = "Element Name";
            this.olvColumn1.Width = 150;
            // 
            // olvColumn2
            // 
            this.olvColumn2.AspectName = "Value";
            this.olvColumn2.HeaderFont = null;
            this.olvColumn2.MinimumWidth = 75;
            this.olvColumn2.Text = "Value";
            this.olvColumn2.Width = 75;
            // 
            // olvColumn3
            // 
            this.olvColumn3.AspectName = "Unit";
            this.olvColumn3.HeaderFont = null;
            this.olvColumn3.IsEditable = false;
            this.olvColumn3.MinimumWidth = 50;
            this.olvColumn3.Text = "Units";
            this.olvColumn3.Width = 50;
            // 
            // olvColumn4
            // 
            this.olvColumn4.AspectName = "ActualValue";
            this.olvColumn4.FillsFreeSpace = true;
            this.olvColumn4.HeaderFont = null;
            this.olvColumn4.IsEditable = false;
            this.olvColumn4.MinimumWidth = 50;
            this.olvColumn4.Text = "Actual Value";
            this.olvColumn4.Width = 170;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.function1ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(103, 26);
            // 
            // function1ToolStripMenuItem
            // 
            this.function1ToolStripMenuItem.Name = "function1ToolStripMenuItem";
            this.function1ToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.function1ToolStripMenuItem.Text = "&Paste";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.readbacksToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(378, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolStripMenuItem,
            this.SavetoolStripMenuItem,
            this.saveTuneFileAsToolStripMenuItem,
            this.toolStripSeparator3,
            this.hideMainSelnotorApplicationToolStripMenuItem,
            this.advancedFeaturesToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.loadToolStripMenuItem.Text = "&Load Tune File...";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // SavetoolStripMenuItem
            // 
            this.SavetoolStripMenuItem.Name = "SavetoolStripMenuItem";
            this.SavetoolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.SavetoolStripMenuItem.Text = "&Save Tune File";
            this.SavetoolStripMenuItem.Click += new System.EventHandler(this.SavetoolStripMenuItem1_Click);
            // 
            // saveTuneFileAsToolStripMenuItem
            // 
            this.saveTuneFileAsToolStripMenuItem.Name = "saveTuneFileAsToolStripMenuItem";
            this.saveTuneFileAsToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.saveTuneFileAsToolStripMenuItem.Text = "Save Tune File &As...";
            this.saveTuneFileAsToolStripMenuItem.Click += new System.EventHandler(this.saveTuneFileAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(190, 6);
            // 
            // hideMainSelnotorApplicationToolStripMenuItem
            // 
            this.hideMainSelnotorApplicationToolStripMenuItem.Name = "hideMainSelnotorApplicationToolStripMenuItem";
            this.hideMainSelnotorApplicationToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.hideMainSelnotorApplicationToolStripMenuItem.Text = "&Hide Main Application";
            this.hideMainSelnotorApplicationToolStripMenuItem.Click += new System.EventHandler(this.hideMainSelnotorApplicationToolStripMenuItem_Click);
            // 
            // advancedFeaturesToolStripMenuItem
            // 
            this.advancedFeaturesToolStripMenuItem.Name = "advancedFeaturesToolStripMenuItem";
            this.advancedFeaturesToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.advancedFeaturesToolStripMenuItem.Text = "Advanced Features...";
            this.advancedFeaturesToolStripMenuItem.ToolTipText = "Advanced features that should only be changed by expert users";
            this.advancedFeaturesToolStripMenuItem.Click += new System.EventHandler(this.advancedFeaturesToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(190, 6);
            this.toolStripSeparator2.Visible = false;
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Visible = false;
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // readbacksToolStripMenuItem
            // 
            this.readbacksToolStripMenuItem.Name = "readbacksToolStripMenuItem";
            this.readbacksToolStripMenuItem.Size = new System.Drawing.Size(75, 20);
            this.readbacksToolStripMenuItem.Text = "Readbacks";
            this.readbacksToolStripMenuItem.Visible = false;
            this.readbacksToolStripMenuItem.Click += new System.EventHandler(this.readbacksToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.indexToolStripMenuItem,
            this.searchToolStripMenuItem,
            this.toolStripSeparator6,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpToolStripMenuItem.Visible = false;
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.contentsToolStripMenuItem.Text = "&Contents";
            // 
            // indexToolStripMenuItem
            // 
            this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            this.indexToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.indexToolStripMenuItem.Text = "&Index";
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            this.searchToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.searchToolStripMenuItem.Text = "&Search";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(119, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.aboutToolStripMenuItem.Text = "&About...";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusTuneText});
            this.statusStrip1.Location = new System.Drawing.Point(0, 483);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(378, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusTuneText
            // 
            this.statusTuneText.Name = "statusTuneText";
            this.statusTuneText.Size = new System.Drawing.Size(363, 17);
            this.statusTuneText.Spring = true;
            this.statusTuneText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tuneFileDialog
            // 
            this.tuneFileDialog.Filter = "Tune Files (*.tun)|*.tun|All Files(*.*)|*.*";
            // 
            // saveTune
            // 
            this.saveTune.Filter = "Tune Files (*.tun)|*.tun|All Files(*.*)|*.*";
            // 
            // contextMenuStripTune
            // 
            this.contextMenuStripTune.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editConfigurationOfThisTuneToolStripMenuItemEdit,
            this.optimizeTuneValueToolStripMenuItem,
            this.periodicallyUpdateToolStripMenuItem,
            this.updateToolStripMenuItem});
            this.contextMenuStripTune.Name = "contextMenuStrip2";
            this.contextMenuStripTune.Size = new System.Drawing.Size(242, 114);
            this.contextMenuStripTune.Opened += new System.EventHandler(this.contextMenuStripTune_Opened);
            // 
            // editConfigurationOfThisTuneToolStripMenuItemEdit
            // 
            this.editConfigurationOfThisTuneToolStripMenuItemEdit.Name = "editConfigurationOfThisTuneToolStripMenuItemEdit";
            this.editConfigurationOfThisTuneToolStripMenuItemEdit.Size = new System.Drawing.Size(241, 22);
            this.editConfigurationOfThisTuneToolStripMenuItemEdit.Text = "&Edit configuration of this tune...";
            this.editConfigurationOfThisTuneToolStripMenuItemEdit.Click += new System.EventHandler(this.editConfigurationOfThisTuneToolStripMenuItem_Click);
            // 
            // optimizeTuneValueToolStripMenuItem
            // 
            this.optimizeTuneValueToolStripMenuItem.Enabled = false;
            this.optimizeTuneValueToolStripMenuItem.Name = "optimizeTuneValueToolStripMenuItem";
            this.optimizeTuneValueToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.optimizeTuneValueToolStripMenuItem.Text = "&Optimize tune value";
            this.optimizeTuneValueToolStripMenuItem.Click += new System.EventHandler(this.optimizeTuneValueToolStripMenuItem_Click);
            // 
            // periodicallyUpdateToolStripMenuItem
            // 
            this.periodicallyUpdateToolStripMenuItem.Name = "periodicallyUpdateToolStripMenuItem";
            this.periodicallyUpdateToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.periodicallyUpdateToolStripMenuItem.Text = "&Periodically update...";
            this.periodicallyUpdateToolStripMenuItem.Click += new System.EventHandler(this.periodicallyUpdateToolStripMenuItem_Click);
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.updateToolStripMenuItem.Text = "Update";
            this.updateToolStripMenuItem.Click += new System.EventHandler(this.updateToolStripMenuItem_Click);
            // 
            // labelAnalOut
            // 
            this.labelAnalOut.AutoSize = true;
            this.labelAnalOut.BackColor = System.Drawing.SystemColors.Info;
            this.labelAnalOut.Location = new System.Drawing.Point(117, 11);
            this.labelAnalOut.Name = "labelAnalOut";
            this.labelAnalOut.Size = new System.Drawing.Size(258, 13);
            this.labelAnalOut.TabIndex = 3;
            this.labelAnalOut.Text = "Edit and apply values for analog out via SHIFT+Enter";
            this.labelAnalOut.Visible = false;
            // 
            // contextMenuStripRdBcks
            // 
            this.contextMenuStripRdBcks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editConfigurationOfThisTuneToolStripMenuItem,
            this.updateAllAnalogInReadbacksToolStripMenuItem});
            this.contextMenuStripRdBcks.Name = "contextMenuStripRdBcks";
            this.contextMenuStripRdBcks.Size = new System.Drawing.Size(242, 48);
            // 
            // editConfigurationOfThisTuneToolStripMenuItem
            // 
            this.editConfigurationOfThisTuneToolStripMenuItem.Name = "editConfigurationOfThisTuneToolStripMenuItem";
            this.editConfigurationOfThisTuneToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.editConfigurationOfThisTuneToolStripMenuItem.Text = "Edit configuration of this tune...";
            this.editConfigurationOfThisTuneToolStripMenuItem.Click += new System.EventHandler(this.editConfigurationOfThisTuneToolStripMenuItem_Click);
            // 
            // updateAllAnalogInReadbacksToolStripMenuItem
            // 
            this.updateAllAnalogInReadbacksToolStripMenuItem.Name = "updateAllAnalogInReadbacksToolStripMenuItem";
            this.updateAllAnalogInReadbacksToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.updateAllAnalogInReadbacksToolStripMenuItem.Text = "Update all analog in readbacks";
            this.updateAllAnalogInReadbacksToolStripMenuItem.Click += new System.EventHandler(this.updateAllAnalogInReadbacksToolStripMenuItem_Click);
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(152, -2);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(166, 13);
            this.labelVersion.TabIndex = 4;
            this.labelVersion.Text = "same title as in frmMain goes here";
            this.labelVersion.Visible = false;
            // 
            // frmTuneDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(378, 505);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelAnalOut);
            this.Controls.Add(this.treeListViewTune);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(700, 20);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(360, 400);
            this.Name = "frmTuneDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Tune";
            this.Load += new System.EventHandler(this.frmTune_Load);
            this.Activated += new System.EventHandler(this.frmTuneDlg_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmTuneDlg_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTuneDlg_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.treeListViewTune)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStripTune.ResumeLayout(false);
            this.contextMenuStripRdBcks.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private BrightIdeasSoftware.HyperlinkStyle hyperlinkStyle1;
        private BrightIdeasSoftware.BaseRenderer baseRenderer1;

        private BrightIdeasSoftware.TreeListView treeListViewTune;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private BrightIdeasSoftware.OLVColumn olvColumn3;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusTuneText;
        private System.Windows.Forms.ToolStripMenuItem function1ToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog tuneFileDialog;
        private BrightIdeasSoftware.OLVColumn olvColumn4;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem indexToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SavetoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveTuneFileAsToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveTune;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTune;
        private System.Windows.Forms.ToolStripMenuItem editConfigurationOfThisTuneToolStripMenuItemEdit;
        private System.Windows.Forms.ToolStripMenuItem optimizeTuneValueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem advancedFeaturesToolStripMenuItem;
        private System.Windows.Forms.Label labelAnalOut;
        private System.Windows.Forms.ToolStripMenuItem periodicallyUpdateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem readbacksToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripRdBcks;
        private System.Windows.Forms.ToolStripMenuItem updateAllAnalogInReadbacksToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem hideMainSelnotorApplicationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.ToolStripMenuItem editConfigurationOfThisTuneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateToolStripMenuItem;
    }
}
