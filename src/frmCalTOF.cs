/*
 * Edits a TOF mass calibration held as XML. The form works on a private copy of the shared
 * calibration document from GlobalClass, fills the text boxes from it, and writes each validated
 * edit back into that copy when a box loses focus. Mass, flight distance and voltage edits also
 * recompute the displayed theoretical flight times. The Apply button's Enabled state doubles as
 * the unsaved-changes flag. Applying fits three calibration coefficients from the three mass/TOF
 * pairs, copies the working XML into the shared document under a lock and saves it to the current
 * file; closing only hides the form, so one instance keeps its state between showings.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace Selnotor
{
    public partial class frmCalTOF : Form
    {      
        /// <summary>
        /// Working copy of the calibration document, where every edit lands. The shared
        /// GlobalClass.XmlCalTOFDoc is overwritten from it only on apply or at the save prompt.
        /// Loading a file replaces this object outright.
        /// </summary>
        XmlDocument xmlEditingTOFCal = new XmlDocument();
        /// <summary>
        /// Path of the file being edited, shown in labelFileName. Apply saves to it and then
        /// publishes it as GlobalClass.caCalTOFPathName, while Cancel resets it from that global.
        /// </summary>
        string tmpCalFile = "";

        //-----------------------------------------------------------------------------
        public frmCalTOF()
        {
            // Any failure here, including a missing XML element hit in initCtrls, is shown in a
            // message box and does not stop the form from being built.
            try
            {
                InitializeComponent();
                // Trailing NUL characters are stripped from the shared path before it is used as a
                // file name.
                tmpCalFile = GlobalClass.caCalTOFPathName.TrimEnd('\0');
                labelFileName.Text = "Editing: " + tmpCalFile;
                // Round-tripping through InnerXml gives an independent copy, so edits in this form
                // leave the shared document untouched until applied.
                xmlEditingTOFCal.LoadXml(GlobalClass.XmlCalTOFDoc.InnerXml);
                initCtrls();
                // Setting the box texts raises no Leave events, so the form opens with no unsaved
                // changes.
                buttonApply.Enabled = false;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: frmCalTOF() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
       
        //---------------------------------------------------------------------------       
        private void initCtrls()
        //---------------------------------------------------------------------------
        {
            // Each "//Name" query takes the first element of that name anywhere in the document.
            // If one is missing, SelectSingleNode yields null and InnerText throws; every box
            // after it then keeps its old text.
            try
            {
                textBoxIonMass1.Text = xmlEditingTOFCal.SelectSingleNode("//IonCal1").InnerText;
                textBoxIonMass2.Text = xmlEditingTOFCal.SelectSingleNode("//IonCal2").InnerText;
                textBoxIonMass3.Text = xmlEditingTOFCal.SelectSingleNode("//IonCal3").InnerText;
                textBoxIonTof1.Text = xmlEditingTOFCal.SelectSingleNode("//TimeCal1").InnerText;
                textBoxIonTof2.Text = xmlEditingTOFCal.SelectSingleNode("//TimeCal2").InnerText;
                textBoxIonTof3.Text = xmlEditingTOFCal.SelectSingleNode("//TimeCal3").InnerText;
                // Theoretical TOFs are read back as stored text, not recalculated, so they show
                // whatever calcTheor or the file last wrote.
                textBoxIonToTheo1.Text = xmlEditingTOFCal.SelectSingleNode("//TOFTheo1").InnerText;
                textBoxIonToTheo2.Text = xmlEditingTOFCal.SelectSingleNode("//TOFTheo2").InnerText;
                textBoxIonToTheo3.Text = xmlEditingTOFCal.SelectSingleNode("//TOFTheo3").InnerText;
                textBoxFlightDis.Text = xmlEditingTOFCal.SelectSingleNode("//FlightDistance").InnerText;
                textBoxAcv.Text = xmlEditingTOFCal.SelectSingleNode("//AccelV").InnerText;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: initCtrls() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        //---------------------------------------------------------------------------
        private void frmCalTOF_FormClosing(object sender, FormClosingEventArgs e)
        //---------------------------------------------------------------------------
        {
            // Cancelling the close and hiding instead keeps the form and its unsaved edits alive
            // for the next time it is shown.
            Visible = false;
            e.Cancel = true;
        }
        //---------------------------------------------------------------------------
        public void CheckForCalSave()
        //---------------------------------------------------------------------------
        {
            // Offers to save pending changes. Because buttonApply.Enabled is the dirty flag,
            // nothing happens when there are no unapplied edits.
            try
            {
                if (buttonApply.Enabled)
                {
                    DialogResult answer = MessageBox.Show(this, "The TOF Calibration file has changed. Would you like to save it?", "Selnotor", 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (answer == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Declining the prompt or cancelling the dialog leaves both the working
                        // copy and the shared document as they were.
                        SaveFileDialog sfd = new SaveFileDialog();
                        // This is the folder part of the current path, up to its last backslash or '/'
                        // (Mono's file dialogs give '/').
                        String _directory = tmpCalFile.Substring(0, tmpCalFile.LastIndexOfAny(new[] { '\\', '/' }));
                        sfd.InitialDirectory = _directory;
                        sfd.DefaultExt = ".caltof";
                        sfd.FileName = tmpCalFile;
                        sfd.Filter = "TOF calibration files (*.caltof)|*.caltof|All files (*.*)|*.*";
                        if (sfd.ShowDialog() == DialogResult.OK)
                        {
                            // The chosen path becomes the global one before saving, while
                            // tmpCalFile and the file label keep the previous path.
                            GlobalClass.caCalTOFPathName = sfd.FileName;
                            // Coefficients are recomputed into the working copy first, so the copy
                            // pushed into the shared document carries them.
                            calcCalibration();
                            // Replacing the shared document's content and saving it both happen
                            // under one lock on that document, the same lock applyCalibration
                            // takes.
                            lock (GlobalClass.XmlCalTOFDoc)
                            {
                                GlobalClass.XmlCalTOFDoc.LoadXml(xmlEditingTOFCal.InnerXml);
                                GlobalClass.XmlCalTOFDoc.Save(GlobalClass.caCalTOFPathName.Trim('\0'));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: CheckForCalSave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }                  

        #region Utilities        
        //---------------------------------------------------------------------------
        private void calcTheor(int ionRow)
        //---------------------------------------------------------------------------
        {
            // If the distance, the voltage or the row's mass is not numeric, the Convert call
            // throws FormatException and the catch shows it. The theoretical box and its XML
            // element are then left unchanged.
            try
            {
                // Calculate the theoretical time-of-flight and display result

                double fltDis = Convert.ToDouble(textBoxFlightDis.Text);
                double accv = Convert.ToDouble(textBoxAcv.Text);
                double i_mass = 0;
                TextBox i_tbox = null;
                XmlNode i_xmlNode;

                // Rows 1 to 3 each pick their mass box and read-only theoretical box. Any other
                // row number throws, and the catch reports it.
                switch (ionRow)
                {
                    case 1:
                        i_mass = Convert.ToSingle(textBoxIonMass1.Text);
                        i_tbox = textBoxIonToTheo1;
                        break;
                    case 2:
                        i_mass = Convert.ToSingle(textBoxIonMass2.Text);
                        i_tbox = textBoxIonToTheo2;
                        break;
                    case 3:
                        i_mass = Convert.ToSingle(textBoxIonMass3.Text);
                        i_tbox = textBoxIonToTheo3;
                        break;
                    default:
                        throw new Exception("Nonexistant ion row: " + ionRow.ToString() + ".");
                }

                // Flight time in microseconds from distance L, voltage V and mass m, as
                // L·sqrt(m·k/q)/sqrt(2V)·1e6 with the two constants as written. Example: L = 1, V
                // = 1000 and m = 100 give sqrt(1.0365e-6) = 1.0181e-3. Dividing by sqrt(2000) =
                // 44.721 gives 2.2766e-5 s, shown as "22.766".
                i_tbox.Text = String.Format("{0:0.000}", fltDis * Math.Sqrt(i_mass * 1.66053886e-27 / 1.602e-19) / Math.Sqrt(2 * accv) * 1e6);

                // The formatted text, not the unrounded double, is stored in the matching TOFTheo
                // element. No default case is needed because the first switch has already thrown
                // for other rows.
                switch (ionRow)
                {
                    case 1:
                        i_xmlNode = xmlEditingTOFCal.SelectSingleNode("//TOFCal/TOFTheo1");
                        i_xmlNode.InnerText = i_tbox.Text;
                        break;
                    case 2:
                        i_xmlNode = xmlEditingTOFCal.SelectSingleNode("//TOFCal/TOFTheo2");
                        i_xmlNode.InnerText = i_tbox.Text;
                        break;
                    case 3:
                        i_xmlNode = xmlEditingTOFCal.SelectSingleNode("//TOFCal/TOFTheo3");
                        i_xmlNode.InnerText = i_tbox.Text;
                        break;
                }            
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: calcTheor() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------
        private void calcCalibration()
        //---------------------------------------------------------------------------
        {
            // Fits mass = (a·t + b)² + c exactly through the three (mass, TOF) pairs and stores a,
            // b and c as CalCoef1 to CalCoef3 in the working copy. The results go no further until
            // that copy is pushed to the shared document. With the TOF device disabled it returns
            // before reading anything, so the stored coefficients stay as they were.
            try
            {
                // Do not attempt calibration calculation if TOF device not enabled
                if (!GlobalClass.Devices.TOF_enabled)
                    return;                

                double mass1;
                double mass2;
                double mass3;
                double tof1;
                double tof2;
                double tof3;

                double[] tdca = new double[16];
                double[] cca = new double[3];

                // If any one of the six parses fails, the whole fit goes to the error message and
                // the stored coefficients are not touched.
                bool d1 = Double.TryParse(textBoxIonMass1.Text, out mass1);
                bool d2 = Double.TryParse(textBoxIonMass2.Text, out mass2);
                bool d3 = Double.TryParse(textBoxIonMass3.Text, out mass3);
                bool d4 = Double.TryParse(textBoxIonTof1.Text, out tof1);
                bool d5 = Double.TryParse(textBoxIonTof2.Text, out tof2);
                bool d6 = Double.TryParse(textBoxIonTof3.Text, out tof3);

                if (d1 && d2 && d3 && d4 && d5 && d6)
                {
                    // Writing m_i = a²t_i² + 2ab·t_i + b² + c, differences between neighbouring
                    // points cancel b² + c. Elements 1 to 6 hold m3−m2, t2−t1, m2−m1, t3−t2,
                    // t3²−t2² and t2²−t1².
                    tdca[1] = mass3 - mass2;
                    tdca[2] = tof2 - tof1;
                    tdca[3] = mass2 - mass1;
                    tdca[4] = tof3 - tof2;
                    tdca[5] = tof3 * tof3 - tof2 * tof2;
                    tdca[6] = tof2 * tof2 - tof1 * tof1;
                    tdca[7] = tdca[1] * tdca[2];
                    tdca[8] = tdca[3] * tdca[4];
                    tdca[9] = tdca[5] * tdca[2];
                    tdca[10] = tdca[6] * tdca[4];
                    // Cross-multiplying the two difference equations eliminates 2ab, leaving a² =
                    // tdca[11] / tdca[12].
                    tdca[11] = tdca[7] - tdca[8];
                    tdca[12] = tdca[9] - tdca[10];
                    // Cross-multiplying the other way eliminates a², giving 2ab·tdca[12] =
                    // tdca[13] − tdca[14], which the next lines solve for b.
                    tdca[13] = tdca[3] * tdca[5];
                    tdca[14] = tdca[1] * tdca[6];
                    // Example: the pairs (9, 1), (25, 2) and (49, 3) come from (2t + 1)². They
                    // give tdca[11] = 24·1 − 16·1 = 8 and tdca[12] = 5·1 − 3·1 = 2, so a = sqrt(4)
                    // = 2.
                    cca[0] = Math.Sqrt(tdca[11] / tdca[12]);
                    // Continuing the example, b = (16·5 − 24·3) / (2·2·2) = 8 / 8 = 1.
                    cca[1] = ((tdca[13] - tdca[14]) / (2 * cca[0] * tdca[12]));
                    // c is whatever makes the first point fit exactly. In the example, (2·1 + 1)²
                    // = 9, so c = 9 − 9 = 0.
                    tdca[15] = cca[0] * tof1 + cca[1];
                    cca[2] = mass1 - tdca[15] * tdca[15];

                    // Coefficients are stored with at most five decimals, so the saved values are
                    // rounded.
                    xmlEditingTOFCal.SelectSingleNode("//TOFCal/CalCoef1").InnerText = cca[0].ToString("0.#####");
                    xmlEditingTOFCal.SelectSingleNode("//TOFCal/CalCoef2").InnerText = cca[1].ToString("0.#####");
                    xmlEditingTOFCal.SelectSingleNode("//TOFCal/CalCoef3").InnerText = cca[2].ToString("0.#####");
                }
                else
                {
                    // Thrown only to reach the catch below, which shows the message. The exception
                    // stays inside this method, so callers carry on.
                    throw new Exception("Error: All mass and TOF values must be numeric");
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "calcCalibration() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }     
        #endregion


        #region MenuStrip Click Handlers
        //---------------------------------------------------------------------------
        private void loadTOFCalibrationFileToolStripMenuItem_Click(System.Object sender, EventArgs e)
        //---------------------------------------------------------------------------            
        {
            try
            {
                // The dialog opens on the current file and its folder. A path with no backslash or
                // slash makes Substring throw before the dialog appears, and the catch reports it.
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.DefaultExt = ".caltof";
                ofd.FileName = tmpCalFile;
                String _directory = tmpCalFile.Substring(0, tmpCalFile.LastIndexOfAny(new[] { '\\', '/' }));
                ofd.InitialDirectory = _directory;
                ofd.Filter = "TOF calibration files (*.caltof)|*.caltof|All files (*.*)|*.*";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // The chosen file is parsed into a fresh document before anything is replaced,
                    // so a file that fails to load leaves the working copy, path and boxes as they
                    // were.
                    XmlDocument loadedTOFCal = new XmlDocument();
                    loadedTOFCal.Load(ofd.FileName);
                    tmpCalFile = ofd.FileName;
                    xmlEditingTOFCal = loadedTOFCal;
                    // A loaded file counts as an unsaved change, so OK or Apply then pushes it
                    // into the shared document and makes its path global.
                    buttonApply.Enabled = true;
                    initCtrls();
                    buttonApply.Enabled = true;
                    labelFileName.Text = "Editing: " + tmpCalFile;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: loadToolStripMenuItem_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------
        private void saveTOFCalibrationFileToolStripMenuItem_Click(System.Object sender, EventArgs e)
        //---------------------------------------------------------------------------    
        {
            // Writes only the working copy to the current path. It does no coefficient fit, leaves
            // the shared document alone and does not change the dirty flag.
            xmlEditingTOFCal.Save(tmpCalFile);
        }
        //---------------------------------------------------------------------------
        private void saveTOFCalibrationFileAsToolStripMenuItem_Click(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            SaveFileDialog sfd = new SaveFileDialog();
            String _directory = tmpCalFile.Substring(0, tmpCalFile.LastIndexOfAny(new[] { '\\', '/' }));
            sfd.InitialDirectory = _directory;
            sfd.DefaultExt = ".caltof";
            // The suggested name comes from the global path, not tmpCalFile, so after a load it
            // proposes the last applied file.
            sfd.FileName = GlobalClass.caCalTOFPathName.TrimEnd('\0');
            sfd.Filter = "TOF calibration files (*.caltof)|*.caltof|All files (*.*)|*.*";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // The new path becomes the editing target. Setting the dirty flag makes OK or
                // Apply also copy this content into the shared document and publish the path.
                tmpCalFile = sfd.FileName;
                xmlEditingTOFCal.Save(sfd.FileName);
                labelFileName.Text = "Editing: " + sfd.FileName;                                    
                buttonApply.Enabled = true;                
            }            
        }
        #endregion

        #region Form controls event handlers

        //---------------------------------------------------------------------------
        private void anyTextBox_KeyUp(object sender, KeyEventArgs e)
        //---------------------------------------------------------------------------
        {
            try
            {
                // Enter acts like Tab: focus moves forward in tab order. Leaving the current box
                // raises its Leave handler, so its value is validated and stored.
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    Control next = GetNextControl((Control)sender, true);
                    if (next != null)
                    {
                        // GetNextControl walks this form's tab order, stepping over labels and
                        // invisible controls until it reaches a candidate to focus.
                        while (next is Label || !next.Visible)
                            next = GetNextControl(next, true);
                        if (next != null)
                            next.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: anyTextBox_KeyUp() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------
        private void textBoxIonMass1_Leave(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            try
            {
                // Each Leave handler follows the same steps: compare the box with its XML element,
                // stop if unchanged, validate the text as a double, write it back and set the
                // dirty flag.
                XmlNode tmpIonCal1 = xmlEditingTOFCal.SelectSingleNode("//IonCal1");

                // Comparing text rather than numbers means "10" and "10.0" count as a change.
                if (textBoxIonMass1.Text == tmpIonCal1.InnerText)
                {
                    return;
                }

                double dTemp;

                // If validation fails, the XML keeps its old value and the dirty flag is not set.
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxIonMass1, out dTemp))
                    return;

                tmpIonCal1.InnerText = textBoxIonMass1.Text;
                // Only this row's theoretical TOF depends on this mass, so only row 1 is
                // recomputed.
                calcTheor(1);
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: textBoxIonMass1_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------        
        private void textBoxIonTof1_Leave(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            try
            {
                XmlNode tmpTimeCal1 = xmlEditingTOFCal.SelectSingleNode("//TimeCal1");

                if (textBoxIonTof1.Text == tmpTimeCal1.InnerText)
                {
                    return;
                }

                double dTemp;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxIonTof1, out dTemp))
                    return;

                // A measured TOF does not enter calcTheor, so no theoretical value is recomputed.
                // The value is used later by calcCalibration.
                tmpTimeCal1.InnerText = textBoxIonTof1.Text;
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: textBoxIonTof1_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------
        private void textBoxIonMass2_Leave(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            try
            {

                XmlNode tmpIonCal2 = xmlEditingTOFCal.SelectSingleNode("//IonCal2");

                if (textBoxIonMass2.Text == tmpIonCal2.InnerText)
                {
                    return;
                }

                double dTemp;

                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxIonMass2, out dTemp))
                    return;

                tmpIonCal2.InnerText = textBoxIonMass2.Text;
                // Only row 2's theoretical TOF depends on this mass.
                calcTheor(2);
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: textBoxIonMass2_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------        
        private void textBoxIonTof2_Leave(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            try
            {
                XmlNode tmpTimeCal2 = xmlEditingTOFCal.SelectSingleNode("//TimeCal2");

                if (textBoxIonTof2.Text == tmpTimeCal2.InnerText)
                {
                    return;
                }

                double dTemp;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxIonTof2, out dTemp))
                    return;

                tmpTimeCal2.InnerText = textBoxIonTof2.Text;
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: textBoxIonTof2_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------
        private void textBoxIonMass3_Leave(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            try
            {
                XmlNode tmpIonCal3 = xmlEditingTOFCal.SelectSingleNode("//IonCal3");

                if (textBoxIonMass3.Text == tmpIonCal3.InnerText)
                {
                    return;
                }

                double dTemp;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxIonMass3, out dTemp))
                    return;

                tmpIonCal3.InnerText = textBoxIonMass3.Text;
                // Only row 3's theoretical TOF depends on this mass.
                calcTheor(3);
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: textBoxIonMass3_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------        
        private void textBoxIonTof3_Leave(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            try
            {
                XmlNode tmpTimeCal3 = xmlEditingTOFCal.SelectSingleNode("//TimeCal3");

                if (textBoxIonTof3.Text == tmpTimeCal3.InnerText)
                {
                    return;
                }

                double dTemp;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxIonTof3, out dTemp))
                    return;

                tmpTimeCal3.InnerText = textBoxIonTof3.Text;
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: textBoxIonTof3_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------
        private void textBoxFlightDis_Leave(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            try
            {
                XmlNode tmpFlightDistance = xmlEditingTOFCal.SelectSingleNode("//FlightDistance");

                if (textBoxFlightDis.Text == tmpFlightDistance.InnerText)
                {
                    return;
                }

                double dTemp;

                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxFlightDis, out dTemp))
                    return;

                tmpFlightDistance.InnerText = textBoxFlightDis.Text;
                // Flight distance enters every row's formula, so all three theoretical TOFs are
                // refreshed. A row whose mass box is not numeric shows its own error box, and the
                // others still update.
                calcTheor(1);
                calcTheor(2);
                calcTheor(3);
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: textBoxFlightDis_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------      
        private void textBoxAcv_Leave(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            try
            {
                XmlNode tmpAccelV = xmlEditingTOFCal.SelectSingleNode("//AccelV");

                if (textBoxAcv.Text == tmpAccelV.InnerText)
                {
                    return;
                }

                double dTemp;

                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxAcv, out dTemp))
                    return;

                tmpAccelV.InnerText = textBoxAcv.Text;
                // Voltage also enters every row's formula, so all three rows are refreshed, as for
                // flight distance.
                calcTheor(1);
                calcTheor(2);
                calcTheor(3);
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: textBoxAcv_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //---------------------------------------------------------------------------
        private void applyCalibration()
        //---------------------------------------------------------------------------
        {
            // Fits the coefficients into the working copy first, then replaces the shared
            // document's content with it and saves it to tmpCalFile under the document lock.
            try
            {
                calcCalibration();
                lock (GlobalClass.XmlCalTOFDoc)
                {
                    GlobalClass.XmlCalTOFDoc.LoadXml(xmlEditingTOFCal.InnerXml);
                    GlobalClass.XmlCalTOFDoc.Save(tmpCalFile);
                }

                // These steps come after the save. If saving throws, the dirty flag stays set and
                // the global path stays unchanged, so the user can try again.
                buttonApply.Enabled = false;
                labelFileName.Text = "Editing: " + tmpCalFile;
                // Publishing the path last makes later cancels and save prompts start from the
                // file just written.
                GlobalClass.caCalTOFPathName = tmpCalFile;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: applyCalibration() -  " + ex.Message + "\n" + ex.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        } 
        #endregion

        #region buttons
        //---------------------------------------------------------------------------
        private void buttonOK_Click(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            // Only pending changes are applied. The form hides even if applying failed, and the
            // edits remain in the working copy.
            if (buttonApply.Enabled)
                applyCalibration();
            Visible = false;
        }
        //---------------------------------------------------------------------------
        private void buttonCancel_Click(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            try
            {
                // Cancel discards edits by rebuilding the working copy and the path from the
                // shared state, so reopening shows the last applied calibration.
                tmpCalFile = GlobalClass.caCalTOFPathName.Trim('\0');
                xmlEditingTOFCal.LoadXml(GlobalClass.XmlCalTOFDoc.InnerXml);
                initCtrls();
                labelFileName.Text = "Editing: " + tmpCalFile;
                // Cleared after initCtrls so that refilling the boxes ends in a clean state.
                buttonApply.Enabled = false;
                Visible = false;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, "Error: buttonCancel_Click() -  " + ex.Message + "\n" + ex.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //---------------------------------------------------------------------------
        private void buttonApply_Click(object sender, EventArgs e)
        //---------------------------------------------------------------------------
        {
            // Runs the same apply as OK, but leaves the form open.
            applyCalibration();
        } 
        #endregion
    }
}
