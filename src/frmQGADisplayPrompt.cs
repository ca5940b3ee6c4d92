/*
 * Asks whether the QGA graph should be shown by scan or by time, using two radio buttons with Scan
 * checked at start. OK only closes the form. The caller reads the choice afterwards through
 * ScanSelected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selnotor
{
	public class frmQGADisplayPrompt : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBoxdisplayType;
		private System.Windows.Forms.RadioButton radioButtonTime;
		private System.Windows.Forms.RadioButton radioButtonScan;
		private System.Windows.Forms.Button buttonOK;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.groupBoxdisplayType = new System.Windows.Forms.GroupBox();
			this.radioButtonTime = new System.Windows.Forms.RadioButton();
			this.radioButtonScan = new System.Windows.Forms.RadioButton();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBoxdisplayType.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxdisplayType
			// 
			this.groupBoxdisplayType.Controls.Add(this.radioButtonTime);
			this.groupBoxdisplayType.Controls.Add(this.radioButtonScan);
			this.groupBoxdisplayType.Location = new System.Drawing.Point(32, 6);
			this.groupBoxdisplayType.Name = "groupBoxdisplayType";
			this.groupBoxdisplayType.Size = new System.Drawing.Size(128, 42);
			this.groupBoxdisplayType.TabIndex = 2;
			this.groupBoxdisplayType.TabStop = false;
			this.groupBoxdisplayType.Text = "Display QGA graph as:";
			// 
			// radioButtonTime
			// 
			this.radioButtonTime.AutoSize = true;
			this.radioButtonTime.Location = new System.Drawing.Point(64, 20);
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
			this.radioButtonScan.Checked = true;
			this.radioButtonScan.Location = new System.Drawing.Point(15, 20);
			this.radioButtonScan.Name = "radioButtonScan";
			this.radioButtonScan.Size = new System.Drawing.Size(50, 17);
			this.radioButtonScan.TabIndex = 0;
			this.radioButtonScan.TabStop = true;
			this.radioButtonScan.Text = "Scan";
			this.radioButtonScan.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(87, 53);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// frmQGADisplayPrompt
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(191, 85);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxdisplayType);
			this.Name = "frmQGADisplayPrompt";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "QGA Display";
			this.groupBoxdisplayType.ResumeLayout(false);
			this.groupBoxdisplayType.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// True when Scan is checked. Time is the only other button in the group, so false means
		/// Time was chosen.
		/// </summary>
		public bool ScanSelected
		{
			get {return radioButtonScan.Checked; }
		}

		public frmQGADisplayPrompt()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Closes without setting DialogResult, so the choice is read only through
			// ScanSelected.
			Close();
		}
	}
}
