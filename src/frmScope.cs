/*
 * Holds part of a Windows Forms window built around a chart control, with a menu strip, context
 * menu, buttons, status strip and file dialogs. It keeps state fields for the window alongside its
 * control fields. Dispose releases the components container and then the base form. The protected
 * fields leave these controls and state open to derived forms.
 */
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO.Ports;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Selnotor
{
    ///  <summary>
    /// The Form that displays mass spec scans in the form of line plots.
    /// </summary>
    
    public partial class frmScope : Form
    {
        #region feilds and properties

        const int defalutCentWidth = 20;
        private frmScopeAcquire dlgScopeAck;
        private frmScopeDisplay dlgScopeDisplay;
        public frmMain DlgMain;
        /// <summary>
        /// Stores the enum value frmMain.scopeAxisChoice.counts as a plain int, so any code that
        /// compares this field against the enum needs the same cast.
        /// </summary>
        private int xAxisForStat = (int)frmMain.scopeAxisChoice.counts;
        private string lastScopeLoaded;
        /// <summary>
        /// Starts as null, so any code that uses it before it has been assigned must check for null
        /// first.
        /// </summary>
        private frmScope TempScope = null;
        /// <summary>
        /// Protected and false at start, so derived forms can read or set the drag state that this
        /// class keeps.
        /// </summary>
        protected bool mousedrag = false;
        /// <summary>
        /// Starts at 0, together with lastDlgWidth, until code elsewhere in the class records a
        /// size.
        /// </summary>
        private int lastDlgHght;
        private int lastDlgWidth;
        /// <summary>
        /// Public and null until assigned, so callers outside the form must allow for there being
        /// no image yet.
        /// </summary>
        public Image scopeImage;
        private string curCsvFile;
        private string lastSeries;
        /// <summary>
        /// Both QGA fields are null until assigned. QGAlineColors maps integer keys to line colors.
        /// </summary>
        private double[] QGAmasses;
        private Dictionary<int, Color> QGAlineColors;
        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only releases the container when called with disposing set to true and the container
            // exists. During finalization, other managed objects must not be touched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs in every case, so the base form releases its own resources whatever the flag
            // is.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Has no initializer, so it stays null until assigned. The guard in Dispose depends on
        /// that.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Public, unlike most controls here, so code outside this form can reach the chart and its
        /// series directly.
        /// </summary>
        public Chart chartScope;
        protected MenuStrip menuScope;
        protected Button btnNorm;
        private ComboBox cboScopeMode;
        private Label lblIntensityMax;
        private ToolTip toolTip1;
        /// <summary>
        /// The zoom buttons, like the other protected controls, can be reached and rewired by
        /// derived forms.
        /// </summary>
        protected Button btnZoom10x;
        protected Button btnUZoom10x;
        protected Button btnUZoom50x;
        protected Button btnZoom50X;
        private Label lblScanNum;
        private StatusStrip stripScope;
        protected ToolStripProgressBar scopeProgBar;
        protected Button btnZero;
        private SaveFileDialog saveFileDialog1;
        private ToolStripStatusLabel statusScope;
        private Label lblScanNumInd;
        private SaveFileDialog saveFileDialog2;
        private ContextMenuStrip contextScope;
        private ToolStripMenuItem timeToMassToolStripMenuItem;
        private ToolStripMenuItem recalibrateToolStripMenuItem;
        protected ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem copyToolStripMenuItem1;
        private ToolStripMenuItem saveCalibratedCSVToolStripMenuItem;
        protected ToolStripMenuItem importCSVToolStripMenuItem;
        protected ToolStripMenuItem exportCSVToolStripMenuItem;
        protected ToolStripMenuItem bufferAToolStripMenuItem;
        protected ToolStripMenuItem bufferBToolStripMenuItem;
        protected ToolStripMenuItem saveCSVFileToolStripMenuItem;
        protected ToolStripMenuItem toolStripMenuItem2;
        protected ToolStripMenuItem toolStripMenuItem3;
        protected OpenFileDialog openFileDialog1;
        protected ToolStripMenuItem loadAndInvertToolStripMenuItem;
        protected ToolStripMenuItem bufferAToolStripMenuItem1;
        protected ToolStripMenuItem bufferAToolStripMenuItem2;
        protected ToolStripMenuItem bufferBToolStripMenuItem1;
        protected ToolStripMenuItem allFilesToolStripMenuItem;
        private Button testAcquire;
        private Button button3;
        protected Button buttonMeter;
        protected Button buttonDisplay;
        protected Button buttonAcquire;
        protected ToolStripMenuItem realTimeToolStripMenuItem;
        protected ToolStripMenuItem averageToolStripMenuItem;
        protected ToolStripMenuItem optimizeToolStripMenuItem;
        protected Button clearButton;
        protected ToolStripMenuItem trendRealTimeToolStripMenuItem;
        protected ToolStripMenuItem trendReviewToolStripMenuItem;
        protected ToolStripMenuItem spectralReviewToolStripMenuItem;
        protected ToolStripMenuItem fileToolStripMenuItem;
        protected Button btnBaseline;
        protected ToolStripMenuItem reviewToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem printToolStripMenuItem;
        protected ToolStripMenuItem pageSetupToolStripMenuItem;
        protected ToolStripMenuItem printReviewToolStripMenuItem;
        protected ToolStripMenuItem printToolStripMenuItem1;
        protected ToolStripMenuItem quickPrintToolStripMenuItem;
        private ToolStripMenuItem printReportToolStripMenuItem;
        private ToolStripMenuItem allDataToolStripMenuItem;
        /// <summary>
        /// Protected status label that derived forms can write text into.
        /// </summary>
        protected ToolStripStatusLabel toolStripXYLabel;
        protected CheckBox checkBoxPeak;
        private ToolStripStatusLabel toolStripStatusLabel1;
        protected ToolStripMenuItem saveToPdfToolStripMenuItem;
        private ToolStripMenuItem loadAndSubtractToolStripMenuItem;
        private ToolStripMenuItem bufferAToolStripMenuItem3;
        /// <summary>
        /// Private, so only this class can handle the buffer items under load-and-subtract.
        /// </summary>
        private ToolStripMenuItem bufferBToolStripMenuItem2;
        #endregion
    }
}
