/*
 * Lets the user view and edit the quad calibration entries for one mass (resolution, calibration,
 * pole bias) and the quad scan settings (baseline, points per m/z, scan time), and start test runs
 * on GlobalClass.QuadScan. Calibration entries are "mass, value" strings in
 * GlobalClass.XmlCalQuadDoc; the mass list comes from the Cal_Mass entries, and choosing a mass
 * loads its three values and re-centres the scan window stored in XmlScanQuadDoc. Every edit,
 * whether typed, made with the scroll buttons or pushed in through the Update methods, goes
 * through a ValApply method. That method validates, clamps and formats the value, writes it back
 * into its XML node, sets QuadScan.HasNewPara and notifies sibling dialogs through the main form.
 * Each run button first requires an active scan, then disables the run controls and enables Abort.
 * The scan code re-enables them through resetButtons, and AbortRuns ends a run by changing its
 * state flags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Xml;

namespace Selnotor
{
    public partial class frmQuadTest : Form
    {
        /// <summary>
        /// Set from the quad number box when Return is pressed or focus leaves it, but only if the
        /// text is not blank, so clearing the box keeps the previous number. The RT curve title
        /// reads this field; the other run titles read the box text directly.
        /// </summary>
        public String QuadNum = "";
        /// <summary>
        /// The main form. It is used to reach the sibling dialogs (optimize tune, scan setup, quad
        /// calibration, run charts, quad scope) and to switch the quad with SetQuad.
        /// </summary>
        private frmMain selnotorMain;
        /// <summary>
        /// The six IncDone flags each pair with one scroll bar. A handler acts only on every other
        /// Scroll event it receives, because a single click raises more than one Scroll event (the
        /// step, then EndScroll). Without the flag, each click would apply its step twice.
        /// </summary>
        private bool resBigIncDone = false;
        private bool resSmallIncDone = false;
        private bool calBigIncDone = false;
        private bool calSmallIncDone = false;
        private bool poleBiasBigIncDone = false;
        private bool poleBiasSmallIncDone = false;
        /// <summary>
        /// False while the constructor runs and while OnSomeoneChangedQuadMassValues reloads the
        /// fields. While it is false, the mass handler and ValApplyBaseline skip calling
        /// OnQuadTestValueChanged on the scan setup dialog, so filling the form does not report
        /// user changes. If the constructor throws, it stays false until the next mass-list reload
        /// sets it.
        /// </summary>
        private bool frmConstructed = false;

        /// <summary>
        /// Builds the controls, then fills them in a fixed order. The mass list comes first, then
        /// the scan widths, the scan values from QScan and the optimize options.
        /// </summary>
        public frmQuadTest(frmMain frmMainIn)
        {
            InitializeComponent();
            try
            {
                selnotorMain = frmMainIn;
                frmConstructed = false;
                // selnotorMain must already be set here. Checking the On button raises
                // radioButtonMSOn_CheckedChanged, which calls selnotorMain.SetQuad.
                ResetMsOn();
                // The designer creates these run controls disabled; they are enabled for use once
                // the form is built.
                buttonRtCurve.Enabled = buttonDecRun.Enabled = buttonResRun.Enabled = buttonSetBaseline.Enabled = groupBoxOptimize.Enabled = buttonPrecursor.Enabled = true;
                // Runs before the scan width list is filled. ResetScan inside the mass handler
                // therefore returns at its empty-text check and leaves the stored scan window as
                // it is.
                OnSomeoneChangedQuadMassValues();

                // Width 0 first, then the loop adds 2, 4, 8, 16 and 32 and stops when i doubles to
                // 64. That gives six entries, so index 3 selects 8.
                dropBoxScanWidth.Items.Add(0);
                for (int i = 2; i <= 32; i *= 2)
                {
                    dropBoxScanWidth.Items.Add(i);
                }
                // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so
                // ResetScan is not run for this initial width.
                dropBoxScanWidth.SelectedIndex = 3;

                //Set quad scan values
                XmlNode xn;
                // Setting Text from the XML does not raise Leave. The values are shown exactly as
                // stored and are not written back until the user edits them.
                xn = GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");
                textBoxBaseline.Text = xn.SelectSingleNode("Baseline").InnerText;
                textBoxPointsperMZ.Text = xn.SelectSingleNode("PointsMz").InnerText;
                textBoxScanTime.Text = xn.SelectSingleNode("ScanTime").InnerText;

                //Set optimization parameters
                radioButtonBoth.Checked = true;
                // Offered peak widths for the optimize run. SelectedIndex 2 below selects 0.7.
                dropBoxPeakWidth.Items.Add(0.3);
                dropBoxPeakWidth.Items.Add(0.5);
                dropBoxPeakWidth.Items.Add(0.7);
                dropBoxPeakWidth.Items.Add(1.0);
                dropBoxPeakWidth.Items.Add(2.0);                
                dropBoxPeakWidth.SelectedIndex = 2;
                frmConstructed = true;
            }
            catch (Exception ex)
            {
                // Any failure during setup is reported in a dialog instead of preventing the form
                // from being created. The form can then be partly filled.
                MessageBox.Show(this, "Error frmQuadTest: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// While the optimize tune dialog is visible, activating this form hands focus back to that
        /// dialog, so it stays in front.
        /// </summary>
        private void frmQuadTest_Activated(object sender, EventArgs e)
        {
            if (selnotorMain.dlgOptimizeTune.Visible) selnotorMain.dlgOptimizeTune.Focus();
        }

        private void frmQuadTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Just hide the window instead, and cancel close
            this.Visible = false;
            // Cancelling the close keeps this instance and its state alive. Closing only hides it,
            // so it can be shown again.
            e.Cancel = true;
        }
        /// <summary>
        /// The On button is chosen only when both the quad and the optics are active. A change in
        /// MSOn's Checked state raises its CheckedChanged handler, which passes the new state on to
        /// SetQuad.
        /// </summary>
        public void ResetMsOn()
        {
            if (GlobalClass.Devices.Quad_active && GlobalClass.Devices.Optics_active)
            {
                radioButtonMSOn.Checked = true;
            }
            else radioButtonMSOff.Checked = true;
        }

        /// <summary>
        /// Rebuilds the mass list from the Cal_Mass entries and then reloads the fields for the
        /// selected mass. Each entry's text before the first comma is the mass. Entries whose mass
        /// is "0" are skipped. The masses are parsed as integers and sorted, and the previous
        /// selection is kept when it still exists.
        /// </summary>
        public void OnSomeoneChangedQuadMassValues()
        {
            try
            {
                // To preserve the current mass, first store it
                String massToStore = dropBoxMass.SelectedItem == null ? null : dropBoxMass.SelectedItem.ToString();
                XmlNodeList xnList;
                // Only the Cal_Mass entries define which masses are offered. Resolution and pole
                // bias entries for other masses never show up in the list.
                xnList = GlobalClass.XmlCalQuadDoc.SelectNodes("//Q_Cal/QMass_Cal/Cal_Mass");
                // Means it has been reconstructed, so no need to worry about quad scan.
                if (xnList.Count == 0 && GlobalClass.QuadScan != null)
                    GlobalClass.QuadScan.StopQuadScan();
                List<int> massList = new List<int>();
                foreach (XmlNode xn in xnList)
                {
                    // Parsing happens before the combo box is cleared. A mass that is not an
                    // integer throws, the catch reports it, and the old list stays in place.
                    string[] tokens = xn.InnerText.Split(',');
                    string trimmed = tokens[0];
                    if (trimmed != "0")
                    {
                        massList.Add(Convert.ToInt32(trimmed));
                    }
                }
                // The masses are sorted as numbers, not text. For example, 18, 131 and 69 become
                // 18, 69, 131, where a text sort would put 131 before 69.
                massList.Sort();

                // The items are stored as ints. Their ToString text, for example "69", is what
                // dropBoxMass.Text returns and what the handlers compare with the mass token of
                // each entry.
                dropBoxMass.Items.Clear();
                foreach (int i in massList)
                {
                    dropBoxMass.Items.Add(i);                    
                }
                if (dropBoxMass.Items.Count > 0)
                {
                    dropBoxMass.SelectedIndex = 0;
                }
                {
                    int index;                    
                    // The earlier mass is reselected if it is still in the list, otherwise the
                    // first mass; the fields and scan window below are loaded for it once.
                    if (massToStore != null)
                    {
                        // massToStore came from SelectedItem.ToString, so it has the same text as
                        // the new items. For example, "131" in the list 18, 69, 131 is found at
                        // index 2.
                        index = dropBoxMass.FindStringExact(massToStore);
                        dropBoxMass.SelectedIndex = index == -1 ? 0 : index;
                    }                    
                }
                // Changing SelectedIndex in code does not raise SelectionChangeCommitted, so the
                // handler is called directly. frmConstructed is cleared around the call so the
                // scan setup dialog is not told the mass changed.
                frmConstructed = false;
                // The handler ignores sender and e, so null is passed for both.
                dropBoxMass_SelectionChangeCommitted(null, null);
                frmConstructed = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error OnSomeoneChangedQuadMassValues: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }            
        }

        private void textBoxQuadNum_KeyUp(object sender, KeyEventArgs e)
        {
            // Return commits a non-blank number and selects all the text, so the next keystroke
            // replaces it. The stored value is the untrimmed text.
            if (e.KeyCode == Keys.Return && !String.IsNullOrEmpty(textBoxQuadNum.Text.Trim()))
            {
                QuadNum = textBoxQuadNum.Text;               
                textBoxQuadNum.SelectionStart = 0;
                textBoxQuadNum.SelectionLength = textBoxQuadNum.Text.Length;                
            }
        }

        private void textBoxQuadNum_Leave(object sender, EventArgs e)
        {
           if (!String.IsNullOrEmpty(textBoxQuadNum.Text.Trim()))
            {
                QuadNum = textBoxQuadNum.Text;
            }
        }

        /// <summary>
        /// This handler fires on both transitions, because choosing Off unchecks On. The quad
        /// therefore follows the On button's new state either way.
        /// </summary>
        private void radioButtonMSOn_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                selnotorMain.SetQuad(radioButtonMSOn.Checked);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error radioButtonMSOn_CheckedChanged: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }          
        }

        /// <summary>
        /// Loads the three values for the shown mass. It looks up the entry in Cal_Res, Cal_Mass
        /// and Cal_Pole whose first token equals dropBoxMass.Text and parses the token after the
        /// comma. Resolution and calibration fall back to "0.0" and "0.00" when no entry matches.
        /// Pole bias is left empty and disabled instead. The handler then re-centres the scan
        /// window on the mass.
        /// </summary>
        private void dropBoxMass_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                String massVal = dropBoxMass.Text;
                bool foundIt = false;                
                textBoxRes.Clear();
                XmlNodeList xnList;
                xnList = GlobalClass.XmlCalQuadDoc.SelectNodes("//Q_Cal/QRes_Cal/Cal_Res");
                foreach (XmlNode xn in xnList)
                {
                    string[] tokens = xn.InnerText.Split(',');
                    if (tokens[0] == massVal)
                    {
                        // Shown with one decimal, the same format ValApplyRes writes back. A
                        // stored "69, 12.34" shows as 12.3.
                        textBoxRes.Text = String.Format("{0:0.0}", Convert.ToDouble(tokens[1]));
                        foundIt = true;
                        break;
                    }
                }
                if (!foundIt)
                {
                    textBoxRes.Text = "0.0";
                }
                textBoxCal.Clear();
                string[] tokens2;
                {
                    XmlNodeList xnList2;
                    xnList2 = GlobalClass.XmlCalQuadDoc.SelectNodes("//Q_Cal/QMass_Cal/Cal_Mass");
                    foundIt = false;
                    foreach (XmlNode xn in xnList2)
                    {
                        tokens2 = xn.InnerText.Split(',');
                        if (tokens2[0] == massVal)
                        {
                            // Shown with two decimals; "69, 0.5" shows as 0.50.
                            textBoxCal.Text = String.Format("{0:0.00}", Convert.ToDouble(tokens2[1]));
                            foundIt = true;
                            break;
                        }
                    }
                    if (!foundIt)
                    {
                        textBoxCal.Text = "0.00";
                    }
                    textBoxPoleBias.Clear();
                    {
                        XmlNodeList xnList3;
                        xnList3 = GlobalClass.XmlCalQuadDoc.SelectNodes("//Q_Cal/QPole_Cal/Cal_Pole");
                        foundIt = false;
                        foreach (XmlNode xn in xnList3)
                        {
                            string[] tokens3 = xn.InnerText.Split(',');
                            if (tokens3[0] == massVal)
                            {
                                textBoxPoleBias.Text = String.Format("{0:0.0}", Convert.ToDouble(tokens3[1]));
                                foundIt = true;
                                break;
                            }
                        }                        
                        // A mass with no pole bias entry leaves the box empty and disabled, so it
                        // cannot be typed into.
                        textBoxPoleBias.Enabled = foundIt;
                        ResetScan();
                        // Only user-driven mass changes are reported. During construction and list
                        // reloads, frmConstructed is false.
                        if (frmConstructed)
                            selnotorMain.dlgScanQuadSetup.OnQuadTestValueChanged("  Mass");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error dropBoxMass_SelectionChangeCommitted: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }            
        }

        /// <summary>
        /// Marks the box as being edited. The ValApply methods reset it to the normal color when a
        /// value is applied and to the error color when it fails to parse.
        /// </summary>
        private void anyTextBox_Enter(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = GlobalClass.editColor;
        }

        /// <summary>
        /// Each keystroke re-marks the box, so a box previously shown in the error color turns back
        /// to the edit color while it is retyped.
        /// </summary>
        private void anyTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            ((TextBox)sender).BackColor = GlobalClass.editColor;            
        }

        /// <summary>
        /// Return applies the value and selects all the text. A later Leave applies it again, but
        /// it then returns early because the text already equals the stored value.
        /// </summary>
        private void textBoxRes_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValApplyRes();
                textBoxRes.SelectionStart = 0;
                textBoxRes.SelectionLength = textBoxRes.Text.Length;                
            }
        }

        private void textBoxRes_Leave(object sender, EventArgs e)
        {
            ValApplyRes();            
        }

        /// <summary>
        /// Applies the resolution text to the shown mass and returns true when the value is
        /// unchanged or was stored, false when it does not parse or an error occurs. The matching
        /// Cal_Res node is found by its mass token. The value is clamped to -1000 to 1000 and
        /// formatted with one decimal. It is written back as "mass, value", then the calibration
        /// dialog is told and QuadScan.HasNewPara is set.
        /// </summary>
        private bool ValApplyRes()
        {
            try
            {
                String massVal = dropBoxMass.Text;
                string[] tokens = null;
                XmlNodeList xnList;
                xnList = GlobalClass.XmlCalQuadDoc.SelectNodes("//Q_Cal/QRes_Cal/Cal_Res");
                XmlNode theNode = null;
                foreach (XmlNode xn in xnList)
                {
                    tokens = xn.InnerText.Split(',');
                    if (tokens[0] == massVal)
                    {                        
                        theNode = xn;
                        break;
                    }
                }
                // The stored token is trimmed because entries are written with a space after the
                // comma. Once "69, 12.3" is stored, the text "12.3" matches and nothing is
                // rewritten.
                if (textBoxRes.Text == tokens[1].Trim())
                {
                    textBoxRes.BackColor = GlobalClass.normColor;
                    return true;
                }
                double newRes;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxRes, out newRes))
                {                    
                    textBoxRes.BackColor = GlobalClass.errColor;
                    return false;
                }
                // Clamping example: 1234.5 becomes 1000 and -1500 becomes -1000.
                if (newRes < -1000) newRes = -1000;
                if (newRes > 1000) newRes = 1000; 

                // Reformatting makes the box hold exactly the text that is stored, so the check
                // above succeeds on the next call. Typing 12.34 becomes 12.3.
                textBoxRes.Text = String.Format("{0:0.0}", Convert.ToDouble(newRes));
                if (theNode != null)
                {
                    // The node is rewritten under a lock on the node object. ResetScan locks the
                    // QScan node in the same way while writing the scan window.
                    lock (theNode)
                    {
                        theNode.InnerText = massVal + ", " + textBoxRes.Text;
                    }                    
                }
                // The node is updated before the calibration dialog is told and before HasNewPara
                // is set, so both see the new value.
                selnotorMain.dlgCalQuad.OnSomeOneChangedGlobalCal();
                GlobalClass.QuadScan.HasNewPara = true; // Signal execution thread
                textBoxRes.BackColor = GlobalClass.normColor;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error ValApplyRes: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Steps the resolution by 10. Pending typed text is applied first, and the step is
        /// abandoned if that text does not parse. On a vertical scroll bar the up arrow lowers
        /// Value, so OldValue &gt; NewValue means up, which adds 10. NewValue of 0 also counts as
        /// up, because at the top the value cannot fall further. Down subtracts 10. ValApplyRes
        /// then clamps and stores the result, so 995.0 stepped up becomes 1000.0.
        /// </summary>
        private void vScrollBarBigRes_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (resBigIncDone)
                {
                    resBigIncDone = false;
                    return;
                }
                resBigIncDone = true;
                if (!ValApplyRes())
                    return;
                if (e.OldValue > e.NewValue || e.NewValue == 0)
                {
                    textBoxRes.Text = String.Format("{0:0.0}", Convert.ToDouble(textBoxRes.Text) + 10);
                }
                else
                {
                    textBoxRes.Text = String.Format("{0:0.0}", Convert.ToDouble(textBoxRes.Text) - 10);
                }
                ValApplyRes();
                textBoxRes.BackColor = GlobalClass.normColor;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error vScrollBarBigRes_Scroll: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// The same as the big step but by 1, so 12.3 becomes 13.3 up or 11.3 down. The value is
        /// stored and clamped by ValApplyRes.
        /// </summary>
        private void vScrollBarSmallRes_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (resSmallIncDone)
                {
                    resSmallIncDone = false;
                    return;
                }
                resSmallIncDone = true;
                if (!ValApplyRes())
                    return;
                if (e.OldValue > e.NewValue || e.NewValue == 0)
                {
                    textBoxRes.Text = String.Format("{0:0.0}", Convert.ToDouble(textBoxRes.Text) + 1);
                }
                else
                {
                    textBoxRes.Text = String.Format("{0:0.0}", Convert.ToDouble(textBoxRes.Text) - 1);
                }
                textBoxRes.BackColor = GlobalClass.normColor;
                ValApplyRes();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error vScrollBarSmallRes_Scroll: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Return applies the calibration and selects all the text. Leave applies it again, which
        /// is a no-op if the text is unchanged.
        /// </summary>
        private void textBoxCal_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValApplyCal();
                textBoxCal.SelectionStart = 0;
                textBoxCal.SelectionLength = textBoxCal.Text.Length;                
            }
        }

        private void textBoxCal_Leave(object sender, EventArgs e)
        {
            ValApplyCal();
        }

        /// <summary>
        /// Works like ValApplyRes but on the Cal_Mass entries, with two decimals and no clamp. Only
        /// the value after the comma is rewritten, so the mass token, and with it the mass list,
        /// stays the same. For example, typing 0.5 stores "69, 0.50". Returns false when the text
        /// does not parse.
        /// </summary>
        private bool ValApplyCal()
        {
            try
            {
                String massVal = dropBoxMass.Text;
                string[] tokens = null;
                XmlNodeList xnList;
                xnList = GlobalClass.XmlCalQuadDoc.SelectNodes("//Q_Cal/QMass_Cal/Cal_Mass");                
                XmlNode theNode = null;
                foreach (XmlNode xn in xnList)
                {
                    tokens = xn.InnerText.Split(',');
                    if (tokens[0] == massVal)
                    {                        
                        theNode = xn;
                        break;
                    }
                }
                if (textBoxCal.Text == tokens[1].Trim())
                {
                    textBoxCal.BackColor = GlobalClass.normColor;
                    return true;
                }
                double newResVal;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxCal, out newResVal))
                {                    
                    textBoxCal.BackColor = GlobalClass.errColor;
                    return false;
                }

                textBoxCal.Text = String.Format("{0:0.00}", Convert.ToDouble(newResVal));
                if (theNode != null)
                {
                    lock (theNode)
                    {
                        theNode.InnerText = massVal + ", " + textBoxCal.Text;
                    }
                }
                selnotorMain.dlgCalQuad.OnSomeOneChangedGlobalCal();
                GlobalClass.QuadScan.HasNewPara = true; // Signal execution thread
                textBoxCal.BackColor = GlobalClass.normColor;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error textBoxCal_Leave: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Steps the calibration by 10 using the same direction rule as the resolution bars: up, or
        /// a value of 0, adds. With no clamp, the result can keep growing in either direction.
        /// </summary>
        private void vScrollBarBigCal_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (calBigIncDone)
                {
                    calBigIncDone = false;
                    return;
                }
                calBigIncDone = true;
                if (!ValApplyCal())
                    return;
                if (e.OldValue > e.NewValue || e.NewValue == 0)
                {
                    textBoxCal.Text = String.Format("{0:0.00}", Convert.ToDouble(textBoxCal.Text) + 10);
                }
                else
                {
                    textBoxCal.Text = String.Format("{0:0.00}", Convert.ToDouble(textBoxCal.Text) - 10);
                }
                ValApplyCal();
                textBoxCal.BackColor = GlobalClass.normColor;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error vScrollBarBigCal_Scroll: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Steps the calibration by 1, so 0.50 becomes 1.50 up or -0.50 down, then stores it
        /// through ValApplyCal.
        /// </summary>
        private void vScrollBarSmallCal_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (calSmallIncDone)
                {
                    calSmallIncDone = false;
                    return;
                }
                calSmallIncDone = true;
                if (!ValApplyCal())
                    return;
                if (e.OldValue > e.NewValue || e.NewValue == 0)
                {
                    textBoxCal.Text = String.Format("{0:0.00}", Convert.ToDouble(textBoxCal.Text) + 1);
                }
                else
                {
                    textBoxCal.Text = String.Format("{0:0.00}", Convert.ToDouble(textBoxCal.Text) - 1);
                }
                textBoxCal.BackColor = GlobalClass.normColor;
                ValApplyCal();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error vScrollBarSmallCal_Scroll: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Return applies the pole bias and selects all the text. Leave applies it again, which is
        /// a no-op if the text is unchanged.
        /// </summary>
        private void textBoxPoleBias_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValApplyPoleBias();
                textBoxPoleBias.SelectionStart = 0;
                textBoxPoleBias.SelectionLength = textBoxPoleBias.Text.Length;                
            }
        }

        private void textBoxPoleBias_Leave(object sender, EventArgs e)
        {
            ValApplyPoleBias();
        }

        /// <summary>
        /// Works like ValApplyRes but on the Cal_Pole entries, clamped to -50 to 50 with one
        /// decimal. For example, typing 61 stores "69, 50.0" and typing -7.25 shows -7.3 (the exact
        /// rounding follows .NET's formatting of the double).
        /// </summary>
        private bool ValApplyPoleBias()
        {
            try
            {
                String massVal = dropBoxMass.Text;
                string[] tokens = null;
                XmlNodeList xnList;
                xnList = GlobalClass.XmlCalQuadDoc.SelectNodes("//Q_Cal/QPole_Cal/Cal_Pole");
                XmlNode theNode = null;
                foreach (XmlNode xn in xnList)
                {
                    tokens = xn.InnerText.Split(',');
                    if (tokens[0] == massVal)
                    {
                        theNode = xn;                                                
                        break;
                    }
                }
                if (textBoxPoleBias.Text == tokens[1].Trim())
                {
                    textBoxPoleBias.BackColor = GlobalClass.normColor;
                    return true;
                }
                double newPoleBiasVal;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxPoleBias, out newPoleBiasVal))
                {                    
                    textBoxPoleBias.BackColor = GlobalClass.errColor;
                    return false;
                }
                if (newPoleBiasVal < -50) newPoleBiasVal = -50;
                if (newPoleBiasVal > 50) newPoleBiasVal = 50; 

                textBoxPoleBias.Text = String.Format("{0:0.0}", Convert.ToDouble(newPoleBiasVal));
                if (theNode != null)
                {
                    lock (theNode)
                    {
                        theNode.InnerText = massVal + ", " + textBoxPoleBias.Text;
                    }                    
                }
                selnotorMain.dlgCalQuad.OnSomeOneChangedGlobalCal();
                GlobalClass.QuadScan.HasNewPara = true; // Signal execution thread
                textBoxPoleBias.BackColor = GlobalClass.normColor;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error textBoxPoleBias_Leave: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Steps the pole bias by 10, up when Value falls or reaches 0. ValApplyPoleBias clamps the
        /// result, so 48.0 stepped up becomes 50.0.
        /// </summary>
        private void vScrollBarBigPoleBias_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (poleBiasBigIncDone)
                {
                    poleBiasBigIncDone = false;
                    return;
                }
                poleBiasBigIncDone = true;
                if (!ValApplyPoleBias())
                    return;
                if (e.OldValue > e.NewValue || e.NewValue == 0)
                {
                    textBoxPoleBias.Text = String.Format("{0:0.0}", Convert.ToDouble(textBoxPoleBias.Text) + 10);
                }
                else
                {
                    textBoxPoleBias.Text = String.Format("{0:0.0}", Convert.ToDouble(textBoxPoleBias.Text) - 10);
                }
                ValApplyPoleBias();
                textBoxPoleBias.BackColor = GlobalClass.normColor;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error vScrollBarBigPoleBias_Scroll: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Steps the pole bias by 1 and stores it through ValApplyPoleBias.
        /// </summary>
        private void vScrollBarSmallPoleBias_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (poleBiasSmallIncDone)
                {
                    poleBiasSmallIncDone = false;
                    return;
                }
                poleBiasSmallIncDone = true;
                if (!ValApplyPoleBias())
                    return;
                if (e.OldValue > e.NewValue || e.NewValue == 0)
                {
                    textBoxPoleBias.Text = String.Format("{0:0.0}", Convert.ToDouble(textBoxPoleBias.Text) + 1);
                }
                else
                {
                    textBoxPoleBias.Text = String.Format("{0:0.0}", Convert.ToDouble(textBoxPoleBias.Text) - 1);
                }
                textBoxPoleBias.BackColor = GlobalClass.normColor;
                ValApplyPoleBias();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error vScrollBarSmallPoleBias_Scroll: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Return applies the baseline and selects all the text. Leave applies it again, which is a
        /// no-op if the text is unchanged.
        /// </summary>
        private void textBoxBaseline_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValApplyBaseline();
                textBoxBaseline.SelectionStart = 0;
                textBoxBaseline.SelectionLength = textBoxBaseline.Text.Length;                
            }
        }

        private void textBoxBaseline_Leave(object sender, EventArgs e)
        {
            ValApplyBaseline();
        }

        /// <summary>
        /// Applies the baseline to QScan/Baseline. The text is compared with the stored text as is,
        /// with no trimming. The value is clamped to -10000 to 10000 and stored with three
        /// decimals, for example 12.3456 becomes 12.346. The scan setup dialog then gets the new
        /// text, and it is told of the change only after construction.
        /// </summary>
        private void ValApplyBaseline()
        {
            try
            {
                XmlNode baseNode = GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/Baseline");
                if (textBoxBaseline.Text == baseNode.InnerText) // Don't want to waste time
                {
                    textBoxBaseline.BackColor = GlobalClass.normColor;
                    return;
                }
                double newVal;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxBaseline, out newVal))
                {                    
                    textBoxBaseline.BackColor = GlobalClass.errColor;
                    // Returns without writing anything, so the stored baseline keeps its old value
                    // while the box shows the error color.
                    return;
                }
                if (newVal < -10000) newVal = -10000;
                if (newVal > 10000) newVal = 10000; 

                // One chained assignment puts the same formatted text in the node and the box.
                // Calling again with the same value then stops at the equality check.
                textBoxBaseline.Text = baseNode.InnerText = String.Format("{0:0.000}", Convert.ToDouble(newVal));
                GlobalClass.QuadScan.HasNewPara = true; // Signal execution thread
                selnotorMain.dlgScanQuadSetup.UpdateBaseline(textBoxBaseline.Text);
                textBoxBaseline.BackColor = GlobalClass.normColor; // Call this last to reflect changes above
                if (frmConstructed) 
                    selnotorMain.dlgScanQuadSetup.OnQuadTestValueChanged("Baseline");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error ValApplyBaseline: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Return applies points per m/z and selects all the text. Leave applies it again, which is
        /// a no-op if the text is unchanged.
        /// </summary>
        private void textBoxPointsperMZ_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValApplyPPMZ();
                textBoxPointsperMZ.SelectionStart = 0;
                textBoxPointsperMZ.SelectionLength = textBoxPointsperMZ.Text.Length;                
            }
        }

        private void textBoxPointsperMZ_Leave(object sender, EventArgs e)
        {
            ValApplyPPMZ();
        }

        /// <summary>
        /// Applies points per m/z to QScan/PointsMz as a whole number from 1 to 1000. For example,
        /// 0 becomes 1 and 2500 becomes 1000. GlobalClass.ValidateQScanParameters then runs on the
        /// updated settings. Unlike the baseline, this change is not reported to the scan setup
        /// dialog.
        /// </summary>
        private void ValApplyPPMZ()
        {
            try
            {
                XmlNode baseNode = GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/PointsMz");
                if (textBoxPointsperMZ.Text == baseNode.InnerText)// Don't want to waste time
                {
                    textBoxPointsperMZ.BackColor = GlobalClass.normColor;
                    return;
                }
                int newVal;
                if (!GlobalClass.ValidateTxtBoxForInt(textBoxPointsperMZ, out newVal))
                {                    
                    textBoxPointsperMZ.BackColor = GlobalClass.errColor;
                    return;
                }
                if (newVal < 1 ) newVal = 1;
                if (newVal > 1000) newVal = 1000; 

                textBoxPointsperMZ.Text = baseNode.InnerText = String.Format("{0:0}", Convert.ToInt32(newVal));
                GlobalClass.ValidateQScanParameters();
                GlobalClass.QuadScan.HasNewPara = true; // Signal execution thread                
                textBoxPointsperMZ.BackColor = GlobalClass.normColor; // Call this last to reflect changes above
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error ValApplyPPMZ: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Return applies the scan time and selects all the text. Leave applies it again, which is
        /// a no-op if the text is unchanged.
        /// </summary>
        private void textBoxScanTime_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValApplyScanTime();
                textBoxScanTime.SelectionStart = 0;
                textBoxScanTime.SelectionLength = textBoxScanTime.Text.Length;                
            }
        }

        private void textBoxScanTime_Leave(object sender, EventArgs e)
        {
            ValApplyScanTime();
        }

        /// <summary>
        /// Applies the scan time in seconds to QScan/ScanTime, clamped to 0.1 to 60 and stored with
        /// two decimals. For example, 0.05 becomes 0.10 and 75 becomes 60.00.
        /// GlobalClass.ValidateQScanParameters then runs before HasNewPara is set.
        /// </summary>
        private void ValApplyScanTime()
        {
            try
            {
                XmlNode baseNode = GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/ScanTime");
                if (textBoxScanTime.Text == baseNode.InnerText) // Don't want to waste time
                {
                    textBoxScanTime.BackColor = GlobalClass.normColor;
                    return;
                }
                double newVal;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxScanTime, out newVal))
                {                    
                    textBoxScanTime.BackColor = GlobalClass.errColor;
                    return;
                }
                if (newVal < 0.1) newVal = 0.1;
                if (newVal > 60) newVal = 60; 

                textBoxScanTime.Text = baseNode.InnerText = String.Format("{0:0.00}", Convert.ToDouble(newVal));
                GlobalClass.ValidateQScanParameters();
                GlobalClass.QuadScan.HasNewPara = true; // Signal execution thread                
                textBoxScanTime.BackColor = GlobalClass.normColor; // Call this last to reflect changes above
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error ValApplyScanTime: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only a width the user picks raises this event, so the scan window is re-centred for user
        /// choices.
        /// </summary>
        private void dropBoxScanWidth_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ResetScan();
        }

        /// <summary>
        /// Centres the stored scan window on the shown mass. It runs StartMass = mass − width/2 and
        /// EndMass = mass + width/2, each clipped to the system limits in Qcal_Config. For example,
        /// mass 69 with width 8 gives 65 to 73, and width 0 gives 69 to 69. If a scan is running,
        /// it is stopped and restarted so the new window is used.
        /// </summary>
        private void ResetScan()
        {
            try
            {
                // An empty mass list, or a width list not yet filled during construction, leaves
                // the stored window unchanged.
                if (dropBoxMass.Text == "" || dropBoxScanWidth.Text == "")
                {
                    return;
                }
                XmlNode xn;
                double centerMass = double.Parse(dropBoxMass.Text);
                double scanWidthMass = double.Parse(dropBoxScanWidth.Text);

                XmlNode xnConfig;
                xnConfig = GlobalClass.XmlCalQuadDoc.SelectSingleNode("Q_Cal/Qcal_Config");
                double SystemMinMass = double.Parse(xnConfig.SelectSingleNode("Q_System_Min_Mass").InnerText);
                double SystemMaxMass = double.Parse(xnConfig.SelectSingleNode("Q_System_Max_Mass").InnerText);

                xn = GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");
                double StartMass, EndMass;
                lock (xn)
                {
                    StartMass = centerMass - scanWidthMass / 2;
                    if (StartMass < SystemMinMass) StartMass = SystemMinMass;
                    EndMass = centerMass + scanWidthMass / 2;
                    if (EndMass > SystemMaxMass) EndMass = SystemMaxMass;
                    // Written with the default double ToString, so 65 is stored as "65" and 64.5
                    // as "64.5".
                    xn.SelectSingleNode("StartMass").InnerText = StartMass.ToString();
                    xn.SelectSingleNode("EndMass").InnerText = EndMass.ToString();
                }
                GlobalClass.ValidateQScanParameters();
                if (GlobalClass.QuadScan.IsScanning)
                {
                    GlobalClass.QuadScan.StopQuadScan();
                    GlobalClass.QuadScan.StartQuadScan();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error ResetScan: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);                
            }
        }

        /// <summary>
        /// Starts an RT curve run for the shown mass. It opens a fresh run chart and a transmission
        /// curve window, locks the run controls and enables Abort. It passes -1000.0, 1000.0 and
        /// 100.0, the same bounds ValApplyRes clamps resolution to. The mass window here is a fixed
        /// 16 wide whatever width is chosen, so m/z 69 scans 61 to 77.
        /// </summary>
        private void buttonRtCurve_Click(object sender, EventArgs e)
        {
            try
            {
                bool continueProcess = CheckForQuadScanning();
                if (continueProcess)
                {
                    selnotorMain.dlgQuadDecadeRun = new frmQuadDecadeRun(selnotorMain, textBoxQuadNum.Text, dropBoxScanWidth.Text, false);
                    selnotorMain.dlgQuadDecadeRun.Show();
                    // The title uses the committed QuadNum field, not the current box text used by
                    // the other runs.
                    selnotorMain.dlgQuadDecadeRun.Text = "Ultimate Resolution: Quadrupole #: " + selnotorMain.dlgQuadTest.QuadNum + "                    " + System.DateTime.Now.ToString();
                    selnotorMain.dlgQuadDecadeRun.ClearSeries("All");
                    selnotorMain.dlgQuadTransCurve = new frmQuadTransCurve(selnotorMain, textBoxQuadNum.Text, dropBoxScanWidth.Text, dropBoxMass.Text);
                    selnotorMain.dlgQuadTransCurve.Show();
                    buttonRtCurve.Enabled = buttonDecRun.Enabled = buttonResRun.Enabled = groupBoxOptimize.Enabled = buttonPrecursor.Enabled = buttonSetBaseline.Enabled = false;
                    buttonStopRun.Enabled = true;
                    selnotorMain.dlgQuadTransCurve.ChangeHeader1("Resolution Transmission Curve for m/z " + dropBoxMass.Text);
                    selnotorMain.dlgQuadTransCurve.ClearSeries("All");
                    double mass = double.Parse(dropBoxMass.Text);
                    double width = 16.0;
                    GlobalClass.QuadScan.RunRTCurve(mass, -1000.0, 1000.0, 100.0, mass - width / 2, mass + width / 2, 5, textBoxPointsperMZ.Text, textBoxScanTime.Text, textBoxRes.Text);
                }
                else
                {
                    MessageBox.Show(this, "Quadrupole must be scanning to run the RT Curve.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error buttonRtCurve_Click: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);                
            }
        }

        /// <summary>
        /// Starts a decade run over a fixed list of seven masses, independent of the shown mass.
        /// The run chart is built with its flag set to true, unlike the RT, resolution and
        /// precursor runs.
        /// </summary>
        private void buttonDecRun_Click(object sender, EventArgs e)
        {
            try
            {
                bool continueProcess = CheckForQuadScanning();
                if (continueProcess)
                {
                    selnotorMain.dlgQuadDecadeRun = new frmQuadDecadeRun(selnotorMain, textBoxQuadNum.Text, dropBoxScanWidth.Text, true);
                    selnotorMain.dlgQuadDecadeRun.Show();
                    selnotorMain.dlgQuadDecadeRun.ChangeHeader("Decade Run");
                    buttonRtCurve.Enabled = buttonDecRun.Enabled = buttonResRun.Enabled = groupBoxOptimize.Enabled = buttonPrecursor.Enabled = buttonSetBaseline.Enabled = false;
                    buttonStopRun.Enabled = true;
                    selnotorMain.dlgQuadDecadeRun.ClearSeries("All");
                    double[] masslist = { 18.0, 69.0, 131.0, 219.0, 414.0, 502.0, 614.0};
                    GlobalClass.QuadScan.RunDecadeRun(masslist, 4.0, 10, textBoxPointsperMZ.Text, textBoxScanTime.Text);
                }
                else
                {
                    MessageBox.Show(this, "Quadrupole must be scanning to run the RT Curve.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error buttonDecRun_Click: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reuses RunDecadeRun with a one-mass list holding the shown mass, so the run covers that
        /// mass only.
        /// </summary>
        private void buttonResRun_Click(object sender, EventArgs e)
        {
            try
            {
                bool continueProcess = CheckForQuadScanning();
                if (continueProcess)
                {
                    selnotorMain.dlgQuadDecadeRun = new frmQuadDecadeRun(selnotorMain, textBoxQuadNum.Text, dropBoxScanWidth.Text, false);
                    selnotorMain.dlgQuadDecadeRun.Show();                   
                    selnotorMain.dlgQuadDecadeRun.Text = "Resolution Run: Quadrupole #: " + textBoxQuadNum.Text + "                    " + System.DateTime.Now.ToString();
                    selnotorMain.dlgQuadDecadeRun.ChangeHeader("Resolution Run at m/z " + dropBoxMass.Text + ": #.###M  Resolution = ####");                    
                    buttonRtCurve.Enabled = buttonDecRun.Enabled = buttonResRun.Enabled= groupBoxOptimize.Enabled = buttonPrecursor.Enabled = buttonSetBaseline.Enabled = false;
                    buttonStopRun.Enabled = true;                    
                    selnotorMain.dlgQuadDecadeRun.ClearSeries("All");
                    double[] masslist = { double.Parse(dropBoxMass.Text) };
                    GlobalClass.QuadScan.RunDecadeRun(masslist, 4.0, 10, textBoxPointsperMZ.Text, textBoxScanTime.Text);
                }
                else
                {
                    MessageBox.Show(this, "Quadrupole must be scanning to run the RT Curve.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error buttonDecRun_Click: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Asks the scan code to find a baseline over the chosen width centred on the shown mass.
        /// For example, 69 with width 8 gives 65 to 73. Unlike ResetScan, this range is not clipped
        /// to the system limits. The run controls are not locked for this call.
        /// </summary>
        private void buttonSetBaseline_Click(object sender, EventArgs e)
        {
            try
            {
                bool continueProcess = CheckForQuadScanning();
                if (continueProcess)
                {
                    double centerMass = double.Parse(dropBoxMass.Text);
                    double baselineStart = centerMass - double.Parse(dropBoxScanWidth.Text) / 2;
                    double baselineEnd = baselineStart + double.Parse(dropBoxScanWidth.Text);
                    GlobalClass.QuadScan.FindBaseline(baselineStart, baselineEnd, textBoxPointsperMZ.Text, textBoxScanTime.Text);
                }
                else
                {
                    MessageBox.Show(this, "Quadrupole must be scanning to set the baseline.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error buttonSetBaseline_Click: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }            
        }

        /// <summary>
        /// Invoke runs the body on the form's UI thread and waits for it. That lets the scan code
        /// call this from its own thread to unlock the run controls and restore the Abort caption.
        /// </summary>
        public void resetButtons() // called by QuadScanning
        {
            this.Invoke((MethodInvoker)(() => 
            {
            buttonRtCurve.Enabled = buttonDecRun.Enabled = buttonResRun.Enabled = buttonSetBaseline.Enabled = groupBoxOptimize.Enabled = buttonPrecursor.Enabled = true;
            buttonStopRun.Enabled = false;
            buttonStopRun.Text = "Abort Run";}));
        }

        private void buttonStopRun_Click(object sender, EventArgs e)
        {
            try
            {
                AbortRuns();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error buttonStopRun_Click: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Aborting works by changing the run's state so the scan code ends the run; an RT run is
        /// pushed to its last resolution step and a decade run ends with its current mass. Only the first
        /// active run is handled. The button stays disabled until resetButtons enables it again.
        /// </summary>
        public void AbortRuns()
        {
            try
            {
                if (GlobalClass.QuadScan.RTRun)
                {
                    GlobalClass.QuadScan.resolution = GlobalClass.QuadScan.endR;
                    buttonStopRun.Enabled = false;
                    buttonStopRun.Text = "Aborting RT Curve Run";
                    return;
                }
                if (GlobalClass.QuadScan.DecadeRun)
                {
                    // Ending the mass list at the current mass makes the decade run stop after it,
                    // charted under its own mass.
                    Array.Resize(ref GlobalClass.QuadScan.MassList, GlobalClass.QuadScan.MassIndex + 1);
                    buttonStopRun.Enabled = false;
                    buttonStopRun.Text = "Aborting Run";
                    return;
                }
                // For the Res, optimization and precursor runs, clearing the run's flag is the
                // stop signal.
                if (GlobalClass.QuadScan.ResRun)
                {
                    GlobalClass.QuadScan.ResRun = false;
                    buttonStopRun.Enabled = false;
                    buttonStopRun.Text = "Aborting Res Run...";
                    return;
                }
                if (GlobalClass.QuadScan.OptRun)
                {
                    GlobalClass.QuadScan.OptRun = false;
                    buttonStopRun.Enabled = false;
                    buttonStopRun.Text = "Aborting Optimization Run...";
                    return;
                }
                if (GlobalClass.QuadScan.PreRun)
                {
                    GlobalClass.QuadScan.PreRun = false;
                    buttonStopRun.Enabled = false;
                    buttonStopRun.Text = "Aborting Precursor Run...";
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error AbortRuns: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts auto-optimization of resolution, calibration or both, as the radio buttons
        /// choose. It passes the peak width, the current resolution and calibration text as
        /// starting values, and a window of the chosen width centred on the mass. For example, 69
        /// with width 8 gives 65 to 73. A value that does not parse throws before the controls are
        /// locked.
        /// </summary>
        private void buttonOptimize_Click(object sender, EventArgs e)
        {
            try
            {
                bool continueProcess = CheckForQuadScanning();
                if (continueProcess)
                {
                    Boolean optRes = radioButtonRes.Checked;
                    Boolean optCal = radioButtonCal.Checked;
                    // Both sets both flags, whatever the other two buttons show.
                    if (radioButtonBoth.Checked )
                        optRes = optCal = true;

                    double middleMass = double.Parse(dropBoxMass.Text);
                    double range = double.Parse(dropBoxScanWidth.Text);
                    GlobalClass.QuadScan.OptimizeResCal(middleMass, optRes, optCal, 
                        double.Parse(dropBoxPeakWidth.Text), double.Parse(textBoxRes.Text), double.Parse(textBoxCal.Text), 
                        middleMass - range / 2, middleMass + range / 2, 
                        textBoxPointsperMZ.Text, textBoxScanTime.Text);
                    // Disabled once the typed values have parsed, so a mistyped one leaves them usable.
                    buttonRtCurve.Enabled = buttonDecRun.Enabled = buttonResRun.Enabled = groupBoxOptimize.Enabled = buttonPrecursor.Enabled = buttonSetBaseline.Enabled = false;
                    buttonStopRun.Enabled = true;
                }
                else
                {
                    MessageBox.Show(this, "Quadrupole must be scanning to optimize.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error buttonOptimize_Click: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }            
        }        

        /// <summary>
        /// Starts a precursor run at the shown mass with the current resolution. It uses the scan
        /// time box but a fixed points-per-m/z text of "50" instead of the box value. The window is
        /// the chosen width centred on the mass.
        /// </summary>
        private void buttonPrecursor_Click(object sender, EventArgs e)
        {
            try
            {
                bool continueProcess = CheckForQuadScanning();
                if (continueProcess)
                {
                    selnotorMain.dlgQuadDecadeRun = new frmQuadDecadeRun(selnotorMain, textBoxQuadNum.Text, dropBoxScanWidth.Text, false);
                    selnotorMain.dlgQuadDecadeRun.Show();
                    selnotorMain.dlgQuadDecadeRun.Text = "Precursor Run: Quadrupole #: " + textBoxQuadNum.Text + "                    " + System.DateTime.Now.ToString();
                    selnotorMain.dlgQuadDecadeRun.ChangeHeader("Precursor Run at m/z " + dropBoxMass.Text + ": #.###M  Resolution = ####");
                    selnotorMain.dlgQuadDecadeRun.ClearSeries("All");
                    double middleMass = double.Parse(dropBoxMass.Text);
                    double range = double.Parse(dropBoxScanWidth.Text);
                    GlobalClass.QuadScan.PrecursorRun(middleMass, double.Parse(textBoxRes.Text), middleMass - range / 2, middleMass + range / 2, "50", textBoxScanTime.Text);
                    buttonRtCurve.Enabled = buttonDecRun.Enabled = buttonResRun.Enabled = groupBoxOptimize.Enabled = buttonPrecursor.Enabled = buttonSetBaseline.Enabled = false;
                    buttonStopRun.Enabled = true;
                }
                else
                {
                    MessageBox.Show(this, "Quadrupole must be scanning to perform the precursor run.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error buttonPrecursor_Click: " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Lets other code set the baseline through the same validation, clamp, store and notify
        /// path as typing. There is no thread switch, so it must be called on the UI thread.
        /// </summary>
        public void UpdateBaseline(String newbaseline)
        {
            textBoxBaseline.Text = newbaseline;
            ValApplyBaseline();
        }

        public void UpdateCalibration(String newcalibration)
        {
            // Invoke waits until the UI thread has applied the value, so the caller continues only
            // after ValApplyCal has run.
            if (InvokeRequired) { Invoke((MethodInvoker)(() => UpdateCalibration(newcalibration))); return; }   // from the scan thread
            // Going through ValApplyCal formats, stores and announces the new value exactly as a
            // typed entry would.
            textBoxCal.Text = newcalibration;
            ValApplyCal();
        }

        public void UpdateResolution(String newresolution)
        {
            if (InvokeRequired) { Invoke((MethodInvoker)(() => UpdateResolution(newresolution))); return; }   // from the scan thread
            // The new text is clamped to -1000 to 1000 and stored by ValApplyRes, as a typed entry
            // would be.
            textBoxRes.Text = newresolution;
            ValApplyRes();
        }

        /// <summary>
        /// Returns true if the quad is scanning, checking a second time after 250 ms because a
        /// stop/start from Scan Setup leaves IsScanning false only briefly. The Quad Profile scope
        /// is then shown: the runs read their peak from its average, drawn only while it is shown.
        /// </summary>
        private bool CheckForQuadScanning()
        {
            bool continueProcess = false;
            if (GlobalClass.QuadScan.IsScanning)
            {
                continueProcess = true;
            }
            else // Hit refresh in Scan Setup - solves problem because 
                                // stop/start scanning is extremely fast.
            {
                // This wait blocks the UI thread for 250 ms before the second check.
                Thread.Sleep(250);
                if (GlobalClass.QuadScan.IsScanning)
                {
                    continueProcess = true;
                }
            }
            if (continueProcess)
                selnotorMain.dlgScopeQuad.Show();
            return continueProcess;
        }
    }
}
