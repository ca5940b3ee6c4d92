namespace Selnotor
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Windows.Forms.DataVisualization.Charting;

  /// <summary>
  /// Flexible then necessary functions needed for setting/gettng SICs/displayparams.
  /// </summary>
  /// <remarks>
  /// frmTrendDisplay - When set-able info arrives, we need to make sure that: 
  /// 1) The dataGridView is clear of values. ---
  /// 2) The numbers of SICs match the mass list. ---
  /// 3) That some basic things match up with the scope.
  /// </remarks>
  public partial class frmTrendDisplay : Form
  {
    public Dictionary<int, Color> LineColors { get; set; }
    private frmScope dlgParent;
    private double[,] massRanges;
    private bool init;

    private List<LineRowInfo> LinesApplied = new List<LineRowInfo>();

    public struct LineRowInfo
    {
      public bool check;
      public double startMass;
      public double endMass;
      public Color usrColor;
    }

    //constructor for situations when the only need was to toggle the time and spectrum display ctrls.
    public frmTrendDisplay(frmTrendSpectrum parentDlgIn, bool isTofWithTm)
    {
      try
      {
        InitializeComponent();

        dlgParent = parentDlgIn;
        initControls();

        if (dlgParent is frmTrendSpectrum)
          morphToSpectrumAddDisplay();

        // This overload sets no mass ranges and takes no line snapshot; the grid is hidden when
        // the parent is a spectrum window.
        if (dlgParent.SpecDisplayType == frmScope.SpectrumDisplayType.Centroid)
          radioButtonCentroid.Checked = true;
        else
          radioButtonProfile.Checked = true;

        //turn off apply button.
        buttonApply.Enabled = false;

        // The x-axis choice is shown only when the caller says a time axis is available.
        groupXAxis.Visible = isTofWithTm;
        groupBoxSpecDisplayType.Visible = radioButtonCentroid.Enabled = true;
      }
      catch (Exception errMsg)
      {
        MessageBox.Show("Error: frmTrendDisplay() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    public frmTrendDisplay(frmScope parent, double[,] massRangesIn, Dictionary<int, Color> lineColorsIn, bool canDisplayTimeAxis)
    {
      try
      {
        InitializeComponent();

        dlgParent = parent;
        massRanges = massRangesIn;
        LineColors = lineColorsIn;

        initControls();

        // A review window gets a rebuilt SIC grid, and a spectrum window gets the smaller layout
        // without the grid.
        if (dlgParent is frmTrendReview)
          redoSICsControl();
        else if (dlgParent is frmTrendSpectrum)
          morphToSpectrumAddDisplay();

        //store current lines state.
        saveCurrentLinesStates();

        //turn off apply button.
        buttonApply.Enabled = false;

        //toggle the groupbox with the display options for mass vs time?
        if (!canDisplayTimeAxis)
          groupXAxis.Visible = false;
      }
      catch (Exception errMsg)
      {
        MessageBox.Show("Error: frmTrendDisplay() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // A ticked check cell holds the column's TrueValue "1", or true where the grid stores a bool (Mono).
    private bool isTicked(int row)
    {
      object value = dataGridViewSIC.Rows[row].Cells[0].Value;
      return value is bool ? (bool)value : (string)value == "1";
    }

    //helper function to quickly validate a DataGridView row.
    private bool rowFilled(int row)
    {
      return (isTicked(row)
       && dataGridViewSIC.Rows[row].Cells[1].Value != null && dataGridViewSIC.Rows[row].Cells[2].Value != null);
    }

    private void saveCurrentLinesStates()
    {
      try
      {
        //No use for old info
        LinesApplied.Clear();

        int begin = 0;

        // Count - 1 leaves out the last row, the grid's new-row placeholder when adding rows is
        // allowed.
        for (int r = begin; r < dataGridViewSIC.Rows.Count - 1; r++)
        {
          LineRowInfo item = new LineRowInfo();

          if (r == 0)
          {
            //(Mass)TIC
            item.check = true;
            // Row 0 is always stored as the TIC line, checked, with -1 masses as its marker; its
            // grid cells hold text, not numbers.
            item.startMass = -1;
            item.endMass = -1;
          }
          else
          {
            //is/not checked?
            item.check = isTicked(r);

            //start masses
            if (dataGridViewSIC.Rows[r].Cells[1].Value != null)
              item.startMass = Convert.ToDouble(dataGridViewSIC.Rows[r].Cells[1].Value.ToString());

            //end masses
            if (dataGridViewSIC.Rows[r].Cells[2].Value != null)
              item.endMass = Convert.ToDouble(dataGridViewSIC.Rows[r].Cells[2].Value.ToString());

          }

          //color snapshot
          item.usrColor = dataGridViewSIC.Rows[r].Cells[1].Style.ForeColor;

          LinesApplied.Add(item);
        }
      }
      catch (Exception errMsg)
      {
        MessageBox.Show("Error: saveCurrentLinesStates() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <remarks>
    /// redos masses and color controls for the diplsay dlg.
    /// </remarks>
    private void redoSICsControl()
    {
      try
      {
        if (dataGridViewSIC.Rows.Count > 0)
          dataGridViewSIC.Rows.Clear();

        // Users may add SIC rows only when mass ranges were given; with none, the grid holds a
        // single row.
        dataGridViewSIC.AllowUserToAddRows = !(massRanges == null);

        // The TIC row is always built; SIC rows follow only when mass ranges were given.
        int lastRange = massRanges == null ? 0 : massRanges.GetUpperBound(0);
        {
          // Row 0 of massRanges is the TIC slot, and only rows 1 and up supply start and end
          // masses.
          for (int r = 0; r <= lastRange; r++)
          {
            //start a new row
            dataGridViewSIC.Rows.Add();

            //row 0 will contain (Mass)TIC, we have to fix the three cells.
            if (r == 0)
            {
              dataGridViewSIC.Rows[r].Cells[0].Value = "1";
              dataGridViewSIC.Rows[r].Cells[1].Value = "All";
              dataGridViewSIC.Rows[r].Cells[2].Value = "---";
              dataGridViewSIC.Rows[r].Cells[1].Style.ForeColor = dataGridViewSIC.Rows[r].Cells[2].Style.ForeColor = Color.Blue;

              //make (Mass)TIC row uneditable.
              dataGridViewSIC.Rows[r].Cells[0].ReadOnly = dataGridViewSIC.Rows[r].Cells[1].ReadOnly =
              dataGridViewSIC.Rows[r].Cells[2].ReadOnly = true;
            }
            else
            {
              //start masses.
              dataGridViewSIC.Rows[r].Cells[1].Value = massRanges[r, 0];
              //end of range.
              dataGridViewSIC.Rows[r].Cells[2].Value = massRanges[r, 1];
            }
          }
        }

        //the color select button - last cell
        dataGridViewSIC.Rows[dataGridViewSIC.Rows.Count - 1].Cells[3].Value = "Select Color...";

        //in order to enable the dataGridView to catch an empty entry as an error.
        dataGridViewSIC.Columns["StartMass"].ValueType = typeof(double);
        // With a double value type the grid itself rejects text that is not a number, and
        // DataError fires.
        dataGridViewSIC.Columns["EndMass"].ValueType = typeof(double);
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: redoSICs() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // for frmTrendSpectrum: remove trend related controls leaving only thos for time,y axis
    private void morphToSpectrumAddDisplay()
    {
      try
      {
        dataGridViewSIC.Visible = false;
        labelSIC.Visible = false;

        //create some offsets
        Int32 offset = labelSIC.Height;
        // Labels move to 15% of their x and the text boxes to 30% of theirs, shifting the axis
        // controls left into the space the hidden grid leaves. A label at 361 moves to 54, a text
        // box at 433 to 129.
        int labelx = (int)(labelMinScan.Location.X * 0.15);
        int textBoxx = (int)(textBoxMinMass.Location.X * 0.3);

        //adjust positions of the axis controls.
        labelMinScan.Location = new Point(labelx, labelMinScan.Location.Y - offset);
        textBoxMinMass.Location = new Point(textBoxx, textBoxMinMass.Location.Y - offset);
        labelMaxScan.Location = new Point(labelx, labelMaxScan.Location.Y - offset);
        textBoxMaxMass.Location = new Point(textBoxx, textBoxMaxMass.Location.Y - offset);
        labelMinIn.Location = new Point(labelx, labelMinIn.Location.Y - offset);
        textBoxMinInt.Location = new Point(textBoxx, textBoxMinInt.Location.Y - offset);
        labelMaxInt.Location = new Point(labelx, labelMaxInt.Location.Y - offset);
        textBoxMaxInt.Location = new Point(textBoxx, textBoxMaxInt.Location.Y - offset);
        groupXAxis.Location = new Point(labelx, groupXAxis.Location.Y - offset);
        groupBoxSpecDisplayType.Location = new Point(labelx + groupXAxis.Width + 4, groupBoxSpecDisplayType.Location.Y - offset);

        // reposition ok/cancel/appluy buttons
        int x = groupBoxDisplay.Location.X - 18;
        buttonOK.Location = new Point(x, buttonOK.Location.Y - offset);
        buttonCancel.Location = new Point(x + buttonCancel.Width + 5, buttonCancel.Location.Y - offset);
        buttonApply.Location = new Point(x + buttonApply.Width * 2 + 10, buttonApply.Location.Y - offset);

        //adjust group/form sizes accordingly.
        groupBoxDisplay.Width = (int)(groupBoxDisplay.Width * 0.48);
        groupBoxDisplay.Height -= offset;
        Width = Width / 2 + 10;
        Height -= offset;

        // On a spectrum window the scan/mass choice maps to Mass when applied.
        radioButtonScan.Text = "Mass";
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: morphToSpectrumAddDisplay() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void initControls()
    {
      try
      {
        // let's enable all these controls if they were disabled
        if (groupXAxis.Visible)
          textBoxMinMass.Enabled = textBoxMaxMass.Enabled = textBoxMinInt.Enabled = textBoxMaxInt.Enabled = true;

        // change axis labels depending on what the active display axis
        switch (dlgParent.XAxisDisplay)
        {
          case frmScope.XAxis.Mass:
            labelMinScan.Text = "Min mass:";
            labelMaxScan.Text = "Max mass:";
            break;
          case frmScope.XAxis.Scan:
            labelMinScan.Text = "Min scan:";
            labelMaxScan.Text = "Max scan:";
            break;
          case frmScope.XAxis.Time:
            labelMinScan.Text = "Min time:";
            labelMaxScan.Text = "Max time:";
            break;
        }

        // obtain active window from chart
        double winMinX = dlgParent.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
        double winMaxX = dlgParent.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
        double winMinY = dlgParent.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
        double winMaxY = dlgParent.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMaximum;

        // obtain full window from chart
        double fullMinX = dlgParent.chartScope.ChartAreas[0].AxisX.Minimum;
        double fullMaxX = dlgParent.chartScope.ChartAreas[0].AxisX.Maximum;
        double fullMinY = dlgParent.chartScope.ChartAreas[0].AxisY.Minimum;
        double fullMaxY = dlgParent.chartScope.ChartAreas[0].AxisY.Maximum;

        /// default general trend setting
        // activate the scan axis if mass or scan is active
        radioButtonScan.Checked = dlgParent.XAxisDisplay == frmScope.XAxis.Scan || dlgParent.XAxisDisplay == frmScope.XAxis.Mass;
        radioButtonTime.Checked = dlgParent.XAxisDisplay == frmScope.XAxis.Time;

        /// initialize display-related TextBoxs. Some are editable controls
        // in case chart has a valid active window (NaN arises when there are no scans)
        if (!double.IsNaN(winMinX))
        {
          textBoxMinMass.Text = string.Format("{0:#,0.000}", winMinX);
          textBoxMaxMass.Text = string.Format("{0:#,0.000}", winMaxX);
          textBoxMinInt.Text = string.Format("{0:#,0.000}", winMinY);
          textBoxMaxInt.Text = string.Format("{0:#,0.000}", winMaxY);
        }
        // no active window: get full windows
        else
        {
          textBoxMinMass.Text = string.Format("{0:#,0.000}", fullMinX);
          textBoxMaxMass.Text = string.Format("{0:#,0.000}", fullMaxX);
          textBoxMinInt.Text = string.Format("{0:#,0.000}", fullMinY);
          textBoxMaxInt.Text = string.Format("{0:#,0.000}", fullMaxY);
        }
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: initControls() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // activate all lines (checkbox in dataGridView)
    public void MakeAllLinesActive()
    {
      try
      {
        // check all checkboxes from second row (row 0 is tic)
        for (int n = 1; n < dataGridViewSIC.Rows.Count - 1; n++)
          dataGridViewSIC.Rows[n].Cells[0].Value = "1";
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: MakeAllLinesActive() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <remarks>
    /// Attempts to prepare info to be used to set Mass, SIC, and possibly TIC controls.
    /// </remarks>
    public void InitTICCtrlForNewInfo(double[,] massRangesIn, Dictionary<int, Color> iineColorsIn)
    {
      try
      {
        // Force a "TIC only" if SIC are not available, -depends on input
        massRanges = massRangesIn;
        // Grid rows are rebuilt only for non-spectrum parents; the snapshot is always refreshed,
        // so Cancel goes back to this new state.
        LineColors = iineColorsIn;

        //redo SIC controls. This for any scans, if only SICs have changed at the past.
        //With this function, the plot is resetted.
        if (!(dlgParent is frmTrendSpectrum))
          redoSICsControl();

        //Store current lines state.
        saveCurrentLinesStates();
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: InitTICCtrlForNewInfo() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    //only needed for exposing method.
    public void ToggleTofTimeCtrls(bool show)
    {
      groupXAxis.Visible = show;
    }

    private void frmTrendDisplay_Load(object sender, EventArgs e)
    {
      // initialize title
      labelTitle.Text = dlgParent.Text;
      init = true;
    }

    private void frmTrendDisplay_VisibleChanged(object sender, EventArgs e)
    {
      // A spectrum window reloads the axis fields from the chart each time the dialog is shown,
      // since the chart may have zoomed while the dialog was hidden.
      if (Visible && dlgParent is frmTrendSpectrum)
        initControls();
    }

    // allow tabbing when hitting the ENTER key
    private void anyTextBox_KeyUp(object sender, KeyEventArgs e)
    {
      try
      {
        if (e.KeyCode == Keys.Return)
        {
          e.Handled = true;
          Control nextCtrl = GetNextControl((Control)sender, true);
          if (nextCtrl != null)
          {
            // Labels cannot take focus, so they are skipped until a focusable control is found.
            while (nextCtrl is Label)
              nextCtrl = nextCtrl.GetNextControl(nextCtrl, true);
            if (nextCtrl != null)
              nextCtrl.Focus();
          }
        }
      }
      catch (Exception errMsg)
      {
        MessageBox.Show("Error: anyTextBox_KeyUp() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // mass: textbox handler LEAVE EVENT
    private void textBoxMinMass_Leave(object sender, EventArgs e)
    {
      try
      {
        // minimum value must be strictly less than textbox maximum
        double textAsNumber;
        if (!GlobalClass.ValidateTxtBoxForDouble(textBoxMinMass, out textAsNumber))
          return;

        // Min must stay below max. With max 100, a min of 100 or more is reset to 99 and focus is
        // sent back.
        if (Convert.ToDouble(textBoxMinMass.Text) >= Convert.ToDouble(textBoxMaxMass.Text))
        {
          Console.Beep(); // errr
          textBoxMinMass.Text = (Convert.ToDouble(textBoxMaxMass.Text) - 1).ToString();
          textBoxMinMass.Focus();
        }

        // enable button
        buttonApply.Enabled = true;
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: textBoxMinMass_Leave() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // mass: textbox handler LEAVE EVENT
    private void textBoxMaxMass_Leave(object sender, EventArgs e)
    {
      try
      {
        // maximum value must be strictly greater than textbox minimum
        double textAsNumber;
        if (!GlobalClass.ValidateTxtBoxForDouble(textBoxMaxMass, out textAsNumber))
          return;

        // Max must stay above min. With min 10, a max of 10 or less is reset to 11.
        if (Convert.ToDouble(textBoxMaxMass.Text) <= Convert.ToDouble(textBoxMinMass.Text))
        {
          Console.Beep(); // errr
          textBoxMaxMass.Text = (Convert.ToDouble(textBoxMinMass.Text) + 1).ToString();
          textBoxMaxMass.Focus();
        }

        // enable button
        buttonApply.Enabled = true;
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: textBoxMaxMass_Leave() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // intensity: textbox handler LEAVE EVENT
    private void textBoxMinInt_Leave(object sender, EventArgs e)
    {
      try
      {
        // minimum value must be strictly less than textbox maximum
        double textAsNumber;
        if (!GlobalClass.ValidateTxtBoxForDouble(textBoxMinInt, out textAsNumber))
          return;

        // Same rule for intensity: with max 500, a min of 500 becomes 499.
        if (Convert.ToDouble(textBoxMinInt.Text) >= Convert.ToDouble(textBoxMaxInt.Text))
        {
          Console.Beep(); // errr
          textBoxMinInt.Text = (Convert.ToDouble(textBoxMaxInt.Text) - 1).ToString();
          textBoxMinInt.Focus();
        }

        // enable button
        buttonApply.Enabled = true;
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: textBoxMinInt_Leave() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // intensity: textbox handler LEAVE EVENT
    private void textBoxMaxInt_Leave(object sender, EventArgs e)
    {
      try
      {
        // maximum value must be strictly greater than textbox minimum
        double textAsNumber;
        if (!GlobalClass.ValidateTxtBoxForDouble(textBoxMaxInt, out textAsNumber))
          return;

        // Same rule for intensity: with min 0, a max of 0 becomes 1.
        if (Convert.ToDouble(textBoxMaxInt.Text) <= Convert.ToDouble(textBoxMinInt.Text))
        {
          Console.Beep(); // errr
          textBoxMaxInt.Text = (Convert.ToDouble(textBoxMinInt.Text) + 1).ToString();
          textBoxMaxInt.Focus();
        }

        // enable button
        buttonApply.Enabled = true;
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: textBoxMaxInt_Leave() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // x axis mass/scan radio button handler
    private void radioButtonMass_CheckedChanged(object sender, EventArgs e)
    {
      // enable button
      buttonApply.Enabled = true;

      // min and max mass must be enabled for mass/scan axis
      bool enable = !((radioButtonScan.Checked && dlgParent.XAxisDisplay == frmScope.XAxis.Time) ||
       (radioButtonTime.Checked && (dlgParent is frmTrendReview ? dlgParent.XAxisDisplay == frmScope.XAxis.Scan : dlgParent.XAxisDisplay == frmScope.XAxis.Mass)));

      // The range boxes are disabled when the chosen axis differs from the one now shown, because
      // their values are in the units of the current axis. The new axis is then applied without
      // touching the limits, and initControls reloads them.
      textBoxMinMass.Enabled = textBoxMaxMass.Enabled = textBoxMinInt.Enabled = textBoxMaxInt.Enabled = enable;
    }

    // centroid radio button handler
    private void radioButtonCentroid_CheckedChanged(object sender, EventArgs e)
    {
      // enable button
      buttonApply.Enabled = true;
    }

    private void frmTrendDisplay_FormClosing(object sender, CancelEventArgs e)
    {
      Visible = false;
      e.Cancel = true;
    }  
    
    private void dataGridViewSIC_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
        //When user checks a checkbox, highlight row if is correctly filled out & apply is enabled.
        //Enable 'Apply' button even if values in text cells were empty.
        if (e.ColumnIndex == 0 && e.RowIndex != -1)
        {
          //Makes sense with SIC lists only.
          if (e.RowIndex != 0)
          {
            // On a click the checkbox value is not yet committed, so only the presence of both
            // masses is tested before Apply is enabled.
            if (dataGridViewSIC.Rows[e.RowIndex].Cells[1].Value != null && dataGridViewSIC.Rows[e.RowIndex].Cells[2].Value != null)
            {
              buttonApply.Enabled = true; 
            }
          }

          return;
        }

        //Put a color for this SIC.
        if (e.ColumnIndex == 3 && e.RowIndex != -1)
        {
          // Picking a colour only restyles the two range cells; it reaches the chart when Apply
          // copies the cell ForeColor into LineColors.
          ColorDialog cdlg = new ColorDialog();
          if (cdlg.ShowDialog() == DialogResult.OK)
          {
            Color chosenColor = cdlg.Color;

            //The cell values of range boxes.
            dataGridViewSIC.Rows[e.RowIndex].Cells[1].Style.ForeColor =
            dataGridViewSIC.Rows[e.RowIndex].Cells[2].Style.ForeColor = chosenColor;

            // enable 'Apply' button if SIC line info is complete.
            if (rowFilled(e.RowIndex))
              buttonApply.Enabled = true;
          }
        }
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: dataGridViewSIC_CellClick() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    //Just in case we receive bad input for masses, -i.e., empty strings.
    //set to double in DataGridVoew is a good measure, but we need a fallback.
    private void dataGridViewSIC_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      try
      {
        // Only beep, so the grid's default error dialog is not shown; the cell keeps its edit
        // until the value is valid.
        Console.Beep();
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: dataGridViewSIC_DataError() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Tempsu",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void dataGridViewSIC_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
        // init is only set in Load, so cells filled while the constructor builds the grid do not
        // enable Apply.
        if (!init)
          return;

        //Cannot apply just yet if these are not checked.
        if (dataGridViewSIC.Rows[e.RowIndex].Cells[1].Value != null && dataGridViewSIC.Rows[e.RowIndex].Cells[2].Value != null)
        {
          if (isTicked(e.RowIndex))
            buttonApply.Enabled = true;
        }
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: dataGridViewSIC_CellValueChanged() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Tempsu",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    //When we edit a cell, and then we add an empty string, we want to replace it with zero.
    //Happens often enough to be pretty useful.
    private void dataGridViewSIC_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
        if (dataGridViewSIC.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null && 
         dataGridViewSIC.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Length == 0)
        {
            dataGridViewSIC.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0";
        }
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: dataGridViewSIC_CellEndEdit() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Tempsu",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <remarks>
    /// When we add a new row (empty), we fill in the row with colors to speed up adding lines.
    /// </remarks>
    private void dataGridViewSIC_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
    {
      // Each new row takes the colour stored under its own row index, so re-adding the rows puts
      // back the colours from the last apply.
      Color color = Color.Black;

      // let's try to get a color from the LineColors dictionary
      // if not found - use a standard color
      if (LineColors != null)
        LineColors.TryGetValue(e.RowIndex, out color);

      // fill in the row with line color and SIC range for the colorSelect button
      dataGridViewSIC.Rows[e.RowIndex].Cells[1].Style.ForeColor = dataGridViewSIC.Rows[e.RowIndex].Cells[2].Style.ForeColor = color;
      dataGridViewSIC.Rows[e.RowIndex].Cells[3].Value = "Select Color...";
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      // update the displayed data
      buttonApply_Click(sender, e);

      // disable apply button
      buttonApply.Enabled = false;

      // now, just close the dialog (closing a modal dialog only hides it)
      Close();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      try
      {
        Close();
        // Reload the axis text boxes from the chart so any unapplied edits are dropped.
        initControls();

        if (dataGridViewSIC.Rows.Count == 0)
          return;

        //start to cleanup SIC boxes and put back last valid lines. (start mass - end mass - color)
        int r;
        // Remove from the second-to-last row down to row 1, which keeps row 0 (TIC) and the last
        // row, the grid's new-row placeholder. With 5 rows (TIC, three SICs, placeholder) this
        // removes indices 3, 2 and 1.
        if (dataGridViewSIC.Rows.Count > 0)
        {
          //clean range boxes.
          for (r = dataGridViewSIC.Rows.Count - 1; r > 1; r--)
            dataGridViewSIC.Rows.RemoveAt(r - 1);
        }

        //Does the first (mass)TIC line exist?
        if (LinesApplied.Count > 0)
        {
          dataGridViewSIC.Rows[0].Cells[1].Style.ForeColor = dataGridViewSIC.Rows[0].Cells[2].Style.ForeColor =
          LinesApplied[0].usrColor;
        }

        // Rebuild the SIC rows from the snapshot taken at the last apply or init. Entry 0 is the
        // TIC row, so the rebuild starts at 1, and each added row takes the same index r it had
        // when saved.
        if (LinesApplied.Count != 0)
        {
          //SIC lines are next (number varies).
          for (r = 1; r < LinesApplied.Count; r++)
          {
            dataGridViewSIC.Rows.Add();

            //check-state
            dataGridViewSIC.Rows[r].Cells[0].Value = LinesApplied[r].check ? "1" : "0";
            //start of range
            dataGridViewSIC.Rows[r].Cells[1].Value = LinesApplied[r].startMass;
            //end of range.
            dataGridViewSIC.Rows[r].Cells[2].Value = LinesApplied[r].endMass;
            //color of the range cells.
            dataGridViewSIC.Rows[r].Cells[1].Style.ForeColor = dataGridViewSIC.Rows[r].Cells[2].Style.ForeColor = LinesApplied[r].usrColor;
          }
        }

        //turn off apply button.
        buttonApply.Enabled = false;
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: buttonCancel_Click() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Helper function to update just the axes' min/max values.
    /// </summary>
    private void updateMinMaxesForChart()
    {
      try
      {
        double newMin = Convert.ToDouble(textBoxMinMass.Text);
        // A limit is set only when it changed, which avoids redundant writes to the chart axis.
        if (newMin != dlgParent.chartScope.ChartAreas["Default"].AxisX.Minimum)
          dlgParent.chartScope.ChartAreas["Default"].AxisX.Minimum = newMin;

        double newMax = Convert.ToDouble(textBoxMaxMass.Text);
        if (newMax != dlgParent.chartScope.ChartAreas["Default"].AxisX.Maximum)
          dlgParent.chartScope.ChartAreas["Default"].AxisX.Maximum = newMax;

        newMin = Convert.ToDouble(textBoxMinInt.Text);
        if (newMin != dlgParent.chartScope.ChartAreas["Default"].AxisY.Minimum)
          dlgParent.chartScope.ChartAreas["Default"].AxisY.Minimum = newMin;

        newMax = Convert.ToDouble(textBoxMaxInt.Text);
        if (newMax != dlgParent.chartScope.ChartAreas["Default"].AxisY.Maximum)
          dlgParent.chartScope.ChartAreas["Default"].AxisY.Maximum = newMax;
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: updateMinMaxsForChart() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <remarks>
    /// Attemps a forceful update on the new format settings.
    /// </remarks>    
    private void buttonApply_Click(object sender, EventArgs e)
    {
      try
      {
        //Tells whether it was a spectrum.
        if (dlgParent is frmTrendSpectrum)
        {
          //Can we also set time?
          if (((frmTrendSpectrum)dlgParent).HasTimeAxis())
            dlgParent.XAxisDisplay = radioButtonScan.Checked ? frmScope.XAxis.Mass : frmScope.XAxis.Time;

          //Centroid or Profile?
          if (radioButtonCentroid.Checked)
            dlgParent.SpecDisplayType = frmScope.SpectrumDisplayType.Centroid;
          else
            dlgParent.SpecDisplayType = frmScope.SpectrumDisplayType.Profile;

          //Let's have it redo the plot and update.
          dlgParent.UpdateDisplay();
        }
        else if (dlgParent is frmTrendReview)
        {
          //Can we also set time?
          if (((frmTrendReview)dlgParent).HasTimeAxis())
          {
            // For a review window the first radio button means Scan.
            dlgParent.XAxisDisplay = radioButtonScan.Checked ? frmScope.XAxis.Scan : frmScope.XAxis.Time;
          }

          //Should we add the SICs? 
          LineColors = new Dictionary<int, Color>();
          // Snapshot the grid before it is read, so a later Cancel restores exactly these lines.
          saveCurrentLinesStates();

          //Sometimes these are empty. Ignore them.
          int count = 0;
          for (int m = 0; m < dataGridViewSIC.Rows.Count; m++)
          {
            if (rowFilled(m))
              count++;
          }
          double[,] massRangesToPass = new double[count, 2];
          // Row 0 of the array always stands for the TIC, so it holds zeros in place of a mass
          // range; the SIC ranges follow from index 1.
          massRangesToPass[0, 0] = massRangesToPass[0, 1] = 0;

          // The colour key matches the array row, so key 0 is the TIC colour and keys 1 and up
          // follow the SIC ranges in array order, not in grid order.
          LineColors.Add(0, dataGridViewSIC.Rows[0].Cells[1].Style.ForeColor);
          int n, r = 1;
          for (n = 1; n < dataGridViewSIC.Rows.Count; n++)
          {
            //Skipping empty values.
            if (rowFilled(n))
            {
              // rowFilled has already checked this, so the test here always passes.
              if (isTicked(n))
              {
                LineColors.Add(r, dataGridViewSIC.Rows[n].Cells[1].Style.ForeColor);
                massRangesToPass[r, 0] = Convert.ToDouble(dataGridViewSIC.Rows[n].Cells[1].Value.ToString());
                // r only moves on after both ends are stored, so the array and the colour keys
                // stay packed with no gaps.
                massRangesToPass[r++, 1] = Convert.ToDouble(dataGridViewSIC.Rows[n].Cells[2].Value.ToString());
              }
            }
          }

          //Rebind.
          if (((frmTrendReview)dlgParent).RealTmDisplayMode)
          {
            //frmTrendReview - real time logic
            ((frmTrendReview)dlgParent).UpdateDisplay(LineColors, massRangesToPass);
            // In real-time mode this returns early, so the axis limits are not written and Apply
            // stays enabled.
            return;
          }
          else
          {
            ((frmTrendReview)dlgParent).UpdateStoppedRealTmDisplay(LineColors, massRangesToPass);
          }
        }

        //Finalize the new axis settings.
        if (textBoxMinMass.Enabled)
          updateMinMaxesForChart();
        else
          initControls();

        //Done for now, so call it off.
        buttonApply.Enabled = false;
      }
      catch (Exception errMsg)
      {
        MessageBox.Show(this, "Error: buttonApply_Click() - " + errMsg.Message + "\n" + errMsg.StackTrace, "Selnotor",
         MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Preventing from deleting the first (Mass)TIC row.
    /// </summary>
    private void dataGridViewSIC_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
    {
      //'Mass TIC' check.
      if (e.Row.Index == 0)
      {
        Console.Beep();
        e.Cancel = true;
      }
    }
  }
}
