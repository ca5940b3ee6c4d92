namespace Selnotor
{
    partial class RgaWindow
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
            this.labelNames = new System.Windows.Forms.Label();
            this.labelValues = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelNames
            // 
            this.labelNames.AutoSize = true;
            this.labelNames.Location = new System.Drawing.Point(12, 12);
            this.labelNames.Name = "labelNames";
            this.labelNames.Size = new System.Drawing.Size(65, 65);
            this.labelNames.TabIndex = 0;
            this.labelNames.Text = "Port:\r\nConnected:\r\nScanning:\r\nMode:\r\nSpectra:";
            // 
            // labelValues
            // 
            this.labelValues.AutoSize = true;
            this.labelValues.Location = new System.Drawing.Point(90, 12);
            this.labelValues.Name = "labelValues";
            this.labelValues.Size = new System.Drawing.Size(0, 65);
            this.labelValues.TabIndex = 1;
            // 
            // RgaWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 90);
            this.Controls.Add(this.labelValues);
            this.Controls.Add(this.labelNames);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RgaWindow";
            this.Text = "QGA Scan";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RgaWindow_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelNames;
        private System.Windows.Forms.Label labelValues;
    }
}
