/*
 * Shows a single value in a read-only text box, rounded to three decimals, in a window the user
 * can switch between four sizes. On Load the form records its own size and the text box's width
 * and font size as a baseline, then selects Large. Each size radio button sets the window, box
 * width and font from that baseline, never from the current size, so switching back and forth does
 * not compound. Closing the window only hides it, so updateMeter can keep writing to the same
 * instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selnotor
{
    /// <summary>
    /// A form to display a meter.
    /// </summary>
    public class frmMeter : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox textBoxMeter;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonXLarge;
        private System.Windows.Forms.RadioButton radioButtonLarge;
        private System.Windows.Forms.RadioButton radioButtonMedium;
        private System.Windows.Forms.RadioButton radioButtonSmall;

        public void updateMeter(double spectrumMean)
        {
            // The format keeps at least one integer digit and exactly three decimals, using the
            // current culture's separator; for example, 3.14159 shows as 3.142 and 0.5 as 0.500.
            textBoxMeter.Text = spectrumMean.ToString("#0.000");
        }
        public frmMeter()
        {
            InitializeComponent();
            // The Closing event is used here, and its CancelEventArgs lets the handler stop the
            // close.
            Closing += frmMeter_Closing;
        }
        /// <summary>
        /// Baseline sizes captured once in Load; every size handler multiplies these, so they must
        /// be recorded before any size button changes the layout.
        /// </summary>
        private int dlgOrigWidth;
        private int dlgOrigHeight;
        private int txtBoxOrigWidth;
        private float txtBoxOrigFontSize;
        private void frmMeter_Load(object sender, EventArgs e)
        {
            try
            {
                dlgOrigWidth = Width;
                dlgOrigHeight = Height;
                txtBoxOrigWidth = textBoxMeter.Width;
                txtBoxOrigFontSize = textBoxMeter.Font.Size;

                // The designer checks Small first, so checking Large here raises CheckedChanged
                // and applies the Large layout on first show; none of the handlers tests Checked,
                // so a button's handler also runs when it is unchecked.
                radioButtonLarge.Checked = true;
            }
            catch (Exception x)
            {
                MessageBox.Show("Error frmMeter_Load(): " + x.Message + "\n" + x.StackTrace);
            }
        }
        private void frmMeter_Closing(Object sender, CancelEventArgs e)
        {
            // Do not close, just hide.
            Visible = false;
            e.Cancel = true;
        }
        /// <summary>
        /// Returns the same Font when it is null or already the requested size; otherwise it
        /// returns a new Font that keeps the name, style, unit and GDI settings but uses the new
        /// size.
        /// </summary>
        private Font ChangeFontSize(Font font, float fontSize)
        {
            if (font != null)
            {
                try
                {
                    Single sz = font.Size;
                    if (sz != fontSize)
                    {
                        font = new Font(font.Name, fontSize, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
                    }
                }
                catch (Exception x)
                {
                    MessageBox.Show("Error ChangeFontSize(): " + x.Message + "\n" + x.StackTrace);
                }
            }
            return font;
        }
        private void radioButtonSmall_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                Width = dlgOrigWidth;
                Height = dlgOrigHeight;
                textBoxMeter.Width = txtBoxOrigWidth;
                textBoxMeter.Font = ChangeFontSize(textBoxMeter.Font, txtBoxOrigFontSize);
            }
            catch (Exception x)
            {
                MessageBox.Show("Error radioButtonSmall_CheckedChanged(): " + x.Message + "\n" + x.StackTrace);
            }
        }

        private void radioButtonMedium_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Medium keeps the width and adds 10% to the height, truncated to an int; for
                // example, a 130 px height becomes 143.
                Width = dlgOrigWidth;
                Height = dlgOrigHeight + (int)(dlgOrigHeight * 0.1);
                // Box width and font both scale by the same factor so the text still fits.
                textBoxMeter.Width = txtBoxOrigWidth * 3;
                textBoxMeter.Font = ChangeFontSize(textBoxMeter.Font, txtBoxOrigFontSize * 3);
            }
            catch (Exception x)
            {
                MessageBox.Show("Error radioButtonMedium_CheckedChanged(): " + x.Message + "\n" + x.StackTrace);
            }
        }

        private void radioButtonLarge_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Large adds 27% to the width and 70% to the height, and the box and font scale by
                // 9; for example, an 8.25 pt font becomes 74.25 pt.
                Width = dlgOrigWidth + (int)(dlgOrigWidth * 0.27);
                Height = dlgOrigHeight + (int)(dlgOrigHeight * 0.7);
                textBoxMeter.Width = txtBoxOrigWidth * 9;
                textBoxMeter.Font = ChangeFontSize(textBoxMeter.Font, txtBoxOrigFontSize * 9);
            }
            catch (Exception x)
            {
                MessageBox.Show("Error radioButtonLarge_CheckedChanged(): " + x.Message + "\n" + x.StackTrace);
            }
        }
        private void radioButtonXLarge_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // X-Large adds 260% to both sides, making the window 3.6 times its baseline, and
                // scales the box and font by 27.
                Width = dlgOrigWidth + (int)(dlgOrigWidth * 2.6);
                Height = dlgOrigHeight + (int)(dlgOrigHeight * 2.6);
                textBoxMeter.Width = txtBoxOrigWidth * 27;
                textBoxMeter.Font = ChangeFontSize(textBoxMeter.Font, txtBoxOrigFontSize * 27);
            }
            catch (Exception x)
            {
                MessageBox.Show("Error radioButtonXLarge_CheckedChanged(): " + x.Message + "\n" + x.StackTrace);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMeter));
            this.textBoxMeter = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonXLarge = new System.Windows.Forms.RadioButton();
            this.radioButtonLarge = new System.Windows.Forms.RadioButton();
            this.radioButtonMedium = new System.Windows.Forms.RadioButton();
            this.radioButtonSmall = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxMeter
            // 
            this.textBoxMeter.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textBoxMeter.Location = new System.Drawing.Point(12, 54);
            this.textBoxMeter.Name = "textBoxMeter";
            this.textBoxMeter.ReadOnly = true;
            this.textBoxMeter.Size = new System.Drawing.Size(36, 20);
            this.textBoxMeter.TabIndex = 4;
            this.textBoxMeter.Text = "9,123";
            this.textBoxMeter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonXLarge);
            this.groupBox1.Controls.Add(this.radioButtonLarge);
            this.groupBox1.Controls.Add(this.radioButtonMedium);
            this.groupBox1.Controls.Add(this.radioButtonSmall);
            this.groupBox1.Location = new System.Drawing.Point(11, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(245, 39);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Size";
            // 
            // radioButtonXLarge
            // 
            this.radioButtonXLarge.AutoSize = true;
            this.radioButtonXLarge.Location = new System.Drawing.Point(173, 15);
            this.radioButtonXLarge.Name = "radioButtonXLarge";
            this.radioButtonXLarge.Size = new System.Drawing.Size(62, 17);
            this.radioButtonXLarge.TabIndex = 3;
            this.radioButtonXLarge.Text = "X-Large";
            this.radioButtonXLarge.UseVisualStyleBackColor = true;
            this.radioButtonXLarge.CheckedChanged += new System.EventHandler(this.radioButtonXLarge_CheckedChanged);
            // 
            // radioButtonLarge
            // 
            this.radioButtonLarge.AutoSize = true;
            this.radioButtonLarge.Location = new System.Drawing.Point(122, 15);
            this.radioButtonLarge.Name = "radioButtonLarge";
            this.radioButtonLarge.Size = new System.Drawing.Size(52, 17);
            this.radioButtonLarge.TabIndex = 2;
            this.radioButtonLarge.Text = "Large";
            this.radioButtonLarge.UseVisualStyleBackColor = true;
            this.radioButtonLarge.CheckedChanged += new System.EventHandler(this.radioButtonLarge_CheckedChanged);
            // 
            // radioButtonMedium
            // 
            this.radioButtonMedium.AutoSize = true;
            this.radioButtonMedium.Location = new System.Drawing.Point(60, 15);
            this.radioButtonMedium.Name = "radioButtonMedium";
            this.radioButtonMedium.Size = new System.Drawing.Size(62, 17);
            this.radioButtonMedium.TabIndex = 1;
            this.radioButtonMedium.Text = "Medium";
            this.radioButtonMedium.UseVisualStyleBackColor = true;
            this.radioButtonMedium.CheckedChanged += new System.EventHandler(this.radioButtonMedium_CheckedChanged);
            // 
            // radioButtonSmall
            // 
            this.radioButtonSmall.AutoSize = true;
            this.radioButtonSmall.Checked = true;
            this.radioButtonSmall.Location = new System.Drawing.Point(9, 15);
            this.radioButtonSmall.Name = "radioButtonSmall";
            this.radioButtonSmall.Size = new System.Drawing.Size(50, 17);
            this.radioButtonSmall.TabIndex = 0;
            this.radioButtonSmall.TabStop = true;
            this.radioButtonSmall.Text = "Small";
            this.radioButtonSmall.UseVisualStyleBackColor = true;
            this.radioButtonSmall.CheckedChanged += new System.EventHandler(this.radioButtonSmall_CheckedChanged);
            // 
            // frmMeter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(270, 90);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.textBoxMeter);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMeter";
            this.Text = "Meter";
            this.Load += new System.EventHandler(this.frmMeter_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
