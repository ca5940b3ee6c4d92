/*
 * Mirrors the parent scope window's chart settings in a dialog and sends the user's edits back to
 * it. On load, InitControls reads the parent's series visibility, master series, axis view, grid
 * flags and scan count into the controls; handlers then write changes back to the parent. Series
 * check boxes, grid lines, baseline and the master-series radios act at once. Axis limits, scan
 * count and the QGA current scale wait for Apply, which pushes them and calls the parent's
 * UpdateDisplay. The initDone flag keeps the centroid/profile handler quiet while loading, and
 * closing only hides the form, so its state carries over to the next showing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using NationalInstruments;

namespace Selnotor
{
    public partial class frmScopeDisplay : Form
    {
        /// <summary>
        /// Indexes into the parent's SeriesEnable array, one per series; each check-box handler
        /// writes only its own slot, and Baseline's slot is set only by the baseline check box.
        /// </summary>
        private const int _seriesRealTime = 0;
        private const int _seriesAverage = 1;
        private const int _seriesBaseline = 2;
        private const int _seriesBufferA = 3;
        private const int _seriesBufferB = 4;

        /// <summary>
        /// Owning scope window; every read and write of chart state goes through it, so it must be
        /// set before Load runs.
        /// </summary>
        private frmScope dlgParent;        

        /// <summary>
        /// Copy of the last applied minimum mass; XMin, XMax, YMin and YMax are assigned only in
        /// buttonApply_Click, together with the parent's matching properties.
        /// </summary>
        public double XMin;

        public double XMax;

        public double YMin;

        public double YMax;

        /// <summary>
        /// False until frmScopeDisplay_Load finishes, so that radioButtonCentroid_CheckedChanged
        /// ignores the Checked changes InitControls makes and does not redraw the parent chart
        /// during setup.
        /// </summary>
        private bool initDone;
               

        /// <summary>
        /// Copies the parent's current state into the controls. Setting a check box's Checked fires
        /// its CheckedChanged handler when the value changes, so this also rewrites SeriesEnable,
        /// series Enabled flags and grid flags in the parent with the same values, and enables
        /// Apply.
        /// </summary>
        public void InitControls()        
        {           
            try
            {
                if (dlgParent.IsQGA)
                {
                    // In QGA trend mode the spectrum type is forced to Profile and averaging is
                    // turned off and locked; clearing checkBoxAverage fires its handler, which
                    // disables the Average series in the parent.
                    if (GlobalClass.QGAScan.QGADisplayMode == RgaWindow.QGAModes.Trend)
                    {                        
                        radioButtonCentroid.Checked = false;
                        radioButtonProfile.Checked = true;
                        groupBoxAveraging.Enabled = false;
                        groupBoxSpectrum.Enabled = false;
                        checkBoxAverage.Enabled = false;
                        if (checkBoxAverage.Checked)
                        {
                            checkBoxAverage.Checked = false;
                        }
                    }
                    else
                    {                        
                        // Centroid and Profile share groupBoxSpectrum, so checking one clears the
                        // other; the if/else below checks whichever matches the parent's
                        // SpecDisplayType.
                        radioButtonCentroid.Checked = (dlgParent.SpecDisplayType ==
                            frmScope.SpectrumDisplayType.Centroid);
                        groupBoxAveraging.Enabled = true;
                        groupBoxSpectrum.Enabled = true;
                        checkBoxAverage.Enabled = true;
                        if (dlgParent.SpecDisplayType ==
                            frmScope.SpectrumDisplayType.Centroid)
                        {                            
                            radioButtonCentroid.Checked = true;
                        }
                        else
                        {                            
                            radioButtonProfile.Checked = true;
                        }
                    }
                }
                
                // Only series present in the chart are read; a check box whose series is missing
                // keeps its current state. Each chained assignment gives the check box and its
                // hidden radio the series' Enabled value.
                foreach (Series ser in dlgParent.chartScope.Series)
                {
                    switch (ser.Name)
                    {
                        case "Average":
                            checkBoxAverage.Checked = radioButtonAverage.Visible =
                                dlgParent.chartScope.Series["Average"].Enabled;
                            break;
                        case "RealTime":
                            checkBoxRealTm.Checked = radioButtonRealTm.Visible =
                                dlgParent.chartScope.Series[ser.Name].Enabled;
                            break;
                        case "BufferA":
                            checkBoxBufA.Checked = radioButtonBufA.Visible =
                                dlgParent.chartScope.Series[ser.Name].Enabled;
                            break;
                        case "BufferB":
                            checkBoxBufB.Checked = radioButtonBufB.Visible =
                                dlgParent.chartScope.Series[ser.Name].Enabled;
                            break;
                    }
                }

                // Selects the radio for the parent's master series; "Default" and any unknown name
                // fall back to Real time. Checking a radio fires
                // radioButtonGeneric_CheckedChanged, which writes the name back, so a "Default"
                // value can come back as "RealTime".
                switch (dlgParent.MasterSeries)
                {
                    case "Default":
                        radioButtonRealTm.Checked = true;
                        break;
                    case "RealTime":
                        radioButtonRealTm.Checked = true;
                        break;
                    case "Average":
                        radioButtonAverage.Checked = true;
                        break;
                    case "BufferA":
                        radioButtonBufA.Checked = true;
                        break;
                    case "BufferB":
                        radioButtonBufB.Checked = true;
                        break;
                    default:
                        radioButtonRealTm.Checked = true;
                        break;
                }


                InitEditBoxes();


                checkBoxVLines.Checked = dlgParent.Xmajorgrid;
                checkBoxHLines.Checked = dlgParent.Ymajorgrid;

                // NumericUpDown throws if the value is outside its Minimum (1) to Maximum range;
                // the catch then reports it, after everything above has already been applied.
                numericUpDownScans.Value = dlgParent.Scans;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: InitControls() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills the four limit boxes from the parent's first chart area. If the X view minimum is
        /// a number, all four view (zoom) bounds are used; otherwise the axis Minimum and Maximum
        /// are used. Only xmin2zoom is tested for NaN.
        /// </summary>
        public void InitEditBoxes()
        {
            try
            {
                double xmin2zoom = dlgParent.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                double xmax2zoom = dlgParent.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                double ymin2zoom = dlgParent.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
                double ymax2zoom = dlgParent.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMaximum;

                double xmin2def = dlgParent.chartScope.ChartAreas[0].AxisX.Minimum;    
                double xmax2def = dlgParent.chartScope.ChartAreas[0].AxisX.Maximum;
                double ymin2def = dlgParent.chartScope.ChartAreas[0].AxisY.Minimum;
                double ymax2def = dlgParent.chartScope.ChartAreas[0].AxisY.Maximum;

                if (!(double.IsNaN(xmin2zoom)))
                {
                    textBoxMinMass.Text = string.Format("{0:#,0.000}", xmin2zoom);
                    textBoxMaxMass.Text = string.Format("{0:#,0.000}", xmax2zoom);
                    textBoxMinInt.Text = string.Format("{0:#,0.000}", ymin2zoom);
                    textBoxMaxInt.Text = string.Format("{0:#,0.000}", ymax2zoom);
                }
                else
                {
                    textBoxMinMass.Text = string.Format("{0:#,0.000}", xmin2def);
                    textBoxMaxMass.Text = string.Format("{0:#,0.000}", xmax2def);
                    textBoxMinInt.Text = string.Format("{0:#,0.000}", ymin2def);
                    textBoxMaxInt.Text = string.Format("{0:#,0.000}", ymax2def);                   
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: InitEditBoxes() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets up the controls only; reading the parent's state is left to Load, which calls
        /// InitControls.
        /// </summary>
        public frmScopeDisplay(frmScope parent)
        {
            try
            {
                // Cleared before InitializeComponent so the Centroid handler stays inert until
                // Load completes.
                initDone = false;
                InitializeComponent();

                // The title label shows the parent window's caption.
                labelTitle.Text = parent.Text;
                dlgParent = parent;               
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: frmScopeDisplay() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs once, before the form is first shown; hiding it in FormClosing keeps the instance
        /// alive, so later showings do not run this again.
        /// </summary>
        private void frmScopeDisplay_Load(object sender, EventArgs e)
        {
            try
            {
                if (dlgParent.IsQGA)
                {
                    // The five units are added in the order mA, µA, nA, pA, fA, so SelectedIndex 0
                    // to 4 must line up with the frmScope.ScalingFactorType values that
                    // buttonApply_Click compares against. Index 3 is pA, which maps to a factor of
                    // 1.
                    comboBoxScale.Items.Add("mA");
                    Char cMicro = '\u00b5'; //use '\u03BC' for greek small letter mu
                    comboBoxScale.Items.Add(cMicro.ToString() + "A");
                    comboBoxScale.Items.Add("nA");
                    comboBoxScale.Items.Add("pA");
                    comboBoxScale.Items.Add("fA");
                    // Setting SelectedIndex raises SelectedValueChanged, which enables Apply; that
                    // is one reason Apply is disabled again after InitControls.
                    comboBoxScale.SelectedIndex = 3;
                    comboBoxScale.Visible = true;
                    labelScale.Visible = true;
                }
                else
                {
                    comboBoxScale.Visible = false;
                    labelScale.Visible = false;
                }


                InitControls();

                // Undoes the Apply enabling triggered during setup, so Apply only lights up after
                // a real user change.
                buttonApply.Enabled = false;

                // From here on, Centroid/Profile changes redraw the parent chart.
                initDone = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: frmScopeDisplay_Load() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs when focus leaves the box. If the text fails GlobalClass.ValidateTxtBoxForDouble,
        /// it returns without enabling Apply. If the minimum is not below the maximum, it beeps,
        /// sets the minimum to one less than the maximum and puts focus back.
        /// </summary>
        private void textBoxMinMass_Leave(object sender, EventArgs e)
        {
            try
            {
                double temp = 0;
                if (GlobalClass.ValidateTxtBoxForDouble(this.textBoxMinMass, out temp) == false)
                {
                    return;
                }

                if (Convert.ToDouble(textBoxMinMass.Text) >= Convert.ToDouble(textBoxMaxMass.Text))
                {
                    Console.Beep();
                    // Example: min 150 with max 100 becomes "99". Plain ToString() drops the
                    // three-decimal format used by InitEditBoxes.
                    textBoxMinMass.Text = (Convert.ToDouble(textBoxMaxMass.Text) - 1).ToString();
                    textBoxMinMass.Focus();
                }
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxMinMass_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same rule as textBoxMinMass_Leave, mirrored: a maximum at or below the minimum becomes
        /// minimum + 1, e.g. max 50 with min 100 becomes "101".
        /// </summary>
        private void textBoxMaxMass_Leave(object sender, EventArgs e)
        {
            try
            {
                double temp = 0;
                if (GlobalClass.ValidateTxtBoxForDouble(this.textBoxMaxMass, out temp) == false)
                {
                    return;
                }

                if (Convert.ToDouble(textBoxMaxMass.Text) <= Convert.ToDouble(textBoxMinMass.Text))
                {
                    Console.Beep();
                    textBoxMaxMass.Text = (Convert.ToDouble(textBoxMinMass.Text) + 1).ToString();
                    textBoxMaxMass.Focus();
                }
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxMaxMass_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same rule for the intensity range: a minimum intensity at or above the maximum becomes
        /// the maximum minus 1.
        /// </summary>
        private void textBoxMinInt_Leave(object sender, EventArgs e)
        {
            try
            {
                double temp = 0;
                if (GlobalClass.ValidateTxtBoxForDouble(this.textBoxMinInt, out temp) == false)
                {
                    return;
                }

                if (Convert.ToDouble(textBoxMinInt.Text) >= Convert.ToDouble(textBoxMaxInt.Text))
                {
                    Console.Beep();
                    textBoxMinInt.Text = (Convert.ToDouble(textBoxMaxInt.Text) - 1).ToString();
                    textBoxMinInt.Focus();
                }
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxMinInt_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same rule for maximum intensity: a value at or below the minimum becomes the minimum
        /// plus 1.
        /// </summary>
        private void textBoxMaxInt_Leave(object sender, EventArgs e)
        {
            try
            {
                double temp = 0;
                if (GlobalClass.ValidateTxtBoxForDouble(this.textBoxMaxInt, out temp) == false)
                {
                    return;
                }

                if (Convert.ToDouble(textBoxMaxInt.Text) <= Convert.ToDouble(textBoxMinInt.Text))
                {
                    Console.Beep();
                    textBoxMaxInt.Text = (Convert.ToDouble(textBoxMinInt.Text) + 1).ToString();
                    textBoxMaxInt.Focus();
                }
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxMaxInt_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Makes Enter in any limit box move focus forward in tab order like Tab, skipping labels
        /// and hidden controls. Moving focus also fires the box's Leave validation.
        /// </summary>
        private void anyTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {                    
                    e.Handled = true;
                    Control nextCtl = this.GetNextControl((Control)sender, true);

                    if (nextCtl != null)
                        {
                        nextCtl = (Control)this.GetNextControl((Control)sender, true);
                        // Labels in the group have TabIndex 0, so they can turn up in the search
                        // and are skipped.
                        while (nextCtl is Label)
                        {
                            nextCtl = this.GetNextControl(nextCtl, true);
                        }

                        // When the parent is not QGA, the scale combo box is hidden. From
                        // textBoxMaxInt (tab 4), the hidden comboBoxScale (5) is skipped and
                        // buttonRefresh (6) is reached.
                        while (nextCtl.Visible == false)
                        {
                            nextCtl = this.GetNextControl(nextCtl, true);
                        }
                        // Reaching Refresh means the last field was passed, so focus goes to Apply
                        // instead, enabled so Enter can commit the edits.
                        if (nextCtl == buttonRefresh)
                        {
                            buttonApply.Enabled = true;
                            buttonApply.Focus();
                        }
                        else if (nextCtl != null)
                        {
                            nextCtl.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: anyTextBox_KeyUp() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps the master-series choice on a visible series. If any radio is checked but hidden,
        /// the first other visible radio in array order is checked, which fires
        /// radioButtonGeneric_CheckedChanged and updates the parent's MasterSeries. If no other
        /// radio is visible, the hidden one stays checked.
        /// </summary>
        private void setDisplayRadio(RadioButton[] radio)
        {
            try
            {
                // Each caller puts its own radio first and the rest in a rotating order. For
                // example, unchecking Real time while it is master, with Buffer A hidden and
                // Buffer B shown, moves the master to Buffer B.
                for (int i = 0; i < radio.Count(); i++)
                {
                    if (radio[i].Checked && !radio[i].Visible)
                    {
                        for (int j = 0; j < radio.Count(); j++)
                        {
                            if (i != j && radio[j].Visible)
                            {
                                radio[j].Checked = true;
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: setDisplayRadio() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows or hides the Real time radio, then moves the master choice off it if needed;
        /// setDisplayRadio reads Visible, so the visibility must be set first. It then stores the
        /// flag in SeriesEnable and, if the chart already has the series, sets its Enabled.
        /// </summary>
        private void checkBoxRealTm_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                radioButtonRealTm.Visible = checkBoxRealTm.Checked;

                RadioButton[] radio = new RadioButton[] { radioButtonRealTm,
                                                          radioButtonBufA,
                                                          radioButtonBufB,
                                                          radioButtonAverage};
                setDisplayRadio(radio);

                buttonApply.Enabled = true;
                if (checkBoxRealTm.Checked)
                {
                    dlgParent.SeriesEnable[_seriesRealTime] = true;
                }
                else
                {
                    dlgParent.SeriesEnable[_seriesRealTime] = false;
                }

                // The series may not exist yet; the SeriesEnable flag is still recorded either
                // way.
                if (dlgParent.IsSeriesExist("RealTime"))
                {
                    if (checkBoxRealTm.Checked)
                    { dlgParent.chartScope.Series["RealTime"].Enabled = true; }
                    else
                    { dlgParent.chartScope.Series["RealTime"].Enabled = false; }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: checkBoxRealTm_CheckedChanged() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same pattern for the Average series. It also runs when Start, Stop or InitControls set
        /// checkBoxAverage, not only on user clicks.
        /// </summary>
        private void checkBoxAverage_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                radioButtonAverage.Visible = checkBoxAverage.Checked;

                RadioButton[] radio = new RadioButton[] { radioButtonAverage,
                                                          radioButtonRealTm,
                                                          radioButtonBufA,
                                                          radioButtonBufB};
                setDisplayRadio(radio);

                buttonApply.Enabled = true;
                if (checkBoxAverage.Checked)
                {
                    dlgParent.SeriesEnable[_seriesAverage] = true;
                }
                else
                {
                    dlgParent.SeriesEnable[_seriesAverage] = false;
                }

                if (dlgParent.IsSeriesExist("Average"))
                {
                    if (checkBoxAverage.Checked)
                    { dlgParent.chartScope.Series["Average"].Enabled = true; }
                    else
                    { dlgParent.chartScope.Series["Average"].Enabled = false; }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: checkBoxAverage_CheckedChanged() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same pattern for Buffer A, with its own preference order for picking a replacement
        /// master series.
        /// </summary>
        private void checkBoxBufA_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                radioButtonBufA.Visible = checkBoxBufA.Checked;
                RadioButton[] radio = new RadioButton[] { radioButtonBufA,
                                                          radioButtonBufB,      
                                                          radioButtonAverage,
                                                          radioButtonRealTm};
                setDisplayRadio(radio);

                buttonApply.Enabled = true;
                if (checkBoxBufA.Checked)
                {
                    dlgParent.SeriesEnable[_seriesBufferA] = true;
                }
                else
                {
                    dlgParent.SeriesEnable[_seriesBufferA] = false;
                }

                if (dlgParent.IsSeriesExist("BufferA"))
                {
                    if (checkBoxBufA.Checked)
                    { dlgParent.chartScope.Series["BufferA"].Enabled = true; }
                    else
                    { dlgParent.chartScope.Series["BufferA"].Enabled = false; }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: checkBoxBufA_CheckedChanged() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same pattern for Buffer B.
        /// </summary>
        private void checkBoxBufB_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                radioButtonBufB.Visible = checkBoxBufB.Checked;
                RadioButton[] radio = new RadioButton[] { radioButtonBufB,
                                                          radioButtonAverage,
                                                          radioButtonRealTm,
                                                          radioButtonBufA};
                setDisplayRadio(radio);

                buttonApply.Enabled = true;
                if (checkBoxBufB.Checked)
                {
                    dlgParent.SeriesEnable[_seriesBufferB] = true;
                }
                else
                {
                    dlgParent.SeriesEnable[_seriesBufferB] = false;
                }

                if (dlgParent.IsSeriesExist("BufferB"))
                {
                    if (checkBoxBufB.Checked)
                    { dlgParent.chartScope.Series["BufferB"].Enabled = true; }
                    else
                    { dlgParent.chartScope.Series["BufferB"].Enabled = false; }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: checkBoxBufB_CheckedChanged() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Acts at once through the parent: checking sets the Baseline slot and asks the parent to
        /// plot it, and unchecking clears that slot and the "Baseline" series. It does not touch
        /// Apply, and InitControls never sets this box.
        /// </summary>
        private void checkBoxBaseline_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkBoxBaseline.Checked)
                {
                    dlgParent.SeriesEnable[_seriesBaseline] = true;
                    dlgParent.PlotBaseline();
                }
                else
                {
                    dlgParent.SeriesEnable[_seriesBaseline] = false;
                    dlgParent.ClearSeries("Baseline");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: checkBoxBaseline_CheckedChanged() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Any scale change, including the one made in Load, only enables Apply; the factor is
        /// applied in buttonApply_Click.
        /// </summary>
        private void comboBoxScale_SelectedValueChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        /// <summary>
        /// Pushes the pending edits to the parent, then calls UpdateDisplay and disables Apply.
        /// Each chained assignment sets the parent property and this form's public copy to the same
        /// value. If a box cannot be parsed, the assignments before it have already been made and
        /// UpdateDisplay is not called.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            try
            {
                dlgParent.MinX = XMin = Convert.ToDouble(textBoxMinMass.Text);
                dlgParent.MaxX = XMax = Convert.ToDouble(textBoxMaxMass.Text);
                dlgParent.MinY = YMin = Convert.ToDouble(textBoxMinInt.Text);
                dlgParent.MaxY = YMax = Convert.ToDouble(textBoxMaxInt.Text);

                dlgParent.Scans = numericUpDownScans.Value;



                // The combo box is filled only when the parent IsQGA, so SelectedIndex is compared
                // with ScalingFactorType only in that case. The factor steps by 10^3 per unit (mA
                // 1e-9, µA 1e-6, nA 1e-3, pA 1, fA 1e3).
                if (dlgParent.IsQGA)
                {
                    // A SelectedIndex that matches no case, such as -1, leaves the parent's
                    // ScalingFactor unchanged.
                    switch (comboBoxScale.SelectedIndex)
                    {
                        case (int)frmScope.ScalingFactorType.mA:
                            dlgParent.ScalingFactor = Math.Pow(10.0, -9.0);
                            break;
                        case (int)frmScope.ScalingFactorType.microA:
                            dlgParent.ScalingFactor = Math.Pow(10.0, -6.0);
                            break;
                        case (int)frmScope.ScalingFactorType.nA:
                            dlgParent.ScalingFactor = Math.Pow(10.0, -3.0);
                            break;
                        case (int)frmScope.ScalingFactorType.pA:
                            dlgParent.ScalingFactor = Math.Pow(10.0, 0.0);
                            break;
                        case (int)frmScope.ScalingFactorType.fA:
                            dlgParent.ScalingFactor = Math.Pow(10.0, 3.0);
                            break;
                    }
                }

                dlgParent.UpdateDisplay();                
                buttonApply.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: buttonApply_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reloads the boxes from the chart's current view or axis limits, replacing unapplied
        /// edits, and enables Apply so they can be pushed back.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {            
            InitEditBoxes();
            buttonApply.Enabled = true;
        }

        /// <summary>
        /// Has the parent reset the X axis and then shows the new limits; Apply is not enabled by
        /// this step.
        /// </summary>
        private void buttonResetX_Click(object sender, EventArgs e)
        {
            dlgParent.XNormalize();
            InitEditBoxes();            
        }

        /// <summary>
        /// Attached to all four master-series radios, so it fires for the radio being cleared as
        /// well as the one being checked. Each call reads the current states, so both calls set the
        /// newly checked series. If none is checked, MasterSeries is left as is.
        /// </summary>
        private void radioButtonGeneric_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRealTm.Checked)
            {
                dlgParent.MasterSeries = "RealTime";
            }

            if (radioButtonAverage.Checked)
            {
                dlgParent.MasterSeries = "Average";
            }

            if (radioButtonBufA.Checked)
            {
                dlgParent.MasterSeries = "BufferA";
            }

            if (radioButtonBufB.Checked)
            {
                dlgParent.MasterSeries = "BufferB";
            }

        }

        /// <summary>
        /// Only Centroid has this handler. Checking Profile clears Centroid in the same group box,
        /// so both directions arrive here: the parent's SpecDisplayType is set and the chart is
        /// redrawn.
        /// </summary>
        private void radioButtonCentroid_CheckedChanged(object sender, EventArgs e)
        {
            if (!initDone) return;

            if (radioButtonCentroid.Checked)
            {
                dlgParent.SpecDisplayType =
                    frmScope.SpectrumDisplayType.Centroid;
            }
            else
            {
                dlgParent.SpecDisplayType =
                    frmScope.SpectrumDisplayType.Profile;            
            }
            dlgParent.RedrawChartForDisplayType();
        }

        private void numericUpDownScans_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts or restarts averaging. The parent form's Name selects which global scan receives
        /// the scan count, and that scan's spectrum list is cleared so the average begins fresh. A
        /// name matching no case still runs the steps after the switch.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            try
            {
                // Spectrum-type changes are locked while averaging runs; Stop unlocks them.
                groupBoxSpectrum.Enabled = false;
                // The control's minimum of 1 keeps the count positive before the uint cast.
                int scans = Convert.ToInt32(numericUpDownScans.Value);
                switch (dlgParent.Name)
                {
                    case "Quad Profile":
                        GlobalClass.QuadScan.SpecNumAve = (uint)scans;

                        if (GlobalClass.QuadScan.QuadSpecList.Count > 0)
                        {
                            GlobalClass.QuadScan.QuadSpecList.Clear();
                        }
                        break;
                    case "QGA":
                        GlobalClass.QGAScan.SpecNumAve = (uint)scans;

                        if (GlobalClass.QGAScan != null &&
                            GlobalClass.QGAScan.QGASpecList != null &&
                            GlobalClass.QGAScan.QGASpecList.Count > 0)
                        {
                            GlobalClass.QGAScan.QGASpecList.Clear();
                        }
                        break;
                    case "TOF Mass":
                    case "TOF Time":
                        GlobalClass.TOFScan.SpecNumAve = (uint)scans;

                        if (GlobalClass.TOFScan.TOFSpecList.Count > 0)
                        {
                            GlobalClass.TOFScan.TOFSpecList.Clear();
                        }
                        break;
                }                

                buttonStart.Text = "Restart";
                buttonStop.Enabled = true;
                dlgParent.Averaging = true;
                // Fires checkBoxAverage_CheckedChanged, which shows and enables the Average series
                // and its radio.
                checkBoxAverage.Checked = true;                
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: buttonStart_Click() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reverses Start. Unchecking Average fires its handler, which hides the series and may
        /// move the master choice to another visible series.
        /// </summary>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            try
            {
                buttonStart.Text = "Start";
                buttonStop.Enabled = false;
                dlgParent.Averaging = false;
                checkBoxAverage.Checked = false;
                groupBoxSpectrum.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: buttonStop_Click() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Cancelling the close and hiding the form keeps this instance and all its control state
        /// for the next time it is shown.
        /// </summary>
        private void frmScopeDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Visible = false;
            e.Cancel = true;
        }

        /// <summary>
        /// Sets the parent's Xmajorgrid flag and the X major grid of the chart area named "Default"
        /// to the same value, then invalidates the chart so it repaints with the change.
        /// </summary>
        private void checkBoxVLines_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                dlgParent.chartScope.ChartAreas["Default"].AxisX.MajorGrid.Enabled = 
                    dlgParent.Xmajorgrid = checkBoxVLines.Checked;

                dlgParent.chartScope.Invalidate();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: checkBoxVLines() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same as the vertical-lines handler, for the Y major grid and the parent's Ymajorgrid
        /// flag.
        /// </summary>
        private void checkBoxHLines_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                dlgParent.chartScope.ChartAreas["Default"].AxisY.MajorGrid.Enabled = 
                    dlgParent.Ymajorgrid = checkBoxHLines.Checked;

                dlgParent.chartScope.Invalidate();
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: checkBoxHLines() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}
