/*
 * Plots one intensity-sum line per mass range against scan number or elapsed time, either from a
 * trend file the user opens or live from a connected quad, TOF or QGA scanner that feeds spectra
 * into UpdateDisplayRealTm. Spectra and the mass ranges that define each line live in msdFl; each
 * line is a chart series named "MSD" plus its slot number and gets a matching legend item.
 * Clicking a point opens that spectrum in a frmTrendSpectrum window, and a mouse drag or the
 * Average button averages a run of spectra into the same window. StartRealTmDisplay or openMsdFile
 * must run first, because they create msdFl, while chartTICs fills timeXvalues, which the
 * time-range lookup later reads. The fields realTmSel, RealTmDisplayMode and LastTm are shared by
 * the live path and the file path and decide axis units, axis growth and which scanner is stopped.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;

namespace Selnotor
{
    /// <summary>
    /// TrendReview.cs
    ///
    /// This class is inherited from frmScope.cs which is used for MSD and Trend review.
    /// frmTrendReview class extends much of the capabilities of frmScope to include:
    /// ... Real time trend display
    /// ... Spectral averaging
    ///</summary>
    public class frmTrendReview : frmScope
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Scan-mode x counter for live TOF points; StartRealTmDisplay resets it to 0 for TOF
        /// instruments and UpdateDisplayRealTm raises it once for every TOF point it plots.
        /// </summary>
        private int hackScanNumCnt;
        private frmMain frmController;
        /// <summary>
        /// Header (mass ranges, instrument type, file names) plus the list of spectra; stays null
        /// until StartRealTmDisplay or openMsdFile creates a new one, which is why several handlers
        /// return early on null.
        /// </summary>
        private MsdFileIO msdFl;
        /// <summary>
        /// Spectrum window, created on the first click or average and then reused for every later
        /// one.
        /// </summary>
        private frmTrendSpectrum dlgTrendReviewSpec;
        /// <summary>
        /// Mass-range and colour dialog; StartRealTmDisplay reuses it if present, openMsdFile
        /// always builds a new one, and buttonDisplay_Click builds it only when missing.
        /// </summary>
        private frmTrendDisplay dlgTrendDisplay;

        /// <summary>
        /// Save menus, inserted into the File menu by createSaveMenus and enabled only while msdFl
        /// holds spectra that were loaded or kept from a stopped run.
        /// </summary>
        private ToolStripMenuItem saveMenu;
        private ToolStripMenuItem saveAsMenu;
        /// <summary>
        /// Colour of each plotted line, keyed by mass-range index; UpdateDisplay uses each key as
        /// the intensity-sum index to chart.
        /// </summary>
        private Dictionary<int, Color> lineColors;
        /// <summary>
        /// Time x value of each point plotted by the most recent chartTICs call, in plot order;
        /// chartTICs clears it first, so after a file load it holds the last range's times.
        /// </summary>
        private List<double> timeXvalues;

        // Placeholders until the File menu first opens and builds the real-time submenu.
        private ToolStripRadioButtonMenuItem menuRealTOF = new ToolStripRadioButtonMenuItem();
        private ToolStripRadioButtonMenuItem menuRealQuad = new ToolStripRadioButtonMenuItem();
        private ToolStripRadioButtonMenuItem menuRealQGA = new ToolStripRadioButtonMenuItem();

        /// <summary>
        /// Which scanner the live display follows; openMsdFile also sets it from the file's
        /// instrument type, and the qga value switches time steps to seconds and the axis title to
        /// "Seconds".
        /// </summary>
        public enum realTmSelected
        {
            none = 0,
            quad = 1,
            tof = 2,
            qga = 3
        }
        /// <summary>
        /// Set by StartRealTmDisplay, the real-time menu handlers and openMsdFile, and reset to
        /// none by StopRealTmDisplay; it picks the scanner to stop, the time unit and the time-axis
        /// flag given to frmTrendDisplay.
        /// </summary>
        private realTmSelected realTmSel;
        /// <summary>
        /// Count of live spectra that are not being stored in scan mode; once it passes ten, every
        /// new spectrum widens the x axis by one.
        /// </summary>
        private long realTmScanNum;
        /// <summary>
        /// Set only through the FileName property; chartTICs passes it to ProgressBarAdjuster when
        /// it is not null.
        /// </summary>
        private string fileName;

        /// <summary>
        /// Disposes the designer container, when one exists, before the base form releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.Legend scopeLegend = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem1 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem2 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem3 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem4 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem5 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem6 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem7 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem8 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem9 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem10 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            this.groupBoxAve = new System.Windows.Forms.GroupBox();
            this.buttonAve = new System.Windows.Forms.Button();
            this.textBoxEndScan = new System.Windows.Forms.TextBox();
            this.labelEndScan = new System.Windows.Forms.Label();
            this.textBoxStartScan = new System.Windows.Forms.TextBox();
            this.labelStartScan = new System.Windows.Forms.Label();
            this.buttonStopRlTm = new System.Windows.Forms.Button();
            this.buttonTestRlTmTofDisplay = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.chartScope)).BeginInit();
            this.groupBoxAve.SuspendLayout();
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
            legendItem6.Color = System.Drawing.Color.LightBlue;
            legendItem6.Enabled = false;
            legendItem6.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem6.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem6.Name = "Line Style Item 5";
            legendItem6.ShadowOffset = 1;
            legendItem7.Color = System.Drawing.Color.LightBlue;
            legendItem7.Enabled = false;
            legendItem7.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem7.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem7.Name = "Line Style Item 6";
            legendItem7.ShadowOffset = 1;
            legendItem8.Color = System.Drawing.Color.LightBlue;
            legendItem8.Enabled = false;
            legendItem8.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem8.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem8.Name = "Line Style Item 7";
            legendItem8.ShadowOffset = 1;
            legendItem9.Color = System.Drawing.Color.LightBlue;
            legendItem9.Enabled = false;
            legendItem9.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem9.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem9.Name = "Line Style Item 8";
            legendItem9.ShadowOffset = 1;
            legendItem10.Color = System.Drawing.Color.LightBlue;
            legendItem10.Enabled = false;
            legendItem10.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem10.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem10.Name = "Line Style Item 9";
            legendItem10.ShadowOffset = 1;
            scopeLegend.CustomItems.Add(legendItem1);
            scopeLegend.CustomItems.Add(legendItem2);
            scopeLegend.CustomItems.Add(legendItem3);
            scopeLegend.CustomItems.Add(legendItem4);
            scopeLegend.CustomItems.Add(legendItem5);
            scopeLegend.CustomItems.Add(legendItem6);
            scopeLegend.CustomItems.Add(legendItem7);
            scopeLegend.CustomItems.Add(legendItem8);
            scopeLegend.CustomItems.Add(legendItem9);
            scopeLegend.CustomItems.Add(legendItem10);
            scopeLegend.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
            scopeLegend.Name = "scopeLegend";
            this.chartScope.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartScope_MouseDown);
            // 
            // groupBoxAve
            // 
            this.groupBoxAve.Controls.Add(this.buttonAve);
            this.groupBoxAve.Controls.Add(this.textBoxEndScan);
            this.groupBoxAve.Controls.Add(this.labelEndScan);
            this.groupBoxAve.Controls.Add(this.textBoxStartScan);
            this.groupBoxAve.Controls.Add(this.labelStartScan);
            this.groupBoxAve.Location = new System.Drawing.Point(660, 264);
            this.groupBoxAve.Name = "groupBoxAve";
            this.groupBoxAve.Size = new System.Drawing.Size(85, 87);
            this.groupBoxAve.TabIndex = 42;
            this.groupBoxAve.TabStop = false;
            this.groupBoxAve.Text = "Averaging";
            // 
            // buttonAve
            // 
            this.buttonAve.Enabled = false;
            this.buttonAve.Location = new System.Drawing.Point(5, 59);
            this.buttonAve.Name = "buttonAve";
            this.buttonAve.Size = new System.Drawing.Size(75, 23);
            this.buttonAve.TabIndex = 18;
            this.buttonAve.Text = "Average";
            this.buttonAve.UseVisualStyleBackColor = true;
            this.buttonAve.Click += new System.EventHandler(this.buttonAve_Click);
            // 
            // textBoxEndScan
            // 
            this.textBoxEndScan.Location = new System.Drawing.Point(57, 36);
            this.textBoxEndScan.Name = "textBoxEndScan";
            this.textBoxEndScan.Size = new System.Drawing.Size(25, 20);
            this.textBoxEndScan.TabIndex = 17;
            this.textBoxEndScan.Leave += new System.EventHandler(this.textBoxEndScan_Leave);
            this.textBoxEndScan.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            this.textBoxEndScan.Enter += new System.EventHandler(this.textBoxEndScan_Enter);
            // 
            // labelEndScan
            // 
            this.labelEndScan.AutoSize = true;
            this.labelEndScan.Location = new System.Drawing.Point(4, 40);
            this.labelEndScan.Name = "labelEndScan";
            this.labelEndScan.Size = new System.Drawing.Size(55, 13);
            this.labelEndScan.TabIndex = 2;
            this.labelEndScan.Text = "End scan:";
            // 
            // textBoxStartScan
            // 
            this.textBoxStartScan.Location = new System.Drawing.Point(57, 13);
            this.textBoxStartScan.Name = "textBoxStartScan";
            this.textBoxStartScan.Size = new System.Drawing.Size(25, 20);
            this.textBoxStartScan.TabIndex = 16;
            this.textBoxStartScan.Leave += new System.EventHandler(this.textBoxStartScan_Leave);
            this.textBoxStartScan.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            this.textBoxStartScan.Enter += new System.EventHandler(this.textBoxStartScan_Enter);
            // 
            // labelStartScan
            // 
            this.labelStartScan.AutoSize = true;
            this.labelStartScan.Location = new System.Drawing.Point(4, 17);
            this.labelStartScan.Name = "labelStartScan";
            this.labelStartScan.Size = new System.Drawing.Size(58, 13);
            this.labelStartScan.TabIndex = 0;
            this.labelStartScan.Text = "Start scan:";
            // 
            // buttonStopRlTm
            // 
            this.buttonStopRlTm.Location = new System.Drawing.Point(628, 2);
            this.buttonStopRlTm.Name = "buttonStopRlTm";
            this.buttonStopRlTm.Size = new System.Drawing.Size(119, 23);
            this.buttonStopRlTm.TabIndex = 44;
            this.buttonStopRlTm.Text = "Stop Real Time Trend";
            this.buttonStopRlTm.UseVisualStyleBackColor = true;
            this.buttonStopRlTm.Visible = false;
            this.buttonStopRlTm.Click += new System.EventHandler(this.buttonStopRlTm_Click);
            // 
            // buttonTestRlTmTofDisplay
            // 
            this.buttonTestRlTmTofDisplay.Enabled = false;
            this.buttonTestRlTmTofDisplay.Location = new System.Drawing.Point(256, 0);
            this.buttonTestRlTmTofDisplay.Name = "buttonTestRlTmTofDisplay";
            this.buttonTestRlTmTofDisplay.Size = new System.Drawing.Size(154, 23);
            this.buttonTestRlTmTofDisplay.TabIndex = 45;
            this.buttonTestRlTmTofDisplay.Text = "Test Real Time TOF Display";
            this.buttonTestRlTmTofDisplay.UseVisualStyleBackColor = true;
            this.buttonTestRlTmTofDisplay.Visible = false;
            this.buttonTestRlTmTofDisplay.Click += new System.EventHandler(this.buttonTestRlTmTofDisplay_Click);
            // 
            // frmTrendReview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(747, 396);
            this.Controls.Add(this.buttonTestRlTmTofDisplay);
            this.Controls.Add(this.buttonStopRlTm);
            this.Controls.Add(this.groupBoxAve);
            this.MaxX = 50;
            this.MaxY = 50;
            this.MinX = -1;
            this.MinY = -1;
            this.Name = "frmTrendReview";
            this.Load += new System.EventHandler(this.frmTrendReview_Load);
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
            this.Controls.SetChildIndex(this.checkBoxPeak, 0);
            this.Controls.SetChildIndex(this.groupBoxAve, 0);
            this.Controls.SetChildIndex(this.buttonStopRlTm, 0);
            this.Controls.SetChildIndex(this.buttonTestRlTmTofDisplay, 0);
            ((System.ComponentModel.ISupportInitialize)(this.chartScope)).EndInit();
            this.groupBoxAve.ResumeLayout(false);
            this.groupBoxAve.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Averaging group: the two text boxes hold the start and end of the range (scan numbers or
        /// times, depending on XAxisDisplay) and the button runs buttonAve_Click on them.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxAve;
        private System.Windows.Forms.Button buttonAve;
        private System.Windows.Forms.TextBox textBoxEndScan;
        private System.Windows.Forms.Label labelEndScan;
        private System.Windows.Forms.TextBox textBoxStartScan;
        private System.Windows.Forms.Label labelStartScan;
        /// <summary>
        /// Shown while a live run is active and hidden again by StopRealTmDisplay and by its own
        /// click handler.
        /// </summary>
        private System.Windows.Forms.Button buttonStopRlTm;
        /// <summary>
        /// Hidden and disabled by the designer; a click starts the same live TOF run as the TOF
        /// real-time menu item.
        /// </summary>
        public System.Windows.Forms.Button buttonTestRlTmTofDisplay;

        #endregion
        /// <summary>
        /// Chart point index of the last left-button press; it starts at -1, and MouseUp averages
        /// only when it is above 0, so a press on the first point never starts a drag average.
        /// </summary>
        private int startDragChartIndx = -1;
        /// <summary>
        /// Lowest scaled intensity sum plotted since the last reset; UpdateDisplay and openMsdFile
        /// reset both bounds before charting all lines, so each chartTICs call can only widen the Y
        /// range.
        /// </summary>
        private double minTIC = double.MaxValue;
        private double maxTIC = double.MinValue;
        /// <summary>
        /// Pixel x of the last press; a second press at the same x is ignored by
        /// chartScope_MouseDown.
        /// </summary>
        private double lastChPtX = double.MinValue;
        /// <summary>
        /// Constructs the class frmTrendReview.cs
        /// </summary>
        /// <param name="frmCalledFrom">Start up frmMain class object</param>
        public frmTrendReview(frmMain frmCalledFrom)
        {
            // The designer must run first so the averaging controls and the legend exist before
            // the code below touches them.
            InitializeComponent();
            frmController = frmCalledFrom;
            // The CSV import, invert and CSV save items from the base scope menu are hidden, and
            // the trend items are shown in their place.
            importCSVToolStripMenuItem.Visible = loadAndInvertToolStripMenuItem.Visible = saveCSVFileToolStripMenuItem.Visible = false;
            trendRealTimeToolStripMenuItem.Visible = trendReviewToolStripMenuItem.Visible = true;
            checkBoxPeak.Visible = false;
            buttonAcquire.Visible = false;
            buttonMeter.Visible = false;

            // Moves the Display button into the Acquire button's spot, shifted down by half its
            // own height, because Acquire is hidden.
            Point loc = buttonAcquire.Location;
            loc.Y += buttonDisplay.Height / 2;
            buttonDisplay.Location = loc;

            // Trend controls stay off until a file is loaded.
            EnableTrendCtrls(false);

            // A factor of 1 plots intensity sums unscaled; every plotted value is multiplied by
            // ScalingFactor.
            ScalingFactor = 1.0;
            IsQGA = false;

            RealTmDisplayMode = false;
            realTmSel = realTmSelected.none;
            realTmScanNum = 0;
            // Created here so chartTICs and getListIndxFromTimeInterval can use it before any time
            // data exists.
            timeXvalues = new List<double>();

            // The save menus exist from the start but stay disabled until spectra are loaded or
            // kept from a run.
            createSaveMenus();
            saveMenu.Enabled = saveAsMenu.Enabled = false;
        }

        /// <summary>
        /// Gets or sets lineColors member
        /// </summary>
        public Dictionary<int, Color> LineColors
        {
            // Returns the same dictionary object that StartRealTmDisplay and UpdateDisplay store;
            // the QGA branch of StartRealTmDisplay reads colours through this property.
            get { return lineColors; }
            set { lineColors = value; }
        }

        /// <summary>
        /// Gets or sets RealTmDisplayMode member.
        /// </summary>
        public bool RealTmDisplayMode { get; set; }

        /// <summary>
        /// Gets the instrument selected for the real time display.
        /// </summary>
        public realTmSelected RealTmSel
        {
            get { return realTmSel; }
        }

        /// <summary>
        /// Determines whether or not the y axis is time.
        /// </summary>
        public bool HasTimeAxis()
        {
            // Without data there is no time axis; otherwise only TOF_MT, TOF_T and QGA headers
            // report one, so TOF_M and quad files return false.
            if (msdFl == null)
                return false;

            if (msdFl.MasterHeader.InstType == InstrumentType.TOF_MT
                || msdFl.MasterHeader.InstType == InstrumentType.TOF_T
                || msdFl.MasterHeader.InstType == InstrumentType.QGA)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a save group of menus that can access by the user at run time.
        /// </summary>
        private void createSaveMenus()
        {
            // The two items are inserted at positions 7 and 8 of the File menu, so that menu needs
            // at least seven items beforehand; if Insert fails, the error is shown and the save
            // fields stay null, which StartRealTmDisplay and openMsdFile check before calling
            // again.
            try
            {
                ToolStripMenuItem thisMenu = this.fileToolStripMenuItem;
                saveMenu = new ToolStripMenuItem();
                saveMenu.Text = "Save Trend File";
                thisMenu.DropDownItems.Insert(7, saveMenu);
                saveMenu.Click += new EventHandler(save_RealTmToolStripMenuItem_Click);

                saveAsMenu = new ToolStripMenuItem();
                saveAsMenu.Text = "Save Trend File As...";
                thisMenu.DropDownItems.Insert(8, saveAsMenu);
                saveAsMenu.Click += new EventHandler(saveAs_RealTmToolStripMenuItem_Click);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: createSaveMenus()) - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Gets or sets filename member
        /// </summary>
        public string FileName
        {
            // Write-only; the value reaches chartTICs, which uses it to drive the progress bar.
            set { fileName = value; }
        }

        /// <summary>
        /// Enables/disables specified controls depending on the 'state' parameter. This has been expanded to not only enable controls,
        /// but also to enable/disable controls which are specific to Trend Review.
        /// </summary>
        /// <param name="state"></param>
        private void EnableTrendCtrls(bool state)
        {
            // Runs the base enable first, then applies the same state to the averaging group,
            // which the base form does not know about.
            EnableCtrls(state);
            groupBoxAve.Enabled = state;
        }
        /// <summary>
        /// Gets the start and end list indices correspoding to a time range. These indices are used in MSD averaging of spectras.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        private void getListIndxFromTimeInterval(ref double start, ref double end)
        {
            // Turns a time range into 1-based list positions by finding the first neighbouring
            // pair in timeXvalues with previous < value <= current and storing i + 1. For times
            // {1, 251, 501}, start 200 matches i = 1 and becomes 2, and end 501 matches i = 2 and
            // becomes 3. A value that matches no pair keeps its time value, so a start of 1 stays
            // 1 and then selects the first spectrum.
            try
            {
                for (int i = 1; i < timeXvalues.Count; ++i)
                {
                    if (timeXvalues[i - 1] < start && timeXvalues[i] >= start)
                    {
                        start = i + 1;
                        break;
                    }
                }
                for (int i = 1; i < timeXvalues.Count; ++i)
                {
                    if (timeXvalues[i - 1] < end && timeXvalues[i] >= end)
                    {
                        end = i + 1;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error:  getListIndxFromTimeInterval()) - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Averages masses over series points ranging from <paramref name="start"/> to <paramref name="end"/> points. Displays the mass spectrum
        /// over that range of points.
        /// </summary>
        /// <param name="start">first point</param>
        /// <param name="end">last point</param>
        private void averageScansAndDisplay(double start, double end)
        {
            // Sums and averages spectra start to end (1-based list positions) and shows the result
            // in the spectrum window; a single position is shown as is, since its divisor is 1.
            try
            {
                // In scan mode the point count comes from the start scan (start and end are
                // 1-based). In time mode it always comes from spectrum 1, so
                // at least two spectra must be loaded.
                int specNumPts = 0;
                if (XAxisDisplay == XAxis.Scan)
                    specNumPts = msdFl.ListSpectrum[(int)start - 1].NumPoints;
                else if (XAxisDisplay == XAxis.Time)
                    specNumPts = msdFl.ListSpectrum[1].NumPoints;

                // One row per spectrum point; each row gets three columns in the multi-spectrum
                // branch below.
                double[][] aveData = new double[specNumPts][];

                double[][] data;
                // Equal bounds take one spectrum's own Data array; dividing it by 1 below leaves
                // its values as they were.
                if (start == end)
                {
                    int scanIndx = (int)start - 1;
                    aveData = msdFl.ListSpectrum[scanIndx].Data;
                }
                else
                {
                    // Zeroed accumulators; column 1 later gives the min and max intensity, and
                    // column 2 gives the first and last x passed to the window.
                    for (int i = 0; i < specNumPts; ++i)
                    {
                        aveData[i] = new double[3];
                        aveData[i][0] = aveData[i][1] = aveData[i][2] = 0;
                    }

                    // Scans start to end (1-based, both included) are list entries start - 1 to end - 1.
                    for (int i = (int)start - 1; i < (int)end; ++i)
                    {
                        data = msdFl.ListSpectrum[i].Data;
                        for (int j = 0; j < specNumPts; ++j)
                        {
                            // Adds every column of each of the first specNumPts rows; a spectrum
                            // with fewer rows raises an index error, which the catch below shows.
                            for (int k = 0; k < data[j].Length; ++k)
                            {
                                aveData[j][k] += data[j][k];
                            }
                        }
                    }
                }
                // Max starts at 0 and min at int.MaxValue, so the shown max is never below 0.
                double max = 0;
                double min = int.MaxValue;

                // Compute average and get max and min.
                for (int j = 0; j < aveData.Length; ++j)
                {
                    for (int k = 0; k < aveData[j].Length; ++k)
                    {
                        // Every column, x included, is divided by the spectrum count: start 3 and
                        // end 5 give the sum of three spectra divided by 3.0.
                        aveData[j][k] /= (end - start + 1.0);
                        if (k == 1)
                        {
                            if (aveData[j][k] > max)
                                max = aveData[j][k];
                            if (aveData[j][k] < min)
                                min = aveData[j][k];
                        }
                    }
                }

                // The window is created once and reused; Show plus restoring a minimized state
                // brings it back into view.
                if (dlgTrendReviewSpec == null)
                {
                    dlgTrendReviewSpec = new frmTrendSpectrum(this);
                    dlgTrendReviewSpec.Text = "Trend Review Spectrum";
                }
                dlgTrendReviewSpec.Show();
                if (dlgTrendReviewSpec.WindowState == FormWindowState.Minimized)
                    dlgTrendReviewSpec.WindowState = FormWindowState.Normal;

                // The axis type comes from the first spectrum's class: quad gives mass, the TOF
                // kinds and QGA give time when the trend axis is time and mass otherwise, and any
                // other class gives scan.
                Spectrum spec = msdFl.ListSpectrum[0];
                var xAxis = XAxis.Scan;
                if (spec is SpectrumQ)
                {
                    xAxis = XAxis.Mass;
                }
                else if (spec is SpectrumTOF
                    || spec is SpectrumTOF_M
                    || spec is SpectrumTOF_MT
                    || spec is SpectrumQGA)
                {
                    xAxis = (XAxisDisplay == XAxis.Time) ? XAxis.Time : XAxis.Mass;
                }
                // -1 fills the slot where a click passes the scan number, since an average has no
                // single scan.
                dlgTrendReviewSpec.DisplaySpectrum(aveData, -1, aveData[0][2], aveData[aveData.Length - 1][2], min, max, xAxis); // aveData's first x, and last x 
                // The caption shows the averaged range, for example "Trend Review Spectra Average
                // 3 to 5".
                dlgTrendReviewSpec.Text = " Trend Review Spectra Average ";
                dlgTrendReviewSpec.Text += start.ToString();
                dlgTrendReviewSpec.Text += " to " + end.ToString();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error:  averageScansAndDisplay()) - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Calculates the x axis time value of a spectrum. The time between the relative time stamp of the spectrum
        /// and the last relative time stamp (seconds for QGA, milliseconds otherwise) is added to the last x value of the series.
        /// The first point of a series gets the value 1.
        /// </summary>
        /// <param name="spec">spectrum array to calculate time from</param>
        /// <param name="seriesName">series being charted</param>
        /// <param name="lastDt">last relative time stamp</param>
        /// <returns>time x axis</returns>
        private double calcXAxisForTime(Spectrum spec, string seriesName, DateTime lastDt)
        {
            try
            {
                // Returns the x of a time point: 1 for the first point, otherwise the gap since
                // LastTm added to the series' last x. With QGA, a 0.5 s gap after x = 1 gives 1.5.
                double ret = 0;
                TimeSpan ts;
                // A year of 1 marks a default DateTime or new DateTime(0), both of which callers
                // use to start a new series; only this test reads lastDt, while the gap is always
                // measured from LastTm.
                if (lastDt.Year == 1)
                {
                    ts = new TimeSpan(0);
                    ret = 1;
                } else
                {
                    ts = spec.RelativeTimeStamp.Subtract(this.LastTm);

                    // For QGA the step is the difference in seconds; for the others it is in
                    // milliseconds. For example, a 250 ms gap added to a last x of 1 gives 251.
                    if (realTmSel == realTmSelected.qga)
                        ret = ts.TotalSeconds;
                    else
                        ret = ts.TotalMilliseconds; // time between frames computed by subtracting last relative timestamp
                }

                // An empty series counts as a last x of 0, so a first point in an empty series
                // lands on exactly 1.
                DataPoint lastDataPointInSeries = chartScope.Series[seriesName].Points.Count < 1 ? new DataPoint(0, 0) :
                    chartScope.Series[seriesName].Points.ElementAt(chartScope.Series[seriesName].Points.Count - 1);

                ret += lastDataPointInSeries.XValue;

                // Stores this spectrum's stamp so the next call measures its gap from here;
                // callers rely on this shared state between calls.
                this.LastTm = spec.RelativeTimeStamp;
                return ret;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: calcXAxisForTime() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // -1 is returned after the error box, and the caller plots it as the x value.
                return -1;
            }
        }

        /// <summary>
        /// starts real time trend display
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="massRangesIn"></param>
        /// <param name="lineColorsIn"></param>
        public void StartRealTmDisplay(string fileName, double[,] massRangesIn, Dictionary<int, Color> lineColorsIn, InstrumentType type, string scanFile)
        {
            try
            {
                // A new file object for every run, so spectra kept from the previous run are
                // dropped here.
                msdFl = new MsdFileIO();
                // The mass ranges are copied, so later changes to the caller's array do not alter
                // the header.
                msdFl.MasterHeader.MassRanges = (double[,])massRangesIn.Clone();
                msdFl.MasterHeader.FileName = fileName;

                msdFl.MasterHeader.InstType = type;
                msdFl.MasterHeader.ConfigFileName = GlobalClass.caConfigFilePathName;
                msdFl.MasterHeader.TuneFileName = GlobalClass.caTunePathName;
                msdFl.MasterHeader.CalFileName = GlobalClass.caCalQuadPathName;
                msdFl.MasterHeader.ScanFileName = scanFile;

                lineColors = lineColorsIn;

                // realTmSel is changed by the switch further down, so the time flag given here is
                // the value set before this call.
                if (dlgTrendDisplay == null)
                    dlgTrendDisplay = new frmTrendDisplay(this, (double[,])msdFl.MasterHeader.MassRanges.Clone(), lineColorsIn, realTmSel == realTmSelected.qga || realTmSel == realTmSelected.tof);
                else
                    dlgTrendDisplay.InitTICCtrlForNewInfo((double[,])msdFl.MasterHeader.MassRanges.Clone(), lineColorsIn);
                // Every line in the display dialog starts active for the new run.
                dlgTrendDisplay.MakeAllLinesActive();
           
                if (saveAsMenu == null)
                    createSaveMenus();

                // Erase data if previous data exists.
                for (int i = chartScope.Series.Count - 1; i >= 0; --i)
                    chartScope.Series.Remove(chartScope.Series[i]);

                // To be used when exporting spectrum.
                FileName = fileName;
                // The caption shows the run's file name, the same name
                // save_RealTmToolStripMenuItem_Click later writes to.
                Text = "Trend Review - " + fileName;

                // The Y bounds start inverted (maximum below minimum) so the first plotted value
                // in UpdateDisplayRealTm lowers the minimum and raises the maximum: a first value
                // of 5000 gives 4999 to 5001.
                chartScope.ChartAreas["Default"].AxisY.Maximum = -100000;
                chartScope.ChartAreas["Default"].AxisY.Minimum = 1e12;

                string strRealTmLabel = "";
                // Instrument types outside these cases leave the label empty and realTmSel
                // unchanged.
                switch (type)
                {
                    case InstrumentType.Q:
                        strRealTmLabel = "Quad ";
                        realTmSel = realTmSelected.quad;
                        IsQGA = false;
                        break;
                    case InstrumentType.TOF_T:
                    case InstrumentType.TOF_M:
                    case InstrumentType.TOF_MT:
                        strRealTmLabel = "TOF ";
                        realTmSel = realTmSelected.tof;
                        IsQGA = false;
                        // The TOF scan-mode x counter restarts, so the first TOF point lands on 1.
                        hackScanNumCnt = 0;
                        break;
                    case InstrumentType.QGA:
                        strRealTmLabel = "QGA ";
                        IsQGA = true;
                        realTmSel = realTmSelected.qga;
                        // Names and colours the designer's legend items, one per mass-range row,
                        // so the row count must stay below the ten items the legend holds.
                        for (int i = 0; i <= msdFl.MasterHeader.MassRanges.GetUpperBound(0); ++i)
                        {
                            // A {0, 0} row stands for all masses; equal ends name one mass (28 to
                            // 28 gives "Mass 28") and unequal ends a span (28 to 44 gives "Masses
                            // 28-44").
                            if (msdFl.MasterHeader.MassRanges[i, 0] == 0.0 && msdFl.MasterHeader.MassRanges[i, 1] == 0.0)
                            {
                                chartScope.Legends[0].CustomItems[i].Name = "All masses";
                            }
                            else
                            {
                                string strMassRangeStart = msdFl.MasterHeader.MassRanges[i, 0].ToString();
                                string strMassRangeEnd = msdFl.MasterHeader.MassRanges[i, 1].ToString();
                                if (strMassRangeStart == strMassRangeEnd)
                                    chartScope.Legends[0].CustomItems[i].Name = "Mass " + strMassRangeStart;
                                else
                                    chartScope.Legends[0].CustomItems[i].Name = "Masses " + strMassRangeStart + "-" + strMassRangeEnd;
                            }
                            Color lineColor = System.Drawing.Color.Black;
                            LineColors.TryGetValue(i, out lineColor);
                            chartScope.Legends[0].CustomItems[i].Color = lineColor;
                            chartScope.Legends[0].CustomItems[i].MarkerStyle = MarkerStyle.None;
                            chartScope.Legends[0].CustomItems[i].Enabled = true;
                        }

                        break;
                }

                // QGA time is counted in seconds and every other instrument in milliseconds,
                // matching the steps calcXAxisForTime returns.
                if (XAxisDisplay == XAxis.Scan)
                    chartScope.ChartAreas["Default"].AxisX.Title = "Scan Number";
                else if (XAxisDisplay == XAxis.Time)
                    chartScope.ChartAreas["Default"].AxisX.Title = (realTmSel == realTmSelected.qga) ? "Seconds" : "Milliseconds";

                chartScope.ChartAreas["Default"].AxisY.Title = "Tic";

                // The x window starts at 1 to 10; UpdateDisplayRealTm widens it once points go
                // past it.
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.#";
                chartScope.ChartAreas["Default"].AxisX.Minimum = 1;
                chartScope.ChartAreas["Default"].AxisX.Maximum = 10;

                strRealTmLabel += "real time data acquisition";
                StatusUpdate(strRealTmLabel);

                // Turns on axis growth and spectrum storage in UpdateDisplayRealTm.
                RealTmDisplayMode = true;

                realTmScanNum = 0;
                // Saving stays off during the run; StopRealTmDisplay turns it back on if spectra
                // were kept.
                saveMenu.Enabled = saveAsMenu.Enabled = false;
                // A year-1 stamp makes calcXAxisForTime treat the next live spectrum as the first,
                // placing it at x = 1.
                this.LastTm = new DateTime(0);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: StartRealTmDisplay() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Erases all previously drawn lines including the x axis display times. The x axis times are always accumulated after each real time spectrum. This erase chart removes these times as well.
        /// </summary>
        public void EraseChart()
        {
            // Each series is cleared by name through the base ClearSeries, working back to front.
            for (int i = chartScope.Series.Count - 1; i >= 0; --i)
                ClearSeries(chartScope.Series[i].Name);
            chartScope.ChartAreas["Default"].AxisX.Title = "";
        }

        /// <summary>
        /// Stops the real time trend display.
        /// </summary>
        public void StopRealTmDisplay()
        {
            // Stops the scanner named by realTmSel, then resets the live state so that file-based
            // handlers see no live run.
            try
            {
                // The instrument shown is told to stop saving data and sending spectra here.
                if (realTmSel == realTmSelected.qga)
                {
                    GlobalClass.QGAScan.StopSavingData();
                }
                else if (realTmSel == realTmSelected.quad)
                    GlobalClass.QuadScan.StopSavingData();
                else if (realTmSel == realTmSelected.tof)
                    GlobalClass.TOFScan.StopSavingData();
                // With the mode off, UpdateDisplayRealTm still plots any spectrum it gets but no
                // longer grows the axis or stores spectra.
                RealTmDisplayMode = false;
                realTmScanNum = 0;
                realTmSel = realTmSelected.none;
                // The spectra kept from a counted or timed run can be saved again.
                saveMenu.Enabled = saveAsMenu.Enabled = msdFl != null && msdFl.ListSpectrum.Count > 0;
                // The stop button is hidden here as well as in its handler, so a stop caused by
                // opening a file also hides it.
                buttonStopRlTm.Visible = false;
            } catch (Exception e)
            {
                MessageBox.Show(this, "Error: StopRealTmDisplay() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Plots the intensity sums of a real time spectrum for each mass range.
        /// </summary>
        /// <param name="spec">real time spectrum</param>
        /// <param name="LineColorsIn">line colors</param>
        /// <param name="finite">whether the spectrum is stored in the trend file</param>
        public void UpdateDisplayRealTm(Spectrum spec, Dictionary<int, Color> LineColorsIn, bool finite)
        {
            // Adds one point per nonzero intensity sum to its range's series, then, while a live
            // run is active, grows the x axis and stores the spectrum if it is part of a counted
            // or timed run.
            try
            {
                // A null spectrum is ignored without touching the chart.
                if (spec == null)
                    return;
                // The sums are worked out against the header's current ranges, so each m below
                // indexes both a mass range and a sum.
                spec.CalcIntensitySums(spec.Data, msdFl.MasterHeader.MassRanges);

                double x_axis_time = 0.0;
                int n = msdFl.MasterHeader.MassRanges.GetLength(0);
                for (int m = 0; m < n; ++m)
                {
                    string newSeriesName = "MSD" + m;
                    // Series are created on the first spectrum that reaches them, in red, and keep
                    // their name "MSD" plus the range index.
                    if (!IsSeriesExist(newSeriesName))
                    {
                        chartScope.Series.Add(new Series(newSeriesName));
                        chartScope.Series[newSeriesName].ChartArea = "Default";
                        chartScope.Series[newSeriesName].ChartType = SeriesChartType.Line;
                        chartScope.Series[newSeriesName].IsVisibleInLegend = false;
                        chartScope.Series[newSeriesName].Color = Color.Red;
                    }

                    // A zero sum adds no point, so the line joins its neighbours, and for non-TOF
                    // scan mode the next point's x does not advance.
                    if (spec.IntensitySums[m] != 0)
                    {
                        // The colour is reapplied on every spectrum from the dictionary keyed by
                        // range index; a missing key falls back to red.
                        if (LineColorsIn != null)
                        {
                            Color lineColor = System.Drawing.Color.Red;
                            if (LineColorsIn.TryGetValue(m, out lineColor))
                                chartScope.Series[newSeriesName].Color = lineColor;
                            else
                                chartScope.Series[newSeriesName].Color = System.Drawing.Color.Red;
                        }
                        // Scaled by ScalingFactor, so the axis bounds below track scaled values.
                        double temp_intensity = spec.IntensitySums[m] * ScalingFactor;

                        // Widens the Y axis with a margin of 1: a value of 300 below a minimum of
                        // 400 sets the minimum to 299.
                        if (temp_intensity < chartScope.ChartAreas["Default"].AxisY.Minimum)
                            chartScope.ChartAreas["Default"].AxisY.Minimum = temp_intensity - 1;
                        if (temp_intensity > chartScope.ChartAreas["Default"].AxisY.Maximum)
                            chartScope.ChartAreas["Default"].AxisY.Maximum = temp_intensity + 1;

                        double x = 0;

                        if (XAxisDisplay == XAxis.Scan)
                        {
                            // TOF keeps its own counter; the other instruments number their
                            // points 1, 2, 3, ...
                            if (realTmSel == realTmSelected.tof)
                            {
                                // The counter runs 1, 2, 3, one per spectrum, as the axis grows
                                // by one per spectrum.
                                if (hackScanNumCnt == 0)
                                    hackScanNumCnt = 1;
                                else
                                    hackScanNumCnt++;
                                // The counter is shared by all ranges, so with two TOF ranges one
                                // spectrum takes x 1 and 2.
                                x = hackScanNumCnt;
                            }
                            else
                                x = chartScope.Series[newSeriesName].Points.Count + 1;
                        } else if (XAxisDisplay == XAxis.Time)
                        {
                            // The first mass range measures the time since the last spectrum
                            // (the first spectrum lands on 1); the later ranges share its x.
                            x = (m == 0) ? (x_axis_time = calcXAxisForTime(spec, newSeriesName, this.LastTm)) : x_axis_time;
                        }
                        // Points are appended in arrival order, so x values must rise for the line
                        // to read left to right.
                        chartScope.Series[newSeriesName].Points.AddXY(x, temp_intensity);
                    }
                }

                // Axis growth and storage happen only in live mode; without it the point is only
                // drawn.
                if (RealTmDisplayMode)
                {
                    if (XAxisDisplay == XAxis.Scan)
                    {
                        if (finite)
                        {
                            // Stored runs grow by one per spectrum once the spectrum's own ScanNum
                            // reaches 10: a 10-point axis widens to 11 at scan 10.
                            if (spec.ScanNum >= 10)
                                chartScope.ChartAreas["Default"].AxisX.Maximum += 1;
                            // Stored spectra feed saving, clicking and averaging once the run
                            // stops.
                            msdFl.ListSpectrum.Add(spec);
                        } else
                        {
                            // Post-increment: spectra 1 to 10 read 0 to 9 and leave the axis
                            // alone, and the eleventh reads 10 and widens the maximum to 11.
                            if (realTmScanNum++ >= 10)
                                chartScope.ChartAreas["Default"].AxisX.Maximum += 1;
                        }
                    }
                    else if (XAxisDisplay == XAxis.Time)
                    {
                        if (finite)
                        {
                            // The axis end follows the latest x once it passes the first ten.
                            if (x_axis_time > chartScope.ChartAreas["Default"].AxisX.Maximum)
                                chartScope.ChartAreas["Default"].AxisX.Maximum = x_axis_time;
                            // Time mode stores the spectrum after moving the axis end out to the
                            // newest x, if needed.
                            msdFl.ListSpectrum.Add(spec);
                        }
                        else
                        {
                            // Unstored time runs pin the axis end to the newest x, so the window
                            // stretches from 1 to the latest point.
                            chartScope.ChartAreas["Default"].AxisX.Maximum = x_axis_time;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: UpdateDisplayRealTm() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Updates the real time display with a given dictionary of colors and a mass range array.
        /// </summary>
        /// <param name="LineColorsIn"></param>
        /// <param name="MassRangesIn"></param>
        public void UpdateStoppedRealTmDisplay(Dictionary<int, Color> LineColorsIn, double[,] MassRangesIn)
        {
            try
            {
                if (msdFl != null)
                {
                    // Takes the new ranges, then removes every series and turns off the legend
                    // item with the same index, before recharting through UpdateDisplay.
                    msdFl.MasterHeader.MassRanges = (double[,])MassRangesIn.Clone();

                    for (int i = chartScope.Series.Count - 1; i >= 0; --i)
                    {
                        chartScope.Series.Remove(chartScope.Series[i]);

                        chartScope.Legends[0].CustomItems[i].Enabled = false;
                    }

                    lineColors = LineColorsIn;
                    // UpdateDisplay copies the ranges again and recomputes every stored spectrum's
                    // sums against them.
                    UpdateDisplay(lineColors, (double[,])MassRangesIn.Clone());
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error:  UpdateStoppedRealTmDisplay()) - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Updates the display with a given line color dictonary and a mass range double 2-d array.
        /// </summary>
        /// <param name="lineColorsIn">line colors</param>
        /// <param name="MassRangesIn">mass ranges</param>
        public void UpdateDisplay(Dictionary<int, Color> lineColorsIn, double[,] MassRangesIn)
        {
            try
            {
                if (msdFl != null)
                {
                    // Sets the axis title to scan number or to the time unit, seconds for QGA and
                    // milliseconds otherwise.
                    if (XAxisDisplay == XAxis.Scan)
                        chartScope.ChartAreas["Default"].AxisX.Title = "Scan Number";
                    else if (XAxisDisplay == XAxis.Time)
                        chartScope.ChartAreas["Default"].AxisX.Title = (realTmSel == realTmSelected.qga) ? "Seconds" : "Milliseconds";
                    msdFl.MasterHeader.MassRanges = (double[,])MassRangesIn.Clone();
                    // Iterates a snapshot list and recomputes each stored spectrum's sums for the
                    // new ranges before any line is drawn.
                    foreach (Spectrum spec in msdFl.ListSpectrum.ToList())
                    {
                        spec.CalcIntensitySums(spec.Data, msdFl.MasterHeader.MassRanges);
                    }

                    // Back-to-front removal keeps the indices valid; each removed series also
                    // turns off the legend item at the same index.
                    for (int i = chartScope.Series.Count - 1; i >= 0; --i)
                    {
                        chartScope.Series.Remove(chartScope.Series[i]);

                        chartScope.Legends[0].CustomItems[i].Enabled = false;
                    }
                    // The Y bounds restart so the chartTICs calls below rebuild them from all the
                    // new lines together.
                    minTIC = double.MaxValue;
                    maxTIC = double.MinValue;

                    // j is the series and legend slot in enumeration order, and each key is the
                    // sum index to chart: colours {0: Black, 3: Blue} chart sum 0 as MSD0 and sum
                    // 3 as MSD1.
                    int j = 0;
                    foreach (var kvp in lineColorsIn) // kvp => line color
                    {
                        chartTICs(j++, kvp.Value, kvp.Key);
                    }

                    lineColors = lineColorsIn;
                    // Scan mode resets the averaging boxes to 57 wide at x 57 with scan labels.
                    if (XAxisDisplay == XAxis.Scan)
                    {
                        labelStartScan.Text = "Start scan:";
                        labelEndScan.Text = "End scan:";
                        textBoxStartScan.Width = textBoxEndScan.Width = 57;
                        Point loc1 = new Point(57, textBoxStartScan.Location.Y);
                        Point loc2 = new Point(57, textBoxEndScan.Location.Y);

                        textBoxStartScan.Location = loc1;
                        textBoxEndScan.Location = loc2;
                    } else if (XAxisDisplay == XAxis.Time)
                    {
                        // Time mode widens both boxes by 19 and shifts them left; with the
                        // designer layout x_loc = 4 + 57 / 2 = 32 in integer maths.
                        labelStartScan.Text = "Start:";
                        labelEndScan.Text = "End:";
                        textBoxStartScan.Width = textBoxEndScan.Width = textBoxEndScan.Width + 19;
                        int x_loc = labelEndScan.Location.X + textBoxEndScan.Location.X / 2;
                        Point loc1 = new Point(x_loc, textBoxStartScan.Location.Y);
                        Point loc2 = new Point(x_loc, textBoxEndScan.Location.Y);

                        textBoxStartScan.Location = loc1;
                        textBoxEndScan.Location = loc2;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: UpdateDisplay() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void initTICDroDown()
        {
        }

        /// <summary>
        /// Charts a TIC line according to the buffer number.
        /// </summary>
        /// <param name="bufferNum">the buffer number which must be assigned and unique for each line of data.</param>
        /// <param name="lineColor">the color of the line.</param>
        /// <param name="TICindex">the index of the intensity sum to chart.</param>
        private void chartTICs(int bufferNum, Color lineColor, int TICindex)
        {
            try
            {
                // Any series already holding this name is replaced, so repeated calls for one slot
                // leave a single line.
                string seriesName = "MSD" + bufferNum.ToString();
                if (IsSeriesExist(seriesName))
                    chartScope.Series.Remove(chartScope.Series[seriesName]);
                int legendIndex = bufferNum;
                chartScope.Series.Add(new Series(seriesName));
                chartScope.Series[seriesName].ChartArea = "Default";
                chartScope.Series[seriesName].ChartType = SeriesChartType.Line;
                chartScope.Series[seriesName].IsVisibleInLegend = false;
                chartScope.Series[seriesName].Color = lineColor;

                if (XAxisDisplay == XAxis.Scan)
                    chartScope.ChartAreas["Default"].AxisX.Title = "Scan Number";
                else if (XAxisDisplay == XAxis.Time)
                    chartScope.ChartAreas["Default"].AxisX.Title = (realTmSel == realTmSelected.qga) ? "Seconds" : "Milliseconds";

                // The legend item keeps a reference to its series in Tag; its label comes from
                // mass-range row bufferNum, while the data comes from sum TICindex.
                chartScope.Legends[0].CustomItems[legendIndex].Tag = chartScope.Series[seriesName];
                // Labels follow the same rule as StartRealTmDisplay: {0, 0} reads "All masses",
                // equal ends "Mass n", and unequal ends "Masses a-b".
                if (msdFl.MasterHeader.MassRanges[legendIndex, 0] == 0.0 && msdFl.MasterHeader.MassRanges[legendIndex, 1] == 0.0)
                {
                    chartScope.Legends[0].CustomItems[legendIndex].Name = "All masses";
                }
                else
                {
                    string strMassRangeStart = msdFl.MasterHeader.MassRanges[legendIndex, 0].ToString();
                    string strMassRangeEnd = msdFl.MasterHeader.MassRanges[legendIndex, 1].ToString();
                    if (strMassRangeStart == strMassRangeEnd)
                        chartScope.Legends[0].CustomItems[legendIndex].Name = "Mass " + strMassRangeStart;
                    else
                        chartScope.Legends[0].CustomItems[legendIndex].Name = "Masses " + strMassRangeStart + "-" + strMassRangeEnd;
                }

                chartScope.Legends[0].CustomItems[legendIndex].Color = lineColor;
                chartScope.Legends[0].CustomItems[legendIndex].MarkerStyle = MarkerStyle.None;
                chartScope.Legends[0].CustomItems[legendIndex].Enabled = true;

                StatusUpdate(string.Format("Loading {0}", seriesName));
                if (fileName != null)
                    ProgressBarAdjuster(fileName);

                // minIndex is the 1-based list position of the first spectrum with a nonzero sum;
                // it becomes the axis start for files whose instrument type is None.
                int minIndex = 0;
                bool setMinIndex = false;
                double x = 0;
                // Only this line's times are kept, so a range lookup later uses the last line
                // charted.
                timeXvalues.Clear();
                // Plot the line with the new color.
                for (int i = 0; i < msdFl.ListSpectrum.Count; ++i)
                {
                    Spectrum spec = msdFl.ListSpectrum[i];

                    // Spectra with a zero sum for this index are skipped entirely, so they add no
                    // point and no time value.
                    if (spec.IntensitySums[TICindex] != 0)
                    {
                        double TIC = 0;
                        if (!setMinIndex)
                        {
                            minIndex = i + 1;
                            setMinIndex = true;
                        }

                        // scale TIC to obtain a visually pleasing value.
                        TIC = spec.IntensitySums[TICindex] * ScalingFactor;

                        if (XAxisDisplay == XAxis.Scan)
                        {
                            // Scan mode plots each spectrum's stored scan number rather than its
                            // list position.
                            x = spec.ScanNum;
                            
                        }
                        else if (XAxisDisplay == XAxis.Time)
                        {
                            // The first list entry passes a default DateTime, so calcXAxisForTime
                            // restarts at 1; later entries pass their own stamp, and the gap is
                            // measured from LastTm.
                            x = calcXAxisForTime(spec, seriesName, (i == 0) ? new DateTime() : spec.RelativeTimeStamp);
                            timeXvalues.Add(x);
                        }
                        chartScope.Series[seriesName].Points.AddXY(x, TIC);

                        if (TIC < minTIC)
                            minTIC = TIC;
                        if (TIC > maxTIC)
                            maxTIC = TIC;

                        // The status and the chart refresh after every plotted point.
                        updateStatus_Tick();
                        chartScope.Invalidate();
                    }
                }
                // The bar shows full at the end and is reset to 0 further down once loading is
                // finished.
                scopeProgBar.Value = scopeProgBar.Maximum;
                chartScope.ChartAreas["Default"].AxisY.Title = "Tic";
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.#";
                if (XAxisDisplay == XAxis.Scan)
                {
                    // Files with instrument type None start the axis at the first nonzero position
                    // and other files at 1; the end is the header's scan count.
                    chartScope.ChartAreas["Default"].AxisX.Minimum = (msdFl.MasterHeader.InstType == InstrumentType.None) ? minIndex : 1;
                    chartScope.ChartAreas["Default"].AxisX.Maximum = msdFl.MasterHeader.NumScans;
                } else if (XAxisDisplay == XAxis.Time)
                {
                    // Time mode spans from 1 to the last plotted x, which is also the largest,
                    // because x only grows.
                    chartScope.ChartAreas["Default"].AxisX.Minimum = 1;
                    chartScope.ChartAreas["Default"].AxisX.Maximum = x;
                }

                // The averaging boxes are filled with the full axis span, so Average without edits
                // covers the whole run.
                textBoxStartScan.Text = chartScope.ChartAreas["Default"].AxisX.Minimum.ToString();
                textBoxEndScan.Text = chartScope.ChartAreas["Default"].AxisX.Maximum.ToString();

                // The Y axis covers all lines charted since the last reset of minTIC and maxTIC.
                chartScope.ChartAreas["Default"].AxisY.Minimum = minTIC;
                chartScope.ChartAreas["Default"].AxisY.Maximum = maxTIC;
                UpdateMaxIntensity(msdFl.MasterHeader.MaxIntensity);
                StatusUpdate("Trend file loaded");
                scopeProgBar.Value = 0;
                // Re-enables the form after loading.
                this.Enabled = true;
            } catch (Exception e)
            {
                MessageBox.Show(this, "Error: chartTICs() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens a .msd file sets up the trend review file and then displays the scan's list.
        /// </summary>
        /// <returns></returns>
        private bool openMsdFile()
        {
            try
            {
                // Records whether the data already shown is TOF, so opening another TOF file keeps
                // the current axis choice, while opening a TOF file after any other type forces
                // scan mode.
                bool bTOF = false;
                if (msdFl != null && (msdFl.MasterHeader.InstType == InstrumentType.TOF_M || msdFl.MasterHeader.InstType == InstrumentType.TOF_MT || msdFl.MasterHeader.InstType == InstrumentType.TOF_T))
                    bTOF = true;

                string strInitialDirectory = "";
                OpenFileDialog dlg = new OpenFileDialog();
                // With no data directory set, the default is the config path up to its first
                // "Config" plus "Data": "...\App\Config\main.cfg" gives "...\App\Data"; a path
                // without "Config" makes Substring throw and the open fails.
                if (GlobalClass.DataDir == null)
                {
                    // Extract the Application default Data File path from caConfigFilePathName
                    int intIndexToConfig = GlobalClass.caConfigFilePathName.IndexOf("Config");
                    strInitialDirectory = GlobalClass.caConfigFilePathName.Substring(0, intIndexToConfig);
                    strInitialDirectory += "Data";
                } else
                {
                    strInitialDirectory = GlobalClass.DataDir;
                }
                dlg.InitialDirectory = strInitialDirectory;
                dlg.Filter = "Trend Files(*.trend)|*.trend|All Files(*.*)|*.*";

                // Cancelling leaves the current data, chart and live run untouched.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // A live run is stopped before its data is replaced, so the scanner stops saving
                // and the stop button is hidden.
                if (RealTmDisplayMode)
                    StopRealTmDisplay();

                msdFl = new MsdFileIO();
                msdFl.ReadAndProcessMsdFile(dlg.FileName);

                // Erase data if previous data exists.
                EraseChart();

                // TOF files set the real-time selection to TOF so the display dialog is offered
                // the time axis; quad and untyped files always use scan mode.
                if (msdFl.MasterHeader.InstType == InstrumentType.TOF_M || msdFl.MasterHeader.InstType == InstrumentType.TOF_MT || msdFl.MasterHeader.InstType == InstrumentType.TOF_T)
                {
                    realTmSel = realTmSelected.tof;
                    if (!bTOF)
                        XAxisDisplay = XAxis.Scan;
                } 
                else if (msdFl.MasterHeader.InstType == InstrumentType.Q)
                {
                    realTmSel = realTmSelected.quad;

                    XAxisDisplay = XAxis.Scan; // disable x axis time
                }
                else if (msdFl.MasterHeader.InstType == InstrumentType.None)
                {
                    XAxisDisplay = XAxis.Scan; // disable x axis time
                }
                else if (msdFl.MasterHeader.InstType == InstrumentType.QGA)
                {
                    // QGA files ask the user whether to plot by scan or by time.
                    realTmSel = realTmSelected.qga;

                    // ask if they want to show dialog for qga
                    var prompt = new frmQGADisplayPrompt();
                    prompt.ShowDialog();

                    XAxisDisplay = prompt.ScanSelected ? XAxis.Scan : XAxis.Time;
                }

                // To be used when exporting spectrum.
                FileName = dlg.FileName;
                Text = "Trend Review - " + dlg.FileName;

                // IsQGA follows the file's type, not any live selection.
                IsQGA = (msdFl.MasterHeader.InstType == InstrumentType.QGA);

                if (saveAsMenu == null)
                    createSaveMenus();

                // Y bounds and LastTm are reset so the first point of the first line lands on x =
                // 1.
                minTIC = double.MaxValue;
                maxTIC = double.MinValue;
                if (XAxisDisplay == XAxis.Time)
                    LastTm = new DateTime(0);

                // Charts one black line per mass-range row, with the slot and the sum index both
                // equal to the row.
                for (int i = 0; i <= msdFl.MasterHeader.MassRanges.GetUpperBound(0); ++i)
                {
                    chartTICs(i, System.Drawing.Color.Black, i);
                }

                // Enable all the controls for use.
                dlgTrendDisplay = new frmTrendDisplay(this, (msdFl != null) ? (double[,])msdFl.MasterHeader.MassRanges.Clone() : null, null, realTmSel == realTmSelected.qga || realTmSel == realTmSelected.tof);
                RealTmDisplayMode = false;
                realTmScanNum = 0;
                // Loading enables the trend controls, the save menus and the Average button; the
                // button also gates chart clicks and drags.
                EnableTrendCtrls(true);
                saveMenu.Enabled = saveAsMenu.Enabled = true;
                buttonAve.Enabled = true;
            return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: openMsdFile() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Obtains the index of the TIC point based upon the x coordinate given by <paramref name="x "/>.
        /// </summary>
        /// <param name="x">x coordinate of mouse event.</param>
        /// <returns>index of chart point which corresponds to this x coordinate.</returns>
        private int getChartIndxFromXCoord(long x)
        {
            try
            {
                // Maps a pixel x to a point index of series MSD0 by splitting the chart width
                // evenly among its points after a left margin of 7% of the width.
                double majIntvl = chartScope.ChartAreas["Default"].AxisX.MajorGrid.Interval;
                int offset = (int)(chartScope.Width * 0.07);

                double[] bounds = new double[chartScope.Series["MSD0"].Points.LongCount()];
                double sizePerElem = (double)chartScope.Width / chartScope.Series["MSD0"].Points.LongCount();
                // Each slot is width / points less 0.30: a 700-pixel chart with 10 points has
                // slots of 69.7 after a 49-pixel margin.
                sizePerElem -= 0.30; // compensating for thick lines

                // With a major grid interval below 1, the first bound moves right by that fraction
                // of a slot, truncated to whole pixels.
                if (majIntvl >= 1)
                    bounds[0] = offset;
                else
                    bounds[0] = offset + (int)(sizePerElem * majIntvl);

                for (int i = 1; i < bounds.Length - 1; ++i)
                {
                    bounds[i] = bounds[i - 1] + sizePerElem;
                }
                // The last bound is pinned to the chart's full width, so the last slot takes up
                // any rounding.
                bounds[bounds.Length - 1] = chartScope.Width;

                int chartIndx = 0;
                // A pixel at or left of the margin picks point 0; otherwise the first bound pair
                // with left < x <= right wins, so x = 150 with the bounds above (49, 118.7, 188.4,
                // ...) gives 2, and an x past the width also leaves 0.
                if (x <= bounds[0])
                    chartIndx = 0;
                else
                {
                    for (int i = 1; i < bounds.Length; ++i)
                    {
                        if (bounds[i - 1] < x && bounds[i] >= x)
                        {
                            chartIndx = i;
                            break;
                        }
                    }
                }
                return chartIndx;
            } catch (Exception e)
            {
                MessageBox.Show(this, "Error: getChartIndxFromXCoord() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }

        /// <summary>
        /// Displays trend review spectrum when user clicks the mouse on a data point.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void chartScope_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Clicks do nothing until a loaded file has enabled the Average button.
                    if (!buttonAve.Enabled)
                    {
                        return;
                    }
                    if (e.X == lastChPtX)
                    {
                        return;
                    }
                    lastChPtX = e.X;
                    HitTestResult hitTestResult = chartScope.HitTest(e.X, e.Y);
                    if (hitTestResult != null && hitTestResult.Object != null)
                    {
                        // Hits on a point, the plot area or the grid all count, so the user need
                        // not hit the line exactly.
                        if (hitTestResult.Object is DataPoint || hitTestResult.Object is ChartArea || hitTestResult.Object is Grid)
                        {
                            if (msdFl == null)
                            {
                                return;
                            }

                            int imcLiveDataRefreshSec = getChartIndxFromXCoord(e.X);
                            // A press on the same point as the last one is ignored; otherwise the
                            // index is saved as the drag start for MouseUp.
                            if (imcLiveDataRefreshSec == startDragChartIndx) return;

                            // The point's x is a scan number in scan mode and a time in time mode,
                            // cast to int.
                            int scanNum = (int)chartScope.Series["MSD0"].Points[imcLiveDataRefreshSec].XValue;
                            startDragChartIndx = imcLiveDataRefreshSec;

                            // Time mode uses the point index as the list position; scan mode
                            // assumes scan n sits at position n - 1.
                            int indx = (XAxisDisplay == XAxis.Time) ? startDragChartIndx : scanNum - 1;
                            Spectrum spec = msdFl.ListSpectrum[indx];
                            if (dlgTrendReviewSpec == null)
                            {
                                dlgTrendReviewSpec = new frmTrendSpectrum(this); // Constructs frmTrendSpectrum class.
                                dlgTrendReviewSpec.Text = "Trend Review Spectrum";
                            }
                            // mousedrag comes from the base form; when not dragging, the spectrum
                            // is shown with the start and end values and the axis kind that suit
                            // its class.
                            if (!mousedrag)
                            {
                                dlgTrendReviewSpec.Show();
                                if (dlgTrendReviewSpec.WindowState == FormWindowState.Minimized)
                                    dlgTrendReviewSpec.WindowState = FormWindowState.Normal;
                                if (spec is SpectrumQGA)
                                {
                                    dlgTrendReviewSpec.DisplaySpectrum(spec.Data, scanNum, ((SpectrumQGA)spec).StartMass, ((SpectrumQGA)spec).EndMass, spec.MinIntensity, spec.MaxIntensity, XAxis.Mass);
                                }
                                else if (spec is SpectrumQ)
                                {
                                    dlgTrendReviewSpec.DisplaySpectrum(spec.Data, scanNum, ((SpectrumQ)spec).StartMass, ((SpectrumQ)spec).EndMass, spec.MinIntensity, spec.MaxIntensity, XAxis.Mass);
                                }
                                else if (spec is SpectrumOldMFC)
                                {
                                    dlgTrendReviewSpec.DisplaySpectrum(spec.Data, scanNum, ((SpectrumOldMFC)spec).StartMass, ((SpectrumOldMFC)spec).EndMass, spec.MinIntensity, spec.MaxIntensity, XAxis.Scan);
                                }
                                else if (spec is SpectrumTOF_T)
                                {
                                    dlgTrendReviewSpec.DisplaySpectrum(spec.Data, scanNum, ((SpectrumTOF_T)spec).StartTime, ((SpectrumTOF_T)spec).EndTime, spec.MinIntensity, spec.MaxIntensity, (XAxisDisplay == XAxis.Time) ? XAxis.Time : XAxis.Mass);
                                }
                                else if (spec is SpectrumTOF_M)
                                {
                                    dlgTrendReviewSpec.DisplaySpectrum(spec.Data, scanNum, ((SpectrumTOF_M)spec).StartMass, ((SpectrumTOF_M)spec).EndMass, spec.MinIntensity, spec.MaxIntensity, (XAxisDisplay == XAxis.Time) ? XAxis.Time : XAxis.Mass);
                                }
                                else if (spec is SpectrumTOF_MT)
                                {
                                    // TOF_MT passes the list position where the other classes pass
                                    // scanNum.
                                    dlgTrendReviewSpec.DisplaySpectrum(spec.Data, indx, ((SpectrumTOF_MT)spec).StartMass, ((SpectrumTOF_MT)spec).EndMass, spec.MinIntensity, spec.MaxIntensity, (XAxisDisplay == XAxis.Time) ? XAxis.Time : XAxis.Mass);
                                }
                            }
                            if (dlgTrendReviewSpec != null)
                            {
                                // Visibility is set to mousedrag; MouseUp sets the window visible
                                // again.
                                dlgTrendReviewSpec.Visible = mousedrag;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: chartScope_MouseDown() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Averages and displays the spectra over the range of points dragged by the mouse.
        /// </summary>
        /// <param name="sender">sourcec calling this method</param>
        /// <param name="e">mouse event</param>
        protected override void chartScope_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // No drag averaging while the QGA selection is active, whether from a live run or
                // a loaded QGA file.
                if (realTmSel == realTmSelected.qga)
                    return;
                if (!buttonAve.Enabled)
                {
                    return;
                }
                if (e.Button == MouseButtons.Left)
                {
                    HitTestResult hitTestResult = chartScope.HitTest(e.X, e.Y);
                    if (hitTestResult != null && hitTestResult.Object != null)
                    {
                        if (hitTestResult.Object is DataPoint || hitTestResult.Object is ChartArea || hitTestResult.Object is Grid) // drag in middle of a point or from the chart area
                        {
                            if (msdFl == null)
                            {
                                return;
                            }
                            int imcLiveDataRefreshSec = getChartIndxFromXCoord(e.X);
                            // A drag counts only when the press index is above 0 and the release
                            // lands on a different point.
                            if (startDragChartIndx > 0 && imcLiveDataRefreshSec != startDragChartIndx)
                            {
                                // swap if they are not in order
                                if (imcLiveDataRefreshSec < startDragChartIndx)
                                {
                                    // Swapped so the range always runs low to high, whichever way
                                    // the mouse moved.
                                    int tmp = imcLiveDataRefreshSec;
                                    imcLiveDataRefreshSec = startDragChartIndx;
                                    startDragChartIndx = tmp;
                                }
                                // start other than middle of points
                                double start = (int)chartScope.Series["MSD0"].Points[startDragChartIndx].XValue;

                                // end other than middle of points
                                double end = (int)chartScope.Series["MSD0"].Points[imcLiveDataRefreshSec].XValue;

                                // if x axis display is time then we need some extra conversion
                                if (XAxisDisplay == XAxis.Time) getListIndxFromTimeInterval(ref start, ref end);

                                // The bounds are scan numbers, or time-mode values converted to
                                // list positions, with point x values cast to int first, so 251.7
                                // ms becomes 251.
                                averageScansAndDisplay(start, end);
                            }
                        }
                    }
                }
                // The spectrum window is made visible after every left or right release once it
                // exists, undoing the hide from the press.
                if (dlgTrendReviewSpec != null)
                {
                    dlgTrendReviewSpec.Visible = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: chartScope_MouseUp() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonStopRlTm_Click(object sender, EventArgs e)
        {
            // Stops the run, then clears all three real-time check marks so the next menu opening
            // shows none.
            StopRealTmDisplay();
            menuRealQuad.Checked = menuRealTOF.Checked = menuRealQGA.Checked = false;
            buttonStopRlTm.Visible = false;

        }

        /// <summary>
        /// Changes focus of text boxes when enter is chosen.
        /// </summary>
        /// <param name="sender">text box which sends event notification.</param>
        /// <param name="e">key event data.</param>
        private void anyTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    // Enter in the end box while the start box is enabled turns on averaging.
                    if ((TextBox)sender == textBoxEndScan && textBoxStartScan.Enabled) // hack to enable averaging button when enter key is pressed and both text boxes have a value.
                    {
                        buttonAve.Enabled = true;
                    }
                    // Moves focus on in tab order, skipping labels and disabled controls.
                    Control nextClt = this.GetNextControl((Control)sender, true);
                    if (nextClt != null)
                    {
                        while (nextClt is Label)
                            nextClt = this.GetNextControl(nextClt, true);

                        while (nextClt == null || nextClt.Enabled == false)
                            nextClt = this.GetNextControl(nextClt, true);

                        nextClt.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: anyTextBox_KeyUp() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textBoxStartScan_Enter(object sender, EventArgs e)
        {
        }

        private void textBoxEndScan_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Validates that the scan is >= 1 and less than the number of scans
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxStartScan_Leave(object sender, EventArgs e)
        {
            try
            {
                if (XAxisDisplay == XAxis.Scan)
                {
                    uint val1, val2;
                    // Returns without changes when the validator rejects the text.
                    if (!GlobalClass.ValidateTxtBoxForUintGrZero(textBoxStartScan, out val1))
                        return;
                    // A start past the list size plus one is clamped to that value, and one below
                    // the axis start is raised to the axis start, with a beep each time.
                    if (val1 > msdFl.ListSpectrum.Count + 1)
                    {
                        textBoxStartScan.Text = (msdFl.ListSpectrum.Count + 1).ToString();
                        Console.Beep();
                    }

                    if (val1 < chartScope.ChartAreas["Default"].AxisX.Minimum)
                    {
                        textBoxStartScan.Text = chartScope.ChartAreas["Default"].AxisX.Minimum.ToString();
                        Console.Beep();
                    }
                    // When an end exists, reversed values are swapped: start 8 and end 3 become 3
                    // and 8.
                    if (textBoxEndScan.Text.Trim().Length > 0)
                    {
                        val1 = Convert.ToUInt32(textBoxStartScan.Text);
                        val2 = Convert.ToUInt32(textBoxEndScan.Text);

                        if (val1 > val2)
                        {
                            string tmp = textBoxEndScan.Text;
                            textBoxEndScan.Text = textBoxStartScan.Text;
                            textBoxStartScan.Text = tmp;
                            Console.Beep();
                        }
                    }
                } else if (XAxisDisplay == XAxis.Time)
                {
                    double val1, val2;
                    if (!GlobalClass.ValidateTxtBoxForDoubleGrZero(textBoxStartScan, out val1))
                        return;

                    // Time starts below 1 are raised to 1, the first time x.
                    val1 = Convert.ToDouble(textBoxStartScan.Text);
                    if (val1 < 1)
                    {
                        textBoxStartScan.Text = "1";
                        Console.Beep();
                    }

                    if (textBoxEndScan.Text.Trim().Length > 0)
                    {
                        val1 = Convert.ToDouble(textBoxStartScan.Text);
                        val2 = Convert.ToDouble(textBoxEndScan.Text);

                        if (val1 > val2)
                        {
                            string tmp = textBoxEndScan.Text;
                            textBoxEndScan.Text = textBoxStartScan.Text;
                            textBoxStartScan.Text = tmp;
                            Console.Beep();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxStartScan_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Validates that the scan is <= the number of scans and greater than or equal to 1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxEndScan_Leave(object sender, EventArgs e)
        {
            try
            {
                if (XAxisDisplay == XAxis.Scan)
                {
                    uint data1, data2;
                    if (!GlobalClass.ValidateTxtBoxForUintGrZero(textBoxEndScan, out data1))
                        return;

                    // An end past the number of spectra is clamped to that count, with a beep.
                    if (data1 > msdFl.ListSpectrum.Count)
                    {
                        textBoxEndScan.Text = msdFl.ListSpectrum.Count.ToString();
                        Console.Beep();
                    }

                    if (textBoxStartScan.Text.Trim().Length > 0)
                    {
                        data1 = Convert.ToUInt32(textBoxEndScan.Text);
                        data2 = Convert.ToUInt32(textBoxStartScan.Text);

                        // Swapped when the start is above the end, the same rule the start box
                        // applies.
                        if (data2 > data1)
                        {
                            string tmp = textBoxEndScan.Text;
                            textBoxEndScan.Text = textBoxStartScan.Text;
                            textBoxStartScan.Text = tmp;
                            Console.Beep();
                        }
                    }
                } else if (XAxisDisplay == XAxis.Time)
                {
                    double data1, data2;
                    if (!GlobalClass.ValidateTxtBoxForDoubleGrZero(textBoxEndScan, out data1))
                        return;

                    if (textBoxStartScan.Text.Trim().Length > 0)
                    {
                        data1 = Convert.ToDouble(textBoxEndScan.Text);
                        data2 = Convert.ToDouble(textBoxStartScan.Text);

                        if (data2 > data1)
                        {
                            string tmp = textBoxEndScan.Text;
                            textBoxEndScan.Text = textBoxStartScan.Text;
                            textBoxStartScan.Text = tmp;
                            Console.Beep();
                        }
                    }
                }
                // After leaving the end box, focus moves to Average if it is enabled.
                if (buttonAve.Enabled)
                    buttonAve.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxEndScan_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs the averaging of spectra when the user presses the "Average" button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAve_Click(object sender, EventArgs e)
        {
            try
            {
                double start = 0, end = 0;
                if (XAxisDisplay == XAxis.Scan)
                {
                    // Scan values go in unchanged as 1-based positions; time values are converted
                    // by getListIndxFromTimeInterval, so with times {1, 251, 501} the entries 200
                    // and 501 become 2 and 3.
                    start = Convert.ToInt32(textBoxStartScan.Text);
                    end = Convert.ToInt32(textBoxEndScan.Text);
                } else if (XAxisDisplay == XAxis.Time)
                {
                    start = Convert.ToDouble(textBoxStartScan.Text);
                    end = Convert.ToDouble(textBoxEndScan.Text);
                    getListIndxFromTimeInterval(ref start, ref end);
                }
                averageScansAndDisplay(start, end);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: buttonAve_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void buttonDisplay_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is created only if missing and is shown modally.
                if (dlgTrendDisplay == null)
                {
                    dlgTrendDisplay = new frmTrendDisplay(this, (msdFl != null) ? (double[,])msdFl.MasterHeader.MassRanges.Clone() : null, lineColors, realTmSel == realTmSelected.qga || realTmSel == realTmSelected.tof);
                }
                dlgTrendDisplay.ShowDialog();

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: buttonDisplay_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Traps the Close event. If we closed the form, close the display form if opened.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void frmScope_Closing(object sender, CancelEventArgs e)
        {
            // Cancels the close and hides the form instead, so its data and chart survive to be
            // shown again, and hides the display dialog too.
            this.Visible = false;
            e.Cancel = true;
            if (dlgTrendDisplay != null)
            {
                dlgTrendDisplay.Visible = false;
            }
        }

        public void StartQgaRealTmDisplay()
        {
            // The QGA menu items are rebuilt each time the File menu opens, with their checks set
            // from the run started here.
            QGA_RealTmToolStripMenuItem_Click(null, null);
            // Sets the check mark on the current QGA item after the run starts.
            menuRealQGA.Checked = true;
        }

        #region Event subscribtion methods
        protected override void fileToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // The real-time submenu is rebuilt on every opening, so the three menu fields
                // point at new items each time.
                if (trendRealTimeToolStripMenuItem.Visible)
                {
                    ToolStripMenuItem thisMenu = trendRealTimeToolStripMenuItem;
                    thisMenu.DropDownItems.Clear();
                    menuRealQuad = new ToolStripRadioButtonMenuItem();
                    menuRealQuad.Text = "Quad Real Time";
                    thisMenu.DropDownItems.Add(menuRealQuad);
                    menuRealQuad.Click += new EventHandler(quad_RealTmToolStripMenuItem_Click);

                    menuRealTOF = new ToolStripRadioButtonMenuItem();
                    menuRealTOF.Text = "TOF Real Time";
                    thisMenu.DropDownItems.Add(menuRealTOF);
                    menuRealTOF.Click += new EventHandler(TOF_RealTmToolStripMenuItem_Click);

                    menuRealQGA = new ToolStripRadioButtonMenuItem();
                    menuRealQGA.Text = "QGA Real Time";
                    thisMenu.DropDownItems.Add(menuRealQGA);
                    menuRealQGA.Click += new EventHandler(this.QGA_RealTmToolStripMenuItem_Click);

                    // enable or disable these buttons depending on whether the instruments are enabled
                    if (GlobalClass.QuadScan == null)
                        menuRealQuad.Enabled = false;
                    else
                        menuRealQuad.Enabled = GlobalClass.QuadScan.IsConnected;
                    if (GlobalClass.TOFScan == null)
                        menuRealTOF.Enabled = false;
                    else
                        menuRealTOF.Enabled = GlobalClass.TOFScan.IsConnected;
                    if (GlobalClass.QGAScan == null)
                        menuRealQGA.Enabled = false;
                    else
                        menuRealQGA.Enabled = GlobalClass.QGAScan.IsConnected;

                    // In live mode, the selected scanner's item is checked only while that scanner
                    // is scanning.
                    if (RealTmDisplayMode)
                    {
                        switch (realTmSel)
                        {
                            case realTmSelected.none:
                                menuRealQuad.Checked = menuRealTOF.Checked = menuRealQGA.Checked = false;
                                break;
                            case realTmSelected.quad:
                                if (GlobalClass.QuadScan.IsScanning)
                                    menuRealQuad.Checked = true;
                                break;
                            case realTmSelected.tof:
                                if (GlobalClass.TOFScan.IsScanning)
                                    menuRealTOF.Checked = true;
                                break;
                            case realTmSelected.qga:
                                if (GlobalClass.QGAScan.IsScanning)
                                    menuRealQGA.Checked = true;
                                break;
                        }
                    }
                } 
            } catch (Exception ex)
            {
                MessageBox.Show(this, "Error: fileToolStripMenuItem_DropDownOpened() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void TOF_RealTmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any live run is stopped and the chart cleared before a new run starts.
            if (RealTmDisplayMode)
                StopRealTmDisplay();
            EraseChart();
            // One {0, 0} row, plotted as all masses, with red under key 1.
            double[,] massRanges = { { 0.0, 0.0 } };
            Dictionary<int, Color> lineColors = new Dictionary<int, Color>() { { 1, System.Drawing.Color.Red } };

            // realTmSel is set after this call returns.
            GlobalClass.TOFScan.StartFetchingData("", (double[,])massRanges.Clone(), frmScanTOF.SaveModeType.Count, 10, lineColors, true, true, true, false, true);
            realTmScanNum = 0;
            saveMenu.Enabled = saveAsMenu.Enabled = false;
            buttonStopRlTm.Visible = true;
            realTmSel = realTmSelected.tof;
            saveMenu.Enabled = saveAsMenu.Enabled = false;
            menuRealTOF.Checked = true;

            // The averaging boxes are emptied and the trend controls turned off for the run.
            textBoxStartScan.Text = textBoxEndScan.Text = "";
            EnableTrendCtrls(false);
        }

        private void quad_RealTmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (RealTmDisplayMode)
                StopRealTmDisplay();
            EraseChart();
            double[,] massRanges = { { 0.0, 0.0 } };
            Dictionary<int, Color> lineColors = new Dictionary<int, Color>() { { 1, System.Drawing.Color.Red } };

            // Same sequence as the TOF handler, using the quad scanner and its own save mode type.
            GlobalClass.QuadScan.StartFetchingData("", (double[,])massRanges.Clone(), QuadScan.SaveModeType.Count, 10, lineColors, true, true, true, false, true);
            realTmSel = realTmSelected.quad;
            realTmScanNum = 0;
            saveMenu.Enabled = saveAsMenu.Enabled = false;
            buttonStopRlTm.Visible = true;
            menuRealQuad.Checked = true;

            textBoxStartScan.Text = textBoxEndScan.Text = "";
            EnableTrendCtrls(false);
        }

        private void QGA_RealTmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (RealTmDisplayMode)
                StopRealTmDisplay();
            EraseChart();

            // The QGA display mode picks a time axis for trend mode and a scan axis otherwise.
            if ((GlobalClass.QGAScan.QGADisplayMode == RgaWindow.QGAModes.Trend))
                XAxisDisplay = XAxis.Time;
            else
                XAxisDisplay = XAxis.Scan;

            double[,] massRanges;
            Dictionary<int, Color> lineColors = new Dictionary<int, Color>();
            // The shared QGA scan document is locked while its trend setting and mass list are
            // read.
            lock (GlobalClass.XmlScanQGADoc)
            {
                XmlElement rootNode = GlobalClass.XmlScanQGADoc.DocumentElement;
                string xpath = "//QGAScan/Mode/Trend/Checked";
                // With trend checked, row 0 is the total and each Mass node adds a row with both
                // ends equal to its Number: masses 28 and 44 give {0, 0}, {28, 28}, {44, 44}.
                if (rootNode.SelectSingleNode(xpath).InnerText == "true")
                {
                    xpath = "//QGAScan/Masses/Mass";
                    XmlNodeList massesNodeList = rootNode.SelectNodes(xpath);
                    int diffNum = massesNodeList.Count + 1;
                    massRanges = new double[diffNum, 2];
                    massRanges[0, 0] = massRanges[0, 1] = 0.0; // Make the first Total mass 0 0
                    for (int j = 0; j < massesNodeList.Count; ++j)
                    {
                        string strAColor = massesNodeList.Item(j).SelectSingleNode("./Color/A").InnerText;
                        string strRColor = massesNodeList.Item(j).SelectSingleNode("./Color/R").InnerText;
                        string strGColor = massesNodeList.Item(j).SelectSingleNode("./Color/G").InnerText;
                        string strBColor = massesNodeList.Item(j).SelectSingleNode("./Color/B").InnerText;
                        // Each colour part is a byte from 0 to 255; a mass with no picked colour is drawn black.
                        Color c = strAColor.Length == 0 ? Color.Black : Color.FromArgb(Convert.ToByte(strAColor), Convert.ToByte(strRColor), Convert.ToByte(strGColor), Convert.ToByte(strBColor));
                        // The colour key is the mass's row in massRanges (row 0 is the total).
                        lineColors.Add(j + 1, c);
                        massRanges[j + 1, 0] = massRanges[j + 1, 1] = Convert.ToDouble(massesNodeList.Item(j).SelectSingleNode("./Number").InnerText);
                    }
                }
                else
                {
                    // Without trend, only the total row is plotted, in red under key 1.
                    massRanges = new double[1, 2];
                    massRanges[0, 0] = massRanges[0, 1] = 0.0; // Make the Total mass 0 0
                    lineColors.Add(1, Color.Red);
                }
            }
            // The ranges are passed as a copy, so the scanner does not share this local array.
            GlobalClass.QGAScan.StartFetchingData("", (double[,])massRanges.Clone(), RgaWindow.SaveModeType.Count, 10, lineColors, true, true, true, false, true);
            realTmSel = realTmSelected.qga;
            realTmScanNum = 0;
            saveMenu.Enabled = saveAsMenu.Enabled = false;
            buttonStopRlTm.Visible = true;
            menuRealQGA.Checked = true;

            textBoxStartScan.Text = textBoxEndScan.Text = "";
            EnableTrendCtrls(false);
        }

        private void save_RealTmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Writes straight to the file name held in the header, without a dialog.
            msdFl.WriteToBinaryFile(msdFl.MasterHeader.FileName, msdFl.MasterHeader.InstType, msdFl.MasterHeader.ScanFileName);
        }

        private void saveAs_RealTmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                string strInitialDirectory = "";
                // The initial folder follows the same rule as openMsdFile, using the data
                // directory or the config path's "Config" prefix plus "Data".
                if (GlobalClass.DataDir == null)
                {
                    // Extract the Application default Data File path from caConfigFilePathName
                    int intIndexToConfig = GlobalClass.caConfigFilePathName.IndexOf("Config");
                    strInitialDirectory = GlobalClass.caConfigFilePathName.Substring(0, intIndexToConfig);
                    strInitialDirectory += "Data";
                } else
                {
                    strInitialDirectory = GlobalClass.DataDir;
                }
                dlg.InitialDirectory = strInitialDirectory;
                dlg.Filter = "Trend Files(*.trend)|*.trend|All Files(*.*)|*.*";
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                // The header's file name stays as it was, so a later Save writes to that name, not
                // to the one chosen here.
                msdFl.WriteToBinaryFile(dlg.FileName, msdFl.MasterHeader.InstType, msdFl.MasterHeader.ScanFileName);
                Text = "Trend Review - " + dlg.FileName;
                StatusUpdate("Trend file saved");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: saveAs_RealTmToolStripMenuItem_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        protected override void trendRealTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        protected override void trendReviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The trend review menu item runs the same open path, and its result is not used here.
            openMsdFile();
        }
        private void trendDynaMenuItem_Click(object sender, EventArgs e)
        {
        }
        private void frmTrendReview_Load(object sender, EventArgs e)
        {
        }

        #endregion
        private void buttonTestRlTmTofDisplay_Click(object sender, EventArgs e)
        {
            // Runs the TOF real-time handler directly.
            TOF_RealTmToolStripMenuItem_Click(sender, e);
        }
    }
}
