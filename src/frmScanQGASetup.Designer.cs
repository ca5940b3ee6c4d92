namespace Selnotor
{
    partial class frmScanQGASetup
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScanQGASetup));
            this.labelScanSpeed = new System.Windows.Forms.Label();
            this.comboBoxScanSpeed = new System.Windows.Forms.ComboBox();
            this.groupBoxMode = new System.Windows.Forms.GroupBox();
            this.groupBoxScanning = new System.Windows.Forms.GroupBox();
            this.textBoxEndMass = new System.Windows.Forms.TextBox();
            this.textBoxStartMass = new System.Windows.Forms.TextBox();
            this.textBoxSampMz = new System.Windows.Forms.TextBox();
            this.labelEndMass = new System.Windows.Forms.Label();
            this.labelStartMass = new System.Windows.Forms.Label();
            this.labelScanMs = new System.Windows.Forms.Label();
            this.dataGridViewTrend = new System.Windows.Forms.DataGridView();
            this.Mass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DwellTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Color = new System.Windows.Forms.DataGridViewButtonColumn();
            this.radioButtonTrend = new System.Windows.Forms.RadioButton();
            this.radioButtonScanning = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelFlName = new System.Windows.Forms.Label();
            this.labelQGAScanSpeed = new System.Windows.Forms.Label();
            this.groupBoxMode.SuspendLayout();
            this.groupBoxScanning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTrend)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelScanSpeed
            // 
            this.labelScanSpeed.AutoSize = true;
            this.labelScanSpeed.Location = new System.Drawing.Point(421, 13);
            this.labelScanSpeed.Name = "labelScanSpeed";
            this.labelScanSpeed.Size = new System.Drawing.Size(67, 13);
            this.labelScanSpeed.TabIndex = 0;
            this.labelScanSpeed.Text = "Scan speed:";
            // 
            // comboBoxScanSpeed
            // 
            this.comboBoxScanSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScanSpeed.FormattingEnabled = true;
            this.comboBoxScanSpeed.Location = new System.Drawing.Point(468, 31);
            this.comboBoxScanSpeed.Name = "comboBoxScanSpeed";
            this.comboBoxScanSpeed.Size = new System.Drawing.Size(121, 21);
            this.comboBoxScanSpeed.TabIndex = 1;
            this.comboBoxScanSpeed.SelectionChangeCommitted += new System.EventHandler(this.comboBoxScanSpeed_SelectionChangeCommitted);
            // 
            // groupBoxMode
            // 
            this.groupBoxMode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxMode.Controls.Add(this.groupBoxScanning);
            this.groupBoxMode.Controls.Add(this.dataGridViewTrend);
            this.groupBoxMode.Controls.Add(this.radioButtonTrend);
            this.groupBoxMode.Controls.Add(this.radioButtonScanning);
            this.groupBoxMode.Location = new System.Drawing.Point(16, 58);
            this.groupBoxMode.Name = "groupBoxMode";
            this.groupBoxMode.Size = new System.Drawing.Size(573, 268);
            this.groupBoxMode.TabIndex = 2;
            this.groupBoxMode.TabStop = false;
            this.groupBoxMode.Text = "Mode";
            // 
            // groupBoxScanning
            // 
            this.groupBoxScanning.Controls.Add(this.textBoxEndMass);
            this.groupBoxScanning.Controls.Add(this.textBoxStartMass);
            this.groupBoxScanning.Controls.Add(this.textBoxSampMz);
            this.groupBoxScanning.Controls.Add(this.labelEndMass);
            this.groupBoxScanning.Controls.Add(this.labelStartMass);
            this.groupBoxScanning.Controls.Add(this.labelScanMs);
            this.groupBoxScanning.Location = new System.Drawing.Point(34, 36);
            this.groupBoxScanning.Name = "groupBoxScanning";
            this.groupBoxScanning.Size = new System.Drawing.Size(524, 38);
            this.groupBoxScanning.TabIndex = 24;
            this.groupBoxScanning.TabStop = false;
            // 
            // textBoxEndMass
            // 
            this.textBoxEndMass.Location = new System.Drawing.Point(418, 13);
            this.textBoxEndMass.Name = "textBoxEndMass";
            this.textBoxEndMass.Size = new System.Drawing.Size(50, 20);
            this.textBoxEndMass.TabIndex = 26;
            this.textBoxEndMass.Leave += new System.EventHandler(this.textBoxEndMass_Leave);
            this.textBoxEndMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxStartMass_KeyUp);
            // 
            // textBoxStartMass
            // 
            this.textBoxStartMass.Location = new System.Drawing.Point(259, 13);
            this.textBoxStartMass.Name = "textBoxStartMass";
            this.textBoxStartMass.Size = new System.Drawing.Size(50, 20);
            this.textBoxStartMass.TabIndex = 25;
            this.textBoxStartMass.Leave += new System.EventHandler(this.textBoxStartMass_Leave);
            this.textBoxStartMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxStartMass_KeyUp);
            // 
            // textBoxSampMz
            // 
            this.textBoxSampMz.Location = new System.Drawing.Point(101, 13);
            this.textBoxSampMz.Name = "textBoxSampMz";
            this.textBoxSampMz.Size = new System.Drawing.Size(50, 20);
            this.textBoxSampMz.TabIndex = 24;
            this.textBoxSampMz.Leave += new System.EventHandler(this.textBoxSampMz_Leave);
            this.textBoxSampMz.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxStartMass_KeyUp);
            // 
            // labelEndMass
            // 
            this.labelEndMass.AutoSize = true;
            this.labelEndMass.Location = new System.Drawing.Point(356, 16);
            this.labelEndMass.Name = "labelEndMass";
            this.labelEndMass.Size = new System.Drawing.Size(56, 13);
            this.labelEndMass.TabIndex = 23;
            this.labelEndMass.Text = "End mass:";
            // 
            // labelStartMass
            // 
            this.labelStartMass.AutoSize = true;
            this.labelStartMass.Location = new System.Drawing.Point(194, 16);
            this.labelStartMass.Name = "labelStartMass";
            this.labelStartMass.Size = new System.Drawing.Size(59, 13);
            this.labelStartMass.TabIndex = 22;
            this.labelStartMass.Text = "Start mass:";
            // 
            // labelScanMs
            // 
            this.labelScanMs.AutoSize = true;
            this.labelScanMs.Location = new System.Drawing.Point(6, 16);
            this.labelScanMs.Name = "labelScanMs";
            this.labelScanMs.Size = new System.Drawing.Size(89, 13);
            this.labelScanMs.TabIndex = 21;
            this.labelScanMs.Text = "Samples per m/z:";
            // 
            // dataGridViewTrend
            // 
            this.dataGridViewTrend.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewTrend.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewTrend.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Mass,
            this.DwellTime,
            this.Description,
            this.Color});
            this.dataGridViewTrend.Location = new System.Drawing.Point(32, 103);
            this.dataGridViewTrend.Name = "dataGridViewTrend";
            this.dataGridViewTrend.Size = new System.Drawing.Size(523, 146);
            this.dataGridViewTrend.TabIndex = 27;
            this.dataGridViewTrend.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTrend_CellValueChanged);
            this.dataGridViewTrend.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewTrend_RowsAdded);
            this.dataGridViewTrend.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTrend_CellEndEdit);
            this.dataGridViewTrend.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTrend_CellClick);
            this.dataGridViewTrend.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewTrend_DataError);
            this.dataGridViewTrend.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridViewTrend_RowsRemoved);
            // 
            // Mass
            // 
            this.Mass.HeaderText = "Mass";
            this.Mass.Name = "Mass";
            this.Mass.ToolTipText = "Mass for trending";
            this.Mass.Width = 50;
            // 
            // DwellTime
            // 
            this.DwellTime.HeaderText = "Dwell Time";
            this.DwellTime.Name = "DwellTime";
            this.DwellTime.ToolTipText = "Milliseconds spent collecting this mass";
            this.DwellTime.Width = 90;
            // 
            // Description
            // 
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.Width = 240;
            // 
            // Color
            // 
            this.Color.HeaderText = "Color Palette";
            this.Color.Name = "Color";
            this.Color.Text = "Select Color...";
            // 
            // radioButtonTrend
            // 
            this.radioButtonTrend.AutoSize = true;
            this.radioButtonTrend.Location = new System.Drawing.Point(9, 80);
            this.radioButtonTrend.Name = "radioButtonTrend";
            this.radioButtonTrend.Size = new System.Drawing.Size(53, 17);
            this.radioButtonTrend.TabIndex = 26;
            this.radioButtonTrend.TabStop = true;
            this.radioButtonTrend.Text = "Trend";
            this.radioButtonTrend.UseVisualStyleBackColor = true;
            this.radioButtonTrend.CheckedChanged += new System.EventHandler(this.radioButtonTrend_CheckedChanged);
            // 
            // radioButtonScanning
            // 
            this.radioButtonScanning.AutoSize = true;
            this.radioButtonScanning.Location = new System.Drawing.Point(9, 19);
            this.radioButtonScanning.Name = "radioButtonScanning";
            this.radioButtonScanning.Size = new System.Drawing.Size(70, 17);
            this.radioButtonScanning.TabIndex = 25;
            this.radioButtonScanning.TabStop = true;
            this.radioButtonScanning.Text = "Scanning";
            this.radioButtonScanning.UseVisualStyleBackColor = true;
            this.radioButtonScanning.CheckedChanged += new System.EventHandler(this.radioButtonScanning_CheckedChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(352, 332);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(433, 332);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(514, 332);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 5;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(633, 24);
            this.menuStrip1.TabIndex = 6;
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
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.loadToolStripMenuItem.Text = "&Load QGA Scan Setup File...";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.saveToolStripMenuItem.Text = "Save QGA Scan Setup File";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.saveAsToolStripMenuItem.Text = "Save QGA Scan Setup File &As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // labelFlName
            // 
            this.labelFlName.AutoSize = true;
            this.labelFlName.Location = new System.Drawing.Point(22, 31);
            this.labelFlName.Name = "labelFlName";
            this.labelFlName.Size = new System.Drawing.Size(104, 13);
            this.labelFlName.TabIndex = 7;
            this.labelFlName.Text = "File Name goes here";
            // 
            // labelQGAScanSpeed
            // 
            this.labelQGAScanSpeed.AutoSize = true;
            this.labelQGAScanSpeed.Location = new System.Drawing.Point(400, 35);
            this.labelQGAScanSpeed.Name = "labelQGAScanSpeed";
            this.labelQGAScanSpeed.Size = new System.Drawing.Size(67, 13);
            this.labelQGAScanSpeed.TabIndex = 8;
            this.labelQGAScanSpeed.Text = "Scan speed:";
            // 
            // frmScanQGASetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(633, 375);
            this.Controls.Add(this.labelQGAScanSpeed);
            this.Controls.Add(this.labelFlName);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxMode);
            this.Controls.Add(this.comboBoxScanSpeed);
            this.Controls.Add(this.labelScanSpeed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmScanQGASetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "QGA Scan Setup";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmScanQGASetup_FormClosing);
            this.groupBoxMode.ResumeLayout(false);
            this.groupBoxMode.PerformLayout();
            this.groupBoxScanning.ResumeLayout(false);
            this.groupBoxScanning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTrend)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelScanSpeed;
        private System.Windows.Forms.ComboBox comboBoxScanSpeed;
        private System.Windows.Forms.GroupBox groupBoxMode;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.Label labelFlName;
        private System.Windows.Forms.GroupBox groupBoxScanning;
        private System.Windows.Forms.TextBox textBoxEndMass;
        private System.Windows.Forms.TextBox textBoxStartMass;
        private System.Windows.Forms.TextBox textBoxSampMz;
        private System.Windows.Forms.Label labelEndMass;
        private System.Windows.Forms.Label labelStartMass;
        private System.Windows.Forms.Label labelScanMs;
        private System.Windows.Forms.DataGridView dataGridViewTrend;
        private System.Windows.Forms.RadioButton radioButtonTrend;
        private System.Windows.Forms.RadioButton radioButtonScanning;
        private System.Windows.Forms.Label labelQGAScanSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn Mass;
        private System.Windows.Forms.DataGridViewTextBoxColumn DwellTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;
        private System.Windows.Forms.DataGridViewButtonColumn Color;
    }
}
