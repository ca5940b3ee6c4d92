namespace Selnotor
{
    partial class frmEditTuneCfg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditTuneCfg));
            this.labelAlias = new System.Windows.Forms.Label();
            this.labelUnits = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            this.textBoxAlias = new System.Windows.Forms.TextBox();
            this.textBoxUnit = new System.Windows.Forms.TextBox();
            this.textBoxValue = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelElmId = new System.Windows.Forms.Label();
            this.textBoxID = new System.Windows.Forms.TextBox();
            this.labelElmName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelComment = new System.Windows.Forms.Label();
            this.textBoxComment = new System.Windows.Forms.TextBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonUpdateCfg = new System.Windows.Forms.Button();
            this.groupBoxDisplay = new System.Windows.Forms.GroupBox();
            this.checkBoxWantChild = new System.Windows.Forms.CheckBox();
            this.numericUpDownDisRank = new System.Windows.Forms.NumericUpDown();
            this.labelDisRank = new System.Windows.Forms.Label();
            this.labelParent = new System.Windows.Forms.Label();
            this.comboBoxParent = new System.Windows.Forms.ComboBox();
            this.groupBoxCommon = new System.Windows.Forms.GroupBox();
            this.labelValMsg = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxVisible = new System.Windows.Forms.CheckBox();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.textBoxInstrType = new System.Windows.Forms.TextBox();
            this.labelInstrType = new System.Windows.Forms.Label();
            this.groupBoxAnalogOut = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelMasterState = new System.Windows.Forms.Label();
            this.comboBoxMasterState = new System.Windows.Forms.ComboBox();
            this.checkBoxAutoMove = new System.Windows.Forms.CheckBox();
            this.comboBoxMasterCmd = new System.Windows.Forms.ComboBox();
            this.labelMasterCmd = new System.Windows.Forms.Label();
            this.numericUpDownDisPrec = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownInc = new System.Windows.Forms.NumericUpDown();
            this.textBoxUserHigh = new System.Windows.Forms.TextBox();
            this.textBoxUserLow = new System.Windows.Forms.TextBox();
            this.labelDisPrec = new System.Windows.Forms.Label();
            this.labelIncr = new System.Windows.Forms.Label();
            this.labelUsrHighLmt = new System.Windows.Forms.Label();
            this.labelUsrLowLmt = new System.Windows.Forms.Label();
            this.buttonRestorCfg = new System.Windows.Forms.Button();
            this.groupBoxDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDisRank)).BeginInit();
            this.groupBoxCommon.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxAnalogOut.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDisPrec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInc)).BeginInit();
            this.SuspendLayout();
            // 
            // labelAlias
            // 
            this.labelAlias.AutoSize = true;
            this.labelAlias.Location = new System.Drawing.Point(9, 102);
            this.labelAlias.Name = "labelAlias";
            this.labelAlias.Size = new System.Drawing.Size(32, 13);
            this.labelAlias.TabIndex = 0;
            this.labelAlias.Text = "Alias:";
            // 
            // labelUnits
            // 
            this.labelUnits.AutoSize = true;
            this.labelUnits.Location = new System.Drawing.Point(200, 126);
            this.labelUnits.Name = "labelUnits";
            this.labelUnits.Size = new System.Drawing.Size(34, 13);
            this.labelUnits.TabIndex = 0;
            this.labelUnits.Text = "Units:";
            // 
            // labelValue
            // 
            this.labelValue.AutoSize = true;
            this.labelValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelValue.Location = new System.Drawing.Point(9, 127);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(37, 13);
            this.labelValue.TabIndex = 0;
            this.labelValue.Text = "Value:";
            // 
            // textBoxAlias
            // 
            this.textBoxAlias.Location = new System.Drawing.Point(86, 99);
            this.textBoxAlias.Name = "textBoxAlias";
            this.textBoxAlias.Size = new System.Drawing.Size(200, 20);
            this.textBoxAlias.TabIndex = 5;
            this.textBoxAlias.Leave += new System.EventHandler(this.textBoxAlias_Leave);
            this.textBoxAlias.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxUnit
            // 
            this.textBoxUnit.Location = new System.Drawing.Point(235, 123);
            this.textBoxUnit.Name = "textBoxUnit";
            this.textBoxUnit.Size = new System.Drawing.Size(50, 20);
            this.textBoxUnit.TabIndex = 7;
            this.textBoxUnit.Leave += new System.EventHandler(this.textBoxUnit_Leave);
            this.textBoxUnit.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxValue
            // 
            this.textBoxValue.Location = new System.Drawing.Point(86, 123);
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.ReadOnly = true;
            this.textBoxValue.Size = new System.Drawing.Size(65, 20);
            this.textBoxValue.TabIndex = 6;
            this.textBoxValue.TabStop = false;
            this.textBoxValue.Text = "1000.9999";
            this.textBoxValue.Leave += new System.EventHandler(this.textBoxValue_Leave);
            this.textBoxValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(78, 527);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 24;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(157, 527);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 25;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelElmId
            // 
            this.labelElmId.AutoSize = true;
            this.labelElmId.Location = new System.Drawing.Point(9, 25);
            this.labelElmId.Name = "labelElmId";
            this.labelElmId.Size = new System.Drawing.Size(62, 13);
            this.labelElmId.TabIndex = 0;
            this.labelElmId.Text = "Element ID:";
            // 
            // textBoxID
            // 
            this.textBoxID.Location = new System.Drawing.Point(86, 22);
            this.textBoxID.Name = "textBoxID";
            this.textBoxID.ReadOnly = true;
            this.textBoxID.Size = new System.Drawing.Size(50, 20);
            this.textBoxID.TabIndex = 1;
            // 
            // labelElmName
            // 
            this.labelElmName.AutoSize = true;
            this.labelElmName.Location = new System.Drawing.Point(9, 49);
            this.labelElmName.Name = "labelElmName";
            this.labelElmName.Size = new System.Drawing.Size(77, 13);
            this.labelElmName.TabIndex = 0;
            this.labelElmName.Text = "Element name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(86, 46);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.Size = new System.Drawing.Size(200, 20);
            this.textBoxName.TabIndex = 3;
            // 
            // labelComment
            // 
            this.labelComment.AutoSize = true;
            this.labelComment.Location = new System.Drawing.Point(9, 79);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new System.Drawing.Size(54, 13);
            this.labelComment.TabIndex = 0;
            this.labelComment.Text = "Comment:";
            // 
            // textBoxComment
            // 
            this.textBoxComment.Location = new System.Drawing.Point(86, 76);
            this.textBoxComment.Name = "textBoxComment";
            this.textBoxComment.Size = new System.Drawing.Size(201, 20);
            this.textBoxComment.TabIndex = 4;
            this.textBoxComment.Leave += new System.EventHandler(this.textBoxComment_Leave);
            this.textBoxComment.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // buttonApply
            // 
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(237, 527);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 26;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonUpdateCfg
            // 
            this.buttonUpdateCfg.Location = new System.Drawing.Point(72, 496);
            this.buttonUpdateCfg.Name = "buttonUpdateCfg";
            this.buttonUpdateCfg.Size = new System.Drawing.Size(83, 23);
            this.buttonUpdateCfg.TabIndex = 22;
            this.buttonUpdateCfg.Text = "Update Config";
            this.buttonUpdateCfg.UseVisualStyleBackColor = true;
            this.buttonUpdateCfg.Click += new System.EventHandler(this.buttonUpdateCfg_Click);
            // 
            // groupBoxDisplay
            // 
            this.groupBoxDisplay.Controls.Add(this.checkBoxWantChild);
            this.groupBoxDisplay.Controls.Add(this.numericUpDownDisRank);
            this.groupBoxDisplay.Controls.Add(this.labelDisRank);
            this.groupBoxDisplay.Controls.Add(this.labelParent);
            this.groupBoxDisplay.Controls.Add(this.comboBoxParent);
            this.groupBoxDisplay.Location = new System.Drawing.Point(21, 224);
            this.groupBoxDisplay.Name = "groupBoxDisplay";
            this.groupBoxDisplay.Size = new System.Drawing.Size(281, 93);
            this.groupBoxDisplay.TabIndex = 0;
            this.groupBoxDisplay.TabStop = false;
            this.groupBoxDisplay.Text = "Tune tree display";
            // 
            // checkBoxWantChild
            // 
            this.checkBoxWantChild.AutoSize = true;
            this.checkBoxWantChild.Location = new System.Drawing.Point(73, 70);
            this.checkBoxWantChild.Name = "checkBoxWantChild";
            this.checkBoxWantChild.Size = new System.Drawing.Size(101, 17);
            this.checkBoxWantChild.TabIndex = 12;
            this.checkBoxWantChild.Text = "Want children? ";
            this.checkBoxWantChild.UseVisualStyleBackColor = true;
            this.checkBoxWantChild.CheckedChanged += new System.EventHandler(this.checkBoxWantChild_CheckedChanged);
            // 
            // numericUpDownDisRank
            // 
            this.numericUpDownDisRank.Location = new System.Drawing.Point(148, 46);
            this.numericUpDownDisRank.Name = "numericUpDownDisRank";
            this.numericUpDownDisRank.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownDisRank.TabIndex = 11;
            this.numericUpDownDisRank.ValueChanged += new System.EventHandler(this.numericUpDownDisRank_ValueChanged);
            // 
            // labelDisRank
            // 
            this.labelDisRank.AutoSize = true;
            this.labelDisRank.Location = new System.Drawing.Point(71, 48);
            this.labelDisRank.Name = "labelDisRank";
            this.labelDisRank.Size = new System.Drawing.Size(68, 13);
            this.labelDisRank.TabIndex = 0;
            this.labelDisRank.Text = "Display rank:";
            // 
            // labelParent
            // 
            this.labelParent.AutoSize = true;
            this.labelParent.Location = new System.Drawing.Point(15, 21);
            this.labelParent.Name = "labelParent";
            this.labelParent.Size = new System.Drawing.Size(41, 13);
            this.labelParent.TabIndex = 0;
            this.labelParent.Text = "Parent:";
            // 
            // comboBoxParent
            // 
            this.comboBoxParent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParent.FormattingEnabled = true;
            this.comboBoxParent.Location = new System.Drawing.Point(58, 18);
            this.comboBoxParent.Name = "comboBoxParent";
            this.comboBoxParent.Size = new System.Drawing.Size(200, 21);
            this.comboBoxParent.TabIndex = 10;
            this.comboBoxParent.SelectionChangeCommitted += new System.EventHandler(this.comboBoxParent_SelectionChangeCommitted);
            // 
            // groupBoxCommon
            // 
            this.groupBoxCommon.Controls.Add(this.labelValMsg);
            this.groupBoxCommon.Controls.Add(this.groupBox1);
            this.groupBoxCommon.Controls.Add(this.textBoxInstrType);
            this.groupBoxCommon.Controls.Add(this.labelInstrType);
            this.groupBoxCommon.Controls.Add(this.textBoxComment);
            this.groupBoxCommon.Controls.Add(this.labelAlias);
            this.groupBoxCommon.Controls.Add(this.labelUnits);
            this.groupBoxCommon.Controls.Add(this.labelValue);
            this.groupBoxCommon.Controls.Add(this.textBoxAlias);
            this.groupBoxCommon.Controls.Add(this.labelComment);
            this.groupBoxCommon.Controls.Add(this.textBoxUnit);
            this.groupBoxCommon.Controls.Add(this.textBoxName);
            this.groupBoxCommon.Controls.Add(this.textBoxValue);
            this.groupBoxCommon.Controls.Add(this.labelElmName);
            this.groupBoxCommon.Controls.Add(this.labelElmId);
            this.groupBoxCommon.Controls.Add(this.textBoxID);
            this.groupBoxCommon.Location = new System.Drawing.Point(12, 11);
            this.groupBoxCommon.Name = "groupBoxCommon";
            this.groupBoxCommon.Size = new System.Drawing.Size(301, 183);
            this.groupBoxCommon.TabIndex = 0;
            this.groupBoxCommon.TabStop = false;
            this.groupBoxCommon.Text = "Common tune elements";
            // 
            // labelValMsg
            // 
            this.labelValMsg.AutoSize = true;
            this.labelValMsg.BackColor = System.Drawing.SystemColors.Control;
            this.labelValMsg.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelValMsg.Location = new System.Drawing.Point(8, 144);
            this.labelValMsg.Name = "labelValMsg";
            this.labelValMsg.Size = new System.Drawing.Size(139, 13);
            this.labelValMsg.TabIndex = 8;
            this.labelValMsg.Text = "(Edit vale only in Tune tree.)";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxVisible);
            this.groupBox1.Controls.Add(this.checkBoxEnabled);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox1.Location = new System.Drawing.Point(147, 149);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(139, 27);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // checkBoxVisible
            // 
            this.checkBoxVisible.AutoSize = true;
            this.checkBoxVisible.Location = new System.Drawing.Point(7, 9);
            this.checkBoxVisible.Name = "checkBoxVisible";
            this.checkBoxVisible.Size = new System.Drawing.Size(56, 17);
            this.checkBoxVisible.TabIndex = 8;
            this.checkBoxVisible.Text = "Visible";
            this.checkBoxVisible.UseVisualStyleBackColor = true;
            this.checkBoxVisible.CheckedChanged += new System.EventHandler(this.checkBoxVisible_CheckedChanged);
            // 
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Location = new System.Drawing.Point(69, 9);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.Size = new System.Drawing.Size(65, 17);
            this.checkBoxEnabled.TabIndex = 9;
            this.checkBoxEnabled.Text = "Enabled";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.checkBoxEnabled_CheckedChanged);
            // 
            // textBoxInstrType
            // 
            this.textBoxInstrType.Location = new System.Drawing.Point(234, 22);
            this.textBoxInstrType.Name = "textBoxInstrType";
            this.textBoxInstrType.ReadOnly = true;
            this.textBoxInstrType.Size = new System.Drawing.Size(50, 20);
            this.textBoxInstrType.TabIndex = 2;
            // 
            // labelInstrType
            // 
            this.labelInstrType.AutoSize = true;
            this.labelInstrType.Location = new System.Drawing.Point(151, 25);
            this.labelInstrType.Name = "labelInstrType";
            this.labelInstrType.Size = new System.Drawing.Size(82, 13);
            this.labelInstrType.TabIndex = 0;
            this.labelInstrType.Text = "Instrument type:";
            // 
            // groupBoxAnalogOut
            // 
            this.groupBoxAnalogOut.Controls.Add(this.groupBox2);
            this.groupBoxAnalogOut.Controls.Add(this.comboBoxMasterCmd);
            this.groupBoxAnalogOut.Controls.Add(this.labelMasterCmd);
            this.groupBoxAnalogOut.Controls.Add(this.numericUpDownDisPrec);
            this.groupBoxAnalogOut.Controls.Add(this.numericUpDownInc);
            this.groupBoxAnalogOut.Controls.Add(this.textBoxUserHigh);
            this.groupBoxAnalogOut.Controls.Add(this.textBoxUserLow);
            this.groupBoxAnalogOut.Controls.Add(this.labelDisPrec);
            this.groupBoxAnalogOut.Controls.Add(this.labelIncr);
            this.groupBoxAnalogOut.Controls.Add(this.labelUsrHighLmt);
            this.groupBoxAnalogOut.Controls.Add(this.labelUsrLowLmt);
            this.groupBoxAnalogOut.Location = new System.Drawing.Point(17, 330);
            this.groupBoxAnalogOut.Name = "groupBoxAnalogOut";
            this.groupBoxAnalogOut.Size = new System.Drawing.Size(296, 160);
            this.groupBoxAnalogOut.TabIndex = 0;
            this.groupBoxAnalogOut.TabStop = false;
            this.groupBoxAnalogOut.Text = "Analog out";
            this.groupBoxAnalogOut.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labelMasterState);
            this.groupBox2.Controls.Add(this.comboBoxMasterState);
            this.groupBox2.Controls.Add(this.checkBoxAutoMove);
            this.groupBox2.Location = new System.Drawing.Point(6, 88);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(284, 68);
            this.groupBox2.TabIndex = 27;
            this.groupBox2.TabStop = false;
            // 
            // labelMasterState
            // 
            this.labelMasterState.AutoSize = true;
            this.labelMasterState.Location = new System.Drawing.Point(21, 19);
            this.labelMasterState.Name = "labelMasterState";
            this.labelMasterState.Size = new System.Drawing.Size(68, 13);
            this.labelMasterState.TabIndex = 20;
            this.labelMasterState.Text = "Master state:";
            // 
            // comboBoxMasterState
            // 
            this.comboBoxMasterState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMasterState.FormattingEnabled = true;
            this.comboBoxMasterState.Location = new System.Drawing.Point(96, 15);
            this.comboBoxMasterState.Name = "comboBoxMasterState";
            this.comboBoxMasterState.Size = new System.Drawing.Size(173, 21);
            this.comboBoxMasterState.TabIndex = 20;
            this.comboBoxMasterState.SelectionChangeCommitted += new System.EventHandler(this.comboBoxMasterState_SelectionChangeCommitted);
            this.comboBoxMasterState.SelectedValueChanged += new System.EventHandler(this.comboBoxMasterState_SelectedValueChanged);
            // 
            // checkBoxAutoMove
            // 
            this.checkBoxAutoMove.AutoSize = true;
            this.checkBoxAutoMove.Checked = true;
            this.checkBoxAutoMove.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAutoMove.Location = new System.Drawing.Point(3, 41);
            this.checkBoxAutoMove.Name = "checkBoxAutoMove";
            this.checkBoxAutoMove.Size = new System.Drawing.Size(279, 17);
            this.checkBoxAutoMove.TabIndex = 21;
            this.checkBoxAutoMove.Text = "Auto move element - show relationship to master state";
            this.checkBoxAutoMove.UseVisualStyleBackColor = true;
            this.checkBoxAutoMove.CheckedChanged += new System.EventHandler(this.checkBoxAutoMove_CheckedChanged);
            // 
            // comboBoxMasterCmd
            // 
            this.comboBoxMasterCmd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMasterCmd.FormattingEnabled = true;
            this.comboBoxMasterCmd.Location = new System.Drawing.Point(103, 67);
            this.comboBoxMasterCmd.Name = "comboBoxMasterCmd";
            this.comboBoxMasterCmd.Size = new System.Drawing.Size(173, 21);
            this.comboBoxMasterCmd.TabIndex = 18;
            this.comboBoxMasterCmd.SelectionChangeCommitted += new System.EventHandler(this.comboBoxMasterCmd_SelectionChangeCommitted);
            // 
            // labelMasterCmd
            // 
            this.labelMasterCmd.AutoSize = true;
            this.labelMasterCmd.Location = new System.Drawing.Point(13, 70);
            this.labelMasterCmd.Name = "labelMasterCmd";
            this.labelMasterCmd.Size = new System.Drawing.Size(91, 13);
            this.labelMasterCmd.TabIndex = 0;
            this.labelMasterCmd.Text = "Master command:";
            // 
            // numericUpDownDisPrec
            // 
            this.numericUpDownDisPrec.Location = new System.Drawing.Point(228, 43);
            this.numericUpDownDisPrec.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDownDisPrec.Name = "numericUpDownDisPrec";
            this.numericUpDownDisPrec.Size = new System.Drawing.Size(50, 20);
            this.numericUpDownDisPrec.TabIndex = 17;
            this.numericUpDownDisPrec.Visible = false;
            this.numericUpDownDisPrec.ValueChanged += new System.EventHandler(this.numericUpDownDisPrec_ValueChanged);
            this.numericUpDownDisPrec.Leave += new System.EventHandler(this.numericUpDownDisPrec_Leave);
            // 
            // numericUpDownInc
            // 
            this.numericUpDownInc.Location = new System.Drawing.Point(228, 19);
            this.numericUpDownInc.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownInc.Name = "numericUpDownInc";
            this.numericUpDownInc.Size = new System.Drawing.Size(50, 20);
            this.numericUpDownInc.TabIndex = 15;
            this.numericUpDownInc.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownInc.Visible = false;
            this.numericUpDownInc.ValueChanged += new System.EventHandler(this.numericUpDownInc_ValueChanged);
            this.numericUpDownInc.Leave += new System.EventHandler(this.numericUpDownInc_Leave);
            // 
            // textBoxUserHigh
            // 
            this.textBoxUserHigh.Location = new System.Drawing.Point(83, 43);
            this.textBoxUserHigh.Name = "textBoxUserHigh";
            this.textBoxUserHigh.Size = new System.Drawing.Size(50, 20);
            this.textBoxUserHigh.TabIndex = 14;
            this.textBoxUserHigh.Visible = false;
            this.textBoxUserHigh.Leave += new System.EventHandler(this.textBoxUserHigh_Leave);
            this.textBoxUserHigh.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // textBoxUserLow
            // 
            this.textBoxUserLow.Location = new System.Drawing.Point(83, 19);
            this.textBoxUserLow.Name = "textBoxUserLow";
            this.textBoxUserLow.Size = new System.Drawing.Size(50, 20);
            this.textBoxUserLow.TabIndex = 13;
            this.textBoxUserLow.Visible = false;
            this.textBoxUserLow.Leave += new System.EventHandler(this.textBoxUserLow_Leave);
            this.textBoxUserLow.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelDisPrec
            // 
            this.labelDisPrec.AutoSize = true;
            this.labelDisPrec.Location = new System.Drawing.Point(140, 45);
            this.labelDisPrec.Name = "labelDisPrec";
            this.labelDisPrec.Size = new System.Drawing.Size(87, 13);
            this.labelDisPrec.TabIndex = 0;
            this.labelDisPrec.Text = "Display precsion:";
            this.labelDisPrec.Visible = false;
            // 
            // labelIncr
            // 
            this.labelIncr.AutoSize = true;
            this.labelIncr.Location = new System.Drawing.Point(140, 24);
            this.labelIncr.Name = "labelIncr";
            this.labelIncr.Size = new System.Drawing.Size(57, 13);
            this.labelIncr.TabIndex = 0;
            this.labelIncr.Text = "Increment:";
            this.labelIncr.Visible = false;
            // 
            // labelUsrHighLmt
            // 
            this.labelUsrHighLmt.AutoSize = true;
            this.labelUsrHighLmt.Location = new System.Drawing.Point(8, 45);
            this.labelUsrHighLmt.Name = "labelUsrHighLmt";
            this.labelUsrHighLmt.Size = new System.Drawing.Size(75, 13);
            this.labelUsrHighLmt.TabIndex = 0;
            this.labelUsrHighLmt.Text = "User high limit:";
            this.labelUsrHighLmt.Visible = false;
            // 
            // labelUsrLowLmt
            // 
            this.labelUsrLowLmt.AutoSize = true;
            this.labelUsrLowLmt.Location = new System.Drawing.Point(8, 24);
            this.labelUsrLowLmt.Name = "labelUsrLowLmt";
            this.labelUsrLowLmt.Size = new System.Drawing.Size(71, 13);
            this.labelUsrLowLmt.TabIndex = 0;
            this.labelUsrLowLmt.Text = "User low limit:";
            this.labelUsrLowLmt.Visible = false;
            // 
            // buttonRestorCfg
            // 
            this.buttonRestorCfg.Location = new System.Drawing.Point(161, 496);
            this.buttonRestorCfg.Name = "buttonRestorCfg";
            this.buttonRestorCfg.Size = new System.Drawing.Size(150, 23);
            this.buttonRestorCfg.TabIndex = 23;
            this.buttonRestorCfg.Text = "Restore Defaults from Config";
            this.buttonRestorCfg.UseVisualStyleBackColor = true;
            this.buttonRestorCfg.Click += new System.EventHandler(this.buttonRestorCfg_Click);
            // 
            // frmEditTuneCfg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(339, 567);
            this.Controls.Add(this.buttonRestorCfg);
            this.Controls.Add(this.groupBoxAnalogOut);
            this.Controls.Add(this.groupBoxCommon);
            this.Controls.Add(this.groupBoxDisplay);
            this.Controls.Add(this.buttonUpdateCfg);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmEditTuneCfg";
            this.Text = "Edit Tune Configuration";
            this.groupBoxDisplay.ResumeLayout(false);
            this.groupBoxDisplay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDisRank)).EndInit();
            this.groupBoxCommon.ResumeLayout(false);
            this.groupBoxCommon.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxAnalogOut.ResumeLayout(false);
            this.groupBoxAnalogOut.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDisPrec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInc)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelAlias;
        private System.Windows.Forms.Label labelUnits;
        private System.Windows.Forms.Label labelValue;
        private System.Windows.Forms.TextBox textBoxAlias;
        private System.Windows.Forms.TextBox textBoxUnit;
        private System.Windows.Forms.TextBox textBoxValue;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelElmId;
        private System.Windows.Forms.TextBox textBoxID;
        private System.Windows.Forms.Label labelElmName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelComment;
        private System.Windows.Forms.TextBox textBoxComment;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonUpdateCfg;
        private System.Windows.Forms.GroupBox groupBoxDisplay;
        private System.Windows.Forms.NumericUpDown numericUpDownDisRank;
        private System.Windows.Forms.Label labelDisRank;
        private System.Windows.Forms.Label labelParent;
        private System.Windows.Forms.ComboBox comboBoxParent;
        private System.Windows.Forms.GroupBox groupBoxCommon;
        private System.Windows.Forms.GroupBox groupBoxAnalogOut;
        private System.Windows.Forms.Label labelUsrHighLmt;
        private System.Windows.Forms.Label labelUsrLowLmt;
        private System.Windows.Forms.TextBox textBoxUserHigh;
        private System.Windows.Forms.TextBox textBoxUserLow;
        private System.Windows.Forms.Label labelDisPrec;
        private System.Windows.Forms.Label labelIncr;
        private System.Windows.Forms.NumericUpDown numericUpDownDisPrec;
        private System.Windows.Forms.NumericUpDown numericUpDownInc;
        private System.Windows.Forms.Button buttonRestorCfg;
        private System.Windows.Forms.TextBox textBoxInstrType;
        private System.Windows.Forms.Label labelInstrType;
        private System.Windows.Forms.CheckBox checkBoxWantChild;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxVisible;
        private System.Windows.Forms.CheckBox checkBoxEnabled;
        private System.Windows.Forms.Label labelValMsg;
        private System.Windows.Forms.Label labelMasterCmd;
        private System.Windows.Forms.ComboBox comboBoxMasterCmd;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelMasterState;
        private System.Windows.Forms.ComboBox comboBoxMasterState;
        private System.Windows.Forms.CheckBox checkBoxAutoMove;
    }
}
