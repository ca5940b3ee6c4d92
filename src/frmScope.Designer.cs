namespace Selnotor
{
    partial class frmScope
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.chartScope = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.contextScope = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.timeToMassToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recalibrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.saveCalibratedCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuScope = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bufferAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bufferBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadAndInvertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bufferAToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.loadAndSubtractToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bufferAToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.bufferBToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bufferAToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.bufferBToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.allFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveCSVFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.realTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.averageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printReviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.quickPrintToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToPdfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trendRealTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trendReviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spectralReviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optimizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stripScope = new System.Windows.Forms.StatusStrip();
            this.statusScope = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripXYLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.scopeProgBar = new System.Windows.Forms.ToolStripProgressBar();
            this.cboScopeMode = new System.Windows.Forms.ComboBox();
            this.btnNorm = new System.Windows.Forms.Button();
            this.btnZero = new System.Windows.Forms.Button();
            this.btnBaseline = new System.Windows.Forms.Button();
            this.btnZoom10x = new System.Windows.Forms.Button();
            this.btnZoom50X = new System.Windows.Forms.Button();
            this.btnUZoom10x = new System.Windows.Forms.Button();
            this.btnUZoom50x = new System.Windows.Forms.Button();
            this.checkBoxPeak = new System.Windows.Forms.CheckBox();
            this.chkPeakPick = new System.Windows.Forms.CheckBox();
            this.chkShowCalFit = new System.Windows.Forms.CheckBox();
            this.buttonMeter = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.buttonDisplay = new System.Windows.Forms.Button();
            this.buttonAcquire = new System.Windows.Forms.Button();
            this.testAcquire = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.lblIntensityMax = new System.Windows.Forms.Label();
            this.lblScanNumInd = new System.Windows.Forms.Label();
            this.lblScanNum = new System.Windows.Forms.Label();
            this.txtMinX = new System.Windows.Forms.TextBox();
            this.txtMaxX = new System.Windows.Forms.TextBox();
            this.txtMinY = new System.Windows.Forms.TextBox();
            this.txtMaxY = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.chartScope)).BeginInit();
            this.contextScope.SuspendLayout();
            this.menuScope.SuspendLayout();
            this.stripScope.SuspendLayout();
            this.SuspendLayout();
            // 
            // chartScope
            // 
            this.chartScope.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            chartArea1.Name = "Default";
            this.chartScope.ChartAreas.Add(chartArea1);
            this.chartScope.ContextMenuStrip = this.contextScope;
            // Legend 0 holds ten line items: 0 live/test, 1 Average, 2 Baseline, 3-6 buffers A-D,
            // 9 live trace. It is not named "scopeLegend", the name some subclasses add themselves.
            for (int i = 0; i < 10; i++)
            {
                System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
                legendItem.Color = System.Drawing.Color.LightBlue;
                legendItem.Enabled = false;
                legendItem.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
                legendItem.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                legendItem.Name = "Line Style Item " + i.ToString();
                legendItem.ShadowOffset = 1;
                legend1.CustomItems.Add(legendItem);
            }
            legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
            legend1.Name = "Legend1";
            this.chartScope.Legends.Add(legend1);
            this.chartScope.Location = new System.Drawing.Point(0, 27);
            this.chartScope.Name = "chartScope";
            this.chartScope.Size = new System.Drawing.Size(655, 345);
            this.chartScope.TabIndex = 0;
            this.chartScope.Text = "chartScope";
            this.chartScope.GetToolTipText += this.chartScope_GetToolTipText;
            this.chartScope.AxisViewChanged += this.chartScope_AxisViewChanged;
            this.chartScope.AxisScrollBarClicked += this.chartScope_AxisScrollBarClicked;
            this.chartScope.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartScope_MouseDown);
            this.chartScope.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartScope_MouseMove);
            this.chartScope.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chartScope_MouseUp);
            // 
            // contextScope
            // 
            this.contextScope.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.timeToMassToolStripMenuItem,
            this.recalibrateToolStripMenuItem,
            this.copyToolStripMenuItem1,
            this.saveCalibratedCSVToolStripMenuItem,
            this.toolStripMenuItem1,
            this.toolStripMenuItem3,
            this.toolStripMenuItem2});
            this.contextScope.Name = "contextScope";
            this.contextScope.Opening += new System.ComponentModel.CancelEventHandler(this.contextScope_Opening);
            this.timeToMassToolStripMenuItem.Name = "timeToMassToolStripMenuItem";
            this.timeToMassToolStripMenuItem.Text = "Time to Mass";
            this.timeToMassToolStripMenuItem.Click += new System.EventHandler(this.timeToMassToolStripMenuItem_Click);
            this.recalibrateToolStripMenuItem.Name = "recalibrateToolStripMenuItem";
            this.recalibrateToolStripMenuItem.Text = "Recalibrate";
            this.recalibrateToolStripMenuItem.Click += new System.EventHandler(this.recalibrateToolStripMenuItem_Click);
            this.copyToolStripMenuItem1.Name = "copyToolStripMenuItem1";
            this.copyToolStripMenuItem1.Text = "Copy";
            this.copyToolStripMenuItem1.Click += new System.EventHandler(this.copyToolStripMenuItem1_Click);
            this.saveCalibratedCSVToolStripMenuItem.Name = "saveCalibratedCSVToolStripMenuItem";
            this.saveCalibratedCSVToolStripMenuItem.Text = "Save Calibrated CSV";
            this.saveCalibratedCSVToolStripMenuItem.Click += new System.EventHandler(this.saveCalibratedCSVToolStripMenuItem_Click);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Text = "Undo Zoom";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Text = "Reset Zoom";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Text = "Export Zoomed Data";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // menuScope
            // 
            this.menuScope.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuScope.Location = new System.Drawing.Point(0, 0);
            this.menuScope.Name = "menuScope";
            this.menuScope.Size = new System.Drawing.Size(747, 24);
            this.menuScope.TabIndex = 1;
            this.menuScope.Text = "menuScope";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importCSVToolStripMenuItem,
            this.loadAndInvertToolStripMenuItem,
            this.loadAndSubtractToolStripMenuItem,
            this.exportCSVToolStripMenuItem,
            this.saveCSVFileToolStripMenuItem,
            this.toolStripSeparator1,
            this.printToolStripMenuItem,
            this.saveToPdfToolStripMenuItem,
            this.trendRealTimeToolStripMenuItem,
            this.trendReviewToolStripMenuItem,
            this.spectralReviewToolStripMenuItem,
            this.optimizeToolStripMenuItem,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.fileToolStripMenuItem_DropDownOpening);
            this.fileToolStripMenuItem.DropDownOpened += new System.EventHandler(this.fileToolStripMenuItem_DropDownOpened);
            this.importCSVToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bufferAToolStripMenuItem,
            this.bufferBToolStripMenuItem});
            this.importCSVToolStripMenuItem.Name = "importCSVToolStripMenuItem";
            this.importCSVToolStripMenuItem.Text = "Import CSV";
            this.bufferAToolStripMenuItem.Name = "bufferAToolStripMenuItem";
            this.bufferAToolStripMenuItem.Text = "Buffer A";
            this.bufferAToolStripMenuItem.Click += new System.EventHandler(this.BufferAMenuItem1_Click);
            this.bufferBToolStripMenuItem.Name = "bufferBToolStripMenuItem";
            this.bufferBToolStripMenuItem.Text = "Buffer B";
            this.bufferBToolStripMenuItem.Click += new System.EventHandler(this.BufferBMenuItem1_Click);
            this.loadAndInvertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bufferAToolStripMenuItem1});
            this.loadAndInvertToolStripMenuItem.Name = "loadAndInvertToolStripMenuItem";
            this.loadAndInvertToolStripMenuItem.Text = "Load and Invert";
            this.bufferAToolStripMenuItem1.Name = "bufferAToolStripMenuItem1";
            this.bufferAToolStripMenuItem1.Text = "Buffer A";
            this.bufferAToolStripMenuItem1.Click += new System.EventHandler(this.bufferAToolStripMenuItem1_Click);
            // Subtract and Unload are shown once a buffer is loaded.
            this.loadAndSubtractToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bufferAToolStripMenuItem3,
            this.bufferBToolStripMenuItem2});
            this.loadAndSubtractToolStripMenuItem.Name = "loadAndSubtractToolStripMenuItem";
            this.loadAndSubtractToolStripMenuItem.Text = "Load and Subtract";
            this.loadAndSubtractToolStripMenuItem.Visible = false;
            this.bufferAToolStripMenuItem3.Name = "bufferAToolStripMenuItem3";
            this.bufferAToolStripMenuItem3.Text = "Buffer A";
            this.bufferAToolStripMenuItem3.Visible = false;
            this.bufferAToolStripMenuItem3.Click += new System.EventHandler(this.bufferAToolStripMenuItem3_Click);
            this.bufferBToolStripMenuItem2.Name = "bufferBToolStripMenuItem2";
            this.bufferBToolStripMenuItem2.Text = "Buffer B";
            this.bufferBToolStripMenuItem2.Visible = false;
            this.bufferBToolStripMenuItem2.Click += new System.EventHandler(this.bufferBToolStripMenuItem2_Click);
            this.exportCSVToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bufferAToolStripMenuItem2,
            this.bufferBToolStripMenuItem1,
            this.allFilesToolStripMenuItem});
            this.exportCSVToolStripMenuItem.Name = "exportCSVToolStripMenuItem";
            this.exportCSVToolStripMenuItem.Text = "Unload";
            this.exportCSVToolStripMenuItem.Visible = false;
            this.bufferAToolStripMenuItem2.Name = "bufferAToolStripMenuItem2";
            this.bufferAToolStripMenuItem2.Text = "Buffer A";
            this.bufferAToolStripMenuItem2.Visible = false;
            this.bufferAToolStripMenuItem2.Click += new System.EventHandler(this.bufferAToolStripMenuItem2_Click);
            this.bufferBToolStripMenuItem1.Name = "bufferBToolStripMenuItem1";
            this.bufferBToolStripMenuItem1.Text = "Buffer B";
            this.bufferBToolStripMenuItem1.Visible = false;
            this.bufferBToolStripMenuItem1.Click += new System.EventHandler(this.bufferBToolStripMenuItem1_Click);
            this.allFilesToolStripMenuItem.Name = "allFilesToolStripMenuItem";
            this.allFilesToolStripMenuItem.Text = "All Files";
            this.allFilesToolStripMenuItem.Visible = false;
            this.allFilesToolStripMenuItem.Click += new System.EventHandler(this.allFilesToolStripMenuItem_Click);
            this.saveCSVFileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.realTimeToolStripMenuItem,
            this.averageToolStripMenuItem,
            this.reviewToolStripMenuItem,
            this.allDataToolStripMenuItem});
            this.saveCSVFileToolStripMenuItem.Name = "saveCSVFileToolStripMenuItem";
            this.saveCSVFileToolStripMenuItem.Text = "Save CSV File";
            this.realTimeToolStripMenuItem.Name = "realTimeToolStripMenuItem";
            this.realTimeToolStripMenuItem.Text = "Real Time";
            this.realTimeToolStripMenuItem.Click += new System.EventHandler(this.realTimeToolStripMenuItem_Click);
            this.averageToolStripMenuItem.Name = "averageToolStripMenuItem";
            this.averageToolStripMenuItem.Text = "Average";
            this.averageToolStripMenuItem.Click += new System.EventHandler(this.averageToolStripMenuItem_Click);
            this.reviewToolStripMenuItem.Name = "reviewToolStripMenuItem";
            this.reviewToolStripMenuItem.Text = "Review";
            this.reviewToolStripMenuItem.Click += new System.EventHandler(this.reviewToolStripMenuItem_Click);
            this.allDataToolStripMenuItem.Name = "allDataToolStripMenuItem";
            this.allDataToolStripMenuItem.Text = "All Data";
            this.allDataToolStripMenuItem.Click += new System.EventHandler(this.allDataToolStripMenuItem_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.printToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pageSetupToolStripMenuItem,
            this.printReviewToolStripMenuItem,
            this.printToolStripMenuItem1,
            this.quickPrintToolStripMenuItem,
            this.printReportToolStripMenuItem});
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Text = "Print";
            this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
            this.pageSetupToolStripMenuItem.Text = "Page Setup...";
            this.pageSetupToolStripMenuItem.Click += new System.EventHandler(this.pageSetupToolStripMenuItem_Click);
            this.printReviewToolStripMenuItem.Name = "printReviewToolStripMenuItem";
            this.printReviewToolStripMenuItem.Text = "Print Preview...";
            this.printReviewToolStripMenuItem.Click += new System.EventHandler(this.printReviewToolStripMenuItem_Click);
            this.printToolStripMenuItem1.Name = "printToolStripMenuItem1";
            this.printToolStripMenuItem1.Text = "Print...";
            this.printToolStripMenuItem1.Click += new System.EventHandler(this.printToolStripMenuItem1_Click);
            this.quickPrintToolStripMenuItem.Name = "quickPrintToolStripMenuItem";
            this.quickPrintToolStripMenuItem.Text = "Quick Print";
            this.quickPrintToolStripMenuItem.Click += new System.EventHandler(this.quickPrintToolStripMenuItem_Click);
            this.printReportToolStripMenuItem.Name = "printReportToolStripMenuItem";
            this.printReportToolStripMenuItem.Text = "Print Report";
            this.printReportToolStripMenuItem.Click += new System.EventHandler(this.printReportToolStripMenuItem_Click);
            // The items below are shown only by the windows that use them.
            this.saveToPdfToolStripMenuItem.Name = "saveToPdfToolStripMenuItem";
            this.saveToPdfToolStripMenuItem.Text = "Save to PDF";
            this.saveToPdfToolStripMenuItem.Visible = false;
            this.saveToPdfToolStripMenuItem.Click += new System.EventHandler(this.saveToPdfToolStripMenuItem_Click);
            this.trendRealTimeToolStripMenuItem.Name = "trendRealTimeToolStripMenuItem";
            this.trendRealTimeToolStripMenuItem.Text = "Trend Real Time";
            this.trendRealTimeToolStripMenuItem.Visible = false;
            this.trendRealTimeToolStripMenuItem.Click += new System.EventHandler(this.trendRealTimeToolStripMenuItem_Click);
            this.trendReviewToolStripMenuItem.Name = "trendReviewToolStripMenuItem";
            this.trendReviewToolStripMenuItem.Text = "Trend Review";
            this.trendReviewToolStripMenuItem.Visible = false;
            this.trendReviewToolStripMenuItem.Click += new System.EventHandler(this.trendReviewToolStripMenuItem_Click);
            this.spectralReviewToolStripMenuItem.Name = "spectralReviewToolStripMenuItem";
            this.spectralReviewToolStripMenuItem.Text = "Spectral Review";
            this.spectralReviewToolStripMenuItem.Visible = false;
            this.spectralReviewToolStripMenuItem.Click += new System.EventHandler(this.spectralReviewToolStripMenuItem_Click);
            this.optimizeToolStripMenuItem.Name = "optimizeToolStripMenuItem";
            this.optimizeToolStripMenuItem.Text = "Optimize";
            this.optimizeToolStripMenuItem.Visible = false;
            this.optimizeToolStripMenuItem.Click += new System.EventHandler(this.optimizeToolStripMenuItem_Click);
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // stripScope
            // 
            this.stripScope.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusScope,
            this.toolStripXYLabel,
            this.toolStripStatusLabel1,
            this.scopeProgBar});
            this.stripScope.Location = new System.Drawing.Point(0, 374);
            this.stripScope.Name = "stripScope";
            this.stripScope.Size = new System.Drawing.Size(747, 22);
            this.stripScope.TabIndex = 2;
            this.statusScope.Name = "statusScope";
            this.statusScope.Spring = true;
            this.statusScope.Text = "Ready";
            this.statusScope.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripXYLabel.Name = "toolStripXYLabel";
            this.toolStripXYLabel.Text = "";
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Text = "";
            this.scopeProgBar.Name = "scopeProgBar";
            this.scopeProgBar.Size = new System.Drawing.Size(100, 16);
            // 
            // right-hand column
            // 
            this.cboScopeMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboScopeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboScopeMode.Items.AddRange(new object[] {
            "Auto",
            "Creep",
            "Fixed"});
            this.cboScopeMode.Location = new System.Drawing.Point(660, 27);
            this.cboScopeMode.Name = "cboScopeMode";
            this.cboScopeMode.Size = new System.Drawing.Size(85, 21);
            this.cboScopeMode.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cboScopeMode, "Y scaling after each spectrum");
            this.SetButton(this.btnNorm, "btnNorm", "Norm", 660, 50, 41, 4, "Fit the Y axis to the highest visible point", this.btnNorm_Click);
            this.SetButton(this.btnZero, "btnZero", "Zero", 704, 50, 41, 5, "Put the lowest visible point at the bottom", this.btnZero_Click);
            this.SetButton(this.btnBaseline, "btnBaseline", "Baseline", 660, 74, 85, 6, "Show the baseline", this.btnBaseline_Click);
            this.SetButton(this.btnZoom10x, "btnZoom10x", "+10%", 660, 98, 41, 7, "Zoom Y in by 10%", this.ZoomIn10_Click);
            this.SetButton(this.btnZoom50X, "btnZoom50X", "x2", 704, 98, 41, 8, "Zoom Y in by 2", this.ZoomIn50_Click);
            this.SetButton(this.btnUZoom10x, "btnUZoom10x", "-10%", 660, 122, 41, 9, "Zoom Y out by 10%", this.ZoomOut10_Click);
            this.SetButton(this.btnUZoom50x, "btnUZoom50x", "/2", 704, 122, 41, 10, "Zoom Y out by 2", this.btnUZoom50x_Click);
            this.checkBoxPeak.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxPeak.Location = new System.Drawing.Point(662, 147);
            this.checkBoxPeak.Name = "checkBoxPeak";
            this.checkBoxPeak.Size = new System.Drawing.Size(83, 18);
            this.checkBoxPeak.TabIndex = 11;
            this.checkBoxPeak.Text = "Peak Pick";
            this.toolTip1.SetToolTip(this.checkBoxPeak, "Click a peak to measure height, width and resolution");
            this.checkBoxPeak.CheckedChanged += new System.EventHandler(this.checkBoxPeak_CheckedChanged);
            this.chkPeakPick.Location = new System.Drawing.Point(662, 147);
            this.chkPeakPick.Name = "chkPeakPick";
            this.chkPeakPick.Size = new System.Drawing.Size(83, 18);
            this.chkPeakPick.Text = "Peak Pick";
            this.chkPeakPick.Visible = false;
            this.chkPeakPick.CheckedChanged += new System.EventHandler(this.chkPeakPick_CheckedChanged);
            this.chkShowCalFit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowCalFit.Location = new System.Drawing.Point(662, 340);
            this.chkShowCalFit.Name = "chkShowCalFit";
            this.chkShowCalFit.Size = new System.Drawing.Size(83, 18);
            this.chkShowCalFit.TabIndex = 12;
            this.chkShowCalFit.Text = "Cal Fit";
            this.toolTip1.SetToolTip(this.chkShowCalFit, "Show the peak of the quad spectrum beside the scan number");
            this.SetButton(this.buttonMeter, "buttonMeter", "Meter", 660, 167, 85, 13, "Show the ion meter", this.buttonMeter_Click);
            this.SetButton(this.clearButton, "clearButton", "Clear", 660, 167, 85, 14, "Clear the chart", this.clearButton_Click);
            this.clearButton.Visible = false;
            this.SetButton(this.buttonDisplay, "buttonDisplay", "Display", 660, 191, 85, 15, "Display settings", this.buttonDisplay_Click);
            this.SetButton(this.buttonAcquire, "buttonAcquire", "Acquire", 660, 215, 85, 16, "Save spectra to a trend file", this.buttonAcquire_Click);
            this.SetButton(this.testAcquire, "testAcquire", "Test", 660, 322, 41, 17, "Plot a test trace", this.testAcquire_Click);
            this.testAcquire.Visible = false;
            this.SetButton(this.button3, "button3", "T0", 704, 322, 41, 18, "Restart the acquisition clock", this.button3_Click);
            this.button3.Visible = false;
            this.lblIntensityMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIntensityMax.Location = new System.Drawing.Point(660, 243);
            this.lblIntensityMax.Name = "lblIntensityMax";
            this.lblIntensityMax.Size = new System.Drawing.Size(85, 15);
            this.lblIntensityMax.Text = "0.000 mV";
            this.toolTip1.SetToolTip(this.lblIntensityMax, "Highest visible intensity");
            this.lblScanNumInd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblScanNumInd.Location = new System.Drawing.Point(660, 259);
            this.lblScanNumInd.Name = "lblScanNumInd";
            this.lblScanNumInd.Size = new System.Drawing.Size(85, 15);
            this.lblScanNumInd.Text = "Scan:";
            this.lblScanNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblScanNum.AutoSize = true;
            this.lblScanNum.Location = new System.Drawing.Point(660, 275);
            this.lblScanNum.Name = "lblScanNum";
            this.lblScanNum.Text = "";
            // The axis text boxes are kept for their handlers; the limits are set in the Display dialog.
            this.SetAxisBox(this.txtMinX, "txtMinX", this.txtMinX_KeyDown, this.txtMinX_Leave);
            this.SetAxisBox(this.txtMaxX, "txtMaxX", this.txtMaxX_KeyDown, this.txtMaxX_Leave);
            this.SetAxisBox(this.txtMinY, "txtMinY", this.txtMinY_KeyDown, this.txtMinY_Leave);
            this.SetAxisBox(this.txtMaxY, "txtMaxY", this.txtMaxY_KeyDown, this.txtMaxY_Leave);
            // 
            // file dialogs
            // 
            this.openFileDialog1.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
            this.openFileDialog1.Multiselect = true;
            this.saveFileDialog1.DefaultExt = "csv";
            this.saveFileDialog1.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
            this.saveFileDialog2.DefaultExt = "csv";
            this.saveFileDialog2.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
            // 
            // frmScope
            // 
            // No AutoScaleDimensions here: the subclass designers set them, and scaling in both
            // InitializeComponents would scale the controls twice but the form once.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(747, 396);
            this.Controls.Add(this.chartScope);
            this.Controls.Add(this.cboScopeMode);
            this.Controls.Add(this.btnNorm);
            this.Controls.Add(this.btnZero);
            this.Controls.Add(this.btnBaseline);
            this.Controls.Add(this.btnZoom10x);
            this.Controls.Add(this.btnZoom50X);
            this.Controls.Add(this.btnUZoom10x);
            this.Controls.Add(this.btnUZoom50x);
            this.Controls.Add(this.checkBoxPeak);
            this.Controls.Add(this.chkPeakPick);
            this.Controls.Add(this.chkShowCalFit);
            this.Controls.Add(this.buttonMeter);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.buttonDisplay);
            this.Controls.Add(this.buttonAcquire);
            this.Controls.Add(this.testAcquire);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.lblIntensityMax);
            this.Controls.Add(this.lblScanNumInd);
            this.Controls.Add(this.lblScanNum);
            this.Controls.Add(this.txtMinX);
            this.Controls.Add(this.txtMaxX);
            this.Controls.Add(this.txtMinY);
            this.Controls.Add(this.txtMaxY);
            this.Controls.Add(this.stripScope);
            this.Controls.Add(this.menuScope);
            this.MainMenuStrip = this.menuScope;
            this.MinimumSize = new System.Drawing.Size(400, 380);
            this.Name = "frmScope";
            this.Text = "Scope";
            this.Load += new System.EventHandler(this.frmScope_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chartScope)).EndInit();
            this.contextScope.ResumeLayout(false);
            this.menuScope.ResumeLayout(false);
            this.menuScope.PerformLayout();
            this.stripScope.ResumeLayout(false);
            this.stripScope.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void SetButton(System.Windows.Forms.Button button, string name, string text, int x, int y, int width, int tabIndex, string tip, System.EventHandler click)
        {
            button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            button.Location = new System.Drawing.Point(x, y);
            button.Name = name;
            button.Size = new System.Drawing.Size(width, 23);
            button.TabIndex = tabIndex;
            button.Text = text;
            button.UseVisualStyleBackColor = true;
            this.toolTip1.SetToolTip(button, tip);
            button.Click += click;
        }

        private void SetAxisBox(System.Windows.Forms.TextBox box, string name, System.Windows.Forms.KeyEventHandler keyDown, System.EventHandler leave)
        {
            box.Name = name;
            box.Size = new System.Drawing.Size(60, 20);
            box.Visible = false;
            box.KeyDown += keyDown;
            box.Leave += leave;
        }

        #endregion

        private System.Windows.Forms.CheckBox chkShowCalFit;
        private System.Windows.Forms.CheckBox chkPeakPick;
        private System.Windows.Forms.TextBox txtMinX;
        private System.Windows.Forms.TextBox txtMaxX;
        private System.Windows.Forms.TextBox txtMinY;
        private System.Windows.Forms.TextBox txtMaxY;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
    }
}
