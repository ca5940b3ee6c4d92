namespace Selnotor
{
    partial class frmQuadDecadeRun
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox textBoxDecadeRun;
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
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem1 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem2 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem3 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem4 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem5 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem6 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem7 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem8 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem9 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem10 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            this.textBoxDecadeRun = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.chartScope)).BeginInit();
            this.SuspendLayout();
            // 
            // chartScope
            // 
            this.chartScope.AntiAliasing = System.Windows.Forms.DataVisualization.Charting.AntiAliasingStyles.None;
            legendItem1.Color = System.Drawing.Color.LightBlue;
            legendItem1.Enabled = false;
            legendItem1.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem1.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem1.Name = "Line Style Item 0";
            legendItem1.ShadowOffset = 1;
            legendItem2.Color = System.Drawing.Color.LightBlue;
            legendItem2.Enabled = false;
            legendItem2.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem2.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem2.Name = "Line Style Item 1";
            legendItem2.ShadowOffset = 1;
            legendItem3.Color = System.Drawing.Color.LightBlue;
            legendItem3.Enabled = false;
            legendItem3.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem3.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem3.Name = "Line Style Item 2";
            legendItem3.ShadowOffset = 1;
            legendItem4.Color = System.Drawing.Color.LightBlue;
            legendItem4.Enabled = false;
            legendItem4.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem4.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem4.Name = "Line Style Item 3";
            legendItem4.ShadowOffset = 1;
            legendItem5.Color = System.Drawing.Color.LightBlue;
            legendItem5.Enabled = false;
            legendItem5.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem5.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem5.Name = "Line Style Item 4";
            legendItem5.ShadowOffset = 1;
            legend1.CustomItems.Add(legendItem1);
            legend1.CustomItems.Add(legendItem2);
            legend1.CustomItems.Add(legendItem3);
            legend1.CustomItems.Add(legendItem4);
            legend1.CustomItems.Add(legendItem5);
            legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
            legend1.Name = "scopeLegend";
            legendItem6.Color = System.Drawing.Color.LightBlue;
            legendItem6.Enabled = false;
            legendItem6.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem6.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem6.Name = "Line Style Item 0";
            legendItem6.ShadowOffset = 1;
            legendItem7.Color = System.Drawing.Color.LightBlue;
            legendItem7.Enabled = false;
            legendItem7.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem7.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem7.Name = "Line Style Item 1";
            legendItem7.ShadowOffset = 1;
            legendItem8.Color = System.Drawing.Color.LightBlue;
            legendItem8.Enabled = false;
            legendItem8.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem8.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem8.Name = "Line Style Item 2";
            legendItem8.ShadowOffset = 1;
            legendItem9.Color = System.Drawing.Color.LightBlue;
            legendItem9.Enabled = false;
            legendItem9.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem9.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem9.Name = "Line Style Item 3";
            legendItem9.ShadowOffset = 1;
            legendItem10.Color = System.Drawing.Color.LightBlue;
            legendItem10.Enabled = false;
            legendItem10.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem10.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem10.Name = "Line Style Item 4";
            legendItem10.ShadowOffset = 1;
            legend2.CustomItems.Add(legendItem6);
            legend2.CustomItems.Add(legendItem7);
            legend2.CustomItems.Add(legendItem8);
            legend2.CustomItems.Add(legendItem9);
            legend2.CustomItems.Add(legendItem10);
            legend2.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
            legend2.Name = "DecadeRunLegend";
            this.chartScope.Legends.Add(legend2);
            // 
            // textBoxDecadeRun
            // 
            this.textBoxDecadeRun.Location = new System.Drawing.Point(114, 31);
            this.textBoxDecadeRun.Name = "textBoxDecadeRun";
            this.textBoxDecadeRun.ReadOnly = true;
            this.textBoxDecadeRun.Size = new System.Drawing.Size(418, 20);
            this.textBoxDecadeRun.TabIndex = 44;
            this.textBoxDecadeRun.Text = "Resolution Run at mass 502: 4.039 M  Resolution = 2027";
            // 
            // frmQuadDecadeRun
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(747, 396);
            this.Controls.Add(this.textBoxDecadeRun);
            this.MaxX = 50;
            this.MaxY = 10000;
            this.MinX = -1;
            this.MinY = -10000;
            this.Name = "frmQuadDecadeRun";
            this.Text = "Quad Decade Run";
            this.Controls.SetChildIndex(this.textBoxDecadeRun, 0);
            this.Controls.SetChildIndex(this.buttonMeter, 0);
            this.Controls.SetChildIndex(this.clearButton, 0);
            this.Controls.SetChildIndex(this.chartScope, 0);
            this.Controls.SetChildIndex(this.btnNorm, 0);
            this.Controls.SetChildIndex(this.btnZoom10x, 0);
            this.Controls.SetChildIndex(this.btnUZoom10x, 0);
            this.Controls.SetChildIndex(this.btnUZoom50x, 0);
            this.Controls.SetChildIndex(this.btnZoom50X, 0);
            this.Controls.SetChildIndex(this.btnZero, 0);
            this.Controls.SetChildIndex(this.buttonDisplay, 0);
            this.Controls.SetChildIndex(this.buttonAcquire, 0);
            this.Controls.SetChildIndex(this.btnBaseline, 0);
            ((System.ComponentModel.ISupportInitialize)(this.chartScope)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
