namespace Selnotor
{
  partial class frmTrendDisplay
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label labelTitle;
    private System.Windows.Forms.GroupBox groupBoxDisplay;
    private System.Windows.Forms.Button buttonApply;
    private System.Windows.Forms.TextBox textBoxMaxInt;
    private System.Windows.Forms.TextBox textBoxMinInt;
    private System.Windows.Forms.TextBox textBoxMaxMass;
    private System.Windows.Forms.TextBox textBoxMinMass;
    private System.Windows.Forms.Label labelMaxInt;
    private System.Windows.Forms.Label labelMinIn;
    private System.Windows.Forms.Label labelMaxScan;
    private System.Windows.Forms.Label labelMinScan;
    private System.Windows.Forms.DataGridView dataGridViewSIC;
    private System.Windows.Forms.Label labelSIC;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.DataGridViewCheckBoxColumn ColChk;
    private System.Windows.Forms.DataGridViewTextBoxColumn StartMass;
    private System.Windows.Forms.DataGridViewTextBoxColumn EndMass;
    private System.Windows.Forms.DataGridViewButtonColumn ColColorSel;
    private System.Windows.Forms.GroupBox groupXAxis;
    private System.Windows.Forms.RadioButton radioButtonTime;
    private System.Windows.Forms.RadioButton radioButtonScan;
    private System.Windows.Forms.GroupBox groupBoxSpecDisplayType;
    private System.Windows.Forms.RadioButton radioButtonProfile;
    private System.Windows.Forms.RadioButton radioButtonCentroid;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTrendDisplay));
      this.labelTitle = new System.Windows.Forms.Label();
      this.groupBoxDisplay = new System.Windows.Forms.GroupBox();
      this.groupBoxSpecDisplayType = new System.Windows.Forms.GroupBox();
      this.radioButtonProfile = new System.Windows.Forms.RadioButton();
      this.radioButtonCentroid = new System.Windows.Forms.RadioButton();
      this.groupXAxis = new System.Windows.Forms.GroupBox();
      this.radioButtonTime = new System.Windows.Forms.RadioButton();
      this.radioButtonScan = new System.Windows.Forms.RadioButton();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.labelSIC = new System.Windows.Forms.Label();
      this.dataGridViewSIC = new System.Windows.Forms.DataGridView();
      this.ColChk = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.StartMass = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.EndMass = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColColorSel = new System.Windows.Forms.DataGridViewButtonColumn();
      this.buttonApply = new System.Windows.Forms.Button();
      this.textBoxMaxInt = new System.Windows.Forms.TextBox();
      this.textBoxMinInt = new System.Windows.Forms.TextBox();
      this.textBoxMaxMass = new System.Windows.Forms.TextBox();
      this.textBoxMinMass = new System.Windows.Forms.TextBox();
      this.labelMaxInt = new System.Windows.Forms.Label();
      this.labelMinIn = new System.Windows.Forms.Label();
      this.labelMaxScan = new System.Windows.Forms.Label();
      this.labelMinScan = new System.Windows.Forms.Label();
      this.groupBoxDisplay.SuspendLayout();
      this.groupBoxSpecDisplayType.SuspendLayout();
      this.groupXAxis.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSIC)).BeginInit();
      this.SuspendLayout();
      // 
      // labelTitle
      // 
      this.labelTitle.AutoSize = true;
      this.labelTitle.Location = new System.Drawing.Point(15, 8);
      this.labelTitle.Name = "labelTitle";
      this.labelTitle.Size = new System.Drawing.Size(164, 13);
      this.labelTitle.TabIndex = 0;
      this.labelTitle.Text = "Name of Scope parent goes here";
      // 
      // groupBoxDisplay
      // 
      this.groupBoxDisplay.Controls.Add(this.groupBoxSpecDisplayType);
      this.groupBoxDisplay.Controls.Add(this.groupXAxis);
      this.groupBoxDisplay.Controls.Add(this.buttonOK);
      this.groupBoxDisplay.Controls.Add(this.buttonCancel);
      this.groupBoxDisplay.Controls.Add(this.labelSIC);
      this.groupBoxDisplay.Controls.Add(this.dataGridViewSIC);
      this.groupBoxDisplay.Controls.Add(this.buttonApply);
      this.groupBoxDisplay.Controls.Add(this.textBoxMaxInt);
      this.groupBoxDisplay.Controls.Add(this.textBoxMinInt);
      this.groupBoxDisplay.Controls.Add(this.textBoxMaxMass);
      this.groupBoxDisplay.Controls.Add(this.textBoxMinMass);
      this.groupBoxDisplay.Controls.Add(this.labelMaxInt);
      this.groupBoxDisplay.Controls.Add(this.labelMinIn);
      this.groupBoxDisplay.Controls.Add(this.labelMaxScan);
      this.groupBoxDisplay.Controls.Add(this.labelMinScan);
      this.groupBoxDisplay.Location = new System.Drawing.Point(25, 25);
      this.groupBoxDisplay.Name = "groupBoxDisplay";
      this.groupBoxDisplay.Size = new System.Drawing.Size(517, 231);
      this.groupBoxDisplay.TabIndex = 0;
      this.groupBoxDisplay.TabStop = false;
      this.groupBoxDisplay.Text = "Display";
      // 
      // groupBoxSpecDisplayType
      // 
      this.groupBoxSpecDisplayType.Controls.Add(this.radioButtonProfile);
      this.groupBoxSpecDisplayType.Controls.Add(this.radioButtonCentroid);
      this.groupBoxSpecDisplayType.Location = new System.Drawing.Point(428, 126);
      this.groupBoxSpecDisplayType.Name = "groupBoxSpecDisplayType";
      this.groupBoxSpecDisplayType.Size = new System.Drawing.Size(79, 60);
      this.groupBoxSpecDisplayType.TabIndex = 7;
      this.groupBoxSpecDisplayType.TabStop = false;
      this.groupBoxSpecDisplayType.Text = "Spectrum";
      this.groupBoxSpecDisplayType.Visible = false;
      // 
      // radioButtonProfile
      // 
      this.radioButtonProfile.AutoSize = true;
      this.radioButtonProfile.Location = new System.Drawing.Point(18, 37);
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
      this.radioButtonCentroid.Location = new System.Drawing.Point(18, 16);
      this.radioButtonCentroid.Name = "radioButtonCentroid";
      this.radioButtonCentroid.Size = new System.Drawing.Size(64, 17);
      this.radioButtonCentroid.TabIndex = 0;
      this.radioButtonCentroid.TabStop = true;
      this.radioButtonCentroid.Text = "Centroid";
      this.radioButtonCentroid.UseVisualStyleBackColor = true;
      this.radioButtonCentroid.CheckedChanged += new System.EventHandler(this.radioButtonCentroid_CheckedChanged);
      // 
      // groupXAxis
      // 
      this.groupXAxis.Controls.Add(this.radioButtonTime);
      this.groupXAxis.Controls.Add(this.radioButtonScan);
      this.groupXAxis.Location = new System.Drawing.Point(362, 126);
      this.groupXAxis.Name = "groupXAxis";
      this.groupXAxis.Size = new System.Drawing.Size(60, 60);
      this.groupXAxis.TabIndex = 6;
      this.groupXAxis.TabStop = false;
      this.groupXAxis.Text = "X axis";
      // 
      // radioButtonTime
      // 
      this.radioButtonTime.AutoSize = true;
      this.radioButtonTime.Location = new System.Drawing.Point(10, 37);
      this.radioButtonTime.Name = "radioButtonTime";
      this.radioButtonTime.Size = new System.Drawing.Size(48, 17);
      this.radioButtonTime.TabIndex = 1;
      this.radioButtonTime.TabStop = true;
      this.radioButtonTime.Text = "Time";
      this.radioButtonTime.UseVisualStyleBackColor = true;
      // 
      // radioButtonScan
      // 
      this.radioButtonScan.AutoSize = true;
      this.radioButtonScan.Location = new System.Drawing.Point(10, 16);
      this.radioButtonScan.Name = "radioButtonScan";
      this.radioButtonScan.Size = new System.Drawing.Size(50, 17);
      this.radioButtonScan.TabIndex = 0;
      this.radioButtonScan.TabStop = true;
      this.radioButtonScan.Text = "Scan";
      this.radioButtonScan.UseVisualStyleBackColor = true;
      this.radioButtonScan.CheckedChanged += new System.EventHandler(this.radioButtonMass_CheckedChanged);
      // 
      // buttonOK
      // 
      this.buttonOK.Location = new System.Drawing.Point(272, 199);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 8;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.Location = new System.Drawing.Point(351, 199);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 9;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // labelSIC
      // 
      this.labelSIC.AutoSize = true;
      this.labelSIC.Location = new System.Drawing.Point(57, 14);
      this.labelSIC.Name = "labelSIC";
      this.labelSIC.Size = new System.Drawing.Size(107, 13);
      this.labelSIC.TabIndex = 17;
      this.labelSIC.Text = "Selected ion currents";
      // 
      // dataGridViewSIC
      // 
      this.dataGridViewSIC.AllowUserToResizeColumns = false;
      this.dataGridViewSIC.AllowUserToResizeRows = false;
      this.dataGridViewSIC.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridViewSIC.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.ColChk,
        this.StartMass,
        this.EndMass,
        this.ColColorSel});
      this.dataGridViewSIC.Location = new System.Drawing.Point(12, 32);
      this.dataGridViewSIC.Name = "dataGridViewSIC";
      this.dataGridViewSIC.Size = new System.Drawing.Size(345, 149);
      this.dataGridViewSIC.TabIndex = 1;
      this.dataGridViewSIC.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSIC_CellValueChanged);
      this.dataGridViewSIC.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridViewSIC_UserDeletingRow);
      this.dataGridViewSIC.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewSIC_RowsAdded);
      this.dataGridViewSIC.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSIC_CellEndEdit);
      this.dataGridViewSIC.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSIC_CellClick);
      this.dataGridViewSIC.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewSIC_DataError);
      // 
      // ColChk
      // 
      this.ColChk.FalseValue = "0";
      this.ColChk.HeaderText = "";
      this.ColChk.IndeterminateValue = "-1";
      this.ColChk.Name = "ColChk";
      this.ColChk.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.ColChk.TrueValue = "1";
      this.ColChk.Width = 25;
      // 
      // StartMass
      // 
      this.StartMass.HeaderText = "Start Mass";
      this.StartMass.Name = "StartMass";
      this.StartMass.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.StartMass.ToolTipText = "Start Mass Range";
      // 
      // EndMass
      // 
      this.EndMass.HeaderText = "End Mass";
      this.EndMass.Name = "EndMass";
      this.EndMass.ToolTipText = "End Mass Range";
      // 
      // ColColorSel
      // 
      this.ColColorSel.HeaderText = "Color Palette";
      this.ColColorSel.Name = "ColColorSel";
      this.ColColorSel.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.ColColorSel.Text = "Select Color...";
      this.ColColorSel.ToolTipText = "Select Color for the Line that will be Represented by this Mass Range.";
      this.ColColorSel.Width = 77;
      // 
      // buttonApply
      // 
      this.buttonApply.Enabled = false;
      this.buttonApply.Location = new System.Drawing.Point(430, 199);
      this.buttonApply.Name = "buttonApply";
      this.buttonApply.Size = new System.Drawing.Size(75, 23);
      this.buttonApply.TabIndex = 10;
      this.buttonApply.Text = "Apply";
      this.buttonApply.UseVisualStyleBackColor = true;
      this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
      // 
      // textBoxMaxInt
      // 
      this.textBoxMaxInt.Location = new System.Drawing.Point(433, 100);
      this.textBoxMaxInt.Name = "textBoxMaxInt";
      this.textBoxMaxInt.Size = new System.Drawing.Size(68, 20);
      this.textBoxMaxInt.TabIndex = 5;
      this.textBoxMaxInt.Leave += new System.EventHandler(this.textBoxMaxInt_Leave);
      this.textBoxMaxInt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
      // 
      // textBoxMinInt
      // 
      this.textBoxMinInt.Location = new System.Drawing.Point(433, 76);
      this.textBoxMinInt.Name = "textBoxMinInt";
      this.textBoxMinInt.Size = new System.Drawing.Size(68, 20);
      this.textBoxMinInt.TabIndex = 4;
      this.textBoxMinInt.Leave += new System.EventHandler(this.textBoxMinInt_Leave);
      this.textBoxMinInt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
      // 
      // textBoxMaxMass
      // 
      this.textBoxMaxMass.Location = new System.Drawing.Point(433, 52);
      this.textBoxMaxMass.Name = "textBoxMaxMass";
      this.textBoxMaxMass.Size = new System.Drawing.Size(68, 20);
      this.textBoxMaxMass.TabIndex = 3;
      this.textBoxMaxMass.Leave += new System.EventHandler(this.textBoxMaxMass_Leave);
      this.textBoxMaxMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
      // 
      // textBoxMinMass
      // 
      this.textBoxMinMass.Location = new System.Drawing.Point(433, 28);
      this.textBoxMinMass.Name = "textBoxMinMass";
      this.textBoxMinMass.Size = new System.Drawing.Size(68, 20);
      this.textBoxMinMass.TabIndex = 2;
      this.textBoxMinMass.Text = "999,999.999";
      this.textBoxMinMass.Leave += new System.EventHandler(this.textBoxMinMass_Leave);
      this.textBoxMinMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
      // 
      // labelMaxInt
      // 
      this.labelMaxInt.AutoSize = true;
      this.labelMaxInt.Location = new System.Drawing.Point(361, 101);
      this.labelMaxInt.Name = "labelMaxInt";
      this.labelMaxInt.Size = new System.Drawing.Size(71, 13);
      this.labelMaxInt.TabIndex = 0;
      this.labelMaxInt.Text = "Max intensity:";
      // 
      // labelMinIn
      // 
      this.labelMinIn.AutoSize = true;
      this.labelMinIn.Location = new System.Drawing.Point(361, 78);
      this.labelMinIn.Name = "labelMinIn";
      this.labelMinIn.Size = new System.Drawing.Size(68, 13);
      this.labelMinIn.TabIndex = 0;
      this.labelMinIn.Text = "Min intensity:";
      // 
      // labelMaxScan
      // 
      this.labelMaxScan.AutoSize = true;
      this.labelMaxScan.Location = new System.Drawing.Point(361, 55);
      this.labelMaxScan.Name = "labelMaxScan";
      this.labelMaxScan.Size = new System.Drawing.Size(56, 13);
      this.labelMaxScan.TabIndex = 0;
      this.labelMaxScan.Text = "Max scan:";
      // 
      // labelMinScan
      // 
      this.labelMinScan.AutoSize = true;
      this.labelMinScan.Location = new System.Drawing.Point(361, 31);
      this.labelMinScan.Name = "labelMinScan";
      this.labelMinScan.Size = new System.Drawing.Size(53, 13);
      this.labelMinScan.TabIndex = 0;
      this.labelMinScan.Text = "Min scan:";
      // 
      // frmTrendDisplay
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(554, 266);
      this.Controls.Add(this.groupBoxDisplay);
      this.Controls.Add(this.labelTitle);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "frmTrendDisplay";
      this.Text = "Additional Display Settings";
      this.Load += new System.EventHandler(this.frmTrendDisplay_Load);
      this.VisibleChanged += new System.EventHandler(this.frmTrendDisplay_VisibleChanged);
      this.groupBoxDisplay.ResumeLayout(false);
      this.groupBoxDisplay.PerformLayout();
      this.groupBoxSpecDisplayType.ResumeLayout(false);
      this.groupBoxSpecDisplayType.PerformLayout();
      this.groupXAxis.ResumeLayout(false);
      this.groupXAxis.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSIC)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
