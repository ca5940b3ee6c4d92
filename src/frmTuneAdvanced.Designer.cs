namespace Selnotor
{
    partial class frmTuneAdvanced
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
            this.checkBoxShowDisabled = new System.Windows.Forms.CheckBox();
            this.checkBoxShowInvisible = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBoxShowDisabled
            // 
            this.checkBoxShowDisabled.AutoSize = true;
            this.checkBoxShowDisabled.Location = new System.Drawing.Point(16, 14);
            this.checkBoxShowDisabled.Name = "checkBoxShowDisabled";
            this.checkBoxShowDisabled.Size = new System.Drawing.Size(160, 17);
            this.checkBoxShowDisabled.TabIndex = 0;
            this.checkBoxShowDisabled.Text = "Show disabled tune elements";
            this.checkBoxShowDisabled.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowInvisible
            // 
            this.checkBoxShowInvisible.AutoSize = true;
            this.checkBoxShowInvisible.Location = new System.Drawing.Point(16, 38);
            this.checkBoxShowInvisible.Name = "checkBoxShowInvisible";
            this.checkBoxShowInvisible.Size = new System.Drawing.Size(160, 17);
            this.checkBoxShowInvisible.TabIndex = 1;
            this.checkBoxShowInvisible.Text = "Show invisible tune elements";
            this.checkBoxShowInvisible.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(40, 68);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(121, 68);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // frmTuneAdvanced
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(236, 103);
            this.Controls.Add(this.checkBoxShowDisabled);
            this.Controls.Add(this.checkBoxShowInvisible);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTuneAdvanced";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Tune Features";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxShowDisabled;
        private System.Windows.Forms.CheckBox checkBoxShowInvisible;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
