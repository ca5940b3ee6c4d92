using System;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;

namespace Selnotor
{
    /// <summary>
    /// Class to implement the Selnotor Quadrupole Scan setup dialog
    /// </summary>
    public partial class frmScanQuadSetup : Form
    {
        private string tmpScanFile;

        private XmlDocument xmlEditScanQuadDoc = new XmlDocument();

        /// <summary>
        /// Constructor
        /// </summary>
        public frmScanQuadSetup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set the mass scan start mass
        /// </summary>
        public string StartMass { set { textBoxStartMass.Text = value; XmlNode n = xmlEditScanQuadDoc.SelectSingleNode("//QScan/StartMass"); if (n != null) n.InnerText = value; } }

        /// <summary>
        /// Set the mass scan end mass
        /// </summary>
        public string EndMass { set { textBoxEndMass.Text = value; XmlNode n = xmlEditScanQuadDoc.SelectSingleNode("//QScan/EndMass"); if (n != null) n.InnerText = value; } }

        /// <summary>
        /// When the form loads, copy the global scan settings, set everything up using them, then make sure the masses are valid
        /// </summary>
        private void frmScanQuadSetup_Load(object sender, EventArgs e)
        {
            try
            {
                // The stored path may carry trailing null characters, which are trimmed before it
                // is used as a file name.
                tmpScanFile = GlobalClass.caScanQuadSetupPathName.TrimEnd('\0');
                setEditingFileName(GlobalClass.caScanQuadSetupPathName.TrimEnd('\0'));
                // The dialog edits a private copy made through InnerXml, so nothing in the global
                // scan document changes until Apply, OK or the save prompt in CheckForScanSave
                // writes it back.
                xmlEditScanQuadDoc.LoadXml(GlobalClass.XmlScanQuadDoc.InnerXml);            // Make a copy of the xml doc
                initScanCtrlsWithNewScan();
                // Right after loading, the controls match the global settings, so there is nothing
                // to apply yet. validaMasses may enable Apply again if it has to correct a mass.
                buttonApplyScan.Enabled = false;
                validaMasses();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: frmScanQuadSetup_Load() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// When the form is closed, close it but don't throw away the entries in the control fields.
        /// Also, hitting escape or the "x" will not throw away edits.
        /// </summary>
        private void frmScanQuadSetup_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close and hiding the form keeps this instance and its unapplied edits
            // alive, so the Load handler runs only once and reopening the dialog shows the same
            // values. Escape and the close box therefore never discard edits.
            this.Visible = false;
            // Without this the form would be disposed, and later calls from other forms
            // (OnQuadTestValueChanged, UpdateBaseline, CheckForScanSave) would reach a disposed
            // form.
            e.Cancel = true;
        }

        /// <summary>
        /// Called when the "Apply" button is clicked. Take the values in the controls and update the xmlEditScanQuadDoc xml doc.
        /// If the start mass is greater than the end mass, reverse them.
        /// Save the data to the scanfile
        /// </summary>
        private void applyScan()
        {
            try
            {
                // Make sure the start mass is less than the end mass
                if (Convert.ToDouble(textBoxStartMass.Text) > Convert.ToDouble(textBoxEndMass.Text))
                {
                    // The masses are swapped in the edit copy first and then copied back to the
                    // text boxes, so the document and the controls agree before they are pushed to
                    // the global document. For example, start 500 and end 100 become start 100 and
                    // end 500.
                    XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                    XmlNode xmlnStartMass = xmlRoot.SelectSingleNode("//QScan/StartMass");
                    XmlNode xmlnEndMass = xmlRoot.SelectSingleNode("//QScan/EndMass");
                    xmlnEndMass.InnerText = textBoxStartMass.Text;
                    xmlnStartMass.InnerText = textBoxEndMass.Text;
                    textBoxStartMass.Text = xmlnStartMass.InnerText;
                    textBoxEndMass.Text = xmlnEndMass.InnerText;
                }
                // The global document is replaced, validated and saved while holding its lock, so
                // code that locks the same object never sees a half-updated document.
                lock (GlobalClass.XmlScanQuadDoc)
                {
                    // Now update the scan setup data for both the xmlEditScanQuadDoc and GlobalClass.XmlScanQuadDoc docs.
                    GlobalClass.XmlScanQuadDoc.LoadXml(xmlEditScanQuadDoc.InnerXml);
                    GlobalClass.caScanQuadSetupPathName = tmpScanFile;
                    GlobalClass.ValidateQScanParameters();
                    GlobalClass.XmlScanQuadDoc.Save(tmpScanFile);
                    // The edit copy is reloaded from the global document after
                    // ValidateQScanParameters, so any corrections made there also appear in the
                    // edit copy and, through initScanCtrlsWithNewScan, in the controls.
                    xmlEditScanQuadDoc.LoadXml(GlobalClass.XmlScanQuadDoc.InnerXml);
                }
                initScanCtrlsWithNewScan();
                labelQuadCtrlChanged.Visible = false;
                buttonApplyScan.Enabled = false;
                validaMasses();

                // Signal the scan thread to scan again if it is idle ............
                if (GlobalClass.QuadScan != null)
                {
                    // This flag is set only after the global document has been updated and saved,
                    // so the scan reads the new parameters on its next pass. If no scan object
                    // exists, nothing is signalled.
                    GlobalClass.QuadScan.HasNewPara = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: applyScan() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Show the name of the file being edited
        /// </summary>
        /// <param name="file">The scan quad setup file name</param>
        private void setEditingFileName(string file)
        {
            labelFileName.Text = "Editing: " + file;
        }

        /// <summary>
        /// When someone else changes the quad cal control, updata our controls
        /// </summary>
        public void OnSomeOneChangedGlobalCal()
        {
            if (tmpScanFile == null) return;   // not opened yet: Load checks the masses
            validaMasses();
        }

        /// <summary>
        /// The quad test form calls this to update the zero scan quad control to indicate the
        /// quad control parameter has changed and the user should click apply.
        /// </summary>
        /// <param name="value">the value to display that has changed</param>
        public void OnQuadTestValueChanged(string value)
        {    
            // The change label is shown and Apply is enabled, but the edit copy is not modified
            // here.
            labelQuadCtrlChanged.Text = value + " changed";
            labelQuadCtrlChanged.Visible = true;
            buttonApplyScan.Enabled = true;
        }

        /// <summary>
        /// Used to make sure scan start and end masses are in range given the quad cal parameters.
        /// </summary>
        private void validaMasses()
        {
            try
            {
                XmlElement root = GlobalClass.XmlCalQuadDoc.DocumentElement;
                XmlNode maxMassNode = root.SelectSingleNode("Qcal_Config/Q_System_Max_Mass");
                XmlNode minMassNode = root.SelectSingleNode("Qcal_Config/Q_System_Min_Mass");
                double qmax = Convert.ToDouble(maxMassNode.InnerText);
                double qmin = Convert.ToDouble(minMassNode.InnerText);
                double emass = Convert.ToDouble(textBoxEndMass.Text);
                double smass = Convert.ToDouble(textBoxStartMass.Text);
                bool b = false;
                // The XPath is relative to the document, so the root element must be QScan.
                // Otherwise xn is null and the exception is reported by the catch below.
                XmlNode xn = xmlEditScanQuadDoc.SelectSingleNode("QScan");

                // All four checks compare against smass and emass as they were read above, not
                // against values corrected by an earlier check. With qmin 2 and qmax 1000, an end
                // of 1200 becomes 1000 and a start of 1000 becomes 999. A start of 0 becomes 2,
                // and an end of 2 becomes 3.
                if (qmax < emass)
                {
                    textBoxEndMass.Text = xn.SelectSingleNode("EndMass").InnerText = qmax.ToString();
                    b = true;
                }
                // The start is kept at least 1 below the system maximum, so a full-range scan near
                // the top still has width.
                if (smass > qmax - 1.0)
                {
                    textBoxStartMass.Text = xn.SelectSingleNode("StartMass").InnerText = (qmax - 1.0).ToString();
                    b = true;
                }
                if (qmin > smass)
                {
                    textBoxStartMass.Text = xn.SelectSingleNode("StartMass").InnerText = qmin.ToString();
                    b = true;
                }
                // The end is kept at least 1 above the system minimum, mirroring the start limit.
                if (qmin + 1.0 > emass)
                {
                    textBoxEndMass.Text = xn.SelectSingleNode("EndMass").InnerText = (qmin + 1.0).ToString();
                    b = true;
                }
                if (b)
                {
                    Console.Beep();
                    MessageBox.Show("One or both masses were out of range in the Quad Scan Setup.\n"+
                        "This has been corrected.",
                        "Selnotor Quad Scan Setup Dialog Information", 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Information);
                    // The edit copy was changed here but the global document was not, so Apply is
                    // enabled to let the user push the corrected masses.
                    buttonApplyScan.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: validaMasses() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Init all controls with the quad scan settings
        /// </summary>
        private void initScanCtrlsWithNewScan()
        {
            try
            {
                XmlNode xn = xmlEditScanQuadDoc.SelectSingleNode("QScan");
                textBoxStartMass.Text = xn.SelectSingleNode("StartMass").InnerText;
                textBoxEndMass.Text = xn.SelectSingleNode("EndMass").InnerText;
                checkBoxInvertSig.Checked = xn.SelectSingleNode("Invert").InnerText == "true";
                textBoxBaseLine.Text = xn.SelectSingleNode("Baseline").InnerText;
                textBoxPntsMz.Text = xn.SelectSingleNode("PointsMz").InnerText;
                textBoxSampleRate.Text = xn.SelectSingleNode("SampleRate").InnerText;
                textBoxOverSample.Text = xn.SelectSingleNode("Oversample").InnerText;
                textBoxScanTime.Text = xn.SelectSingleNode("ScanTime").InnerText;
                textBoxPreScan.Text = xn.SelectSingleNode("PreScan").InnerText;
                textBoxPostScan.Text = xn.SelectSingleNode("PostScan").InnerText;
                textBoxFlightDelay.Text = xn.SelectSingleNode("FlightDelay").InnerText;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: initScanCtrlsWithNewScan() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called when user wants to load a new scan quad settings file. Get the file and save it to
        /// the tmpScanQuadFile - we are editing a copy of the global scanquad file. When the user clicks on
        /// "Ok" or "Apply" we write it to the global.
        /// </summary>
        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                // A path without a backslash or slash gives -1 here, and Substring then throws.
                // That exception is reported by the catch below.
                int i = tmpScanFile.LastIndexOfAny(new[] { '\\', '/' });
                ofd.InitialDirectory = tmpScanFile.Substring(0, i);
                ofd.DefaultExt = ".scnq";
                ofd.FileName = tmpScanFile;
                ofd.Filter = "Scan files (*.scnq)|*.scnq|All files (*.*)|*.*";
                if (ofd.ShowDialog() != DialogResult.OK)
                    return;
                // A file that fails to load leaves the edit copy and its name as they were.
                XmlDocument loadedScanDoc = new XmlDocument();
                loadedScanDoc.Load(ofd.FileName);
                tmpScanFile = ofd.FileName;
                xmlEditScanQuadDoc = loadedScanDoc;
                initScanCtrlsWithNewScan();
                // The loaded file replaces only the edit copy, so it differs from the live
                // settings until Apply is clicked.
                buttonApplyScan.Enabled = true;
                // validaMasses runs after the controls are filled, because it reads the masses
                // from the text boxes.
                validaMasses();
                setEditingFileName(tmpScanFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: loadToolStripMenuItem_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called when the user wants to save the settings. Save the temporary editing file, don't touch
        /// the global one.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This writes only the edit copy to the current editing file. The global document and
            // the live scan are unchanged, and this handler has no error handling of its own.
            xmlEditScanQuadDoc.Save(tmpScanFile);
        }

        /// <summary>
        /// Called when the user wants to save the file as something else. Update the tmp file because the global
        /// hasn't been updated - the user has to click "Apply" for that to happen.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                int i = tmpScanFile.LastIndexOfAny(new[] { '\\', '/' });
                sfd.InitialDirectory = tmpScanFile.Substring(0, i);
                sfd.DefaultExt = ".scnq";
                sfd.FileName = tmpScanFile;
                string s = tmpScanFile.Substring(0, tmpScanFile.LastIndexOfAny(new[] { '\\', '/' }));
                sfd.InitialDirectory = s;
                sfd.Filter = "Scan quad files (*.scnq)|*.scnq|All files (*.*)|*.*";
                if (sfd.ShowDialog() != DialogResult.OK)
                    return;
                xmlEditScanQuadDoc.Save(sfd.FileName);
                // A new file name makes the editing file differ from the global setup path, so
                // Apply is enabled to let that path be adopted.
                if (tmpScanFile != sfd.FileName)
                {
                    tmpScanFile = sfd.FileName;
                    setEditingFileName(sfd.FileName);
                    buttonApplyScan.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: saveAsToolStripMenuItem_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is called when the text box leaves focus. If the contents are changed, do a validation on the
        /// text and, if it passes validation, update state.
        /// </summary>
        private void textBoxStartMass_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                XmlNode xmlnStartMass = xmlRoot.SelectSingleNode("//QScan/StartMass");
                // An unchanged value returns early, so simply tabbing through the box does not
                // enable Apply.
                if (xmlnStartMass.InnerText == textBoxStartMass.Text)
                    return;
                double start;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxStartMass, out start))
                    return;

                // Make sure the new entry is in range
                XmlNode xmlnMin = GlobalClass.XmlCalQuadDoc.SelectSingleNode("//Q_Cal/Qcal_Config/Q_System_Min_Mass");
                // The start is clamped to the calibration range [min, max]. The stricter one-unit
                // margin near the maximum is enforced only by validaMasses.
                if (start< Double.Parse(xmlnMin.InnerText))
                    textBoxStartMass.Text = xmlnMin.InnerText;
                XmlNode xmlnMax = GlobalClass.XmlCalQuadDoc.SelectSingleNode("//Q_Cal/Qcal_Config/Q_System_Max_Mass");
                if (start > Double.Parse(xmlnMax.InnerText))
                    textBoxStartMass.Text = xmlnMax.InnerText;
                xmlnStartMass.InnerText = textBoxStartMass.Text;
                buttonApplyScan.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxStartMass_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is called when the text box leaves focus. If the contents are changed, do a validation on the
        /// text and, if it passes validation, update state.
        /// </summary>
        private void textBoxEndMass_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                XmlNode xmlnEndMass = xmlRoot.SelectSingleNode("//QScan/EndMass");
                if (xmlnEndMass.InnerText == textBoxEndMass.Text)
                    return;
                double end;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxEndMass, out end))
                    return;
                // Make sure the new entry is in range
                XmlNode xmlnMax = GlobalClass.XmlCalQuadDoc.SelectSingleNode("//Q_Cal/Qcal_Config/Q_System_Max_Mass");
                // The end is clamped to the calibration range. Its order relative to the start is
                // fixed only when applyScan swaps reversed masses.
                if (end > Double.Parse(xmlnMax.InnerText))
                    textBoxEndMass.Text = xmlnMax.InnerText;
                XmlNode xmlnMin = GlobalClass.XmlCalQuadDoc.SelectSingleNode("//Q_Cal/Qcal_Config/Q_System_Min_Mass");
                if (end < Double.Parse(xmlnMin.InnerText))
                    textBoxEndMass.Text = xmlnMin.InnerText;
                xmlnEndMass.InnerText = textBoxEndMass.Text;
                buttonApplyScan.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxEndMass_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// If the check box has changed, update the Invert ctrl
        /// </summary>
        private void checkBoxInvertSig_CheckStateChanged(object sender, EventArgs e)
        {
            XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
            XmlNode xmlnInvert = xmlRoot.SelectSingleNode("//QScan/Invert");
            // The text is stored as lowercase "true" or "false", matching the comparison in
            // initScanCtrlsWithNewScan.
            xmlnInvert.InnerText = checkBoxInvertSig.Checked ? "true" : "false";
            buttonApplyScan.Enabled = true;
        }

        /// <summary>
        /// This is called when the text box leaves focus. If the contents are changed, do a validation on the
        /// text and, if it passes validation, update state.
        /// </summary>
        private void textBoxBaseLine_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                XmlNode xmlnBaseline = xmlRoot.SelectSingleNode("//QScan/Baseline");
                if (xmlnBaseline.InnerText == textBoxBaseLine.Text)
                    return;
                double bl;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxBaseLine, out bl))
                    return;
                xmlnBaseline.InnerText = textBoxBaseLine.Text;
                buttonApplyScan.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxBaseLine_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is called when the text box leaves focus. If the contents are changed, do a validation on the
        /// text and, if it passes validation, update state.
        /// </summary>
        private void textBoxPntsMz_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                XmlNode xmlnPointsMz = xmlRoot.SelectSingleNode("//QScan/PointsMz");
                if (xmlnPointsMz.InnerText == textBoxPntsMz.Text)
                    return;
                int intVal;
                if (!GlobalClass.ValidateTxtBoxForInt(textBoxPntsMz, out intVal))
                    return;
                // Values below 1 are raised to 1, so there is at least one point per m/z.
                if (intVal<1)
                    textBoxPntsMz.Text = "1";
                xmlnPointsMz.InnerText = textBoxPntsMz.Text;
                buttonApplyScan.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxPntsMz_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is called when the text box leaves focus. If the contents are changed, do a validation on the
        /// text and, if it passes validation, update state.
        /// </summary>
        private void textBoxSampleRate_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                XmlNode xmlnSampleRate = xmlRoot.SelectSingleNode("//QScan/SampleRate");
                if (xmlnSampleRate.InnerText == textBoxSampleRate.Text)
                    return;
                int intVal;
                if (!GlobalClass.ValidateTxtBoxForInt(textBoxSampleRate, out intVal))
                    return;
                // The sample rate is clamped to 1000 through 100000 samples per second. For
                // example, 500 becomes 1000 and 250000 becomes 100000.
                if (intVal<1000)
                    textBoxSampleRate.Text = "1000";
                if (intVal>100000)
                    textBoxSampleRate.Text = "100000";
                xmlnSampleRate.InnerText = textBoxSampleRate.Text;
                buttonApplyScan.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxSampleRate_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is called when the text box leaves focus. If the contents are changed, do a validation on the
        /// text and, if it passes validation, update state.
        /// </summary>
        private void textBoxOverSample_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                XmlNode xmlnOverSample = xmlRoot.SelectSingleNode("//QScan/Oversample");
                if (xmlnOverSample.InnerText == textBoxOverSample.Text)
                    return;
                int intVal;
                if (!GlobalClass.ValidateTxtBoxForInt(textBoxOverSample, out intVal))
                    return;
                if (intVal < 1)
                    textBoxOverSample.Text = "1";
                xmlnOverSample.InnerText = textBoxOverSample.Text;
                buttonApplyScan.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxOverSample_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is called when the text box leaves focus. If the contents are changed, do a validation on the
        /// text and, if it passes validation, update state.
        /// </summary>
        private void textBoxScanTime_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                XmlNode xmlnScanTime = xmlRoot.SelectSingleNode("//QScan/ScanTime");
                if (xmlnScanTime.InnerText == textBoxScanTime.Text)
                    return;
                double newScanTime;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxScanTime, out newScanTime))
                    return;
                // Any value of 0.1 s or less, including zero and negatives, is stored as 0.1.
                if (newScanTime <= 0.1)
                    textBoxScanTime.Text = "0.1";
                xmlnScanTime.InnerText = textBoxScanTime.Text;
                buttonApplyScan.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxScanTime_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is called when the text box leaves focus. If the contents are changed, do a validation on the
        /// text and, if it passes validation, update state.
        /// </summary>
        private void textBoxPreScan_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                XmlNode xmlnPreScan = xmlRoot.SelectSingleNode("//QScan/PreScan");
                if (xmlnPreScan.InnerText == textBoxPreScan.Text)
                    return;
                int intVal;
                if (!GlobalClass.ValidateTxtBoxForInt(textBoxPreScan, out intVal))
                    return;
                // A negative pre-scan count is raised to 0. The same rule applies to post-scan.
                if (intVal < 0)
                    textBoxPreScan.Text = "0";
                xmlnPreScan.InnerText = textBoxPreScan.Text;
                buttonApplyScan.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxPreScan_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is called when the text box leaves focus. If the contents are changed, do a validation on the
        /// text and, if it passes validation, update state.
        /// </summary>
        private void textBoxPostScan_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                XmlNode xmlnPostScan = xmlRoot.SelectSingleNode("//QScan/PostScan");
                if (xmlnPostScan.InnerText == textBoxPostScan.Text)
                    return;
                int intVal;
                if (!GlobalClass.ValidateTxtBoxForInt(textBoxPostScan, out intVal))
                    return;
                if (intVal < 0)
                    textBoxPostScan.Text = "0";
                xmlnPostScan.InnerText = textBoxPostScan.Text;
                buttonApplyScan.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxPostScan_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is called when the text box leaves focus. If the contents are changed, do a validation on the
        /// text and, if it passes validation, update state.
        /// </summary>
        private void textBoxFlightDelay_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditScanQuadDoc.DocumentElement;
                XmlNode xmlnFlightDelay = xmlRoot.SelectSingleNode("//QScan/FlightDelay");
                if (xmlnFlightDelay.InnerText == textBoxFlightDelay.Text)
                    return;
                int intVal;
                if (!GlobalClass.ValidateTxtBoxForInt(textBoxFlightDelay, out intVal))
                    return;
                // Unlike the other fields, an out-of-range flight delay is not clamped. The edit
                // copy keeps its old value and focus returns to the box for correction. The valid
                // range is 0 to 10000 microseconds.
                if (intVal < 0 || intVal > 10000)
                {
                    // Notify the user so he/she can correct the entry.
                    Console.Beep();
                    // Position the cursor for an edit
                    textBoxFlightDelay.Focus();
                    return;
                }
                xmlnFlightDelay.InnerText = textBoxFlightDelay.Text;
                buttonApplyScan.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxFlightDelay_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This method is called when the user hits the enter key in the textbox.
        /// The important thing here is to swallow the key so no beep is produced.
        /// </summary>
        private void anyTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Pressing Return moves focus to the next control, which raises Leave on this box
                // and so runs its validation.
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    Control ctrl = GetNextControl((Control)sender, true);
                    if (ctrl != null)
                    {
                        // Labels are skipped so that focus lands on a control that can take input.
                        // The loop ends when no further control exists.
                        while (ctrl is Label && ctrl != null)
                            ctrl = GetNextControl(ctrl, true);
                        if (ctrl != null)
                            ctrl.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: anyTextBox_KeyUp() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called when the "OK" button is clicked. Apply any pending changes, then hide the form.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // An enabled Apply button means there are unapplied edits, so OK applies them before
            // hiding the form.
            if (buttonApplyScan.Enabled) // then user has made a change and should have clicked apply
            {
                applyScan();
            }
            this.Visible = false;
        }

        /// <summary>
        /// Called when the "Apply" button is clicked. Take the values in the controls and update the xmlEditScanQuadDoc xml doc.
        /// If the start mass is greater than the end mass, reverse them.
        /// Save the data to the scanfile
        /// </summary>
        private void buttonApplyScan_Click(object sender, EventArgs e)
        {
            applyScan();
        }

        /// <summary>
        /// When the cancel button is clicked, reload the file and don't do any more editing.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancel throws away the edit copy by reloading it from the global document and
                // restoring the global file path.
                xmlEditScanQuadDoc.LoadXml(GlobalClass.XmlScanQuadDoc.InnerXml);
                tmpScanFile = GlobalClass.caScanQuadSetupPathName.TrimEnd('\0');
                // A visible change label means the quad test form changed a value. In that case
                // Apply stays enabled after cancelling, so that change can still be applied.
                if (!labelQuadCtrlChanged.Visible) // that is, not set by quad form on cancel
                    buttonApplyScan.Enabled = false;
                setEditingFileName(tmpScanFile);
                initScanCtrlsWithNewScan();
                validaMasses();
                this.Visible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: buttonCancel_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// If something in our editor has changed, ask the user if they want to save.
        /// </summary>
        public void CheckForScanSave()
        {
            try
            {
                // if the user has changed something but not clicked "Apply", ask the user if he/she wants to save instead of applying
                if (buttonApplyScan.Enabled && !labelQuadCtrlChanged.Visible)
                {
                    DialogResult dr = MessageBox.Show(this, "The Quad Scan file has changed. Would you like to save it?", "Selnotor", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        SaveFileDialog sfd = new SaveFileDialog();
                        sfd.DefaultExt = ".scnq";
                        sfd.FileName = tmpScanFile;
                        string s = tmpScanFile.Substring(0, tmpScanFile.LastIndexOfAny(new[] { '\\', '/' }));
                        sfd.InitialDirectory = s;
                        sfd.Filter = "Scan quad files (*.scnq)|*.scnq|All files (*.*)|*.*";
                        if (sfd.ShowDialog() != DialogResult.OK)
                            return;
                        // The chosen file becomes the global setup path before the global document
                        // is saved to it.
                        GlobalClass.caScanQuadSetupPathName = sfd.FileName;
                        // Only the reload is done under the lock. The save that follows runs
                        // outside it.
                        lock (GlobalClass.XmlScanQuadDoc)
                        {
                            GlobalClass.XmlScanQuadDoc.LoadXml(xmlEditScanQuadDoc.InnerXml);
                        }
                        GlobalClass.XmlScanQuadDoc.Save(GlobalClass.caScanQuadSetupPathName.Trim('\0'));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: CheckForScanSave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called from the mass view form when a new baseline has been chosen. Update the ctrl on this form.
        /// </summary>
        /// <param name="newbaseline">The new baseline to use</param>
        public void UpdateBaseline(string newbaseline)
        {
            // The text box and, once the dialog has loaded it, the Baseline node in the edit copy are
            // both updated here, and Apply is enabled.
            textBoxBaseLine.Text = newbaseline;
            if (tmpScanFile != null)   // not opened yet: Load reads the new baseline from the scan
                xmlEditScanQuadDoc.DocumentElement.SelectSingleNode("//QScan/Baseline").InnerText = newbaseline;
            buttonApplyScan.Enabled = true;
        }
    }
}
