/*
 * Runs the scope window's chart: it sets up the chart, plots profile spectra from CSV files or
 * point lists, and turns profiles into centroid sticks. Every loader adds its points to the named
 * series and appends a copy to lastSetOfPnts, then records that series in lastSeries, so
 * RedrawChartForDisplayType can later rebuild the same series as profile or centroid. Each
 * constructor runs InitializeComponent, disables the buttons, hooks Closing and seeds the default
 * settings. The Load handler then formats the axes, legend and cursors. Failures are caught in
 * each method and shown in a message box instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;

namespace Selnotor
{
    public partial class frmScope : Form
    {
        /// <summary>
        /// new DateTime(0) is zero ticks, the same value as DateTime.MinValue, so any real
        /// timestamp compares as later.
        /// </summary>
        public DateTime LastTm = new DateTime(0);

        private frmMeter dlgMeter = new frmMeter();
        private int OptBufferNumber = -1; //bufferNumber used for optimize of scope for device optimization.
        protected int pagenumber = 1;
        /// <summary>
        /// Read-only view of lastScopeLoaded, which Format_Chart_Default copies from TempScope for
        /// the "TOF Time" form and which is reset to null once the chart has no series left.
        /// </summary>
        public String LastScopeLoaded { get { return lastScopeLoaded; } } // used for loadinw .csv files for TOF calculate 
        public bool Peak { get; set; }  //(AutoTuner beakout
        public bool Xmajorgrid = true;
        public bool Ymajorgrid = true;
       
        public ScalingFactorType ScaleFactorType = ScalingFactorType.pA;  
       
        /// <summary>
        /// InitScopeVariables sets this to 1 when the form is built.
        /// </summary>
        public decimal Scans { get; set; } //from previous settings
        public bool Averaging { get; set; } // if not spectrumA's will not be written
        public int AveCount { get; set; }
        

        public double MinX { get; set; }
        public double MaxX { get; set; }
        public double MinY { get; set; }
        public double MaxY { get; set; }
        public string MasterSeries { get; set; }
        //user to determined for buffer series are enable or disable. used for BufferSeries button to determines if user needs to be warned that there are 
        // not months to load buffer
        public Boolean[] SeriesEnable { get; set; }
        public double ScalingFactor { get; set; } // display the current scaling factor for charts:
        public Boolean IsQGA { get; set; }  // keeps track to see if scope is used by the QGA viewer, no changing to scope needed; used for
        //  buttonMeter and buttonAcquire;
        public XAxis XAxisDisplay {get; set;}
        // maintaining a copy of the last spectrum viewed so that it can be converted appropriately in the response to the user changing display type
        private List <xyPt> lastSetOfPnts = new List<xyPt>();
        public Dictionary<int, Color> tempLineColors { get; set; }

        

        /// <summary>
        /// The setter only stores the value; the chart changes only when RedrawChartForDisplayType
        /// is called afterwards. The backing field starts as Profile.
        /// </summary>
        public SpectrumDisplayType SpecDisplayType
        {
            get { return this.specDisplayType; }
            set
            {
                    this.specDisplayType = value;
            }
        }

        /// <summary>
        /// Enables / disables all of the ctrls with the standard buttons
        /// </summary>
        /// <param name="state"> true = enabled, false = disabled</param>
        public void EnableCtrls(bool state)
        {
            // Every constructor calls this with false, so all twelve controls start disabled.
            buttonMeter.Enabled = state;
            checkBoxPeak.Enabled = state;
            buttonAcquire.Enabled = state;
            btnNorm.Enabled = state;
            btnZoom50X.Enabled = state;
            btnZoom10x.Enabled = state;
            btnUZoom50x.Enabled = state;
            btnUZoom10x.Enabled = state;
            btnZero.Enabled = state;
            btnBaseline.Enabled = state;
            clearButton.Enabled = state;
            buttonDisplay.Enabled = state;
        }

        /// <summary>
        /// Turns a profile into stick data. A point is a peak when it equals the maximum of the
        /// window of rangeOfPeaks+1 values centred on it. Each peak produces three points at its X:
        /// 0, an area-like height and 0 again, which draws a vertical stick. Every other point
        /// produces one zero point. The output therefore has two more entries than the input for
        /// each peak, and it is plotted as a line. Any exception shows a message and returns null.
        /// </summary>
        private List<xyPt> convertToCentroidPnts(List<xyPt> profilePnts, int rangeOfPeaks)
        {
            List<xyPt> centroidPnt = new List<xyPt>();
            try {
                // make copy of just the y-values for use with LINQ
                List<double> justYvalues = new List<double>();
                for (int i = 0; i < profilePnts.Count(); i++)
                {
                    justYvalues.Add(profilePnts[i].Y);
                }
                // Integer division: a rangeOfPeaks of 10 gives 5, and a rangeOfPeaks of 7 gives 3.
                int halfRange = rangeOfPeaks / 2;
                // loop through each point looking for peaks
                for (int i = 0; i < halfRange && justYvalues.Count > 0; i++)
                {
                    // The first halfRange points cannot be the centre of a full window, so they
                    // are output at zero. If the profile has fewer than halfRange points, indexing
                    // throws and the method returns null.
                    centroidPnt.Add(new xyPt(profilePnts[i].X, 0));
                }
                for (int i = halfRange; i < justYvalues.Count; i++)
                {
                    // check to see if this is a peak (equals group max)
                    double peakY = justYvalues[i];
                    IEnumerable<double> range = justYvalues;
                    // With halfRange 5 and i = 12, Skip(7).Take(11) covers indices 7 to 17. Near
                    // the end Take simply returns fewer values.
                    if (i > halfRange) { range = justYvalues.Skip(i - halfRange); }
                    range = range.Take(rangeOfPeaks +1);
                    // The comparison uses equality, so on a flat top every point equal to the
                    // window maximum is treated as a peak and gets its own stick.
                    if (peakY == range.Max())
                    {
                        
                        //grab some points left and right to get slants for line equation
                        int posLeft = i - (halfRange/2 + 2);
                        int posLeftQuarter = posLeft + 2;
                        // With halfRange 5, posLeft is i-4 and posLeftQuarter is i-2, and the
                        // slope is taken between them. posLeft must be a valid index (i at least
                        // halfRange/2+2); otherwise indexing throws and the method returns null.
                        double slopeLeft = (profilePnts[posLeftQuarter].Y - profilePnts[posLeft].Y) /
                            (profilePnts[posLeftQuarter].X - profilePnts[posLeft].X);
                        // The left flank's slope is shifted so its line passes through the peak,
                        // and the line's zero crossing is taken, which works out to X_i -
                        // Y_i/slope. A zero slope gives an infinite or NaN value rather than an
                        // exception.
                        double yIntercept = profilePnts[i].Y - slopeLeft * profilePnts[i].X;
                        double xInterceptLeft = -yIntercept / slopeLeft;

                        // With halfRange 5, posRight is i+4 and posRightQuarter is i+6. When
                        // either lies past the end, the right crossing falls back to the last
                        // profile X.
                        int posRight = i + (halfRange/2 + 2);
                        int posRightQuarter = posRight + 2;
                        double xInterceptRight = profilePnts[profilePnts.Count - 1].X;
                        if (posRightQuarter < justYvalues.Count && posRight < justYvalues.Count)
                        {
                            
                            double slopeRight = (profilePnts[posRight].Y - profilePnts[posRightQuarter].Y) /
                                (profilePnts[posRight].X - profilePnts[posRightQuarter].X);
                            double yIntercept1 = profilePnts[i].Y - slopeRight * profilePnts[i].X;
                            xInterceptRight = -yIntercept1 / slopeRight;
                        }

                        // Height times the width between the flank lines' crossings of zero, so the
                        // stick length scales with an area-like measure, not with the raw peak
                        // height.
                        double centroidWidth = peakY * (xInterceptRight - xInterceptLeft);
                        // Example: a peak of 100 at X = 10 with left slope 50 and right slope -50
                        // crosses zero at 8 and 12, so centroidWidth = 100 × 4 = 400. Scaling
                        // every Y by k scales both slopes by k and leaves the crossings unchanged,
                        // so the height simply scales by k.
                        centroidPnt.Add(new xyPt(profilePnts[i].X, 0));
                        centroidPnt.Add(new xyPt(profilePnts[i].X, centroidWidth));
                        centroidPnt.Add(new xyPt(profilePnts[i].X, 0));
                    }
                    else
                    {
                        // Non-peak points stay on the zero baseline, so the sticks stand alone.
                        centroidPnt.Add(new xyPt(profilePnts[i].X, 0));
                    }
                }
            return centroidPnt;
            } catch(Exception e){
                // The message names createCVSCentroidChart, whatever the failure was. Callers read
                // Count on the returned null inside their own try, so they then show their own
                // message as well.
                MessageBox.Show(this, "Error : createCVSCentroidChart() - " + e.Message + "\n" + e.StackTrace,  "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                centroidPnt = null;
                return null;
            }
        }

        /// <summary>
        /// Another stick conversion. Here a peak raises the halfRange output entries before it and
        /// the halfRange profile points after it to the peak height, around a 0, peak, 0 stick,
        /// which gives a flat-topped block. Points inside that trailing block are not tested as
        /// peaks.
        /// </summary>
        private  List<xyPt> __convertToCentroidPnts(List<xyPt> profilePnts, int rangeOfPeaks)
        {
            List<xyPt> centroidPnt = new List<xyPt>();
            try {
                // make copy of just the y-values for use with LINQ
                List<double> justYvalues = new List<double>();
                for (int i = 0; i < profilePnts.Count(); i++)
                {
                    justYvalues.Add(profilePnts[i].Y);
                }
                List<double> addUndershot = new List<double>();
                int halfRange =  rangeOfPeaks / 2;
                // loop through each point looking for peaks
                for (int i = 0; i < halfRange && justYvalues.Count > 0; i++)
                {
                    centroidPnt.Add(new xyPt(profilePnts[i].X, 0));
                }
                for (int i = halfRange; i < justYvalues.Count; i++)
                {
                    // check to see if this is a peak (equals group max)
                    double peakY = justYvalues[i];
                    IEnumerable<double> range = justYvalues;
                    if (i > halfRange) { range = justYvalues.Skip(i - halfRange); }
                    // Take(rangeOfPeaks) with no +1: for an even range the window runs from
                    // i-halfRange to i+halfRange-1, one value shorter than in
                    // convertToCentroidPnts.
                    range = range.Take(rangeOfPeaks);
                    if (peakY == range.Max())
                    {
                        // peak hit : assign this thru (width/2) centoride points
                        if(i - halfRange > 0){
                            for(int j = i - halfRange; j < i; j++){
                                xyPt temp2 = centroidPnt.ElementAt(j);
                                temp2.Y = peakY;
                                centroidPnt[j] = temp2;
                            }
                        }
                        centroidPnt.Add(new xyPt(profilePnts[i].X, 0));
                        centroidPnt.Add(new xyPt(profilePnts[i].X, peakY));
                        // before incremental : existing  i += 1;
                        centroidPnt.Add(new xyPt(profilePnts[i++].X, 0));
                        // Up to halfRange following points are emitted at peakY. Stopping at the
                        // list end keeps i within range.
                        for (int j = 0; j < halfRange && i < justYvalues.Count; j++, i++)
                        {
                            centroidPnt.Add(new xyPt(profilePnts[i].X, peakY));
                        }
                        // Steps back one so that the outer loop's i++ lands on the first point not
                        // yet emitted.
                        i--;
                        addUndershot.Add(peakY);

                    }
                    else
                    {
                        centroidPnt.Add(new xyPt(profilePnts[i].X, 0));
                    }
                    
                }
                return centroidPnt;
            } catch (Exception e) {
                MessageBox.Show(this, "Error : createCVSCentroidChart() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                centroidPnt = null;
                return null;
            }
        }

        /// <summary>
        /// Appends pnts to the existing series named seriesName and copies each point into
        /// lastSetOfPnts, so a later redraw can rebuild this profile.
        /// </summary>
        protected void CreateGenericProfileChart(List<xyPt>pnts, String seriesName)
        {
            try {
                for (int count = 0; count < pnts.Count; count++) {
                    chartScope.Series[seriesName].Points.AddXY(pnts[count].X, pnts[count].Y);
                    lastSetOfPnts.Add(new xyPt(pnts[count].X, pnts[count].Y));
                }
                // RedrawChartForDisplayType rebuilds whichever series this names.
                lastSeries = seriesName;
            } catch (Exception e) {
                MessageBox.Show(this, "Error : createGenericProflieChart() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// called when the data needs to be loaded into the chart view. It is given a list of points and the name (line color actually) of
        /// the chart to use
        /// </summary>
        /// <param name="profilePnts">ref the points generated from the profile, must be in form of xyPt</param>
        /// <param name="seriesName">ref Which seriesname to use (color)</param>
        protected void CreateGenericCentroidChart(List<xyPt>profilePnts, String seriesName)
        {
            try
            {
                List<xyPt> pnts = new List<xyPt>();
                // Peaks are found with defalutCentWidth as the window. Unlike the CSV loaders,
                // this method stores the centroided points, not the profile, in lastSetOfPnts.
                pnts = convertToCentroidPnts(profilePnts, defalutCentWidth);
                for (int count = 0; count < pnts.Count; count++)
                {
                    chartScope.Series[seriesName].Points.AddXY(pnts[count].X, pnts[count].Y);
                    lastSetOfPnts.Add(new xyPt(pnts[count].X, pnts[count].Y));
                }
                lastSeries = seriesName;
                chartScope.Series[seriesName].BorderWidth = 2;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error : CreateGenericCentroidChart() - " + e.Message + "\n" + e.StackTrace,  "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads a three-column CSV from the given path and plots its centroid sticks, while
        /// keeping the profile for later redraws.
        /// </summary>
        private void createCVSCentroidChart(String filename, String seriesName)
        {
            try
            {
                List<xyPt> pnts = new List<xyPt>();
                // read in the text file.
                using (StreamReader sr = File.OpenText(filename))
                {
                    // add in all of its points
                    String result = null;
                    while ((result = sr.ReadLine()) != null)
                    {
                        string[] _pnts = result.Split(',');
                        pnts.Add(new xyPt(Convert.ToDouble(_pnts[2]), Convert.ToDouble(_pnts[1])));
                        // The profile points are kept here, scaled by 1000 as they are plotted, so
                        // the display type can be switched later.
                        lastSetOfPnts.Add(new xyPt(Convert.ToDouble(_pnts[2]), Convert.ToDouble(_pnts[1]) * 1000));
                    }
                    lastSeries = seriesName;
                }

                // The centroids are computed on the unscaled values and multiplied by 1000 below.
                // Because the stick heights scale linearly, this matches centroiding the ×1000
                // copy as RedrawChartForDisplayType does.
                List<xyPt> centroids = convertToCentroidPnts(pnts, defalutCentWidth);
                for (int count = 0; count < centroids.Count; count++)
                {
                    // Intensities are multiplied by 1000 for display, as is the copy kept in
                    // lastSetOfPnts.
                    chartScope.Series[seriesName].Points.AddXY(centroids[count].X, centroids[count].Y * 1000);
                    double temp = centroids[count].X;
                    // The status shows the X of each centroid point, and the chart is invalidated
                    // once per point.
                    updateStatus_Tick(temp.ToString());
                    chartScope.Invalidate();
                }
                // Setting Value to Maximum shows the load as finished.
                scopeProgBar.Value = scopeProgBar.Maximum;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error : createCVSCentroidChart(string, string) - " + e.Message + "\n" + e.StackTrace,  "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Plots a three-column CSV as a profile line, with column 2 as X and column 1 × 1000 as
        /// intensity, and appends the same scaled points to lastSetOfPnts.
        /// </summary>
        private void createCVSProfileChart(String filename, String seriesName)
        {
            try
            {
                using (StreamReader sr = File.OpenText(filename))
                {
                    String result = null;
                    while ((result = sr.ReadLine()) != null)
                    {

                        string[] pnts = result.Split(',');
                        chartScope.Series[seriesName].Points.AddXY(Convert.ToDouble(pnts[2]), Convert.ToDouble(pnts[1]) * 1000);
                        lastSetOfPnts.Add(new xyPt(Convert.ToDouble(pnts[2]), Convert.ToDouble(pnts[1]) * 1000));
                        // Unlike the centroid loader, the status here receives the whole raw CSV
                        // line.
                        updateStatus_Tick(result);
                        chartScope.Invalidate();
                    }
                    lastSeries = seriesName;
                    scopeProgBar.Value = scopeProgBar.Maximum;
                }
            }
            catch (Exception e) {
                MessageBox.Show(this, "Error : createCVSProfileChart(string, string) - " + e.Message + "\n" + e.StackTrace, "Selnotor" , MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads the file chosen in openFileDialog1, keeps its profile and plots its centroid
        /// sticks. Through threeColumn it reports whether the file had three columns.
        /// </summary>
        private void createCVSCentroidChart(String seriesName, ref Boolean threeColumn)
        {
                try {
                    String result;
                    List <xyPt> pnts = new List<xyPt>();
                    String[] _pnts = null;
                    using (StreamReader sr = File.OpenText(this.openFileDialog1.FileName))
                    while ((result = sr.ReadLine()) != null) {
                        _pnts = result.Split(',');
                        // Columns 0 and 1 are used unscaled here, unlike the path-based overload,
                        // which uses columns 2 and 1 × 1000.
                        pnts.Add(new xyPt(Convert.ToDouble(_pnts[0]), Convert.ToDouble(_pnts[1])));
                        lastSetOfPnts.Add(new xyPt(Convert.ToDouble(_pnts[0]), Convert.ToDouble(_pnts[1])));
                    }
                    lastSeries = seriesName;
                    threeColumn = false;
                    // Only the last line's field count decides the flag. An empty file leaves
                    // _pnts null, so the flag stays false.
                    if (null != _pnts && _pnts.Length == 3) { threeColumn = true; }

                    // pnts is replaced by the stick data. The profile itself survives only in
                    // lastSetOfPnts.
                    pnts = convertToCentroidPnts(pnts, defalutCentWidth);
                    chartScope.Series[seriesName].BorderWidth = 2;
                    for (int count = 0; count < pnts.Count; count++)
                    {
                        chartScope.Series[seriesName].Points.AddXY(Convert.ToDouble(pnts[count].X), Convert.ToDouble(pnts[count].Y));
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, "Error : createCVSCentroidChart(string) - " + e.Message + "\n" + e.StackTrace,  "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
        }


        /// <summary>
        /// Plots the file chosen in openFileDialog1 as a profile, using column 0 as X and column 1
        /// as Y unscaled, and reports through threeColumn whether the last line had exactly three
        /// fields.
        /// </summary>
        private void createCVSProfileChart(String seriesName, ref Boolean threeColumn)
        {
            try
            {
                // A width of 1 for profiles, versus 2 for centroid sticks, matches what
                // RedrawChartForDisplayType sets.
                chartScope.Series[seriesName].BorderWidth = 1;
                using (StreamReader sr = File.OpenText(this.openFileDialog1.FileName))
                {
                    String result = null;

                    string[] _pnts = null;
                    while ((result = sr.ReadLine()) != null)
                    {
                        _pnts = result.Split(',');
                        chartScope.Series[seriesName].Points.AddXY(Convert.ToDouble(_pnts[0]), Convert.ToDouble(_pnts[1]));
                        lastSetOfPnts.Add(new xyPt(Convert.ToDouble(_pnts[0]), Convert.ToDouble(_pnts[1])));
                        updateStatus_Tick(result);
                    }
                    lastSeries = seriesName;
                    threeColumn = false;
                    if (null != _pnts && _pnts.Length == 3) { threeColumn = true; }
                    chartScope.Invalidate();
                }
                scopeProgBar.Value = scopeProgBar.Maximum;
            }
            catch (Exception e) {
                MessageBox.Show(this, "Error : createCVSProfileChart(string) - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Use this constructor for the "TOF Time" form, because Format_Chart_Default reads
        /// TempScope.LastScopeLoaded for that form name.
        /// </summary>
        public frmScope(frmScope dlgTEMPSCOPE, frmMain dlgMainIn)
        {
            InitializeComponent();
            TempScope = dlgTEMPSCOPE;
            DlgMain = dlgMainIn;

            EnableCtrls(false);   //disable control until chart is finishing redisplaying. 

            this.Closing += new CancelEventHandler(frmScope_Closing);
            InitScopeVariables();
        }
        /// <summary>
        /// Neither TempScope nor DlgMain is assigned by this constructor.
        /// </summary>
        public frmScope()
        {
            InitializeComponent();


            EnableCtrls(false);   //disable control until chart is finishing redisplaying. 
            Closing += new CancelEventHandler(frmScope_Closing);
            InitScopeVariables();
        }
        public frmScope(frmMain dlgMainIn)
        {
            // DlgMain is assigned before InitializeComponent here, unlike the constructor that
            // also takes a TempScope.
            DlgMain = dlgMainIn;
            InitializeComponent();

            EnableCtrls(false);   //disable control until chart is finishing redisplaying. 
            Closing += new CancelEventHandler(frmScope_Closing);
            InitScopeVariables();
        }

        // Post: initialize all of the default variables
        private void InitScopeVariables()
        {
            // Defaults: one scan, the "RealTime" series as master, and a ten-entry enable table.
            Scans = 1;
            MasterSeries = "RealTime";
            // Ten entries, matching the ten buffer colours and the ten legend items. Only entry 0
            // starts enabled.
            this.SeriesEnable = new bool[10];
            SeriesEnable[0] = true;
            for (int i = 1; i < 10; i++)
                SeriesEnable[i] = false;
        }

        private void frmScope_Closing(object sender, CancelEventArgs e)
        {
            // The close is cancelled, so the form and its two helper dialogs are only hidden and
            // this instance can be shown again with its data intact.
            this.Visible = false;
            e.Cancel = true;
            if (dlgScopeDisplay != null) { dlgScopeDisplay.Visible = false; }
            if (dlgScopeAck != null) { dlgScopeAck.Visible = false; }
        }
        private void frmScope_Load(object sender, EventArgs e)
        {
            // The axes are formatted first, and the min/max text is then refreshed from them.
            Format_Chart_Default();

            UpdateTextMinMax();

            // buffercolor must hold at least ten entries, or SetLineColorArray throws.
            SetLineColorArray(buffercolor);


            // The combo box must already hold at least one item, or setting SelectedIndex to 0
            // throws.
            cboScopeMode.SelectedIndex = 0;
            // The size at load time is stored for later comparison.
            lastDlgHght = this.Height;
            lastDlgWidth = this.Width;
        }

        public void Format_Chart_Default()
        {
            try
            {
                double temp1 = chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                double temp2 = chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;

                if (double.IsNaN(temp1))
                {
                    temp1 = -10;
                }

                chartScope.AntiAliasing = AntiAliasingStyles.None;   //Increases speed

                // Fixed starting ranges: X from -1 to 50, Y from -11000 to 11000.
                chartScope.ChartAreas["Default"].AxisX.Minimum = -1;
                chartScope.ChartAreas["Default"].AxisX.Maximum = 50;
                chartScope.ChartAreas["Default"].AxisY.Minimum = -11000;
                chartScope.ChartAreas["Default"].AxisY.Maximum = 11000;

                chartScope.ChartAreas["Default"].AxisX.Enabled = AxisEnabled.True;
                chartScope.ChartAreas["Default"].AxisX.MajorGrid.Enabled = Xmajorgrid;
                chartScope.ChartAreas["Default"].AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Number;
                chartScope.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
                chartScope.ChartAreas["Default"].AxisX.MajorTickMark.IntervalType = DateTimeIntervalType.Number;
                chartScope.ChartAreas["Default"].AxisX.IsMarksNextToAxis = true;
                chartScope.ChartAreas["Default"].AxisX.IsMarginVisible = true;
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.IsEndLabelVisible = true;

                chartScope.ChartAreas["Default"].AxisY.Title = "Intensity";
                chartScope.ChartAreas["Default"].AxisY.Enabled = AxisEnabled.True;
                chartScope.ChartAreas["Default"].AxisY.MajorGrid.Enabled = Ymajorgrid;
                chartScope.ChartAreas["Default"].AxisY.IsMarginVisible = true; 
                chartScope.ChartAreas["Default"].AxisY.MajorGrid.IntervalType = DateTimeIntervalType.Number;
                chartScope.ChartAreas["Default"].AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;

                chartScope.ChartAreas["Default"].CursorX.IsUserEnabled = true;
                chartScope.ChartAreas["Default"].CursorY.IsUserEnabled = true;

                chartScope.ChartAreas["Default"].AxisY.IsMarksNextToAxis = true;
               

                // This switches on the form's Name property, not its caption, so each scope
                // variant must set Name to one of these strings.
                String name = this.Name;
                switch (name)
                {
                    case "Quad Profile":
                    case "TOF Mass":
                    case "Trend Review Spectrum":
                    case "QGA":
                        // The X title depends on the global QGA display mode: "Time" in Trend
                        // mode, otherwise "m/z".
                        chartScope.ChartAreas["Default"].AxisX.Title = (GlobalClass.QGAScan.QGADisplayMode == RgaWindow.QGAModes.Trend) ? "Time" : "m/z"; ;
                        chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.#"; //this is set in the execute command
                        break;
                    case "Optimize":
                        chartScope.ChartAreas["Default"].AxisX.Title = "Voltage";
                        chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.#"; //this is set in the execute command
                        buttonAcquire.Visible = false;
                        buttonMeter.Visible = false;
                        clearButton.Visible = true; 
                        break; 
                    case "TOF Time":
                        chartScope.ChartAreas[0].AxisX.Title = "Flight Time (ns)";
                        chartScope.ChartAreas[0].AxisX.LabelStyle.Format = "#,#.0";
                        // TempScope must be set here, or this line throws and the catch shows the
                        // error.
                        this.lastScopeLoaded = TempScope.LastScopeLoaded;
                        break;
                    case "Trend Review":
                        chartScope.ChartAreas[0].AxisX.LabelStyle.Format = "#,#";
                        chartScope.ChartAreas["Default"].AxisY.Title = "TIC";

                        break;

                        default:
                        chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.##"; //this is set in the execute command
                        break;


                }
                chartScope.ChartAreas["Default"].CursorY.Interval = 0;
                chartScope.ChartAreas["Default"].CursorX.Interval = 0;
                chartScope.ChartAreas["Default"].CursorX.LineColor = Color.Blue;
                chartScope.ChartAreas["Default"].CursorY.LineColor = Color.Blue;
                chartScope.ChartAreas["Default"].CursorX.IsUserSelectionEnabled = true;
                chartScope.ChartAreas["Default"].CursorY.IsUserSelectionEnabled = true;
                chartScope.ChartAreas["Default"].AxisX.ScaleView.Zoomable = true;
                chartScope.ChartAreas["Default"].AxisY.ScaleView.Zoomable = true;
                chartScope.ChartAreas["Default"].AxisX.ScrollBar.IsPositionedInside = false;
                chartScope.ChartAreas["Default"].AxisY.ScrollBar.IsPositionedInside = false;
                // Y-axis labels are hidden even though the axis, title and grid stay on.
                chartScope.ChartAreas["Default"].AxisY.LabelStyle.Enabled = false;

                // The first call creates a legend. Later calls reuse it and clear its custom
                // items, so the ten items below are not added twice.
                if (chartScope.Legends.Count < 1)
                {
                    chartScope.Legends.Add(new Legend("scopeLegend"));
                }
                else
                {
                    chartScope.Legends[0].CustomItems.Clear();
                }

                // Ten placeholder line items are created and then disabled, one per buffer series.
                for (int i = 0; i < 10; i++)
                {
                    LegendItem item = new LegendItem();
                    item.Name = "Line Style Item " + i.ToString();
                    item.ImageStyle = LegendImageStyle.Line;
                    item.ShadowOffset = 1;
                    item.Color = Color.LightBlue;
                    item.MarkerStyle = MarkerStyle.Circle;
                    chartScope.Legends[0].CustomItems.Add(item);
                }

                foreach (LegendItem item in chartScope.Legends[0].CustomItems)
                {
                    item.Enabled = false;
                }
                chartScope.Legends[0].Enabled = true;
                chartScope.Legends[0].Docking = Docking.Bottom;
                // ZoomReset(0) resets every stored zoom level, so the view falls back to the fixed
                // axis ranges.
                chartScope.ChartAreas["Default"].AxisX.ScaleView.ZoomReset(0);
                chartScope.ChartAreas["Default"].AxisY.ScaleView.ZoomReset(0);

                // Called again so the min/max text reflects the ranges set above.
                UpdateTextMinMax();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: Format_Chart_Default() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Visible = false;
        }

        /// <summary>
        /// Writes indexes 0 to 9 with no try block, so an array of fewer than ten entries throws to
        /// the caller.
        /// </summary>
        public void SetLineColorArray(Color[] buffer)
        {
            // Create color arrays for Buffer Series
            buffer[0] = Color.Red;
            buffer[1] = Color.Blue;
            buffer[2] = Color.Green;
            buffer[3] = Color.Orange;
            buffer[4] = Color.Violet;
            buffer[5] = Color.Pink;
            buffer[6] = Color.Cyan;
            buffer[7] = Color.YellowGreen;
            buffer[8] = Color.Brown;
            buffer[9] = Color.BlueViolet;
        }

        public void EnableToggelFileMenu(bool enable)
        {
            fileToolStripMenuItem.Enabled = enable;
        }

        /// <remarks>  loading the buffer a file from disk </remarks>
        protected void BufferAMenuItem1_Click(object sender, EventArgs e)
        {
            // The display dialog, if it has been created, reinitialises its controls so it can
            // reflect the newly loaded buffer.
            LoadCSVFile("A");
            if (dlgScopeDisplay != null) {dlgScopeDisplay.InitControls();}
        }

        /// <remarks>  loading the buffer b file from disk </remarks>
        protected void BufferBMenuItem1_Click(object sender, EventArgs e)
        {
            LoadCSVFile("B");
            if (dlgScopeDisplay != null) { dlgScopeDisplay.InitControls();}
        }

        /// <remarks> Load additional data and subtract it from the last buffer</remarks>
        protected void bufferAToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Loads data into buffer A through LoadandInvert and then refreshes the display
            // dialog.
            LoadandInvert("A");
            if (dlgScopeDisplay != null) { dlgScopeDisplay.InitControls(); }
        }

        // used to clear a selected series from the chart 
        protected void bufferAToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Removes the BufferA series and hides both of its menu entries.
            ClearSeries("BufferA");
            bufferAToolStripMenuItem2.Visible = false;
            bufferAToolStripMenuItem3.Visible = false;
            // With no series left, export and load-and-subtract are hidden and the last loaded
            // file is forgotten.
            if (chartScope.Series.Count == 0)
            {
                exportCSVToolStripMenuItem.Visible = false;
                loadAndSubtractToolStripMenuItem.Visible = false;
                lastScopeLoaded = null;
            }

            // The all-files entry is shown only while at least two series remain.
            if (chartScope.Series.Count < 2)
            {
                allFilesToolStripMenuItem.Visible = false;
            }
        }

        /////////////////////////////////////////////////////////////  Various display types for the buttons ////////////////////


        //keeps track to see waht type of display the spectrum is in
        private SpectrumDisplayType specDisplayType = SpectrumDisplayType.Profile;

        /// <summary>
        /// Redraws the last spectrum based on the user's selection of the the display type from the combobox
        /// </summary>
        public void RedrawChartForDisplayType()
        {
            try
            {
                // lastSeries must name an existing series. The series is rebuilt from
                // lastSetOfPnts, which holds the profile at the scale it was plotted.
                chartScope.Series[lastSeries].Points.Clear();
                // The profile is replotted point for point from the stored copy.
                if (specDisplayType == SpectrumDisplayType.Profile)
                {
                    for (int count = 0; count < lastSetOfPnts.Count; count++)
                    {
                        chartScope.Series[lastSeries].Points.AddXY(lastSetOfPnts[count].X, lastSetOfPnts[count].Y);
                    }
                    chartScope.Series[lastSeries].BorderWidth = 1;
                }
                else
                {
                    List<xyPt> centroidedValues = new List<xyPt>();
                    // The sticks are recomputed from the stored points on every switch, using the
                    // same defalutCentWidth window as the loaders.
                    centroidedValues = convertToCentroidPnts(lastSetOfPnts, defalutCentWidth);
                    for (int count = 0; count < centroidedValues.Count; count++)
                    {
                        chartScope.Series[lastSeries].Points.AddXY(centroidedValues[count].X, centroidedValues[count].Y);
                    }
                    chartScope.Series[lastSeries].BorderWidth = 2;
                }
             }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error : RedrawChartForDisplayType() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }


    }
}
