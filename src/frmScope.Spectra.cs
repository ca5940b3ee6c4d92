/*
 * Draws incoming spectra onto the form's chartScope from three sources: QGA scans, TOF spectra and
 * quadrupole spectra. Each path rebuilds a series named RealTime (QGA trend mode adds RealTime1,
 * RealTime2 and so on, one per selected mass). For Profile display it adds points straight to that
 * series; for Centroid display it collects xyPt pairs and hands them to
 * CreateGenericCentroidChart. The three Add...ToChart methods also append every plotted point to
 * lastSetOfPnts and record lastSeries. All four drawing methods then call Format_Chart_Norm and
 * AutoCreepFixMode, update the scan-count label and, with Averaging on, call PlotAverageData. QGA
 * setup state lives in QGAlineColors: while it is null, the next QGA spectrum rebuilds the series
 * and legend from XmlScanQGADoc.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;
using Selnotor;
using System.Drawing;
using System.Resources;

namespace Selnotor
{
public partial class frmScope : System.Windows.Forms.Form
{
	/// <summary>
	/// Picked through specDisplayType. Profile adds each point straight to the line series with
	/// border width 1. Centroid gathers the points for CreateGenericCentroidChart and uses width 2.
	/// </summary>
	public enum SpectrumDisplayType : int
	{
		Centroid,
		Profile
	}

	public enum ScalingFactorType : int
	{
		mA,
		microA,
		nA,
		pA,
		fA
	}

	public enum XAxis : int
	{
		Scan,
		Time,
		Mass
	}

	/// <summary>
	/// Plain x/y pair used to gather centroid points and to keep the lastSetOfPnts record alongside
	/// the chart series.
	/// </summary>
	public struct xyPt
	{
		public double X;
		public double Y;
		public xyPt(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}
	}
	/// <summary>
	/// Only its length is read here: Length - 1, that is 9, is the legend custom-item slot that the
	/// TOF and quad real-time series take over.
	/// </summary>
	public static Color[] buffercolor = new Color[10];

	/// <summary>
	/// Plots the newest QGA spectrum. On the first call after QGAlineColors is null it also builds
	/// the series and legend. In Trend mode it draws one line per mass listed in XmlScanQGADoc;
	/// otherwise it draws a single red line.
	/// </summary>
	private void AddSpecToChart()
	{
		// When setup has already run, the dictionary holds one entry per series. In non-trend mode
		// that is one entry, so one series is plotted.
		int seriesCount = QGAlineColors == null ? 1 : QGAlineColors.Count;	// one colour per series
		int j;
		double mass;
		
		// Initialize Scope Display Settings
		if (QGAlineColors == null) {
			// The whole rebuild runs under a lock on the XML document, so the masses and colours
			// are read without interleaving with other code that locks the same object.
			lock (GlobalClass.XmlScanQGADoc) {
				// Clear all series, legends. 
				for (j = chartScope.Series.Count - 1; j >= 0; j--) {
					ClearSeries(chartScope.Series[j].Name);
				}
				// Assigning the dictionary marks setup as done. Later calls skip this block for as
				// long as it stays non-null.
				QGAlineColors = new Dictionary<int, Color>();
				
				XmlElement root = GlobalClass.XmlScanQGADoc.DocumentElement;
				if (GlobalClass.QGAScan.QGADisplayMode == RgaWindow.QGAModes.Trend) {
					string xpath;
					xpath = "//QGAScan/Masses/Mass";
					XmlNodeList selectedMasses;
					int i;
					string alpha;
					string red;
					string blue;
					string green;
					Color color;
					string seriesName;
					
					selectedMasses = root.SelectNodes(xpath);
					seriesCount = selectedMasses.Count;
					// QGAmasses[i] belongs to series i. The plotting loop uses it to pick that
					// series' points.
					QGAmasses = new double[selectedMasses.Count];
					for (i = 0; i < selectedMasses.Count; i++) {
						alpha = selectedMasses.Item(i).SelectSingleNode("./Color/A").InnerText;
						red = selectedMasses.Item(i).SelectSingleNode("./Color/R").InnerText;
						blue = selectedMasses.Item(i).SelectSingleNode("./Color/B").InnerText;
						green = selectedMasses.Item(i).SelectSingleNode("./Color/G").InnerText;
						// Color.FromArgb takes alpha, red, green, blue in that order, although the
						// XML fields are read as A, R, B, G. A mass with no picked colour is drawn black.
						color = alpha.Length == 0 ? Color.Black : Color.FromArgb(Convert.ToByte(alpha), Convert.ToByte(red), Convert.ToByte(green), Convert.ToByte(blue));
						QGAlineColors.Add(i, color);
						QGAmasses[i] = Convert.ToDouble(selectedMasses.Item(i).SelectSingleNode("./Number").InnerText);
						
						// The first mass keeps the plain name RealTime and becomes MasterSeries.
						// Later masses get RealTime1, RealTime2 and so on, the same naming rule
						// the plotting loop rebuilds on its own.
						if (i == 0) {
							MasterSeries = seriesName = "RealTime";
						} else {
							seriesName = "RealTime" + i.ToString();
						}
						if (IsSeriesExist(seriesName)) {
							ClearSeries(seriesName);
						}
						chartScope.Series.Add(new Series(seriesName));
						chartScope.Series[seriesName].ChartType = SeriesChartType.Line;
						chartScope.Series[seriesName].ChartArea = "Default";
						chartScope.Series[seriesName].BorderWidth = (SpecDisplayType == SpectrumDisplayType.Profile ? 1 : 2);
						chartScope.Series[seriesName].IsVisibleInLegend = false;
						// Legend custom item i stands in for the hidden series legend entry.
						// Legends[0] must therefore already hold at least as many custom items as
						// there are selected masses.
						chartScope.Legends[0].CustomItems[i].Tag = chartScope.Series[seriesName];
						chartScope.Legends[0].CustomItems[i].Name = "Mass " + selectedMasses.Item(i).SelectSingleNode("./Number").InnerText;
						chartScope.Legends[0].CustomItems[i].Color = color;
						chartScope.Legends[0].CustomItems[i].MarkerStyle = MarkerStyle.None;
						chartScope.Legends[0].CustomItems[i].Enabled = true;
					}
				} else {
					// Key 1 is used, but only the count matters later: one entry gives a
					// seriesCount of 1.
					QGAlineColors.Add (1, Color.Red);
					string seriesName = "RealTime";
					if (IsSeriesExist(seriesName)) {
						ClearSeries(seriesName);
					}
					chartScope.Series.Add(new Series(seriesName));
					chartScope.Series[seriesName].Color = Color.Red;
					chartScope.Series[seriesName].ChartType = SeriesChartType.Line;
					chartScope.Series[seriesName].ChartArea = "Default";
					chartScope.Series[seriesName].BorderWidth = (SpecDisplayType == SpectrumDisplayType.Profile ? 1 : 2);
					chartScope.Series[seriesName].Enabled = SeriesEnable[0];
				}
				
			}
		}
		
		// Plot Spectrum
		int xAxisType;
		// Column index for X. Scan mode uses column 2, the mass; other modes use column 0. Column
		// 1 is always the intensity.
		xAxisType = GlobalClass.QGAScan.QGADisplayMode == RgaWindow.QGAModes.Scan ? 2 : 0;
		for (int x = 0; x < seriesCount; x++) {
			string seriesName;
			
			seriesName = x == 0 ? "RealTime" : "RealTime" + x.ToString();
		
			var pointsList = new List<xyPt>();
			
			// Only the newest spectrum (index Count - 1) is read, so SpecList must hold at least
			// one spectrum.
			for (int n = GlobalClass.QGAScan.SpecList.Count - 1, i = 0; i < GlobalClass.QGAScan.SpecList[n].NumPoints; i++) {
				if (GlobalClass.QGAScan.QGADisplayMode == RgaWindow.QGAModes.Trend) {
					mass = GlobalClass.QGAScan.SpecList[n].Data[i][2];
					// The match is exact double equality. A point whose mass differs even slightly
					// from the XML Number value is left out of this series.
					if (mass != QGAmasses[x]) continue;
				}
				
				// Points whose column-2 value is 0 are dropped in every mode and display type.
				if (GlobalClass.QGAScan.SpecList[n].Data[i][2] != 0) {
					if (specDisplayType == SpectrumDisplayType.Profile) {
						// Mass/Time axisType
						chartScope.Series[seriesName].Points.AddXY(GlobalClass.QGAScan.SpecList[n].Data[i][xAxisType], GlobalClass.QGAScan.SpecList[n].Data[i][1]);
					}
					else { // Centroid
						pointsList.Add(new xyPt(GlobalClass.QGAScan.SpecList[n].Data[i][xAxisType], GlobalClass.QGAScan.SpecList[n].Data[i][1]));
					}
					// lastSetOfPnts is not cleared in this method, so it collects the points of
					// every series drawn here.
					lastSetOfPnts.Add(new xyPt(GlobalClass.QGAScan.SpecList[n].Data[i][xAxisType], GlobalClass.QGAScan.SpecList[n].Data[i][1]));
				}
			}
			
			if (specDisplayType == SpectrumDisplayType.Centroid) {
					CreateGenericCentroidChart(pointsList, seriesName);
			}
			
			// After the loop this holds the name of the last series plotted.
			lastSeries = seriesName;
		}
		
		// Update UI
		lblScanNum.Text = String.Format("{0:0}", GlobalClass.QGAScan.SpecCount);
		Format_Chart_Norm();
		AutoCreepFixMode();
		if (Averaging) {
			PlotAverageData(GlobalClass.QGAScan.SpecList);
		}
	}

	private void AddTOFSpecToChart(SpectrumTOF_MT TOFSpec, double time, Color linecolor, int channelIndex, string XAxisType)
	{
		string seriesName = "RealTime";
		var datapoints = TOFSpec.NumPoints;
		// Always 9, the last legend custom item.
		var buffernumber = buffercolor.Length - 1;
		
		if (IsSeriesExist(seriesName)) {
			// The old series is removed outright and a new one is added below, so no earlier
			// points remain.
			chartScope.Series.Remove(chartScope.Series.FindByName(seriesName));
		}
		
		// Initialize
		chartScope.Series.Add(new Series(seriesName));
		chartScope.Series[seriesName].ChartArea = "Default";
		chartScope.Series[seriesName].ChartType = SeriesChartType.FastLine;
		// Overrides the FastLine type set on the line above, so the final type is Line.
		chartScope.Series[seriesName].ChartType = SeriesChartType.Line;
		chartScope.Series[seriesName].IsVisibleInLegend = false;
		chartScope.Series[seriesName].Color = linecolor;
		chartScope.Series[seriesName].BorderWidth = 2;
		chartScope.Series[seriesName].Enabled = SeriesEnable[0];
		if (XAxisType == "Time") {
			chartScope.ChartAreas["Default"].AxisX.Title = "Flight Time (ns)";
		} else {
			chartScope.ChartAreas["Default"].AxisX.Title = "m/z";
		}
		chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.000";
		chartScope.Legends[0].CustomItems[buffernumber].Tag = chartScope.Series[seriesName];	// For Legend Click
		chartScope.Legends[0].CustomItems[buffernumber].Name = "RealTime";						// For Legend Toggle
		chartScope.Legends[0].CustomItems[buffernumber].Color = linecolor;
		chartScope.Legends[0].CustomItems[buffernumber].MarkerStyle = MarkerStyle.None;
		chartScope.Legends[0].CustomItems[buffernumber].Enabled = true;
		
		// Update Min/Max
		if (TOFSpec.MinIntensity < chartScope.ChartAreas["Default"].AxisY.Minimum) {
			chartScope.ChartAreas["Default"].AxisY.Minimum = TOFSpec.MinIntensity;
		}
		
		if (TOFSpec.MaxIntensity > chartScope.ChartAreas["Default"].AxisY.Maximum) {
			chartScope.ChartAreas["Default"].AxisY.Maximum = TOFSpec.MaxIntensity;
		}
		
		// Update Line Points
		var pointsList = new List<xyPt>();
		// Overrides the width of 2 set during initialization, according to the display type.
		chartScope.Series[seriesName].BorderWidth = (SpecDisplayType == SpectrumDisplayType.Profile ? 1 : 2);
		for (int j = 0; j < datapoints; j++) {
			// Only "Mass" selects column 2 for X; any other value uses column 0.
			if (XAxisType == "Mass") {
				if (specDisplayType == SpectrumDisplayType.Profile) {
					chartScope.Series[seriesName].Points.AddXY(TOFSpec.Data[j][2], TOFSpec.Data[j][1]);
				}
				else { // Centroid
					pointsList.Add(new xyPt(TOFSpec.Data[j][2], TOFSpec.Data[j][1]));
				}
				lastSetOfPnts.Add(new xyPt(TOFSpec.Data[j][2], TOFSpec.Data[j][1]));
			} else {
				if (specDisplayType == SpectrumDisplayType.Profile) {
					chartScope.Series[seriesName].Points.AddXY(TOFSpec.Data[j][0], TOFSpec.Data[j][1]);
				}
				else { // Centroid
					pointsList.Add(new xyPt(TOFSpec.Data[j][0], TOFSpec.Data[j][1]));
				}
				lastSetOfPnts.Add(new xyPt(TOFSpec.Data[j][0], TOFSpec.Data[j][1]));
			}
		}
		lastSeries = seriesName;
		
		if (specDisplayType == SpectrumDisplayType.Centroid) {
				CreateGenericCentroidChart(pointsList, seriesName);
		}
		lastSeries = seriesName;
		
		// Update Ionmeter
		double ions = 0;
		// Guards the division below against an empty spectrum. It runs after the point loop, so it
		// changes only the meter value.
		if (datapoints == 0) datapoints = 1;
		// The meter shows the average intensity per point. For example, IntensitySums[0] = 500
		// over 250 points gives 2.
		ions = (TOFSpec.IntensitySums[0]) / datapoints;
		if (dlgMeter.Visible) {
			dlgMeter.updateMeter(ions);
		}
		
		// Update Misc
		Format_Chart_Norm();
		AutoCreepFixMode();
		lblScanNum.Text = String.Format("{0:0}", GlobalClass.TOFScan.SpecCount);
		if (Averaging && GlobalClass.TOFScan.TOFSpecList.Count > 0) {
			// Each TOF entry is cast to Spectrum to build the list type that PlotAverageData
			// takes.
			List<Spectrum> specList = new List<Spectrum>();
			for (int i = 0; i < GlobalClass.TOFScan.TOFSpecList.Count; i++) {
				specList.Add((Spectrum)GlobalClass.TOFScan.TOFSpecList[i]);
			}
			PlotAverageData(specList);
			// Scans follows the number of spectra being averaged.
			Scans = (decimal)GlobalClass.TOFScan.SpecNumAve;
		}
		
		// Update Trend Display
		if (DlgMain.dlgTrend.RealTmDisplayMode) {
			// A fresh one-entry colour map is built each call, keyed 0 and always red, whatever
			// linecolor is.
			tempLineColors = new Dictionary<int, Color>();
			tempLineColors.Add(0, Color.Red);
			DlgMain.dlgTrend.UpdateDisplayRealTm(TOFSpec, tempLineColors, false);	
		}
		
		// Redraw Scope Display
		if (Peak) {
			// Runs after all points are added, so the peak search sees the new spectrum.
			scopePeakFinder(xAxisForStat);
		}	
		chartScope.Invalidate();		
	}

	/// <summary>
	/// Quadrupole counterpart of AddTOFSpecToChart. It always plots column 2 (m/z) against
	/// intensity and does not update the trend dialog.
	/// </summary>
	private void AddQuadSpecToChart(Spectrum QSpec, double time, Color linecolor, int channelIndex)
	{
		string seriesName;
		int datapoints = QSpec.NumPoints;
		int buffernumber = buffercolor.Length - 1;
		seriesName = "RealTime";
		
		if (IsSeriesExist(seriesName)) {
			chartScope.Series.Remove(chartScope.Series.FindByName(seriesName));
		}
		
		// Initialize
		chartScope.Series.Add(new Series(seriesName));
		chartScope.Series[seriesName].ChartArea = "Default";
		chartScope.Series[seriesName].ChartType = SeriesChartType.FastLine;
		chartScope.Series[seriesName].ChartType = SeriesChartType.Line;
		chartScope.Series[seriesName].IsVisibleInLegend = false;
		chartScope.Series[seriesName].Color = linecolor;
		chartScope.Series[seriesName].BorderWidth = 2;
		chartScope.Series[seriesName].Enabled = SeriesEnable[0];
		chartScope.ChartAreas["Default"].AxisX.Title = "m/z";
		// One decimal place, where the TOF path formats with three.
		chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.#";
		chartScope.Legends[0].CustomItems[buffernumber].Tag = chartScope.Series[seriesName];	// For Legend Click
		chartScope.Legends[0].CustomItems[buffernumber].Name = "RealTime";						// For Legend Toggle
		chartScope.Legends[0].CustomItems[buffernumber].Color = linecolor;
		chartScope.Legends[0].CustomItems[buffernumber].MarkerStyle = MarkerStyle.None;
		chartScope.Legends[0].CustomItems[buffernumber].Enabled = true;
		
		// Update Min/Max
		if (QSpec.MinIntensity < chartScope.ChartAreas["Default"].AxisY.Minimum) {
			chartScope.ChartAreas["Default"].AxisY.Minimum = QSpec.MinIntensity;
		}
		
		if (QSpec.MaxIntensity > chartScope.ChartAreas["Default"].AxisY.Maximum) {
			chartScope.ChartAreas["Default"].AxisY.Maximum = QSpec.MaxIntensity;
		}
		
		// Update Line Points
		var pointsList = new List<xyPt>();
		chartScope.Series[seriesName].BorderWidth = (SpecDisplayType == SpectrumDisplayType.Profile ? 1 : 2);
		for (int j = 0; j < datapoints; j++) {
			if (specDisplayType == SpectrumDisplayType.Profile) {
				chartScope.Series[seriesName].Points.AddXY(QSpec.Data[j][2], QSpec.Data[j][1]);
			}
			else { // Centroid
				pointsList.Add(new xyPt(QSpec.Data[j][2], QSpec.Data[j][1]));
			}
			lastSetOfPnts.Add(new xyPt(QSpec.Data[j][2], QSpec.Data[j][1]));
		}
		
		if (specDisplayType == SpectrumDisplayType.Centroid) {
				CreateGenericCentroidChart(pointsList, seriesName);
		}
		lastSeries = seriesName;
		
		// Update Ionmeter
		double ions = 0;
		if (datapoints == 0) datapoints = 1;
		ions = (QSpec.IntensitySums[0]) / datapoints;
		if (dlgMeter.Visible) {
			dlgMeter.updateMeter(ions);
		}
		
		// Update Misc
		Format_Chart_Norm();
		AutoCreepFixMode();
		lblScanNum.Text = String.Format("{0:0}", GlobalClass.QuadScan.SpecCount);

		if (Averaging) {
			// QuadSpecList is passed as is, with no copy into a new list.
			PlotAverageData(GlobalClass.QuadScan.QuadSpecList);
			Scans = (decimal)GlobalClass.QuadScan.SpecNumAve;
		}
		
		if (Peak) {
			scopePeakFinder(xAxisForStat);
		}
		// Redraw Scope Display
		chartScope.Invalidate();		
	}


	// Entry for RgaWindow's newest spectrum: trend lines (and a fresh setup) go through AddSpecToChart, a mass scan redraws through UpdateQGALineGraph.
	public void PlotQGASpectrum() { if (QGAlineColors == null || GlobalClass.QGAScan.QGADisplayMode == RgaWindow.QGAModes.Trend) AddSpecToChart(); else UpdateQGALineGraph(); EnableCtrls(true); }

    /// <summary>
    /// Redraws the single RealTime line from the newest QGA spectrum, mass (column 2) against
    /// intensity. It always uses width 2, has no centroid branch and does not add to lastSetOfPnts.
    /// </summary>
    private void UpdateQGALineGraph()
	{
		string seriesName = "RealTime";
		
		//initialize
		if (IsSeriesExist(seriesName)) {
			ClearSeries(seriesName);
		}
		chartScope.Series.Add(new Series(seriesName));
		chartScope.Series[seriesName].ChartType = SeriesChartType.Line;
		chartScope.Series[seriesName].ChartArea = "Default";
		chartScope.Series[seriesName].BorderWidth = 2;
		chartScope.Series[seriesName].Enabled = SeriesEnable[0];
		
		
		// Reads only the last spectrum, so SpecList must not be empty.
		for (int n = GlobalClass.QGAScan.SpecList.Count - 1, i = 0; i < GlobalClass.QGAScan.SpecList[n].NumPoints; i++) {
			// Zero-mass points are skipped, as in AddSpecToChart.
			if (GlobalClass.QGAScan.SpecList[n].Data[i][2] != 0) {
				chartScope.Series[seriesName].Points.AddXY(GlobalClass.QGAScan.SpecList[n].Data[i][2], GlobalClass.QGAScan.SpecList[n].Data[i][1]);
			}
		}
		
		lblScanNum.Text = String.Format("{0:0}", GlobalClass.QGAScan.SpecCount);
		Format_Chart_Norm();
		AutoCreepFixMode();
		
		if (Averaging) {
			PlotAverageData(GlobalClass.QGAScan.SpecList);
		}
	}


}

}
