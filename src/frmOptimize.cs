/*
 * Runs an optimization sweep of one analog-out tune element's voltage from a start value to an end
 * value in fixed steps while a chosen signal is monitored. SetOptParameters must run before the
 * dialog is used: it loads the element's limits, sweep range, increment and current Value from the
 * working tune XML, and keeps that Value so Cancel can write it back. The signal combo box sets
 * quadAcqu, which decides whether Start, Stop and Cancel work through the global quad scan object
 * or through a worker thread running the tune dialog's generic optimization. Text boxes are
 * checked on Leave against a single shared lastValue that is captured on focus. Closing only hides
 * the form, so one instance and its fields last for the owner's lifetime.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.ComponentModel;


namespace Selnotor
{
    /// <summary>
    /// Holds no sweep logic of its own; it collects and checks parameters, stores them in the
    /// working tune XML, and hands them to the quad scan object or to the owning tune dialog.
    /// </summary>
    public class frmOptimize : System.Windows.Forms.Form
    {
        // Fields
        private string origTuneVal;

        /// <summary>
        /// User limits read from UserLow and UserHigh; the start and end voltage Leave handlers
        /// clamp typed values into this range.
        /// </summary>
        public double lowV;
        public double highV;
        /// <summary>
        /// Start and end voltages parsed from the element's XML; they are only used to fill the
        /// voltage text boxes.
        /// </summary>
        public double startV;
        public double endV;
        /// <summary>
        /// System mass limits read from the quad calibration document; they stay at their default
        /// of 0 when the quad is not enabled.
        /// </summary>
        private double maxMass;
        private double minMass;
        /// <summary>
        /// Mass window handed to RunOptimization, computed in buttonStart_Click as the center m/z
        /// plus or minus halfWidth.
        /// </summary>
        private double startMass;
        private double endMass;
        /// <summary>
        /// Half of the scan width; it defaults to 5 when the width override is unchecked, which
        /// gives a 10-unit window.
        /// </summary>
        private double halfWidth;
        /// <summary>
        /// Highest m/z of the newest quad spectrum, or 1000 when there is no spectrum; it is the
        /// default center of the scan window.
        /// </summary>
        private double maxmz;
        /// <summary>
        /// Number of readings averaged per step; buttonStart_Click sets it to 1 unless the
        /// averaging override is checked.
        /// </summary>
        private int aveOptCount = 0;
        /// <summary>
        /// One snapshot shared by every editable text box: GotFocus saves the text here, and Leave
        /// restores it when validation fails or skips the check when the text is unchanged.
        /// </summary>
        private string lastValue;

        /// <summary>
        /// Owning tune dialog; it provides the optimizing flag, AutoSet, the generic optimization
        /// entry point and the scope dialog used for messages.
        /// </summary>
        private frmTuneDlg dlgTuneParent;

        public bool optRunning = false;
        /// <summary>
        /// True when the quad signal is selected, which routes Start, Stop and Cancel through
        /// GlobalClass.QuadScan instead of the generic thread.
        /// </summary>
        private bool quadAcqu = false;
        /// <summary>
        /// Element ID passed to the tune dialog as sigelementID for the generic optimization.
        /// </summary>
        private string signalID = "4601";

        #region Constructor
        // Constructor
        public frmOptimize(frmTuneDlg dlgTuneIn)
        {
            // Construction errors are shown in a message box rather than thrown, so the form can
            // exist only partly set up.
            try
            {
                dlgTuneParent = dlgTuneIn;
                // Cancels every close and hides the form instead, so the same instance can be
                // shown again with its state intact.
                this.Closing += new System.ComponentModel.CancelEventHandler(this.frmObjectDlg_Closing);

                // Windows Form Designer Generated code
                InitializeComponent();

                // The quad option goes in first only when the quad is enabled, so index 0 is the
                // quad scan when it exists and RS232 otherwise.
                if (GlobalClass.Devices.Quad_enabled)
                {
                    signalComboBox.Items.Add("Quad Scan: Averaged");
                }
                signalComboBox.Items.Add("RS232 Analog In");
                // Selecting index 0 fires signalComboBox_SelectedIndexChanged, which was wired in
                // InitializeComponent; that sets quadAcqu and enables or disables the mass
                // controls.
                signalComboBox.SelectedIndex = 0;

            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: frmOptimize() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region COMPONENTS

        /// <summary>
        /// Disposes designer components only when called with disposing true, then defers to the
        /// base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.GroupBox stdctrlGroupBox;
        private System.Windows.Forms.GroupBox sltctrlGroupBox;
        private System.Windows.Forms.Label labelElmId;
        private System.Windows.Forms.Label labelAlias;
        private System.Windows.Forms.Label startVLabel;
        private System.Windows.Forms.TextBox aliasTextBox;
        private System.Windows.Forms.TextBox elementIDTextBox;
        private System.Windows.Forms.Label incrLabel;
        private System.Windows.Forms.Label endVLabel;
        private System.Windows.Forms.TextBox increTextBox;
        private System.Windows.Forms.TextBox endVTextBox;
        private System.Windows.Forms.TextBox startVTextBox;
        private System.Windows.Forms.CheckBox aveCheckBox;
        private System.Windows.Forms.CheckBox widthCheckBox;
        private System.Windows.Forms.CheckBox mzCheckBox;
        private System.Windows.Forms.CheckBox autoCheckBox;
        private System.Windows.Forms.TextBox aveTextBox;
        private System.Windows.Forms.TextBox widthTextBox;
        private System.Windows.Forms.TextBox mzTextBox;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label signalLabel;
        private System.Windows.Forms.ComboBox signalComboBox;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.Label labelStartMsg;

        /// <summary>
        /// Designer layout; mzTextBox and widthTextBox share massscanTextBox_Leave, and every
        /// editable box shares the GotFocus and KeyUp handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager c = new System.ComponentModel.ComponentResourceManager(typeof(frmOptimize));
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.stdctrlGroupBox = new System.Windows.Forms.GroupBox();
            this.signalLabel = new System.Windows.Forms.Label();
            this.signalComboBox = new System.Windows.Forms.ComboBox();
            this.increTextBox = new System.Windows.Forms.TextBox();
            this.endVTextBox = new System.Windows.Forms.TextBox();
            this.startVTextBox = new System.Windows.Forms.TextBox();
            this.aliasTextBox = new System.Windows.Forms.TextBox();
            this.elementIDTextBox = new System.Windows.Forms.TextBox();
            this.incrLabel = new System.Windows.Forms.Label();
            this.endVLabel = new System.Windows.Forms.Label();
            this.startVLabel = new System.Windows.Forms.Label();
            this.labelAlias = new System.Windows.Forms.Label();
            this.labelElmId = new System.Windows.Forms.Label();
            this.sltctrlGroupBox = new System.Windows.Forms.GroupBox();
            this.aveCheckBox = new System.Windows.Forms.CheckBox();
            this.widthCheckBox = new System.Windows.Forms.CheckBox();
            this.mzCheckBox = new System.Windows.Forms.CheckBox();
            this.autoCheckBox = new System.Windows.Forms.CheckBox();
            this.aveTextBox = new System.Windows.Forms.TextBox();
            this.widthTextBox = new System.Windows.Forms.TextBox();
            this.mzTextBox = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.labelStartMsg = new System.Windows.Forms.Label();
            this.stdctrlGroupBox.SuspendLayout();
            this.sltctrlGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonStart
            // 
            this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStart.Location = new System.Drawing.Point(4, 335);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(75, 23);
            this.buttonStart.TabIndex = 15;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStop.Enabled = false;
            this.buttonStop.Location = new System.Drawing.Point(83, 335);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(75, 23);
            this.buttonStop.TabIndex = 16;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // stdctrlGroupBox
            // 
            this.stdctrlGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stdctrlGroupBox.Controls.Add(this.signalLabel);
            this.stdctrlGroupBox.Controls.Add(this.signalComboBox);
            this.stdctrlGroupBox.Controls.Add(this.increTextBox);
            this.stdctrlGroupBox.Controls.Add(this.endVTextBox);
            this.stdctrlGroupBox.Controls.Add(this.startVTextBox);
            this.stdctrlGroupBox.Controls.Add(this.aliasTextBox);
            this.stdctrlGroupBox.Controls.Add(this.elementIDTextBox);
            this.stdctrlGroupBox.Controls.Add(this.incrLabel);
            this.stdctrlGroupBox.Controls.Add(this.endVLabel);
            this.stdctrlGroupBox.Controls.Add(this.startVLabel);
            this.stdctrlGroupBox.Controls.Add(this.labelAlias);
            this.stdctrlGroupBox.Controls.Add(this.labelElmId);
            this.stdctrlGroupBox.Location = new System.Drawing.Point(12, 12);
            this.stdctrlGroupBox.Name = "stdctrlGroupBox";
            this.stdctrlGroupBox.Size = new System.Drawing.Size(297, 179);
            this.stdctrlGroupBox.TabIndex = 22;
            this.stdctrlGroupBox.TabStop = false;
            this.stdctrlGroupBox.Text = "Standard controls";
            // 
            // signalLabel
            // 
            this.signalLabel.AutoSize = true;
            this.signalLabel.Location = new System.Drawing.Point(16, 146);
            this.signalLabel.Name = "signalLabel";
            this.signalLabel.Size = new System.Drawing.Size(89, 13);
            this.signalLabel.TabIndex = 7;
            this.signalLabel.Text = "Monitored Signal:";
            // 
            // signalComboBox
            // 
            this.signalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.signalComboBox.FormattingEnabled = true;
            this.signalComboBox.Location = new System.Drawing.Point(117, 143);
            this.signalComboBox.Name = "signalComboBox";
            this.signalComboBox.Size = new System.Drawing.Size(167, 21);
            this.signalComboBox.TabIndex = 6;
            this.signalComboBox.SelectedIndexChanged += new System.EventHandler(this.signalComboBox_SelectedIndexChanged);
            // 
            // increTextBox
            // 
            this.increTextBox.Location = new System.Drawing.Point(117, 117);
            this.increTextBox.Name = "increTextBox";
            this.increTextBox.Size = new System.Drawing.Size(72, 20);
            this.increTextBox.TabIndex = 5;
            this.increTextBox.GotFocus += new System.EventHandler(this.anyTextBox_GotFocus);
            this.increTextBox.Leave += new System.EventHandler(this.increTextBox_Leave);
            this.increTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // endVTextBox
            // 
            this.endVTextBox.Location = new System.Drawing.Point(117, 91);
            this.endVTextBox.Name = "endVTextBox";
            this.endVTextBox.Size = new System.Drawing.Size(72, 20);
            this.endVTextBox.TabIndex = 4;
            this.endVTextBox.GotFocus += new System.EventHandler(this.anyTextBox_GotFocus);
            this.endVTextBox.Leave += new System.EventHandler(this.endVTextBox_Leave);
            this.endVTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // startVTextBox
            // 
            this.startVTextBox.Location = new System.Drawing.Point(117, 65);
            this.startVTextBox.Name = "startVTextBox";
            this.startVTextBox.Size = new System.Drawing.Size(72, 20);
            this.startVTextBox.TabIndex = 3;
            this.startVTextBox.GotFocus += new System.EventHandler(this.anyTextBox_GotFocus);
            this.startVTextBox.Leave += new System.EventHandler(this.startVTextBox_Leave);
            this.startVTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // aliasTextBox
            // 
            this.aliasTextBox.Enabled = false;
            this.aliasTextBox.Location = new System.Drawing.Point(117, 39);
            this.aliasTextBox.Name = "aliasTextBox";
            this.aliasTextBox.Size = new System.Drawing.Size(174, 20);
            this.aliasTextBox.TabIndex = 2;
            // 
            // elementIDTextBox
            // 
            this.elementIDTextBox.Enabled = false;
            this.elementIDTextBox.Location = new System.Drawing.Point(117, 13);
            this.elementIDTextBox.Name = "elementIDTextBox";
            this.elementIDTextBox.Size = new System.Drawing.Size(72, 20);
            this.elementIDTextBox.TabIndex = 1;
            // 
            // incrLabel
            // 
            this.incrLabel.AutoSize = true;
            this.incrLabel.Location = new System.Drawing.Point(16, 120);
            this.incrLabel.Name = "incrLabel";
            this.incrLabel.Size = new System.Drawing.Size(57, 13);
            this.incrLabel.TabIndex = 5;
            this.incrLabel.Text = "Increment:";
            // 
            // endVLabel
            // 
            this.endVLabel.AutoSize = true;
            this.endVLabel.Location = new System.Drawing.Point(16, 94);
            this.endVLabel.Name = "endVLabel";
            this.endVLabel.Size = new System.Drawing.Size(67, 13);
            this.endVLabel.TabIndex = 4;
            this.endVLabel.Text = "End voltage:";
            // 
            // startVLabel
            // 
            this.startVLabel.AutoSize = true;
            this.startVLabel.Location = new System.Drawing.Point(16, 68);
            this.startVLabel.Name = "startVLabel";
            this.startVLabel.Size = new System.Drawing.Size(70, 13);
            this.startVLabel.TabIndex = 3;
            this.startVLabel.Text = "Start voltage:";
            // 
            // labelAlias
            // 
            this.labelAlias.AutoSize = true;
            this.labelAlias.Location = new System.Drawing.Point(16, 42);
            this.labelAlias.Name = "labelAlias";
            this.labelAlias.Size = new System.Drawing.Size(32, 13);
            this.labelAlias.TabIndex = 2;
            this.labelAlias.Text = "Alias:";
            // 
            // labelElmId
            // 
            this.labelElmId.AutoSize = true;
            this.labelElmId.Location = new System.Drawing.Point(16, 16);
            this.labelElmId.Name = "labelElmId";
            this.labelElmId.Size = new System.Drawing.Size(62, 13);
            this.labelElmId.TabIndex = 1;
            this.labelElmId.Text = "Element ID:";
            // 
            // sltctrlGroupBox
            // 
            this.sltctrlGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sltctrlGroupBox.Controls.Add(this.aveCheckBox);
            this.sltctrlGroupBox.Controls.Add(this.widthCheckBox);
            this.sltctrlGroupBox.Controls.Add(this.mzCheckBox);
            this.sltctrlGroupBox.Controls.Add(this.autoCheckBox);
            this.sltctrlGroupBox.Controls.Add(this.aveTextBox);
            this.sltctrlGroupBox.Controls.Add(this.widthTextBox);
            this.sltctrlGroupBox.Controls.Add(this.mzTextBox);
            this.sltctrlGroupBox.Location = new System.Drawing.Point(12, 197);
            this.sltctrlGroupBox.Name = "sltctrlGroupBox";
            this.sltctrlGroupBox.Size = new System.Drawing.Size(297, 128);
            this.sltctrlGroupBox.TabIndex = 23;
            this.sltctrlGroupBox.TabStop = false;
            this.sltctrlGroupBox.Text = "Manual override controls:";
            // 
            // aveCheckBox
            // 
            this.aveCheckBox.AutoSize = true;
            this.aveCheckBox.Location = new System.Drawing.Point(19, 99);
            this.aveCheckBox.Name = "aveCheckBox";
            this.aveCheckBox.Size = new System.Drawing.Size(77, 17);
            this.aveCheckBox.TabIndex = 13;
            this.aveCheckBox.Text = "Averaging:";
            this.aveCheckBox.UseVisualStyleBackColor = true;
            // 
            // widthCheckBox
            // 
            this.widthCheckBox.AutoSize = true;
            this.widthCheckBox.Location = new System.Drawing.Point(19, 73);
            this.widthCheckBox.Name = "widthCheckBox";
            this.widthCheckBox.Size = new System.Drawing.Size(82, 17);
            this.widthCheckBox.TabIndex = 11;
            this.widthCheckBox.Text = "Scan width:";
            this.widthCheckBox.UseVisualStyleBackColor = true;
            // 
            // mzCheckBox
            // 
            this.mzCheckBox.AutoSize = true;
            this.mzCheckBox.Location = new System.Drawing.Point(19, 47);
            this.mzCheckBox.Name = "mzCheckBox";
            this.mzCheckBox.Size = new System.Drawing.Size(80, 17);
            this.mzCheckBox.TabIndex = 9;
            this.mzCheckBox.Text = "m/z center:";
            this.mzCheckBox.UseVisualStyleBackColor = true;
            // 
            // autoCheckBox
            // 
            this.autoCheckBox.AutoSize = true;
            this.autoCheckBox.Location = new System.Drawing.Point(19, 21);
            this.autoCheckBox.Name = "autoCheckBox";
            this.autoCheckBox.Size = new System.Drawing.Size(145, 17);
            this.autoCheckBox.TabIndex = 8;
            this.autoCheckBox.Text = "Auto update tune values:";
            this.autoCheckBox.UseVisualStyleBackColor = true;
            this.autoCheckBox.CheckedChanged += new System.EventHandler(this.autoCheckBox_CheckedChanged);
            // 
            // aveTextBox
            // 
            this.aveTextBox.Location = new System.Drawing.Point(117, 97);
            this.aveTextBox.Name = "aveTextBox";
            this.aveTextBox.Size = new System.Drawing.Size(72, 20);
            this.aveTextBox.TabIndex = 14;
            this.aveTextBox.GotFocus += new System.EventHandler(this.anyTextBox_GotFocus);
            this.aveTextBox.Leave += new System.EventHandler(this.aveTextBox_Leave);
            this.aveTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // widthTextBox
            // 
            this.widthTextBox.Location = new System.Drawing.Point(117, 71);
            this.widthTextBox.Name = "widthTextBox";
            this.widthTextBox.Size = new System.Drawing.Size(72, 20);
            this.widthTextBox.TabIndex = 12;
            this.widthTextBox.GotFocus += new System.EventHandler(this.anyTextBox_GotFocus);
            this.widthTextBox.Leave += new System.EventHandler(this.massscanTextBox_Leave);
            this.widthTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // mzTextBox
            // 
            this.mzTextBox.Location = new System.Drawing.Point(117, 45);
            this.mzTextBox.Name = "mzTextBox";
            this.mzTextBox.Size = new System.Drawing.Size(72, 20);
            this.mzTextBox.TabIndex = 10;
            this.mzTextBox.GotFocus += new System.EventHandler(this.anyTextBox_GotFocus);
            this.mzTextBox.Leave += new System.EventHandler(this.massscanTextBox_Leave);
            this.mzTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(162, 335);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // buttonExit
            // 
            this.buttonExit.Location = new System.Drawing.Point(241, 335);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(75, 23);
            this.buttonExit.TabIndex = 24;
            this.buttonExit.Text = "Exit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // labelStartMsg
            // 
            this.labelStartMsg.AutoSize = true;
            this.labelStartMsg.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelStartMsg.Location = new System.Drawing.Point(7, 359);
            this.labelStartMsg.Name = "labelStartMsg";
            this.labelStartMsg.Size = new System.Drawing.Size(307, 13);
            this.labelStartMsg.TabIndex = 25;
            this.labelStartMsg.Text = "Tune dialog and Quad Test dialog inaccessible when optimizing";
            // 
            // frmOptimize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(321, 370);
            this.Controls.Add(this.labelStartMsg);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.sltctrlGroupBox);
            this.Controls.Add(this.stdctrlGroupBox);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonStop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(c.GetObject("$this.Icon")));
            this.Name = "frmOptimize";
            this.Text = "Optimize Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmOptimize_FormClosing);
            this.stdctrlGroupBox.ResumeLayout(false);
            this.stdctrlGroupBox.PerformLayout();
            this.sltctrlGroupBox.ResumeLayout(false);
            this.sltctrlGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        #region ATTRIBUTES

        // Attribute strings for frmOptimizeDlg
        public string elementID
        {
            // These properties read the live text boxes without validation; callers parse them
            // with Double.Parse or Convert, which throw on text that is not a number.
            get { return elementIDTextBox.Text; }
        }

        public string Alias
        {
            get { return aliasTextBox.Text; }
        }

        public string startVS
        {
            get { return startVTextBox.Text; }
        }

        public string endVS
        {
            get { return endVTextBox.Text; }
        }

        public string increS
        {
            get { return increTextBox.Text; }
        }

        public string mzS
        {
            get { return mzTextBox.Text; }
        }

        public string widthS
        {
            get { return widthTextBox.Text; }
        }

        public string aveS
        {
            get { return aveTextBox.Text; }
        }

        #endregion

        #region EVENT_HANDLERS

        /// <summary>
        /// Stops the close and hides the form, so Close calls from Exit and Cancel only hide the
        /// dialog.
        /// </summary>
        private void frmObjectDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Visible = false;
            e.Cancel = true;
        }

        /// <summary>
        /// Returns the buttons to idle (Start and Exit on, Stop off) and turns the scope dialog's
        /// file menu back on; buttonStart_Click also calls it when the user declines or the quad is
        /// not scanning.
        /// </summary>
        public void OnOptFinished()
        {
            this.buttonStart.Enabled = this.buttonExit.Enabled = true;
            buttonStop.Enabled = false;
            dlgTuneParent.dlgScopeOpt.EnableToggelFileMenu(true);
        }
        #endregion

        #region PUBLIC_METHODS

        // Call this method to update the form's info when the user opens
        public void SetOptParameters(string ID)
        {
            // Any failure, including an ID with no matching element, ends in a message box and
            // leaves the fields set so far unchanged.
            try
            {
                //Find the max mz value from the current spectrum
                if (GlobalClass.QuadScan != null && GlobalClass.QuadScan.QuadSpecList.Count != 0)
                {
                    // Uses the last spectrum in QuadSpecList as the newest one for the default
                    // window center.
                    maxmz = GlobalClass.QuadScan.QuadSpecList[GlobalClass.QuadScan.QuadSpecList.Count - 1].Maxmz;
                }
                else
                {
                    maxmz = 1000d;
                }
                elementIDTextBox.Text = ID;
                string xpath = "//SelnotorElement[ElementID =\"" + elementID + "\"]";
                XmlNode node = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath);
                // Rejects elements that have no AnalogOut section, because the limits and range
                // below are read only from that section.
                if (node.SelectSingleNode("./IOType/AnalogOut") == null)
                {
                    throw new Exception("An illegal string ID not representing an Analog Out was passed to the method.");
                }
                aliasTextBox.Text = node.SelectSingleNode("./Alias").InnerText;
                lowV = Double.Parse(node.SelectSingleNode("./IOType/AnalogOut/UserLow").InnerText);
                highV = Double.Parse(node.SelectSingleNode("./IOType/AnalogOut/UserHigh").InnerText);
                startV = Double.Parse(node.SelectSingleNode("./IOType/AnalogOut/StartVoltage").InnerText);
                endV = Double.Parse(node.SelectSingleNode("./IOType/AnalogOut/EndVoltage").InnerText);
                startVTextBox.Text = startV.ToString();
                endVTextBox.Text = endV.ToString();
                increTextBox.Text = node.SelectSingleNode("./IOType/AnalogOut/OptimizeIncrement").InnerText;

                // Defaults are written only while the form is hidden, so refreshing an open dialog
                // keeps the user's m/z, width and averaging entries.
                if (!this.Visible)
                {
                    mzTextBox.Text = maxmz.ToString();
                    widthTextBox.Text = "5";
                    aveTextBox.Text = "1";
                }

                // The mass limits come from the quad calibration document and are read only when
                // the quad device is enabled.
                if (GlobalClass.Devices.Quad_enabled)
                {
                    xpath = "//Q_Cal/Qcal_Config";
                    XmlNode qnode = GlobalClass.XmlCalQuadDoc.SelectSingleNode(xpath);
                    minMass = Convert.ToDouble(qnode.SelectSingleNode("./Q_System_Min_Mass").InnerText);
                    maxMass = Convert.ToDouble(qnode.SelectSingleNode("./Q_System_Max_Mass").InnerText);
                }
                // Read last, so the saved original value changes only if every earlier read
                // succeeded.
                origTuneVal = node.SelectSingleNode("./Value").InnerText;
            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: SetOptParameters() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        #endregion

        #region PRIVATE_CONTROLS_METHODS

        /// <summary>
        /// Ends an optimization by putting the element back to the Value saved in SetOptParameters,
        /// then hides the dialog.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (quadAcqu)
            {
                // Acts only when a quad optimization is still running with the quad signal
                // selected; otherwise it just resets buttons and closes.
                if (GlobalClass.QuadScan != null && signalComboBox.SelectedItem.ToString() == "Quad Scan: Averaged" && GlobalClass.QuadScan.Optimize)
                {
                    // First set SpecCount to 0
                    GlobalClass.QuadScan.SpecCount = 0;
                    // The scan is stopped before the scan document and voltage are restored, and
                    // it is restarted only after they are both in place.
                    GlobalClass.QuadScan.StopQuadScan();

                    // Set Optimize to false to begin restoring XmlDoc.
                    GlobalClass.QuadScan.Optimize = false;
                    // Puts back the scan settings the quad scan object saved in xmlBackupScanDoc
                    // before the optimization changed them.
                    GlobalClass.XmlScanQuadDoc = GlobalClass.QuadScan.xmlBackupScanDoc;

                    string xpath = "//SelnotorElement[ElementID =\"" + elementID + "\"]";
                    XmlNode node = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath);
                    // The sweep wrote every step into Value, so the value from before it is sent back.
                    string voltage = origTuneVal;
                    GlobalClass.UpdateVoltage(elementID, voltage, true);
                    dlgTuneParent.OnSomeOneChangedGlobalTune(elementID);
                    GlobalClass.QuadScan.StartQuadScan();
                }
            }
            else
            {
                // In generic mode, the restore runs only while the tune dialog still reports an
                // optimization in progress.
                if (this.dlgTuneParent.optimizing)
                {
                    string xPath = "//SelnotorElement[ElementID =\"" + this.elementID + "\"]";
                    XmlNode node = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);
                    // Writes the original value back under a lock on the element node, the same
                    // object buttonStart_Click locks when it writes the sweep range.
                    lock (node)
                    {
                        node.SelectSingleNode("./Value").InnerText = origTuneVal;
                    }

                    dlgTuneParent.optimizing = false;
                    // Element IDs 2600 to 2699 are sent through the RS232 path and all other IDs
                    // through UpdateVoltage; for example, 2650 goes to RS232 and 1500 does not.
                    if (Int32.Parse(elementID) >= 2600 && Int32.Parse(elementID) < 2700)
                    {
                        GlobalClass.UpdateVoltageRS232(elementID, origTuneVal);
                    }
                    else
                    {
                        GlobalClass.UpdateVoltage(elementID, origTuneVal, true);
                    }
                    dlgTuneParent.OnSomeOneChangedGlobalTune(elementID);
                    dlgTuneParent.dlgScopeOpt.ShowMessage("Optimization canceled.");
                    // Cleared once restored, so the saved value is used for only one cancel.
                    origTuneVal = null;
                }
            }
            this.buttonStart.Enabled = this.buttonExit.Enabled = true;
            this.buttonStop.Enabled = false;
            // Close is caught by frmObjectDlg_Closing, so this hides the dialog.
            this.Close();
        }

        /// <summary>
        /// Starts an optimization: it sorts the range, stores it in the working tune XML, then
        /// either starts the quad optimization or hands parameters to a worker thread.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            this.buttonStart.Enabled = false;
            this.buttonExit.Enabled = false;
            this.buttonStop.Enabled = true;
            string tempS;
            // Puts the range in ascending order; for example, start 10 and end 2 become start 2
            // and end 10. This parse throws if either box is not a number.
            if (Double.Parse(startVS) > Double.Parse(endVS))
            {
                tempS = startVS;
                this.startVTextBox.Text = endVS;
                this.endVTextBox.Text = tempS;
            }
            // The averaging count comes from the text box only when its override is checked, and
            // is 1 otherwise.
            if (aveCheckBox.Checked)
            {
                this.aveOptCount = Convert.ToInt32(this.aveTextBox.Text);
            }
            else
            {
                this.aveOptCount = 1;
            }
            String xPath = "//SelnotorElement[ElementID =\"" + this.elementID + "\"]";
            XmlNode node = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);
            // The sorted range and increment are saved into the element's XML before either
            // optimization path starts.
            lock (node)
            {
                node.SelectSingleNode("./IOType/AnalogOut/StartVoltage").InnerText = this.startVTextBox.Text;
                node.SelectSingleNode("./IOType/AnalogOut/EndVoltage").InnerText = this.endVTextBox.Text;
                node.SelectSingleNode("./IOType/AnalogOut/OptimizeIncrement").InnerText = this.increTextBox.Text;
            }
            DialogResult result;
            // When the optics report no connection, the user can go on or back out; backing out
            // resets the buttons through OnOptFinished.
            if (!NIClass.IsOptConnected)
            {
                result = MessageBox.Show(this, "Optics are not connected. Do you still wish to run optimization?", "Selnotor", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.No)
                {
                    OnOptFinished();
                    return;
                }
            }
            // The quad path needs a scan already running, and it refuses to start while another
            // quad optimization is active.
            if (this.quadAcqu)
            {
                if (GlobalClass.QuadScan.IsScanning)
                {
                    if (GlobalClass.QuadScan.Optimize)
                    {
                        MessageBox.Show(this, "Cannot run more than one Optimize at a time.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    //Calculate the scan mass range based on user input.
                    if (widthCheckBox.Checked)
                    {
                        // A width of 8 gives a halfWidth of 4; when unchecked it is 5, a window of
                        // 10.
                        halfWidth = Convert.ToDouble(widthS) / 2.00d;
                    }
                    else
                    {
                        halfWidth = 5d;
                    }

                    // A user-given center is used as typed, since the m/z Leave handler already
                    // checked the window against the mass limits; the default center is clipped to
                    // minMass and maxMass instead.
                    if (mzCheckBox.Checked)
                    {
                        startMass = Convert.ToDouble(mzS) - halfWidth;
                        endMass = Convert.ToDouble(mzS) + halfWidth;
                    }
                    else
                    {
                        // For example, with maxmz 1000, halfWidth 5 and maxMass 1000, the window
                        // is 995 to 1000 after clipping.
                        startMass = maxmz - halfWidth;
                        endMass = maxmz + halfWidth;
                        if (startMass < minMass)
                        {
                            startMass = minMass;
                        }
                        if (endMass > maxMass)
                        {
                            endMass = maxMass;
                        }
                    }

                    //Check the "auto update" setting here
                    if (autoCheckBox.Checked)
                    {
                        // AutoSet tells the quad scan object whether to apply the result on its
                        // own; it is set before RunOptimization is called.
                        GlobalClass.QuadScan.AutoSet = true;
                    }
                    else
                    {
                        GlobalClass.QuadScan.AutoSet = false;
                    }
                    // Start Optimization

                    GlobalClass.QuadScan.RunOptimization(elementID, Alias, startVS, endVS, increS, startMass, endMass, aveOptCount);
                }
                else
                {
                    // Tells the user the quad is not scanning and returns the buttons to idle.
                    MessageBox.Show(this, "Quadrupole must be scanning to run optimization.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    OnOptFinished();
                }
            }
            else
            {
                // The generic path also allows only one optimization at a time, using the tune
                // dialog's optimizing flag.
                if (dlgTuneParent.optimizing)
                {
                    MessageBox.Show(this, "Cannot run more than one Optimize at a time.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (autoCheckBox.Checked)
                {
                    dlgTuneParent.AutoSet = true;
                }
                else
                {
                    dlgTuneParent.AutoSet = false;
                }
                // The tune dialog's fields must all be set before the thread starts, because
                // RunGenericOptimization takes no arguments and reads its inputs from there.
                dlgTuneParent.optelementID = elementID;
                dlgTuneParent.optAve = aveOptCount;
                dlgTuneParent.sigelementID = signalID;
                // Runs the sweep on a separate thread so the dialog stays responsive; Stop and
                // Cancel work with it through dlgTuneParent.optimizing.
                Thread newthread = new Thread(dlgTuneParent.RunGenericOptimization);
                newthread.Start();
            }
            // Tells the tune dialog the element changed; this is skipped on the early returns
            // above.
            dlgTuneParent.OnSomeOneChangedGlobalTune(elementID);
        }

        /// <summary>
        /// Stops an optimization without closing the dialog; the buttons are reset first, so they
        /// are idle even if the restore fails.
        /// </summary>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            try
            {
                buttonStop.Enabled = false;
                this.buttonStart.Enabled = this.buttonExit.Enabled = true;
                string xpath;
                if (quadAcqu)
                {
                    // The quad restore here matches btnCancel_Click: stop scan, clear Optimize,
                    // restore the scan document, send origTuneVal, notify, restart.
                    if (GlobalClass.QuadScan != null && signalComboBox.SelectedItem.ToString() == "Quad Scan: Averaged" && GlobalClass.QuadScan.Optimize)
                    {
                        // First set specCount to 0.
                        GlobalClass.QuadScan.SpecCount = 0;

                        GlobalClass.QuadScan.StopQuadScan();

                        // Set Optimize to false to begin restoring XmlDoc.
                        GlobalClass.QuadScan.Optimize = false;
                        GlobalClass.XmlScanQuadDoc = GlobalClass.QuadScan.xmlBackupScanDoc;

                        xpath = "//SelnotorElement[ElementID =\"" + elementID + "\"]";
                        XmlNode node = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath);
                        string voltage = origTuneVal;
                        GlobalClass.UpdateVoltage(elementID, voltage, true);
                        dlgTuneParent.OnSomeOneChangedGlobalTune(elementID);
                        GlobalClass.QuadScan.StartQuadScan();
                    }
                }
                else
                {
                    // Unlike Cancel, the generic stop restores the tune dialog's oldOptValue
                    // rather than this form's saved original value, and it leaves the XML Value
                    // alone.
                    if (this.dlgTuneParent.optimizing)
                    {
                        this.dlgTuneParent.optimizing = false;
                        string voltage = this.dlgTuneParent.oldOptValue;
                        // The same 2600 to 2699 range picks the RS232 path as in btnCancel_Click.
                        if (Int32.Parse(this.elementID) >= 2600 && Int32.Parse(this.elementID) < 2700)
                        {
                            GlobalClass.UpdateVoltageRS232(this.elementID, voltage);
                        }
                        else
                        {
                            GlobalClass.UpdateVoltage(this.elementID, voltage, true);
                        }
                        dlgTuneParent.OnSomeOneChangedGlobalTune(elementID);
                        dlgTuneParent.dlgScopeOpt.ShowMessage("Optimization stopped.");
                    }
                }
            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: buttonStop_Click() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unchanged text skips the checks; text that is not a number reverts to the value saved on
        /// focus; numbers outside the user limits are clamped with a beep.
        /// </summary>
        private void startVTextBox_Leave(object sender, EventArgs e)
        {
            try
            {

                if (startVTextBox.Text == lastValue)
                {
                    return;
                }

                Double result;
                if (!GlobalClass.ValidateTxtBoxForDouble(startVTextBox, out result))
                {
                    startVTextBox.Text = lastValue;
                    return;
                }

                // With lowV 0 and highV 100, entering 150 gives 100 and entering -5 gives 0.
                if (Convert.ToDouble(startVS) < lowV)
                {
                    startVTextBox.Text = lowV.ToString();
                    Console.Beep();
                }
                if (Convert.ToDouble(startVS) > highV)
                {
                    startVTextBox.Text = highV.ToString();
                    Console.Beep();
                }

                // Stores the parsed value as typed, before any clamp.
                lastValue = result.ToString();
            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: startVTextBox_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Closing only hides the form; if an optimization is running, frmOptimize_FormClosing asks
        /// first.
        /// </summary>
        private void buttonExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Same checks as the start voltage: revert text that is not a number, clamp to lowV and
        /// highV with a beep.
        /// </summary>
        private void endVTextBox_Leave(object sender, EventArgs e)
        {
            try
            {
                if (endVTextBox.Text == lastValue)
                {
                    return;
                }

                Double result;
                if (!GlobalClass.ValidateTxtBoxForDouble(endVTextBox, out result))
                {
                    endVTextBox.Text = lastValue;
                    return;
                }

                if (Convert.ToDouble(endVS) > highV)
                {
                    endVTextBox.Text = highV.ToString();
                    Console.Beep();
                }
                if (Convert.ToDouble(endVS) < lowV)
                {
                    endVTextBox.Text = lowV.ToString();
                    Console.Beep();
                }

                lastValue = result.ToString();
            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: endVTextBox_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The increment must be a number greater than zero; zero or a negative value is replaced
        /// with 1 and a beep.
        /// </summary>
        private void increTextBox_Leave(object sender, EventArgs e)
        {
            try
            {
                if (increTextBox.Text == lastValue)
                {
                    return;
                }

                Double result;
                if (!GlobalClass.ValidateTxtBoxForDouble(increTextBox, out result))
                {
                    increTextBox.Text = lastValue;
                    return;
                }
                if (Convert.ToDouble(increTextBox.Text) <= 0)
                {
                    increTextBox.Text = "1";
                    Console.Beep();
                    return;
                }

                lastValue = result.ToString();
            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: increTextBox_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void autoCheckBox_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shared by the m/z and width boxes; it always checks the pair together, so the whole
        /// window must fit inside the system mass limits.
        /// </summary>
        private void massscanTextBox_Leave(object sender, EventArgs e)
        {
            try
            {
                TextBox tempTB = (TextBox)sender;
                if (tempTB.Text == lastValue)
                {
                    return;
                }

                Double result;
                if (!GlobalClass.ValidateTxtBoxForDouble(tempTB, out result))
                {
                    tempTB.Text = lastValue;
                    return;
                }

                // With minMass 2, maxMass 300 and width 10, the m/z center must be from 7 to 295.
                double halfwidth = Convert.ToDouble(widthS) / 2;
                if (Convert.ToDouble(mzS) < minMass + halfwidth || Convert.ToDouble(mzS) > maxMass - halfwidth)
                {
                    // A failed check restores the box that lost focus, shows an error and puts
                    // focus back on it.
                    tempTB.Text = lastValue;
                    MessageBox.Show(this, "Error: m/z and the whole scan width must be within the valid mass range.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    tempTB.Focus();
                    return;
                }
                lastValue = result.ToString();
            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: massscanTextBox_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Averaging must be a whole number of at least 1; values below 1 become 1 with a beep.
        /// </summary>
        private void aveTextBox_Leave(object sender, EventArgs e)
        {
            try
            {
                if (aveTextBox.Text == lastValue)
                {
                    return;
                }

                int result;
                if (!GlobalClass.ValidateTxtBoxForInt(aveTextBox, out result))
                {
                    aveTextBox.Text = lastValue;
                    return;
                }
                if (Convert.ToInt32(aveTextBox.Text) < 1)
                {
                    aveTextBox.Text = "1";
                    Console.Beep();
                    return;
                }

                lastValue = result.ToString();
            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: aveTextBox_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves the text on entry so the Leave handlers can tell whether it changed and can revert
        /// bad input.
        /// </summary>
        private void anyTextBox_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TextBox sendertextbox = (TextBox)sender;
                lastValue = sendertextbox.Text;
            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: anyTextBox_GotFocus() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enter moves focus to the next control in tab order, skipping labels, so the value is
        /// committed through its Leave handler.
        /// </summary>
        private void anyTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    Control c = this.GetNextControl((Control)sender, true);
                    if (c != null)
                    {
                        while (c is Label)
                        {
                            c = this.GetNextControl(c, true);
                        }
                        if (c != null)
                        {
                            c.Focus();
                        }
                    }
                }

            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: anyTextBox_KeyUp() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Choosing RS232 turns off the m/z and width overrides, which only the quad path uses; any
        /// other choice turns them on and selects quad mode.
        /// </summary>
        private void signalComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (signalComboBox.SelectedItem.ToString() == "RS232 Analog In")
                {
                    this.mzCheckBox.Enabled = false;
                    this.mzTextBox.Enabled = false;
                    this.widthCheckBox.Enabled = false;
                    this.widthTextBox.Enabled = false;
                    this.quadAcqu = false;
                }
                else
                {
                    this.mzCheckBox.Enabled = true;
                    this.mzTextBox.Enabled = true;
                    this.widthCheckBox.Enabled = true;
                    this.widthTextBox.Enabled = true;
                    this.quadAcqu = true;
                }
            }
            catch (System.Exception err)
            {
                MessageBox.Show(this, "Error: signalComboBox select - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Asks for confirmation only while a generic optimization is running; quad optimizations
        /// are not checked here.
        /// </summary>
        private void frmOptimize_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (dlgTuneParent.optimizing)
            {
                Console.Beep();
                DialogResult dgr = MessageBox.Show(this, "Optimize is currently running.\nClosing the dialog will stop the optimization.\n\nDo you still want to close the dialog?", "Selnotor", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dgr == DialogResult.No)
                {
                    // Declining cancels the close and sets Visible back to true so the dialog
                    // stays on screen.
                    e.Cancel = true;
                    this.Visible = true;
                    return;
                }
                else
                {
                    // Confirming runs the cancel path, which restores the original voltage and
                    // hides the dialog.
                    this.btnCancel_Click(null, null);
                }
            }
        }

        #endregion

    }
}
