 /*
  * Edits a private copy of the shared quadrupole calibration XML document. The copy holds four
  * arrays of mass,value pairs and four configuration values, and the form shows them in a
  * two-column grid, a line chart and text boxes. Load copies GlobalClass.XmlCalQuadDoc into
  * xmlEditCalDoc, and processCtrlsWithConfInfo fills the text boxes and the grid from the array
  * chosen in the combo box. Grid edits, row removals and text box changes write back into the copy
  * and enable the Apply button, which also serves as the unsaved-changes flag. applyCalibration
  * copies the edit copy into the shared document under a lock, saves it and notifies other
  * windows. The flags deleteCalFrmDom, cellValProcessed, chartDrawReady, justSorted and
  * cellNeedsReset keep grid events caused by the form's own changes from being handled as user
  * edits.
  */
 using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Xml;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;

namespace Selnotor
{
    /// <summary>
    /// Closing is turned into hiding (see frmCalQuad_FormClosing), so the edit copy, file name and
    /// Apply state last as long as the instance.
    /// </summary>
    public class frmCalQuad : Form
    {
        /// <summary>
        /// Index of the mass column in each grid row, and also the combo index of the Calibration
        /// array that Load selects; the code always reads the value from column 1.
        /// </summary>
        const int massPosIndx = 0;
        /// <summary>
        /// Mass and column of the cell OnIdle should return to. Rows are found again by mass rather
        /// than by index because sorting moves them.
        /// </summary>
        public struct CellCurrent
        {
           public int mass;
           public int column;
        };

        /// <summary>
        /// Path of the file the edit copy belongs to; Save, Save As, Load and the file dialogs use
        /// it, and only applyCalibration copies it into GlobalClass.caCalQuadPathName.
        /// </summary>
        private string tmpCalFile;
        private frmMain selnotorMain;
        /// <summary>
        /// False while processCtrlsWithConfInfo rebuilds the grid, so CellEndEdit and RowsRemoved
        /// do not redraw the chart from a half-filled grid.
        /// </summary>
        private bool chartDrawReady;
        /// <summary>
        /// Set at the end of the first successful processCtrlsWithConfInfo; until then the combo
        /// index handler and OnSomeOneChangedGlobalCal return at once and the grid is not cleared
        /// before filling.
        /// </summary>
        private bool formLoaded;
        /// <summary>
        /// Makes CellEndEdit skip one call while the duplicate-mass branch writes the old value
        /// back into the cell.
        /// </summary>
        private bool cellValProcessed;
        /// <summary>
        /// Asks OnIdle to move the current cell back to curCel once the grid has finished its own
        /// event handling.
        /// </summary>
        private bool cellNeedsReset;
        /// <summary>
        /// Set after CellEndEdit reorders the rows, so that the next CellEnter records in curCel
        /// the cell the grid lands on.
        /// </summary>
        private bool justSorted;
        private CellCurrent curCel;
        /// <summary>
        /// Working copy of the calibration; every edit goes here and reaches
        /// GlobalClass.XmlCalQuadDoc only through applyCalibration or CheckForCalSave.
        /// </summary>
        private XmlDocument xmlEditCalDoc = new XmlDocument();
        /// <summary>
        /// When false, RowsRemoved leaves the XML alone; the code sets it false around grid changes
        /// it makes itself, such as adding columns or clearing rows.
        /// </summary>
        private bool deleteCalFrmDom = true;
        /// <summary>
        /// Mass the mass cell held when it was entered (0 for DBNull or empty). A rejected
        /// duplicate restores it, and 0 counts as no earlier mass.
        /// </summary>
        private int? lastMassValBeforeEdit = null;

        /// <summary>
        /// dlgMain gives access to the scan setup and quad test windows that applyCalibration
        /// notifies.
        /// </summary>
        public frmCalQuad(frmMain dlgMain)
        {
            InitializeComponent();
            chartDrawReady = false;
            formLoaded = false;
            cellValProcessed = false;
            deleteCalFrmDom = true;
            lastMassValBeforeEdit = null;
            cellNeedsReset = false;
            justSorted = false;
            this.curCel = new CellCurrent();
            this.selnotorMain = dlgMain;
         }

        /// <summary>
        /// Runs on first show. Setting SelectedIndex fires both combo handlers before formLoaded is
        /// set, so only the visibility handler has any effect at that point.
        /// </summary>
        private void frmCalQuad_Load(object sender, EventArgs e)
        {
            try
            {
                // The stored path may carry trailing NUL characters, which are stripped before it
                // is used as a file name.
                tmpCalFile = GlobalClass.caCalQuadPathName.TrimEnd(new char[] { '\0' });
                labelFileName.Text = "Editing: " + GlobalClass.caCalQuadPathName.TrimEnd(new char[] { '\0' });
            
                // The copy is made through the XML text, so later edits change xmlEditCalDoc and
                // not the shared document.
                xmlEditCalDoc.LoadXml(GlobalClass.XmlCalQuadDoc.InnerXml);

                comboxMassPos.Items.Add("Calibration");
                comboxMassPos.Items.Add("Resolution");
                comboxMassPos.Items.Add("Pole bias");
                comboxMassPos.Items.Add("Programmable");

                comboxMassPos.SelectedIndex = massPosIndx;
                // The controls and grid are filled before the chart is drawn, because drawCalChart
                // reads both the text boxes and the grid.
                processCtrlsWithConfInfo();
                drawCalChart();
                // The freshly loaded copy equals the shared document, so there is nothing to
                // apply.
                buttonApplyCal.Enabled = false;

                // OnIdle runs whenever the message queue empties, which is after the grid's edit
                // events have unwound.
                Application.Idle += new EventHandler(OnIdle);
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: frmCalQuad_Load() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Called when the shared document changes elsewhere. It replaces the edit copy, so any
        /// edits not yet applied here are dropped, and Apply is then enabled.
        /// </summary>
        public void OnSomeOneChangedGlobalCal()
        {
            try
            {
                if (!formLoaded) return;   // not opened yet: Load copies the shared document
                // Reads under the same lock that applyCalibration and CheckForCalSave take while
                // they write the shared document.
                lock (GlobalClass.XmlCalQuadDoc) { xmlEditCalDoc.LoadXml(GlobalClass.XmlCalQuadDoc.InnerXml); }

                processCtrlsWithConfInfo();
                buttonApplyCal.Enabled = true;

            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: OnSomeOneChangedGlobalCal() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Publishes the edit copy. Loading it into the shared document and saving that to
        /// tmpCalFile happen inside one lock, so readers that take the lock see both as one step.
        /// </summary>
        private void applyCalibration()
        {
            try
            {
                lock (GlobalClass.XmlCalQuadDoc)
                {
                    GlobalClass.XmlCalQuadDoc.LoadXml(xmlEditCalDoc.InnerXml);
                    GlobalClass.XmlCalQuadDoc.Save(tmpCalFile);
                }

                // The scan setup window is told on every apply, whichever array was edited.
                selnotorMain.dlgScanQuadSetup.OnSomeOneChangedGlobalCal();
                // The quad test window is told only when the Calibration array is showing, and
                // only while that window is shown: it sets the scan to its mass window.
                if (comboxMassPos.Text == "Calibration" && selnotorMain.dlgQuadTest != null && selnotorMain.dlgQuadTest.Visible)
                {
                    selnotorMain.dlgQuadTest.OnSomeoneChangedQuadMassValues();
                }

                // A disabled Apply marks the copy as in step with the shared document, so
                // CheckForCalSave will not prompt.
                buttonApplyCal.Enabled = false;
                labelFileName.Text = "Editing: " + tmpCalFile;
                // From here on, the shared path names the file that was just written.
                GlobalClass.caCalQuadPathName = tmpCalFile;
                drawCalChart();
                // HasNewPara is raised only after the shared document holds the new calibration.
                GlobalClass.QuadScan.HasNewPara = true;
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: applyCalibration() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Shows the file name without its folder or extension in the title bar; for example,
        /// C:\cal\quad.calq shows quad. The name needs a dot, or LastIndexOf returns -1 and
        /// Substring throws.
        /// </summary>
        private void setEditingFileName(string fileName)
        {
            string shortName = fileName;
            shortName = shortName.Substring(shortName.LastIndexOf('\\') + 1);
            shortName = shortName.Substring(0, shortName.LastIndexOf('.'));
            this.Text = "Quadrupole Mass Calibration - Editing: " + shortName;
        }

        /// <summary>
        /// Puts the cursor back on the mass cell after a rejected duplicate. This is done on idle
        /// because setting CurrentCell from inside CellEndEdit makes the grid throw a
        /// reentrant-call exception.
        /// </summary>
        public void OnIdle(object sender, EventArgs e)
        {
            try
            {
                // A cheap exit for the usual case, since this runs on every idle.
                if (!cellNeedsReset) return;

                // Count - 1 skips the grid's trailing new row. The row is searched for by mass
                // because the edited row may have moved.
                for (int row = 0; row < dataGridViewMassCal.Rows.Count - 1; row++)
                {
                    object massCellVal = dataGridViewMassCal.Rows[row].Cells[0].Value;
                    // Rows with an empty mass are skipped. If no row holds curCel.mass, the
                    // current cell stays where it is and the flag is still cleared.
                    if (massCellVal != null && !(massCellVal is System.DBNull) && Convert.ToInt32(massCellVal.ToString()) == curCel.mass)
                    {
                        dataGridViewMassCal.CurrentCell = dataGridViewMassCal.Rows[row].Cells[curCel.column];   // Move back to the cell we were changing.
                        break;
                    }
                }
                cellNeedsReset = false;
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: drawCalChart() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Orders the rows by mass by rewriting the cell values in place: rows with a mass come
        /// first in ascending order, then rows that have only a value. For example, (30,1.5),
        /// (empty,2.0), (10,0.7) become (10,0.7), (30,1.5), (empty,2.0). A duplicate mass makes
        /// SortedDictionary.Add throw before any row is reordered, and the catch shows the error.
        /// </summary>
        private void specialSortDataGridView()
        {
            try
            {
                SortedDictionary<int, double> massValues = new SortedDictionary<int, double>();
                List<double> noMassValues = new List<double>();

                // The trailing new row is left out.
                int rowCount = dataGridViewMassCal.Rows.Count - 1;
                for (int row = 0; row < rowCount; row++)
                {
                    DataGridViewRow gridRow = dataGridViewMassCal.Rows[row];
                    if (gridRow.Cells[0].Value == null || gridRow.Cells[0].Value is System.DBNull)
                    {
                        if (gridRow.Cells[1].Value != null && !(gridRow.Cells[1].Value is System.DBNull))
                        {
                            noMassValues.Add(Convert.ToDouble(gridRow.Cells[1].Value.ToString()));
                        }
                    }
                    else
                    {
                        if (gridRow.Cells[1].Value == null || gridRow.Cells[1].Value is System.DBNull)
                        {
                            // A mass with no value gets 0, so the row can be sorted and saved.
                            gridRow.Cells[1].Value = 0;
                        }
                        int mass = Convert.ToInt32(gridRow.Cells[0].Value.ToString());
                        double val = Convert.ToDouble(gridRow.Cells[1].Value.ToString());
                        massValues.Add(mass, val);
                    }
                }

                int rowIdx = 0;
                foreach (KeyValuePair<int, double> massPair in massValues)
                {
                    dataGridViewMassCal.Rows[rowIdx].Cells[0].Value = massPair.Key;
                    dataGridViewMassCal.Rows[rowIdx].Cells[1].Value = massPair.Value;
                    rowIdx++;
                }

                // Rows without a mass go to the end.
                foreach (double val in noMassValues)
                {
                    dataGridViewMassCal.Rows[rowIdx].Cells[0].Value = null;
                    dataGridViewMassCal.Rows[rowIdx].Cells[1].Value = val;
                    rowIdx++;
                }
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: specialSortDataGridView() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Rebuilds the text boxes and the grid from the edit copy for the array named in the combo
        /// box. It then sorts the grid by mass and writes the sorted rows back into the array's
        /// nodes in order, so node i matches grid row i afterwards. CellEndEdit relies on that
        /// match when it picks nodes by index.
        /// </summary>
        private void processCtrlsWithConfInfo()
        {
            try
            {
                // Expected layout: a Q_Cal root holding Qcal_Config and one element per array, and
                // each array holding child elements whose text is mass,value. A missing element
                // throws NullReferenceException, which the catch reports.
                XmlNode rootNode = xmlEditCalDoc.SelectSingleNode("Q_Cal");
                XmlNode configNode = rootNode.SelectSingleNode("Qcal_Config");

                textBoxMaxMass.Text = configNode.SelectSingleNode("Q_System_Max_Mass").InnerText;
                textBoxMinMass.Text = configNode.SelectSingleNode("Q_System_Min_Mass").InnerText;
                textBoxMinMassCal.Text = configNode.SelectSingleNode("Q_System_Min_Mass_Offset").InnerText;
                textBoxMassCalSlope.Text = configNode.SelectSingleNode("Q_Mass_Cal_Slope").InnerText;

                XmlNode calNode = null;
                XmlNodeList calNodeList = null;

                // Each combo entry maps to an array element and to the tag name of its children.
                switch (comboxMassPos.Text)
                {
                    case "Calibration":
                        calNode = rootNode.SelectSingleNode("QMass_Cal");
                        calNodeList = calNode.SelectNodes("Cal_Mass");
                        break;
                    case "Resolution":
                        calNode = rootNode.SelectSingleNode("QRes_Cal");
                        calNodeList = calNode.SelectNodes("Cal_Res");
                        break;
                    case "Pole bias":
                        calNode = rootNode.SelectSingleNode("QPole_Cal");
                        calNodeList = calNode.SelectNodes("Cal_Pole");
                        break;
                    case "Programmable":
                        calNode = rootNode.SelectSingleNode("QMass_Prog_Cal");
                        calNodeList = calNode.SelectNodes("Cal_MProg");
                        break;
                }

                // Stops the grid event handlers from redrawing while rows are removed and added.
                chartDrawReady = false;

                // Columns are created only on the first call, when the grid has no columns and so
                // no rows.
                if (dataGridViewMassCal.Rows.Count == 0)
                {
                    deleteCalFrmDom = false;        // Mono removes the grid's new row as each column comes.
                    dataGridViewMassCal.Columns.Add("Mass", "Mass");
                    // The value column's header starts as Calibration;
                    // comboxMassPos_SelectedIndexChanged renames it when the array changes.
                    dataGridViewMassCal.Columns.Add("Scan Array", "Calibration");
                    deleteCalFrmDom = true;
                    dataGridViewMassCal.Columns[0].Width = dataGridViewMassCal.Width / 5;
                    dataGridViewMassCal.Columns[1].Width = (int)(dataGridViewMassCal.Width * 0.48);
                    // Clicking the Mass header does not sort, so the row order changes only
                    // through code.
                    dataGridViewMassCal.Columns["Mass"].SortMode = DataGridViewColumnSortMode.NotSortable;
                }

                // On the first call the grid is still empty, so there is nothing to clear.
                if (formLoaded)
                {
                    deleteCalFrmDom = false;        // Clearing the grid must not remove the nodes.
                    dataGridViewMassCal.Rows.Clear();
                    deleteCalFrmDom = true;
                }

                for (int nodeIdx = 0; nodeIdx < calNodeList.Count; nodeIdx++)
                {
                    // Nodes are read by position from calNode.ChildNodes, while the count comes
                    // from the Cal_* list; the two agree when the array holds only those elements.
                    // Text such as 40,12.5 becomes a two-cell row.
                    string[] cellVals = calNode.ChildNodes[nodeIdx].InnerText.Split(new char[] { ',' });
                    dataGridViewMassCal.Rows.Add(cellVals);
                    dataGridViewMassCal.Columns["Mass"].ValueType = typeof(int);
                    dataGridViewMassCal.Columns["Scan Array"].ValueType = typeof(double);
                }

                // Sorting by column raises SortCompare, which compares masses as integers, so 9
                // sorts before 10 rather than after it as text would.
                dataGridViewMassCal.Sort(dataGridViewMassCal.Columns[0], ListSortDirection.Ascending);

                // Writes the rows back in sorted order, so the node order now matches the grid.
                for (int rowIdx = 0; rowIdx < calNodeList.Count; rowIdx++)
                {
                    string rowText = dataGridViewMassCal.Rows[rowIdx].Cells[0].Value.ToString();
                    rowText += ",";
                    rowText += dataGridViewMassCal.Rows[rowIdx].Cells[1].Value.ToString();
                    calNodeList.Item(rowIdx).InnerText = rowText;
                }

                chartDrawReady = true;
                // Set only when the whole pass succeeds.
                formLoaded = true;
            }
            catch (Exception ex)
            {
                // Format errors from parsing cells return without a message. If the error happened
                // after the rebuild started, chartDrawReady stays false until the next successful
                // pass.
                if (ex.Message.Contains("string was not in a correct format")) return;
                MessageBox.Show(this, "Error: processCtrlsWithConfInfo() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Plots the current array as a red line from the system min mass to the system max mass: a
        /// start point, then each complete grid row in order, then an end point extended along the
        /// last segment. For the Calibration array the start point is the fixed min mass offset;
        /// for the other arrays it is extended along the first segment. The Y axis covers the data
        /// and is widened to take in both end points.
        /// </summary>
        private void drawCalChart()
        {
            try
            {
                // With no data rows, or only the new row, there is nothing to plot and the chart
                // is left empty.
                if (dataGridViewMassCal.Rows.Count <= 1)
                {
                    chartCal.Series.Clear();
                    return;
                }

                int minMass = 0;
                float minMassCal = 0f;

                chartCal.Series.Clear();
                chartCal.Series.Add("SeriesCal");
                chartCal.Series["SeriesCal"].ChartArea = "ChartAreaCal";
                chartCal.Series["SeriesCal"].ChartType = SeriesChartType.Line;
                chartCal.Series["SeriesCal"].IsVisibleInLegend = true;
                chartCal.Series["SeriesCal"].Color = Color.Red;
                chartCal.ChartAreas["ChartAreaCal"].AxisX.Title = "Mass";
                chartCal.ChartAreas["ChartAreaCal"].AxisY.Title = comboxMassPos.Text;
                chartCal.ChartAreas["ChartAreaCal"].AxisX.LabelStyle.Format = "#,#.#";
                // Removes the designer legend, so no legend is drawn.
                chartCal.Legends.Clear();

                double minVal = 2.14748648e+08;
                double maxVal = -2.144748648e+09;
                int axisMinMass;
                int axisMaxMass;
                double calVal = 0.0;
                int massVal = 0;

                // Find the value range, the minimum mass offset counts for calibration.
                for (int row = 0; row <= dataGridViewMassCal.Rows.Count; row++)
                {
                    if (row == dataGridViewMassCal.Rows.Count)
                    {
                        if (comboxMassPos.Text != "Calibration") break;
                        // minMass and minMassCal are kept as the first plotted point for
                        // Calibration.
                        massVal = minMass = Convert.ToInt32(textBoxMinMass.Text);
                        calVal = minMassCal = Convert.ToSingle(textBoxMinMassCal.Text);
                    }
                    else
                    {
                        DataGridViewRow gridRow = dataGridViewMassCal.Rows[row];
                        // Rows missing either cell do not count toward the value range.
                        if (gridRow.Cells[0].Value is System.DBNull || gridRow.Cells[0].Value == null ||
                            gridRow.Cells[1].Value is System.DBNull || gridRow.Cells[1].Value == null) continue;

                        massVal = Convert.ToInt32(gridRow.Cells[0].Value);
                        calVal = Convert.ToDouble(gridRow.Cells[1].Value);
                    }

                    if (minVal > calVal) minVal = calVal;
                    if (maxVal < calVal) maxVal = calVal;
                }

                // The X axis limits come straight from the min and max mass boxes, which must hold
                // whole numbers; Convert.ToInt32 throws on text such as 12.5, and the catch shows
                // the error.
                axisMinMass = Convert.ToInt32(textBoxMinMass.Text);
                chartCal.ChartAreas["ChartAreaCal"].AxisX.Minimum = axisMinMass;
                axisMaxMass = Convert.ToInt32(textBoxMaxMass.Text);
                chartCal.ChartAreas["ChartAreaCal"].AxisX.Maximum = axisMaxMass;
                // A flat line would give an empty axis range, so one unit is added above and below
                // it; for example, all values 5.0 give an axis from 4.0 to 6.0.
                chartCal.ChartAreas["ChartAreaCal"].AxisY.Minimum = minVal == maxVal ? minVal - 1.0 : minVal;
                chartCal.ChartAreas["ChartAreaCal"].AxisY.Maximum = minVal == maxVal ? maxVal + 1.0 : maxVal;

                // Collects the plotted Y values for the check further down.
                List<double> plotValues = new List<double>();

                if (comboxMassPos.Text == "Calibration")
                {
                    // Calibration starts from the fixed point (min mass, min mass offset) rather
                    // than from an extended one.
                    chartCal.Series["SeriesCal"].Points.AddXY((double)minMass, (double)minMassCal);
                    plotValues.Add(minMassCal);
                }
                else
                {
                    // Extrapolate the first segment down to the minimum mass.
                    int massFirst, massSecond;
                    double valFirst, valSecond;

                    // Count > 2 means at least two data rows besides the new row, and the first
                    // two give the starting segment. Otherwise the single data row is paired with
                    // the point (axis max mass, largest value).
                    if (dataGridViewMassCal.Rows.Count > 2)
                    {
                        DataGridViewRow rowFirst = dataGridViewMassCal.Rows[0];
                        DataGridViewRow rowSecond = dataGridViewMassCal.Rows[1];
                        massFirst = (rowFirst.Cells[0].Value == null || rowFirst.Cells[0].Value is System.DBNull) ? 0 : Convert.ToInt32(rowFirst.Cells[0].Value);
                        valFirst = (rowFirst.Cells[1].Value == null || rowFirst.Cells[1].Value is System.DBNull) ? 0f : Convert.ToSingle(rowFirst.Cells[1].Value);
                        massSecond = (rowSecond.Cells[0].Value == null || rowSecond.Cells[0].Value is System.DBNull) ? 0 : Convert.ToInt32(rowSecond.Cells[0].Value);
                        valSecond = (rowSecond.Cells[1].Value == null || rowSecond.Cells[1].Value is System.DBNull) ? 0.0 : Convert.ToDouble(rowSecond.Cells[1].Value);
                    }
                    else
                    {
                        DataGridViewRow rowOnly = dataGridViewMassCal.Rows[0];
                        massFirst = axisMaxMass;
                        massSecond = (rowOnly.Cells[0].Value == null || rowOnly.Cells[0].Value is System.DBNull) ? 0 : Convert.ToInt32(rowOnly.Cells[0].Value);
                        valFirst = maxVal;
                        valSecond = (rowOnly.Cells[0].Value == null || rowOnly.Cells[0].Value is System.DBNull) ? 0.0 : Convert.ToDouble(rowOnly.Cells[1].Value);
                    }

                    // The line through the two points is evaluated at axisMinMass. For example,
                    // rows (10, 2.0) and (20, 4.0) with min mass 0 give slope 0.2 and start value
                    // -(0.2*(20-0) - 4.0) = 0.0.
                    double slopeStart = (valFirst - valSecond) / (massFirst - massSecond);
                    double startVal = -1.0 * (slopeStart * (massSecond - axisMinMass) - valSecond);
                    // Rounded to one decimal place before it is plotted and compared with the axis
                    // range.
                    startVal = Math.Round(startVal, 1);

                    // The axis is widened when the extended point falls outside the data range.
                    if (maxVal < startVal) chartCal.ChartAreas["ChartAreaCal"].AxisY.Maximum = startVal;
                    if (minVal > startVal) chartCal.ChartAreas["ChartAreaCal"].AxisY.Minimum = startVal;

                    chartCal.Series["SeriesCal"].Points.AddXY((double)axisMinMass, startVal);
                }

                massVal = 0;
                calVal = 0.0;
                // Count - 1 skips the new row. The chart joins points in grid order, so the grid
                // must be sorted by mass for the line to run left to right.
                for (int row = 0; row < dataGridViewMassCal.Rows.Count - 1; row++)
                {
                    DataGridViewRow gridRow = dataGridViewMassCal.Rows[row];
                    if (!(gridRow.Cells[0].Value is System.DBNull) && gridRow.Cells[0].Value != null &&
                        !(gridRow.Cells[1].Value is System.DBNull) && gridRow.Cells[1].Value != null)
                    {
                        massVal = Convert.ToInt32(gridRow.Cells[0].Value);
                        calVal = Convert.ToDouble(gridRow.Cells[1].Value);
                        plotValues.Add(calVal);
                        chartCal.Series["SeriesCal"].Points.AddXY((double)massVal, calVal);
                    }
                }

                // Largest plotted value; for the non-Calibration arrays the extended start point
                // is not part of plotValues.
                double maxPlotVal = -2.144748648e+09;
                for (int idx = 0; idx < plotValues.Count; idx++)
                {
                    if (plotValues[idx] > maxPlotVal) maxPlotVal = plotValues[idx];
                }

                // When no complete row was plotted, maxPlotVal keeps its starting value and minVal
                // keeps a larger one, so this branch clears the series and tells the user instead
                // of drawing.
                if (minVal > maxPlotVal)
                {
                    chartCal.Series.Clear();
                    System.Console.Beep();
                    MessageBox.Show("Minimm axis value is greater than the largest data point.\nTherefore the graph cannot be drawn.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Extrapolate the last segment up to the maximum mass.
                int massBeforeLast, massLast;
                double valBeforeLast, valLast;

                // The end point uses the same choice as the start: either the last two data rows
                // (Count-3 and Count-2, before the new row), or the single row paired with (axis
                // min mass, smallest value).
                if (dataGridViewMassCal.Rows.Count > 2)
                {
                    DataGridViewRow rowBeforeLast = dataGridViewMassCal.Rows[dataGridViewMassCal.Rows.Count - 3];
                    DataGridViewRow rowLast = dataGridViewMassCal.Rows[dataGridViewMassCal.Rows.Count - 2];
                    massBeforeLast = (rowBeforeLast.Cells[0].Value == null || rowBeforeLast.Cells[0].Value is System.DBNull) ? 0 : Convert.ToInt32(rowBeforeLast.Cells[0].Value);
                    valBeforeLast = (rowBeforeLast.Cells[1].Value == null || rowBeforeLast.Cells[1].Value is System.DBNull) ? 0.0 : Convert.ToDouble(rowBeforeLast.Cells[1].Value);
                    massLast = (rowLast.Cells[0].Value == null || rowLast.Cells[0].Value is System.DBNull) ? 0 : Convert.ToInt32(rowLast.Cells[0].Value);
                    valLast = (rowLast.Cells[1].Value == null || rowLast.Cells[1].Value is System.DBNull) ? 0.0 : Convert.ToDouble(rowLast.Cells[1].Value);
                }
                else
                {
                    DataGridViewRow rowOnly = dataGridViewMassCal.Rows[0];
                    massBeforeLast = axisMinMass;
                    massLast = (rowOnly.Cells[0].Value == null || rowOnly.Cells[0].Value is System.DBNull) ? 0 : Convert.ToInt32(rowOnly.Cells[0].Value);
                    valBeforeLast = minVal;
                    valLast = (rowOnly.Cells[0].Value == null || rowOnly.Cells[0].Value is System.DBNull) ? 0.0 : Convert.ToDouble(rowOnly.Cells[1].Value);
                }

                // The line through the last two points is evaluated at axisMaxMass. For example,
                // rows (10, 2.0) and (20, 4.0) with max mass 50 give slope 0.2 and end value
                // -(0.2*(20-50) - 4.0) = 10.0.
                double slopeEnd = (valBeforeLast - valLast) / (massBeforeLast - massLast);
                double endVal = -1.0 * (slopeEnd * (massLast - axisMaxMass) - valLast);
                endVal = Math.Round(endVal, 1);

                if (maxVal < endVal) chartCal.ChartAreas["ChartAreaCal"].AxisY.Maximum = endVal;
                if (minVal > endVal) chartCal.ChartAreas["ChartAreaCal"].AxisY.Minimum = endVal;

                chartCal.Series["SeriesCal"].Points.AddXY((double)axisMaxMass, endVal);
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: drawCalChart() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Every close request is cancelled and the form is hidden, so the instance and its edit
        /// copy can be shown again.
        /// </summary>
        private void frmCalQuad_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Visible = false;
            e.Cancel = true;
        }

        /// <summary>
        /// Prompts to save when Apply is enabled, meaning the copy has changes that were not
        /// applied. On Yes and OK it loads the copy into the shared document, saves that under the
        /// chosen name and makes the name the shared path. tmpCalFile, the label and the Apply
        /// button are left as they were.
        /// </summary>
        public void CheckForCalSave()
        {
            try
            {
                if (buttonApplyCal.Enabled)
                {
                    DialogResult res = MessageBox.Show(this, "The Quad Calibration file has changed. Would you like to save it?", "Selnotor", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (res == System.Windows.Forms.DialogResult.Yes)
                    {
                        SaveFileDialog saveFileDialog = new SaveFileDialog();
                        String filePathStr;

                        // The file path must contain a backslash or slash (as a file dialog gives
                        // it under Mono), or Substring throws and the error message is shown.
                        filePathStr = tmpCalFile.Substring(0, tmpCalFile.LastIndexOfAny(new[] { '\\', '/' }));

                        saveFileDialog.InitialDirectory = filePathStr;
                        saveFileDialog.DefaultExt = ".calq";
                        saveFileDialog.FileName = tmpCalFile;
                        saveFileDialog.Filter = "Quad calibration files (*.calq)|*.calq|All files (*.*)|*.*";

                        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            GlobalClass.caCalQuadPathName = saveFileDialog.FileName;
                            lock (GlobalClass.XmlCalQuadDoc) { GlobalClass.XmlCalQuadDoc.LoadXml(xmlEditCalDoc.InnerXml); }
                            // Trim removes NUL characters at both ends of the path here, where
                            // other methods use TrimEnd.
                            GlobalClass.XmlCalQuadDoc.Save(GlobalClass.caCalQuadPathName.Trim(new char[] { '\0' }));
                        }
                    }
                }
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: CheckForCalSave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Lets the user pick a calibration file, starting in the folder of tmpCalFile.
        /// </summary>
        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                String filePathStr;

                openFileDialog.DefaultExt = ".calq";
                openFileDialog.FileName = tmpCalFile;
  
                // tmpCalFile must contain a path separator. With none, LastIndexOfAny returns -1,
                // Substring throws, and the catch shows the error before the dialog opens.
                filePathStr = tmpCalFile.Substring(0, tmpCalFile.LastIndexOfAny(new[] { '\\', '/' }));

                openFileDialog.InitialDirectory = filePathStr;
                openFileDialog.Filter = "Quad calibration files (*.calq)|*.calq|All files (*.*)|*.*";

                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // A loaded file replaces the editor's copy only. Nothing is shared until Apply
                    // or OK is pressed. A file that fails to load leaves the copy and its name.
                    XmlDocument loadedCalDoc = new XmlDocument();
                    loadedCalDoc.Load(openFileDialog.FileName);
                    tmpCalFile = openFileDialog.FileName;
                    xmlEditCalDoc = loadedCalDoc;
                    // Apply is enabled because the loaded file may differ from the shared
                    // document.
                    buttonApplyCal.Enabled = true;
                    processCtrlsWithConfInfo();
                    drawCalChart();
                    labelFileName.Text = "Editing: " + tmpCalFile;
                }
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: loadToolStripMenuItem_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Writes the edit copy to tmpCalFile without changing the shared document or the Apply
        /// state. Exceptions from Save are not caught in this method.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            xmlEditCalDoc.Save(tmpCalFile);
        }

        /// <summary>
        /// Saves the edit copy under a new name, which then becomes tmpCalFile. The dialog suggests
        /// the shared path rather than tmpCalFile.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                String filePathStr;

                filePathStr = tmpCalFile.Substring(0, tmpCalFile.LastIndexOfAny(new[] { '\\', '/' }));

                saveFileDialog.InitialDirectory = filePathStr;
                saveFileDialog.DefaultExt = ".calq";
                saveFileDialog.FileName = GlobalClass.caCalQuadPathName.TrimEnd(new char[] { '\0' });
                saveFileDialog.Filter = "Quad calibration files (*.calq)|*.calq|All files (*.*)|*.*";


                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    tmpCalFile = saveFileDialog.FileName;
                    xmlEditCalDoc.Save(saveFileDialog.FileName);
                    labelFileName.Text = "Editing: " + tmpCalFile;
                    // Apply is enabled so that the next Apply both shares the copy and publishes
                    // the new name.
                    buttonApplyCal.Enabled = true;
                }
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: saveAsToolStripMenuItem_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// The min mass offset and slope controls are shown only for the Calibration array (index
        /// 0). This runs before formLoaded too, including the first selection made in Load.
        /// </summary>
        private void comboxMassPos_SelectedValueChanged(object sender, EventArgs e)
        {
            labelMinMassCal.Visible = textBoxMinMassCal.Visible  = labelMassCalSlope.Visible = textBoxMassCalSlope.Visible 
                                        = comboxMassPos.SelectedIndex == 0;
        }

        /// <summary>
        /// Switching arrays reloads the grid from the edit copy; edits already written to the copy
        /// are kept.
        /// </summary>
        private void comboxMassPos_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!formLoaded) return;
            dataGridViewMassCal.Columns[1].HeaderText = comboxMassPos.Text;
            chartDrawReady = false;
            processCtrlsWithConfInfo();
            chartDrawReady = true;
            drawCalChart();
        }

        /// <summary>
        /// Enter moves the focus to the next control in tab order, skipping labels and hidden
        /// controls, so leaving the box runs its Leave handler and commits the value.
        /// </summary>
        private void anyTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    Control control = this.GetNextControl((Control)sender, true);
                    if (null != control)
                    {
                        while ((control is Label || control.Visible == false))
                        {
                            control = this.GetNextControl(control, true);
                        }
                        if (null != control) control.Focus();
                    }
                }
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: anyTextBox_KeyUp() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
    
        /// <summary>
        /// Writes a changed min mass into the copy after validating it, clamped to 0 below and to
        /// the max mass above, then redraws. For example, with max 300, typing 500 leaves 300 in
        /// the box and in the node.
        /// </summary>
        private void textBoxMinMass_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement root = xmlEditCalDoc.DocumentElement;
                XmlNode node = root.SelectSingleNode("Qcal_Config/Q_System_Min_Mass");
                // Nothing happens when the text already matches the copy, so tabbing through the
                // box does not enable Apply.
                if (node.InnerText == textBoxMinMass.Text) return;

                double val;
                // ValidateTxtBoxForDouble decides what counts as valid; when it returns false the
                // copy is left unchanged.
                if (GlobalClass.ValidateTxtBoxForDouble(textBoxMinMass, out val) == false) return;

                if (val < 0.0)
                {
                    val = 0.0;
                    textBoxMinMass.Text = "0";
                }
                else if (val > Convert.ToDouble(textBoxMaxMass.Text))
                {
                    textBoxMinMass.Text = textBoxMaxMass.Text;
                }


                node.InnerText = textBoxMinMass.Text;
                buttonApplyCal.Enabled = true;
                drawCalChart();
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: textBoxMinMass_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Does the same for max mass: a value below the min mass is raised to it, and there is no
        /// upper bound.
        /// </summary>
        private void textBoxMaxMass_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement root = xmlEditCalDoc.DocumentElement;
                XmlNode node = root.SelectSingleNode("Qcal_Config/Q_System_Max_Mass");
                if (node.InnerText == textBoxMaxMass.Text) return;
                
                double val;
                if (GlobalClass.ValidateTxtBoxForDouble(textBoxMaxMass, out val) == false) return;

                if (val < Convert.ToDouble(textBoxMinMass.Text))
                {
                    textBoxMaxMass.Text = textBoxMinMass.Text;
                }

                node.InnerText = textBoxMaxMass.Text;
                buttonApplyCal.Enabled = true;
                drawCalChart();
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: textBoxMaxMass_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Stores a valid min mass offset without clamping, and redraws because it is the first
        /// Calibration point.
        /// </summary>
        private void textBoxMinMassCal_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement root = xmlEditCalDoc.DocumentElement;
                XmlNode node = root.SelectSingleNode("Qcal_Config/Q_System_Min_Mass_Offset");
                if (node.InnerText == textBoxMinMassCal.Text) return;

                double val;
                if (GlobalClass.ValidateTxtBoxForDouble(textBoxMinMassCal, out val) == false) return;

                node.InnerText = textBoxMinMassCal.Text;
                buttonApplyCal.Enabled = true;
                drawCalChart();
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: textBoxMaxMass_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Stores a valid slope without redrawing, because drawCalChart does not read the slope.
        /// </summary>
        private void textBoxMassCalSlope_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement root = xmlEditCalDoc.DocumentElement;
                XmlNode node = root.SelectSingleNode("Qcal_Config/Q_Mass_Cal_Slope");
                if (node.InnerText == textBoxMassCalSlope.Text) return;

                double val;
                if (GlobalClass.ValidateTxtBoxForDouble(textBoxMassCalSlope, out val) == false) return;

                node.InnerText = textBoxMassCalSlope.Text;
                buttonApplyCal.Enabled = true;
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: textBoxMassCalSlope_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }


        /// <summary>
        /// Records the mass a cell holds when entered, so a rejected duplicate can be undone. After
        /// a sort it also records where the grid placed the cursor.
        /// </summary>
        private void dataGridViewMassCal_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == massPosIndx)
                {
                    // DBNull counts as 0. An empty new-row cell holds null, which Convert.ToInt32
                    // also turns into 0.
                    lastMassValBeforeEdit = Convert.ToInt32(dataGridViewMassCal.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is System.DBNull ? 0 : 
                                                                          dataGridViewMassCal.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                }

                if (justSorted)
                {
                    curCel.mass = Convert.ToInt32(dataGridViewMassCal.Rows[e.RowIndex].Cells[massPosIndx].Value);   // Move back to the cell we were changing.
                    curCel.column = e.ColumnIndex;
                    justSorted = false;
                }
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: dataGridViewMassCal_CellEnter() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Keeps an emptied cell from being left as null or empty text: the mass column gets the
        /// style's DataSourceNullValue, which is DBNull by default, and the value column gets 0.
        /// </summary>
        private void dataGridViewMassCal_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header cells report row -1.
                if (e.RowIndex == -1) return;
                DataGridViewCell cell = dataGridViewMassCal.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (cell.Value == null || cell.Value.ToString().Length == 0)
                {
                    cell.Value = (e.ColumnIndex == 0) ? cell.Style.DataSourceNullValue : "0";
                }
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: dataGridViewMassCal_CellValueChanged() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Commits a finished grid edit to the current array in the copy. A cleared mass is
        /// restored from the array, and a duplicate mass is refused. Otherwise the row's mass,value
        /// text overwrites its node or is appended as a new node, and a mass edit or a new row
        /// makes the rows reorder and all nodes be rewritten in grid order.
        /// </summary>
        private void dataGridViewMassCal_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The duplicate-mass branch sets this flag while it writes cell.Value and clears it
                // afterwards, so the restored value is not processed as a new edit.
                if (cellValProcessed)
                {
                    cellValProcessed = false;
                    return;
                }

                DataGridViewCell cell = dataGridViewMassCal.Rows[e.RowIndex].Cells[e.ColumnIndex];

                XmlNode node = null;
                string strArrayType = "";
                XmlNode rootNode = xmlEditCalDoc.SelectSingleNode("Q_Cal");

                switch (comboxMassPos.Text)
                {
                    case "Calibration":
                        node = rootNode.SelectSingleNode("QMass_Cal");
                        strArrayType = "Cal_Mass";
                        break;
                    case "Resolution":
                        node = rootNode.SelectSingleNode("QRes_Cal");
                        strArrayType = "Cal_Res";
                        break;
                    case "Pole bias":
                        node = rootNode.SelectSingleNode("QPole_Cal");
                        strArrayType = "Cal_Pole";
                        break;
                    case "Programmable":
                        node = rootNode.SelectSingleNode("QMass_Prog_Cal");
                        strArrayType = "Cal_MProg";
                        break;
                }

                // All children of the array element, taken as the rows in grid order (see
                // processCtrlsWithConfInfo).
                XmlNodeList nodeList = node.ChildNodes;

                if (e.ColumnIndex == massPosIndx)
                {
                    if (cell.Value == null || cell.Value is System.DBNull)
                    {
                        if (e.RowIndex < nodeList.Count)   // No changes show the original value again.
                        {
                            string[] sArr = nodeList.Item(e.RowIndex).InnerText.Split(new char[] { ',' });
                            cell.Value  = Convert.ToInt32(sArr[0]);
                        }
                        return;
                    }

                    int massValNew = Convert.ToInt32(cell.Value);
                    // Check for duplicates      
                    for (int massCnt = 0; massCnt < dataGridViewMassCal.Rows.Count; massCnt++)
                    {
                        if (massCnt != e.RowIndex)    // No need to check ourselves.
                        {
                            if (dataGridViewMassCal.Rows[massCnt].Cells[massPosIndx].Value != null && !(dataGridViewMassCal.Rows[massCnt].Cells[massPosIndx].Value is System.DBNull))
                            {
                                int massOfRow = Convert.ToInt32(dataGridViewMassCal.Rows[massCnt].Cells[massPosIndx].Value.ToString());
                                if (massOfRow == massValNew)
                                {
                                    System.Console.Beep();
                                    MessageBox.Show("Duplicate mass " + massValNew + " is not permitted", "Calibration Error: Duplicate Mass", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    cellValProcessed = true;

                                    // Restores the mass from before the edit, or the null value
                                    // when there was none (0 counts as none).
                                    cell.Value = lastMassValBeforeEdit != 0 && lastMassValBeforeEdit!= null ?
                                                                          lastMassValBeforeEdit : cell.Style.DataSourceNullValue;
                                    cellValProcessed = false;

                                    // curCel together with cellNeedsReset make OnIdle put the
                                    // cursor back on this mass cell.
                                    if ((cell.Value is System.DBNull) || (cell.Value == null)) curCel.mass = 0;
                                    else                                         curCel.mass = Convert.ToInt32(cell.Value);
                                    curCel.column = 0;
                                    cellNeedsReset = true;


                                    return;
                                }
                            }
                        }
                    }
                }

                // Nothing is stored until both cells of the row hold values.
                if (!(dataGridViewMassCal.Rows[e.RowIndex].Cells[0].Value == null || dataGridViewMassCal.Rows[e.RowIndex].Cells[1].Value == null ||
                      (dataGridViewMassCal.Rows[e.RowIndex].Cells[0].Value is System.DBNull) || (dataGridViewMassCal.Rows[e.RowIndex].Cells[1].Value is System.DBNull)))
                {
                    string txtValMass = dataGridViewMassCal.Rows[e.RowIndex].Cells[0].Value.ToString();
                    string txtValArr  = dataGridViewMassCal.Rows[e.RowIndex].Cells[1].Value.ToString();

                    string strRow = txtValMass + "," + txtValArr;

                    int nValidRow = 0;
                    int nRealRow = 0;
                    // nValidRow counts complete rows, not counting the new row. nRealRow ends as
                    // the smaller of nValidRow and e.RowIndex and serves as the node index; for
                    // example, editing row 2 with four complete rows gives 4 and 2.
                    for (int nCnt = 0; nCnt < dataGridViewMassCal.Rows.Count - 1; nCnt++)
                    {
                        if (dataGridViewMassCal.Rows[nCnt].Cells[0].Value != null && dataGridViewMassCal.Rows[nCnt].Cells[1].Value != null &&
                            !(dataGridViewMassCal.Rows[e.RowIndex].Cells[0].Value is System.DBNull) &&  !(dataGridViewMassCal.Rows[e.RowIndex].Cells[1].Value is System.DBNull))
                        {
                            nValidRow++;
                            if (nRealRow < e.RowIndex) nRealRow++;
                        }
                    }

                    // More complete rows than nodes means this edit completed a new row, so a node
                    // is appended; otherwise the matching node is overwritten. For example, three
                    // nodes and a fourth row just filled give nValidRow 4, so one Cal_* element is
                    // added.
                    if (nodeList.Count < nValidRow)
                    {
                        XmlElement newItemEle = xmlEditCalDoc.CreateElement(strArrayType);
                        newItemEle.InnerText = strRow;
                        node.AppendChild(newItemEle);
                    }
                    else
                    {
                        nodeList.Item(nRealRow).InnerText = strRow;
                    }


                    // After a mass change, or when the grid with its new row has more rows than
                    // there are nodes, the rows are reordered and every node rewritten so that
                    // node i again matches row i.
                    if (e.ColumnIndex == massPosIndx || dataGridViewMassCal.Rows.Count > nodeList.Count)
                    {
                        specialSortDataGridView();      // Sort the data but have nulls for missing rows at end.
                        justSorted = true;

                        // nodeList comes from ChildNodes and is live, so it already includes a
                        // node appended above.
                        for (int cnt = 0; cnt < nodeList.Count; cnt++)
                        {
                            if (dataGridViewMassCal.Rows[cnt].Cells[0].Value != null && dataGridViewMassCal.Rows[cnt].Cells[1].Value != null &&
                                !(dataGridViewMassCal.Rows[e.RowIndex].Cells[0].Value is System.DBNull) && !(dataGridViewMassCal.Rows[e.RowIndex].Cells[1].Value is System.DBNull))
                            {
                                txtValMass = dataGridViewMassCal.Rows[cnt].Cells[0].Value.ToString();
                                txtValArr  = dataGridViewMassCal.Rows[cnt].Cells[1].Value.ToString();
                                txtValMass += ",";
                                txtValMass += txtValArr;
                                nodeList.Item(cnt).InnerText = txtValMass;
                            }
                        }

                        
                    }
                    // No redraw while processCtrlsWithConfInfo is rebuilding the grid.
                    if (chartDrawReady)
                    {
                        drawCalChart();
                    }
                    buttonApplyCal.Enabled = true;
                }
            }
            catch (Exception ex)
            { MessageBox.Show(this, "dataGridViewMassCal_CellEndEdit - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// After the user deletes a row, finds the first node whose mass no longer appears in the
        /// grid, removes it and enables Apply. The loop stops after one removal because removing a
        /// child while enumerating the children would disturb the enumeration.
        /// </summary>
        private void dataGridViewMassCal_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            try
            {
                // False while the code itself clears the grid or adds columns, so those removals
                // leave the XML alone.
                if (deleteCalFrmDom)
                {
                    XmlNode node = null;
                    XmlNode rootNode = xmlEditCalDoc.SelectSingleNode("Q_Cal");


                    switch (comboxMassPos.Text)
                    {
                        case "Calibration":
                            node = rootNode.SelectSingleNode("QMass_Cal");
                            break;
                        case "Resolution":
                            node = rootNode.SelectSingleNode("QRes_Cal");
                            break;
                        case "Pole bias":
                            node = rootNode.SelectSingleNode("QPole_Cal");
                            break;
                        case "Programmable":
                           node = rootNode.SelectSingleNode("QMass_Prog_Cal");
                           break;
                    }

                    foreach (XmlNode nn in node)
                    {
                        bool found = false;
                        string[] txtArr = nn.InnerText.Split(new char[] { ',' });

                        // Nodes are matched to rows by mass, and the new row is skipped.
                        for (int cnt = 0; cnt < dataGridViewMassCal.Rows.Count - 1; cnt++)
                        {
                            if (!(dataGridViewMassCal.Rows[cnt].Cells[0].Value is System.DBNull) && dataGridViewMassCal.Rows[cnt].Cells[0].Value != null &&
                                !(dataGridViewMassCal.Rows[cnt].Cells[1].Value is System.DBNull) && dataGridViewMassCal.Rows[cnt].Cells[1].Value != null)
                            {
                                int massVal = Convert.ToInt32(dataGridViewMassCal.Rows[cnt].Cells[0].Value.ToString());
                                // Each node's text must start with a whole-number mass, or
                                // Convert.ToInt32 throws and the catch shows the error.
                                if (massVal == Convert.ToInt32(txtArr[0]))
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }

                        if (found == false) { node.RemoveChild(nn); break; }
                    }

                    buttonApplyCal.Enabled = true;
                }

                if (chartDrawReady)
                {
                    drawCalChart();
                }

            }
            catch (Exception ex)
            { MessageBox.Show(this, "dataGridViewMassCal_RowsRemoved() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Returns the smallest mass of 1 or more that no grid row holds; for example, masses 1, 2
        /// and 4 give 3. The scan restarts after each hit, and the method returns -1 after showing
        /// an exception.
        /// </summary>
        private int createUniqueMass()
        {
            try
            {
                XmlNode rootNode = xmlEditCalDoc.SelectSingleNode("Q_Cal");

                switch (comboxMassPos.Text)
                {
                    case "Calibration":
                        rootNode.SelectNodes("QMass_Cal/Cal_Mass");
                        break;
                    case "Resolution":
                        rootNode.SelectNodes("QRes_Cal/Cal_Res");
                        break;
                    case "Pole bias":
                        rootNode.SelectNodes("QPole_Cal/Cal_Pole");
                        break;
                    case "Programmable":
                        rootNode.SelectNodes("QMass_Prog_Cal/Cal_MProg");
                        break;
                }

                int massVal = 1;                // If new nodes we need new value
                bool dup;
                do
                {
                    dup = true;
                    for (int cnt = 0; cnt < dataGridViewMassCal.Rows.Count - 1; cnt++)
                    {
                        if (dataGridViewMassCal.Rows[cnt].Cells[0].Value != null && !(dataGridViewMassCal.Rows[cnt].Cells[0].Value is System.DBNull) &&
                            massVal == Convert.ToInt32(dataGridViewMassCal.Rows[cnt].Cells[0].Value.ToString()))
                        {
                            ++massVal;
                            dup = false;
                            break;
                        }
                    }
                } while (!dup);

                return massVal;
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: createUniqueMass() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }

            return -1;
        }

        /// <summary>
        /// Compares mass cells as integers, so the explicit Sort in processCtrlsWithConfInfo puts 9
        /// before 10. A DBNull first cell compares as an unused mass from createUniqueMass, and a
        /// DBNull second cell compares as 0. Non-numeric text makes int.Parse throw, and the
        /// message is shown.
        /// </summary>
        private void dataGridViewMassCal_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
             try
            {
                int z1 = (e.CellValue1 is System.DBNull) ? createUniqueMass() : int.Parse(e.CellValue1.ToString());
                int z2 = (e.CellValue2 is System.DBNull) ? 0  : int.Parse(e.CellValue2.ToString());
                e.SortResult = z1.CompareTo(z2);
                e.Handled = true;
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: dataGridViewMassCal_SortCompare() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Answers grid conversion errors, such as text typed into the int Mass column, with a
        /// beep. The grid does not rethrow because ThrowException is left at its default of false.
        /// </summary>
        private void dataGridViewMassCal_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                System.Console.Beep();
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: dataGridViewMassCal_DataError() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Discards unapplied edits by reloading the copy and the path from the shared ones,
        /// refreshes the controls and chart, then hides the form.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                xmlEditCalDoc.LoadXml(GlobalClass.XmlCalQuadDoc.InnerXml);
                tmpCalFile = GlobalClass.caCalQuadPathName.TrimEnd(new char[] { '\0' });
                buttonApplyCal.Enabled = false;
                processCtrlsWithConfInfo();
                drawCalChart();
                labelFileName.Text = "Editing: " + tmpCalFile;

                this.Visible = false;
            }
            catch (Exception ex)
            { MessageBox.Show(this, "Error: textBoxMassCalSlope_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }


        /// <summary>
        /// Applies only when there are unapplied changes, then hides the form.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (buttonApplyCal.Enabled) { applyCalibration(); }
            this.Visible = false;
        }

        private void buttonApplyCal_Click(object sender, EventArgs e)
        {
            applyCalibration();
        }

        /// <summary>
        /// Disposes the designer's components container before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboxMassPos;
        private System.Windows.Forms.Button buttonApplyCal;
        private System.Windows.Forms.TextBox textBoxMassCalSlope;
        private System.Windows.Forms.Label labelMassCalSlope;
        private System.Windows.Forms.TextBox textBoxMaxMass;
        private System.Windows.Forms.Label labelMaxMass;
        private System.Windows.Forms.Label labelMinMass;
        private System.Windows.Forms.TextBox textBoxMinMass;
        private System.Windows.Forms.Label labelMinMassCal;
        private System.Windows.Forms.TextBox textBoxMinMassCal;
        private System.Windows.Forms.DataGridView dataGridViewMassCal;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartCal;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.Label labelFileName;

        /// <summary>
        /// Designer layout: creates the controls, wires every event handler the class uses, and
        /// adds the ChartAreaCal area that drawCalChart draws in and a SeriesCal series that
        /// drawCalChart replaces on each draw.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCalQuad));
            this.label1 = new System.Windows.Forms.Label();
            this.comboxMassPos = new System.Windows.Forms.ComboBox();
            this.buttonApplyCal = new System.Windows.Forms.Button();
            this.textBoxMassCalSlope = new System.Windows.Forms.TextBox();
            this.labelMassCalSlope = new System.Windows.Forms.Label();
            this.textBoxMaxMass = new System.Windows.Forms.TextBox();
            this.labelMaxMass = new System.Windows.Forms.Label();
            this.labelMinMass = new System.Windows.Forms.Label();
            this.textBoxMinMass = new System.Windows.Forms.TextBox();
            this.labelMinMassCal = new System.Windows.Forms.Label();
            this.textBoxMinMassCal = new System.Windows.Forms.TextBox();
            this.dataGridViewMassCal = new System.Windows.Forms.DataGridView();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.chartCal = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.labelFileName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMassCal)).BeginInit();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartCal)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 67);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Mass array:";
            // 
            // comboxMassPos
            // 
            this.comboxMassPos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboxMassPos.FormattingEnabled = true;
            this.comboxMassPos.Location = new System.Drawing.Point(82, 63);
            this.comboxMassPos.Name = "comboxMassPos";
            this.comboxMassPos.Size = new System.Drawing.Size(121, 21);
            this.comboxMassPos.TabIndex = 1;
            this.comboxMassPos.SelectedIndexChanged += new System.EventHandler(this.comboxMassPos_SelectedIndexChanged);
            this.comboxMassPos.SelectedValueChanged += new System.EventHandler(this.comboxMassPos_SelectedValueChanged);
            // 
            // buttonApplyCal
            // 
            this.buttonApplyCal.Enabled = false;
            this.buttonApplyCal.Location = new System.Drawing.Point(335, 308);
            this.buttonApplyCal.Name = "buttonApplyCal";
            this.buttonApplyCal.Size = new System.Drawing.Size(75, 23);
            this.buttonApplyCal.TabIndex = 14;
            this.buttonApplyCal.Text = "&Apply";
            this.buttonApplyCal.UseVisualStyleBackColor = true;
            this.buttonApplyCal.Click += new System.EventHandler(this.buttonApplyCal_Click);
            // 
            // textBoxMassCalSlope
            // 
            this.textBoxMassCalSlope.Location = new System.Drawing.Point(298, 281);
            this.textBoxMassCalSlope.Name = "textBoxMassCalSlope";
            this.textBoxMassCalSlope.Size = new System.Drawing.Size(42, 20);
            this.textBoxMassCalSlope.TabIndex = 11;
            this.textBoxMassCalSlope.Text = "12.345";
            this.textBoxMassCalSlope.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMassCalSlope.Leave += new System.EventHandler(this.textBoxMassCalSlope_Leave);
            this.textBoxMassCalSlope.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelMassCalSlope
            // 
            this.labelMassCalSlope.AutoSize = true;
            this.labelMassCalSlope.Location = new System.Drawing.Point(218, 282);
            this.labelMassCalSlope.Name = "labelMassCalSlope";
            this.labelMassCalSlope.Size = new System.Drawing.Size(80, 13);
            this.labelMassCalSlope.TabIndex = 10;
            this.labelMassCalSlope.Text = "Mass cal slope:";
            // 
            // textBoxMaxMass
            // 
            this.textBoxMaxMass.Location = new System.Drawing.Point(146, 281);
            this.textBoxMaxMass.Name = "textBoxMaxMass";
            this.textBoxMaxMass.Size = new System.Drawing.Size(50, 20);
            this.textBoxMaxMass.TabIndex = 9;
            this.textBoxMaxMass.Text = "12,345.6";
            this.textBoxMaxMass.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMaxMass.Leave += new System.EventHandler(this.textBoxMaxMass_Leave);
            this.textBoxMaxMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelMaxMass
            // 
            this.labelMaxMass.AutoSize = true;
            this.labelMaxMass.Location = new System.Drawing.Point(54, 282);
            this.labelMaxMass.Name = "labelMaxMass";
            this.labelMaxMass.Size = new System.Drawing.Size(93, 13);
            this.labelMaxMass.TabIndex = 8;
            this.labelMaxMass.Text = "System max mass:";
            // 
            // labelMinMass
            // 
            this.labelMinMass.AutoSize = true;
            this.labelMinMass.Location = new System.Drawing.Point(54, 258);
            this.labelMinMass.Name = "labelMinMass";
            this.labelMinMass.Size = new System.Drawing.Size(90, 13);
            this.labelMinMass.TabIndex = 4;
            this.labelMinMass.Text = "System min mass:";
            // 
            // textBoxMinMass
            // 
            this.textBoxMinMass.Location = new System.Drawing.Point(146, 256);
            this.textBoxMinMass.Name = "textBoxMinMass";
            this.textBoxMinMass.Size = new System.Drawing.Size(50, 20);
            this.textBoxMinMass.TabIndex = 5;
            this.textBoxMinMass.Text = "12,345.6";
            this.textBoxMinMass.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMinMass.Leave += new System.EventHandler(this.textBoxMinMass_Leave);
            this.textBoxMinMass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // labelMinMassCal
            // 
            this.labelMinMassCal.AutoSize = true;
            this.labelMinMassCal.Location = new System.Drawing.Point(218, 258);
            this.labelMinMassCal.Name = "labelMinMassCal";
            this.labelMinMassCal.Size = new System.Drawing.Size(71, 13);
            this.labelMinMassCal.TabIndex = 6;
            this.labelMinMassCal.Text = "Min mass cal:";
            // 
            // textBoxMinMassCal
            // 
            this.textBoxMinMassCal.Location = new System.Drawing.Point(298, 256);
            this.textBoxMinMassCal.Name = "textBoxMinMassCal";
            this.textBoxMinMassCal.Size = new System.Drawing.Size(42, 20);
            this.textBoxMinMassCal.TabIndex = 7;
            this.textBoxMinMassCal.Text = "12.345";
            this.textBoxMinMassCal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMinMassCal.Leave += new System.EventHandler(this.textBoxMinMassCal_Leave);
            this.textBoxMinMassCal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.anyTextBox_KeyUp);
            // 
            // dataGridViewMassCal
            // 
            this.dataGridViewMassCal.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMassCal.Location = new System.Drawing.Point(17, 97);
            this.dataGridViewMassCal.Name = "dataGridViewMassCal";
            this.dataGridViewMassCal.Size = new System.Drawing.Size(185, 150);
            this.dataGridViewMassCal.TabIndex = 2;
            this.dataGridViewMassCal.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMassCal_CellValueChanged);
            this.dataGridViewMassCal.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGridViewMassCal_SortCompare);
            this.dataGridViewMassCal.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMassCal_CellEndEdit);
            this.dataGridViewMassCal.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewMassCal_DataError);
            this.dataGridViewMassCal.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMassCal_CellEnter);
            this.dataGridViewMassCal.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridViewMassCal_RowsRemoved);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(423, 24);
            this.menuStrip1.TabIndex = 18;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.loadToolStripMenuItem.Text = "&Load Quadrupole Mass Calibration File...";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.saveToolStripMenuItem.Text = "Save Quadrupole Mass Calibration File";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(301, 22);
            this.saveAsToolStripMenuItem.Text = "Save Quadrupole Mass Calibration File &As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(255, 308);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(174, 308);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 12;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // chartCal
            // 
            chartArea1.Name = "ChartAreaCal";
            chartArea1.Position.Auto = false;
            chartArea1.Position.Height = 94F;
            chartArea1.Position.Width = 94F;
            chartArea1.Position.X = 3F;
            chartArea1.Position.Y = 3F;
            this.chartCal.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chartCal.Legends.Add(legend1);
            this.chartCal.Location = new System.Drawing.Point(208, 97);
            this.chartCal.Name = "chartCal";
            series1.ChartArea = "ChartAreaCal";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Legend = "Legend1";
            series1.Name = "SeriesCal";
            this.chartCal.Series.Add(series1);
            this.chartCal.Size = new System.Drawing.Size(200, 150);
            this.chartCal.TabIndex = 3;
            this.chartCal.Text = "Calibration Chart";
            // 
            // labelFileName
            // 
            this.labelFileName.AutoSize = true;
            this.labelFileName.Location = new System.Drawing.Point(19, 32);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(92, 13);
            this.labelFileName.TabIndex = 19;
            this.labelFileName.Text = "Put file name here";
            // 
            // frmCalQuad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(423, 346);
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.chartCal);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.dataGridViewMassCal);
            this.Controls.Add(this.textBoxMinMassCal);
            this.Controls.Add(this.labelMinMassCal);
            this.Controls.Add(this.textBoxMinMass);
            this.Controls.Add(this.labelMinMass);
            this.Controls.Add(this.textBoxMassCalSlope);
            this.Controls.Add(this.labelMassCalSlope);
            this.Controls.Add(this.textBoxMaxMass);
            this.Controls.Add(this.labelMaxMass);
            this.Controls.Add(this.buttonApplyCal);
            this.Controls.Add(this.comboxMassPos);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.menuStrip1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmCalQuad";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Quadrupole Mass Calibration";
            this.Load += new System.EventHandler(this.frmCalQuad_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCalQuad_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMassCal)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartCal)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
