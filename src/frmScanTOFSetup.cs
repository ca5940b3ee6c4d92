/*
 * Drives a TOF scan setup dialog that edits a private copy of the shared scan XML document and
 * commits it to GlobalClass.XmlScanTOFDoc only on Apply or OK. The constructor copies the shared
 * document, fills the sample-rate list and calls initCtrlsWithNewTOFScan, which reads, clamps and
 * formats each node into the controls. After that, Leave, CheckedChanged and selection handlers
 * write each edit back into the copy and enable the Apply button, which also serves as the
 * unsaved-changes flag. applyScan copies the edited XML into the shared document under a lock,
 * corrects cross-field limits with ValidateTOFScanParameters, saves to the current path and
 * reloads the result into the copy and the controls. The File menu loads and saves the copy
 * directly, Cancel discards it by recopying the shared document, and closing the window only hides
 * it, so the same instance and its edits persist.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments;
using NationalInstruments.ModularInstruments.Scope;

namespace Selnotor
{
    public partial class frmScanTOFSetup : Form
    {
        /// <summary>
        /// Main form handed to the constructor.
        /// </summary>
        private frmMain dlgMain;
        /// <summary>
        /// Working copy of the scan document; every control handler edits this, and the shared
        /// GlobalClass.XmlScanTOFDoc changes only in applyScan or CheckForScanSave.
        /// </summary>
        private XmlDocument xmlEditScanTOFDoc;
        /// <summary>
        /// Path of the file being edited. It can differ from GlobalClass.caScanTOFSetupPathName
        /// after Load or Save As, and becomes the global path on the next apply.
        /// </summary>
        private string tmpScanTofFl;

        //Utility functions
        private void setEditingFlName(string flName)
        {
            // The label shows the path with an "Editing: " prefix; callers pass the path already
            // stripped of trailing NUL characters.
            labelFlName.Text = "Editing: " + flName;
        }

        /// <summary>
        /// Clamps a mass in place and returns true only if it was already in range. The lower bound
        /// is 0.1. The upper bound is the mass whose flight time equals one trigger period, taken
        /// from the frequency box rather than the XML, so it follows unapplied frequency edits.
        /// </summary>
        bool rangeChkMass(ref double mass)
        {
            double massIn = mass;

            // Should not be zero or negative
            if (mass < 0.1)
            {
                mass = 0.1;
            }
            // Example: a box reading 10000 gives 1/10000*1e9 = 100000, the period in nanoseconds,
            // which TimetoMass turns into the largest mass. If the box does not validate as a
            // double, only the 0.1 floor applies.
            double freq;
            if (GlobalClass.ValidateTxtBoxForDouble(textBoxFreq, out freq))
            {
                // Must not exceed spectrum length
                double maxMass = GlobalClass.TimetoMass(1/freq*1e9);
                if (mass > maxMass) mass = maxMass;
            }

            // Exact comparison with the input, so any clamping at either end reports false, and
            // callers OR the negation into their clipped flags.
            return (mass == massIn);
        }
        string formatMass(double mass)
        {
            // Three decimals, e.g. 12.3456 becomes "12.346"; the Leave handler writes this same
            // text to the node, so box and node stay textually equal afterwards.
            return string.Format("{0:0.000}", mass);
        }

        bool rangeChkDataColDelay(ref double dataColDelay)
        {
            // Clamps to 0 through 1e9. With the box labelled in microseconds, that upper limit is
            // 1000 seconds.
            double dataColDelayIn = dataColDelay;

            // 0<= dataColDelay <= 1000 sec
            if (dataColDelay < 0.0)
                dataColDelay = 0.0;
            // Values above the limit are set to exactly 1e9, so 2e9 comes back as 1e9 and the
            // method returns false.
            if (dataColDelay > 1000000000.0)
                dataColDelay = 1000000000.0;

            return (dataColDelayIn == dataColDelay);
        }
        string formatDataColDelay(double dataColDelay)
        {
            return string.Format("{0:0.000}", dataColDelay);
        }

        /// <summary>
        /// Integer clamp to 1 through 100000, the same ceiling ValidateTOFScanParameters applies
        /// when it recomputes MinSpecLen on apply.
        /// </summary>
        bool rangeChkMinSpecLen(ref int minSpecLen)
        {
            int minSpecLenIn = minSpecLen;

            // 1 <= minSpecLen <= 100000
            if (minSpecLen < 1)
                minSpecLen = 1;
            if (minSpecLen > 100000)
                minSpecLen = 100000;

            return(minSpecLen == minSpecLenIn);
        }

        /// <summary>
        /// Symmetric clamp to plus or minus 10000, in the millivolts the label shows; e.g. -12000
        /// becomes -10000 and the method returns false.
        /// </summary>
        bool rangeChkBaseline(ref double baseline)
        {
            double baselineIn = baseline;

            // -10000 <= baseline <= 10000
            if (baseline < -10000.0)
                baseline = -10000.0;
            if (baseline > 10000.0)
                baseline = 10000.0;

            return (baselineIn == baseline);
        }
        string formatBaseline(double baseline)
        {
            return string.Format("{0:0.000}", baseline);
        }

        /// <summary>
        /// Clamps the burst spectrum count to 0 through 1000; zero is allowed here, while the
        /// stricter ratio limit is applied only in ValidateTOFScanParameters.
        /// </summary>
        bool rangeChkNumSpec(ref int numSpec)
        {
            int numSpecIn = numSpec;

            // 0 <= numSpec <= 1000
            if (numSpec < 0)
                numSpec = 0;
            if (numSpec > 1000)
                numSpec = 1000;

            return (numSpec == numSpecIn);
        }

        /// <summary>
        /// Zero or negative frequencies become 1.0 rather than the nearest bound, so -5 and 0 both
        /// come back as 1.0; anything above 100000 is capped there.
        /// </summary>
        bool rangeChkFrequency(ref double freq)
        {
            double freqIn = freq;

            // 1 <= freq <= 100000
            if (freq <= 0.0)
                freq = 1.0;
            if (freq > 100000.0)
                freq = 100000.0;

            return (freq == freqIn);
        }
        /// <summary>
        /// One decimal, e.g. 2500 becomes "2500.0", matching the text textBoxFreq_Leave writes for
        /// the trigger frequency.
        /// </summary>
        string formatFrequency(double frequency)
        {
            return string.Format("{0:0.0}", frequency);
        }


        /// <summary>
        /// Pulse and delay times in microseconds: zero or negative becomes 0.01 so the time stays
        /// strictly positive, and anything above 1000 is capped at 1000.
        /// </summary>
        bool rangeChkTime(ref double timein)
        {
            double timeIn = timein;

            // 0 < timein <= 1000
            if (timein <= 0.0)
                timein = .01;
            if (timein > 1000.0)
                timein = 1000.0;

            return (timein == timeIn);
        }
        //End of utility functions
        //////////////////////////////

        private void initCtrlsWithNewTOFScan()
        {
            // Any missing node makes InnerText throw a NullReferenceException, and unparseable
            // text throws from Convert; the catch reports it, and the controls after the failing
            // one keep their previous contents.
            try
            {
                // Set when any read value needed correcting, so a single message at the end covers
                // all fields.
                bool isNumClipped = false;
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;

                // Trigger/Frequency
                textBoxFreq.Text = rootElement.SelectSingleNode("Trigger/Frequency").InnerText;

                // Start(min) and End(max) Mass
                double startMass = Convert.ToDouble(rootElement.SelectSingleNode("StartMass").InnerText);
                // The frequency box is filled before the masses because rangeChkMass reads it to
                // find the mass ceiling.
                isNumClipped |= !rangeChkMass(ref startMass);
                // The clamped value goes only into the box; the node keeps the file's text until a
                // Leave handler sees the difference and writes the box back.
                textBoxStartMass.Text = formatMass(startMass);

                double endMass = Convert.ToDouble(rootElement.SelectSingleNode("EndMass").InnerText);
                isNumClipped |= !rangeChkMass(ref endMass);
                textBoxEndMass.Text = formatMass(endMass);

                // Data colection delay
                double dataColDelay = Convert.ToDouble(rootElement.SelectSingleNode("DataCollectDelay").InnerText);
                isNumClipped |= !rangeChkDataColDelay(ref dataColDelay);
                // Same three-decimal format that formatDataColDelay produces.
                textBoxDataColDelay.Text = string.Format("{0:0.000}", dataColDelay);

                // Minimal sampling rate and minimal TOF integration length
                string minSampRate = rootElement.SelectSingleNode("MinSampRate").InnerText;
                // Exact string match against the list, e.g. "250" selects index 3 while "250.0"
                // matches nothing and leaves the selection unchanged. Setting SelectedIndex from
                // code does not raise SelectionChangeCommitted, so this does not write the node or
                // enable Apply.
                for (int i = 0; i < dropListMinSampRate.Items.Count; i++)
                {
                    if (dropListMinSampRate.Items[i].ToString() == minSampRate)
                    {
                        dropListMinSampRate.SelectedIndex = i;
                        break;
                    }
                }

                // No range check; Convert.ToUInt32 throws on negative or fractional text, which
                // ends the fill through the catch.
                uint ptsToAve = System.Convert.ToUInt32(rootElement.SelectSingleNode("PointsToAve").InnerText);
                textBoxPtsToAve.Text = ptsToAve.ToString();

                int minSpecLen = System.Convert.ToInt32(rootElement.SelectSingleNode("MinSpecLen").InnerText);
                isNumClipped |= !rangeChkMinSpecLen(ref minSpecLen);
                textBoxMinSpecLen.Text = minSpecLen.ToString();

                // Baseline
                double baseline = Convert.ToDouble(rootElement.SelectSingleNode("Baseline").InnerText);
                isNumClipped |= !rangeChkBaseline(ref baseline);
                textBoxBaseline.Text = formatBaseline(baseline);

                // Only the exact lowercase "true" checks the box. Assigning Checked raises
                // CheckedChanged when the value changes, which rewrites the node and enables
                // Apply.
                checkBoxInvSig.Checked = rootElement.SelectSingleNode("InvertSignal").InnerText == "true" ? true : false;

                // Any text other than "0", including an empty node, selects input 1.
                if (rootElement.SelectSingleNode("SignalInput").InnerText == "0")
                {
                    radioButton0.Checked = true;
                }
                else
                {
                    radioButton1.Checked = true;
                }

                XmlNode acqInput = rootElement.SelectSingleNode("Trigger/NICardInput");
                // Text other than the three names leaves the previous radio selection untouched,
                // and nothing is flagged.
                switch (acqInput.InnerText)
                {
                    case "TRIG":
                        radioButtonTRIG.Checked = true;
                        break;
                    case "PFI0":
                        radioButtonPFI0.Checked = true;
                        break;
                    case "PFI1":
                        radioButtonPFI1.Checked = true;
                        break;
                }

                // External trigger
                XmlNode selnotorTrigger = rootElement.SelectSingleNode("Trigger/Selnotor/Checked");
                // Only the Selnotor node decides the trigger source here. Any text but "true"
                // selects external and disables the pulse-time box.
                if (selnotorTrigger.InnerText == "true")
                {
                    radioButtonSelnotor.Checked = true;
                    textBoxTPulseTime.Enabled = true;
                }
                else
                {
                    radioButtonExtern.Checked = true;
                    textBoxTPulseTime.Enabled = false;
                }

                // Read and clamped whatever the trigger source is, so the box holds a valid value
                // even while it is disabled.
                double tPulseTime = Convert.ToDouble(rootElement.SelectSingleNode("Trigger/Selnotor/PulseTime").InnerText);
                isNumClipped |= !rangeChkTime(ref tPulseTime);
                textBoxTPulseTime.Text = formatBaseline(tPulseTime);

                // Burst/Continuous mode check boxes
                int numOfSpec = System.Convert.ToInt16(rootElement.SelectSingleNode("Mode/Burst/NumberSpectra").InnerText);
                // ToInt16 throws an OverflowException for text beyond its range, e.g. "40000",
                // before the 0 to 1000 clamp can run.
                isNumClipped |= !rangeChkNumSpec(ref numOfSpec);
                textBoxNumSpec.Text = numOfSpec.ToString();

                double bfreq = Convert.ToDouble(rootElement.SelectSingleNode("Mode/Burst/Frequency").InnerText);
                isNumClipped |= !rangeChkFrequency(ref bfreq);
                textBoxBFrequency.Text = formatFrequency(bfreq);

                double bpulseTime = Convert.ToDouble(rootElement.SelectSingleNode("Mode/Burst/PulseTime").InnerText);
                isNumClipped |= !rangeChkTime(ref bpulseTime);
                textBoxBPulseTime.Text = formatBaseline(bpulseTime);

                double delay = Convert.ToDouble(rootElement.SelectSingleNode("Mode/Burst/Delay").InnerText);
                // A negative delay is only flagged; the value is shown unchanged rather than
                // corrected.
                isNumClipped |= !(delay >= 0.0);
                textBoxDelay.Text = formatBaseline(delay);

                // Only the Continuous node is consulted; anything other than "true" selects burst
                // mode, whatever Burst/Checked holds.
                XmlNode mode = rootElement.SelectSingleNode("Mode/Continuous/Checked");
                if (mode.InnerText == "true")
                {
                    radioButtonConMode.Checked = true;
                    // These three assignments leave textBoxDelay alone, but the mode radio
                    // handlers raised by the Checked change above toggle all four boxes.
                    textBoxNumSpec.Enabled = textBoxBFrequency.Enabled = textBoxBPulseTime.Enabled = false;
                }
                else
                {
                    radioButtonBurstMode.Checked = true;
                    textBoxNumSpec.Enabled = textBoxBFrequency.Enabled = textBoxBPulseTime.Enabled = true;
                }

                // The corrected values are in the boxes only; applying or leaving each box is what
                // writes them into the XML.
                if (isNumClipped)
                {
                    Console.Beep();
                    MessageBox.Show("One or more range checks failed for edit box values and have been auto corrected. Please be sure to examine the values for correctness and apply new values if necessary before exiting the Selnotor application.",
                        "Selnotor TOF Scan Setup Dialog Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // Still -1 only if no list entry has ever been selected on this instance.
                if (dropListMinSampRate.SelectedIndex == -1)
                {
                    Console.Beep();
                    MessageBox.Show("The value for minium sample rate in the XML was not a legal value.\nPlease select a value from the minimum sample rate drop list in the TOF Scan Setup dialog before exiting the program.",
                        "Selnotor TOF Scan Setup Dialog Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "initCtrlsWithNewTOFScan() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Commits the working copy: shared document, global path, validation, file save, then
        /// reload into the copy and controls. On any exception the catch reports it and Apply stays
        /// enabled, since the line that clears it is never reached.
        /// </summary>
        private void applyScan() 
        {
            try
            {
                // Other code locks the same shared document object, so the copy, validation and
                // save happen as one step from its point of view.
                lock (GlobalClass.XmlScanTOFDoc)
                {
                    // Replaces the shared document's content with the edited XML text rather than
                    // sharing the working object.
                    GlobalClass.XmlScanTOFDoc.LoadXml(xmlEditScanTOFDoc.InnerXml);
                    // in case use has entered different path after opening TOF Scan dialog box
                    GlobalClass.caScanTOFSetupPathName = tmpScanTofFl;
                    // Must run after the copy and before Save so the file on disk holds the
                    // corrected values; it edits the shared document, not the working copy.
                    ValidateTOFScanParameters();

                    // saved into the newly created and saved file
                    GlobalClass.XmlScanTOFDoc.Save(tmpScanTofFl);
                    // Brings the validation corrections back into the working copy so later edits
                    // start from them.
                    xmlEditScanTOFDoc.LoadXml(GlobalClass.XmlScanTOFDoc.InnerXml);
                }

                // Refills the boxes from the corrected copy. Its radio and check assignments can
                // fire handlers that enable Apply, which is why Apply is cleared only afterwards.
                initCtrlsWithNewTOFScan();
                buttonApply.Enabled = false;
                // With no scan object there is nothing to notify; the new settings still reach the
                // shared document and the file.
                if (GlobalClass.TOFScan != null)
                {
                    // Parsed from the box text, which the refill just set from the PointsToAve
                    // node; text that is not an unsigned integer throws into the catch.
                    GlobalClass.TOFScan.SpecNumAve = System.Convert.ToUInt32(textBoxPtsToAve.Text);
                    GlobalClass.TOFScan.HasNewPara = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: applyScan() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enforces limits that involve more than one field, writing corrections straight into the
        /// shared document's nodes. Any exception is reported and swallowed, so applyScan goes on
        /// to save whatever the document holds by then.
        /// </summary>
        private void ValidateTOFScanParameters()
        {
            try
            {
                XmlElement rootElement = GlobalClass.XmlScanTOFDoc.DocumentElement;
                // These lookups use "//TOFScan/..." paths, unlike the relative paths elsewhere, so
                // they need a TOFScan element in the document.
                double startMass = Double.Parse(rootElement.SelectSingleNode("//TOFScan/StartMass").InnerText);
                double endMass = Double.Parse(rootElement.SelectSingleNode("//TOFScan/EndMass").InnerText);
                // Parsed as an integer, which the list values like "250" satisfy; text with a
                // decimal point throws into the catch.
                double minSampRate = Int32.Parse(rootElement.SelectSingleNode("//TOFScan/MinSampRate").InnerText);
                double freq = Double.Parse(rootElement.SelectSingleNode("//TOFScan/Trigger/Frequency").InnerText);
                double tpulse = Double.Parse(rootElement.SelectSingleNode("//TOFScan/Trigger/Selnotor/PulseTime").InnerText);
                int numSpec = Int32.Parse(rootElement.SelectSingleNode("//TOFScan/Mode/Burst/NumberSpectra").InnerText);
                double bfreq = Double.Parse(rootElement.SelectSingleNode("//TOFScan/Mode/Burst/Frequency").InnerText);
                double bpulse = Double.Parse(rootElement.SelectSingleNode("//TOFScan/Mode/Burst/PulseTime").InnerText);

                // Must not exceed spectrum length in time
                double startTime = GlobalClass.MasstoTime(startMass);
                double endTime = GlobalClass.MasstoTime(endMass);
                // Time span between the two masses, on the same nanosecond scale that rangeChkMass
                // feeds to TimetoMass.
                double specLen = endTime - startTime;

                // Must not exceed max time integration
                int minSpecLen = (int)((specLen * minSampRate * 1e6) / 1e9 + .5);
                // Sample count = span in ns * rate in MS/s * 1e6 / 1e9, rounded by adding 0.5
                // before truncation. Example: 200000 ns at 1000 MS/s gives 200000 samples, above
                // the 100000 cap.
                if (minSpecLen > 100000)
                {
                    minSpecLen = 100000;
                    // Moves the end mass back so the span holds exactly the capped count: in the
                    // example, startTime + 100000 / 1e9 * 1e9 = startTime + 100000 ns.
                    endMass = GlobalClass.TimetoMass(startTime + (minSpecLen / (minSampRate * 1e6)) * 1e9);
                    rootElement.SelectSingleNode("//TOFScan/EndMass").InnerText = formatMass(endMass);
                }
                // Written on every apply, so whatever the MinSpecLen box held is replaced by this
                // computed value.
                rootElement.SelectSingleNode("//TOFScan/MinSpecLen").InnerText = minSpecLen.ToString();

                // PulseTime must be less than 1/Frequency
                if (tpulse >= 1e6 / freq)
                {
                    // 1e6/freq is the period in microseconds. Example: at 10000 Hz the period is
                    // 100 us, so a 150 us pulse becomes 99.99.
                    tpulse = 1e6 / freq - .01;
                    rootElement.SelectSingleNode("//TOFScan/Trigger/Selnotor/PulseTime").InnerText = formatBaseline(tpulse);
                }

                // The burst frequency may not be below the trigger frequency; e.g. 500 with a
                // trigger of 1000 is raised to 1000.0.
                if (bfreq < freq)
                {
                    bfreq = freq;
                    rootElement.SelectSingleNode("//TOFScan/Mode/Burst/Frequency").InnerText = formatFrequency(bfreq);
                }

                // At most three quarters of the burst-to-trigger ratio. Example: trigger 1000 Hz
                // and burst 10000 Hz give a ratio of 10, so 20 spectra become (int)7.5 = 7.
                if (numSpec > (bfreq/freq)*.75)
                {
                    numSpec = (int)((bfreq / freq) * 0.75);
                    // The 1.0 floor changes only the local value used by the burst pulse check
                    // below; the Frequency node is not rewritten here.
                    if (bfreq < 1.0)
                        bfreq = 1.0;
                    rootElement.SelectSingleNode("//TOFScan/Mode/Burst/NumberSpectra").InnerText = numSpec.ToString();
                }
                // bPulseTime must be less than 1/Frequency
                if (bpulse >= 1e6 / bfreq)
                {
                    // Same rule as the trigger pulse: at a burst frequency of 20000 Hz the period
                    // is 50 us, so a 60 us pulse becomes 49.99.
                    bpulse = 1e6 / bfreq - 0.01;
                    rootElement.SelectSingleNode("//TOFScan/Mode/Burst/PulseTime").InnerText = formatBaseline(bpulse);
                }
            }
            catch (Exception ex)
            {
                // The caller is not told of the failure, so any nodes already corrected stay
                // corrected and the rest keep their values.
                MessageBox.Show(this, "Error: ValidateTOFScanParameters() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Offers to save unapplied edits. Unlike applyScan, no cross-field validation runs, and
        /// Apply is not cleared afterwards.
        /// </summary>
        public void CheckForScanSave()
        {
            try
            {
                // Apply being enabled is the only sign that the working copy differs from what was
                // last applied.
                if (buttonApply.Enabled)
                {
                    DialogResult result = MessageBox.Show(this, "The TOF Scan file has changed. Would you like to save it?", "Selnotor", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        // Open Save dialog box
                        SaveFileDialog saveFileDlg = new SaveFileDialog();
                        saveFileDlg.DefaultExt = ".scntof";
                        // The dialog starts at the file being edited, not the global path.
                        saveFileDlg.FileName = tmpScanTofFl;

                        // The folder is split at the last backslash or '/' (Mono's file dialogs
                        // give '/').
                        string folderName = tmpScanTofFl.Substring(0, tmpScanTofFl.LastIndexOfAny(new[] { '\\', '/' }));
                        // If tmpScanTofFl has no separator, LastIndexOfAny returns -1 and the
                        // Substring above throws, which the catch reports before any dialog opens.
                        saveFileDlg.InitialDirectory = @folderName;
                        saveFileDlg.Filter = "Scan TOF files (*.scntof)|*.scntof|All files (*.*)|*.*";
                        // Cancelling the file dialog saves nothing and leaves the shared document
                        // unchanged.
                        if (saveFileDlg.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        // The chosen path becomes the global one immediately, while tmpScanTofFl
                        // and the label keep the older name.
                        GlobalClass.caScanTOFSetupPathName = saveFileDlg.FileName;
                        lock (GlobalClass.XmlScanTOFDoc)
                        {
                            GlobalClass.XmlScanTOFDoc.LoadXml(xmlEditScanTOFDoc.InnerXml);
                        }
                        // The save runs after the lock is released, and trailing NUL characters
                        // are trimmed from the path first.
                        GlobalClass.XmlScanTOFDoc.Save(GlobalClass.caScanTOFSetupPathName.Trim('\0'));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: CheckForScanSave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// InitializeComponent runs outside the try, so only the setup after it is reported through
        /// the message box.
        /// </summary>
        public frmScanTOFSetup(frmMain MainIn)
        {
            InitializeComponent();

            try
            {
                dlgMain = MainIn;
                xmlEditScanTOFDoc = new XmlDocument();
                // The working copy starts as a text copy of the shared document, so edits do not
                // touch the shared one.
                xmlEditScanTOFDoc.LoadXml(GlobalClass.XmlScanTOFDoc.InnerXml);

                // Populate drop list for minimal spectrum length
                dropListMinSampRate.Items.Add("1000");
                dropListMinSampRate.Items.Add("500");
                dropListMinSampRate.Items.Add("333");
                dropListMinSampRate.Items.Add("250");
                dropListMinSampRate.Items.Add("200");
                dropListMinSampRate.Items.Add("167");
                dropListMinSampRate.Items.Add("143");
                dropListMinSampRate.Items.Add("125");
                dropListMinSampRate.Items.Add("111");
                dropListMinSampRate.Items.Add("100");
                dropListMinSampRate.Items.Add("10");
                dropListMinSampRate.Items.Add("1");

                // Must follow the list fill, because initCtrlsWithNewTOFScan selects the sample
                // rate by matching these item strings.
                initCtrlsWithNewTOFScan();

                // Find the directory where the last open file has resided.
                tmpScanTofFl = GlobalClass.caScanTOFSetupPathName.TrimEnd('\0');
                // TrimEnd removes trailing NUL characters from the global path before it is stored
                // and shown.
                setEditingFlName(GlobalClass.caScanTOFSetupPathName.TrimEnd('\0'));
                // Cleared after the fill, because the radio and check assignments inside it fire
                // handlers that enable Apply.
                buttonApply.Enabled = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: frmScanTOFSetup() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void frmScanTOFSetup_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closing is turned into hiding, so the instance and its working copy survive until it is
        /// shown again.
        /// </summary>
        private void frmScanTOFSetup_FormClosing(object sender, FormClosingEventArgs e)
        {
            Visible = false;
            e.Cancel = true;
        }
        /// <summary>
        /// Loads a file into the working copy only; the shared document changes when the user
        /// applies.
        /// </summary>
        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Open saved file dialog box
                OpenFileDialog openFileDlg = new OpenFileDialog();

                // The current file name is split the same way.
                int lastBackSlashIdx = tmpScanTofFl.LastIndexOfAny(new[] { '\\', '/' });
                // Throws if the current path has no separator (index -1), which the catch reports.
                string folderName = tmpScanTofFl.Substring(0, lastBackSlashIdx);

                openFileDlg.InitialDirectory = @folderName;
                openFileDlg.DefaultExt = ".scntof";
                openFileDlg.FileName = tmpScanTofFl;
                openFileDlg.Filter = "Scan TOF files (*.scntof)|*.scntof|All files (*.*)|*.*";
                if (openFileDlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // Parsing into a separate document first means a file that fails to load leaves
                // the current working copy untouched.
                XmlDocument loadedDoc = new XmlDocument();
                loadedDoc.Load(openFileDlg.FileName);
                xmlEditScanTOFDoc = loadedDoc;
                // The loaded values are clamped into the boxes but not checked across fields until
                // apply.
                initCtrlsWithNewTOFScan();
                // Enabled even if the file matches the shared document, since the loaded path has
                // yet to become the global one.
                buttonApply.Enabled = true;
                // Set after the fill, so a failure while filling leaves the previous path in
                // place.
                tmpScanTofFl = openFileDlg.FileName;
                setEditingFlName(openFileDlg.FileName);
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: loadToolStripMenuItem_Click() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the working copy as it stands, without applying or validating it and without
        /// clearing Apply. There is no try/catch, so a write error leaves this handler unhandled.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            xmlEditScanTOFDoc.Save(tmpScanTofFl);
        }

        /// <summary>
        /// Saves the working copy under a chosen name; applying later makes that name the global
        /// path.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Open saved file dialog box
                SaveFileDialog saveFileDlg = new SaveFileDialog();

                int lastBackSlashIdx = tmpScanTofFl.LastIndexOfAny(new[] { '\\', '/' });
                string folderName = tmpScanTofFl.Substring(0, lastBackSlashIdx);

                saveFileDlg.InitialDirectory = @folderName;
                saveFileDlg.DefaultExt = ".scntof";
                saveFileDlg.FileName = GlobalClass.caScanTOFSetupPathName.TrimEnd('\0');

                // This second folder comes from the global path and keeps its trailing separator
                // (the +1), and it replaces the folder computed from tmpScanTofFl above.
                folderName = saveFileDlg.FileName.Substring(0, saveFileDlg.FileName.LastIndexOfAny(new[] { '\\', '/' }) + 1);
                saveFileDlg.InitialDirectory = @folderName;

                saveFileDlg.Filter = "Scan TOF files (*.scntof)|*.scntof|All files (*.*)|*.*";
                if (saveFileDlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // Saved as is, without cross-field validation.
                xmlEditScanTOFDoc.Save(saveFileDlg.FileName);
                // Only a new name marks Apply pending, so the next apply points the global path at
                // it; saving over the same file changes nothing here.
                if (tmpScanTofFl != saveFileDlg.FileName)
                {
                    tmpScanTofFl = saveFileDlg.FileName;
                    setEditingFlName(saveFileDlg.FileName);
                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: saveAsToolStripMenuItem_Click() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Raised only by a user choice, not by code setting SelectedIndex, so refilling the
        /// controls never writes this node.
        /// </summary>
        private void dropListMinSampRate_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode MinSampRateNode = rootElement.SelectSingleNode("MinSampRate");
                // The item text is stored, e.g. "250", which ValidateTOFScanParameters later
                // parses as an integer.
                MinSampRateNode.InnerText = dropListMinSampRate.Text;

                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: dropListMinSampRate_SelectionChangeCommitted() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        /// <summary>
        /// Both input buttons write the same node. Switching from 0 to 1 fires this one while
        /// unchecking, writing "1", and radioButton1's handler while checking, also writing "1", so
        /// the order does not matter.
        /// </summary>
        private void radioButton0_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode acquisitionInputNode = rootElement.SelectSingleNode("SignalInput");
                acquisitionInputNode.InnerText = radioButton0.Checked ? "0" : "1";
                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "radioButton0_CheckedChanged() Error: " + err.Message + "\n\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Mirror of radioButton0_CheckedChanged; either handler alone leaves the node consistent
        /// with the buttons.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode acquisitionInputNode = rootElement.SelectSingleNode("SignalInput");
                acquisitionInputNode.InnerText = radioButton1.Checked ? "1" : "0";
                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "radioButton0_CheckedChanged() Error: " + err.Message + "\n\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes its input name without looking at Checked, so it also runs when this button is
        /// being unchecked. The same holds for the PFI0 and PFI1 handlers.
        /// </summary>
        private void radioButtonTRIG_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode acquisitionInputNode = rootElement.SelectSingleNode("Trigger/NICardInput");
                acquisitionInputNode.InnerText = "TRIG";
                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "radioButtonTRIG_CheckedChanged() Error: " + err.Message + "\n\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void radioButtonPFI0_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode acquisitionInputNode = rootElement.SelectSingleNode("Trigger/NICardInput");
                acquisitionInputNode.InnerText = "PFI0";
                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "radioButtonPFI0_CheckedChanged() Error: " + err.Message + "\n\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void radioButtonPFI1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode acquisitionInputNode = rootElement.SelectSingleNode("Trigger/NICardInput");
                acquisitionInputNode.InnerText = "PFI1";
                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "radioButtonPFI1_CheckedChanged() Error: " + err.Message + "\n\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void checkBoxInvSig_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode acquisitionInputNode = rootElement.SelectSingleNode("InvertSignal");
                // Lowercase "true" and "false", the exact text initCtrlsWithNewTOFScan compares
                // against.
                acquisitionInputNode.InnerText = checkBoxInvSig.Checked ? "true" : "false";
                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "checkBoxInvSig_CheckedChanged() Error: " + err.Message + "\n\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// External and Selnotor write separate Checked nodes, so both flags are kept in step by the
        /// pair of handlers.
        /// </summary>
        private void radioButtonExtern_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                // Only the External flag is written here; initCtrlsWithNewTOFScan never reads it
                // back.
                XmlNode nodeExternOrSelnotor = rootElement.SelectSingleNode("Trigger/External/Checked");
                nodeExternOrSelnotor.InnerText = radioButtonExtern.Checked ? "true" : "false";

                // Enable/disable textBoxTPulseTime depending on whether or not it's an external trigger
                textBoxTPulseTime.Enabled = !radioButtonExtern.Checked;
                // On a switch, this handler and the Selnotor handler both fire and agree on the
                // pulse box, one using the negation of External and the other Selnotor.
                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "radioButtonExtern_CheckedChanged() Error: " + err.Message + "\n\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void radioButtonSelnotor_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                // Selnotor/Checked is the node initCtrlsWithNewTOFScan reads to pick the trigger
                // source.
                XmlNode nodeExternOrSelnotor = rootElement.SelectSingleNode("Trigger/Selnotor/Checked");
                nodeExternOrSelnotor.InnerText = radioButtonSelnotor.Checked ? "true" : "false";

                // Enable/disable textBoxTPulseTime depending on whether or not it's an external trigger
                textBoxTPulseTime.Enabled = radioButtonSelnotor.Checked;
                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "radioButtonSelnotor_CheckedChanged() Error: " + err.Message + "\n\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void radioButtonConMode_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode conModeNode = rootElement.SelectSingleNode("Mode/Continuous/Checked");
                // Each mode button writes its own Checked node; only Continuous/Checked decides
                // the mode when controls are refilled.
                conModeNode.InnerText = radioButtonConMode.Checked ? "true" : "false";

                // Enable/disable text edit boxes, based on states of burst/continuous radio buttons
                textBoxNumSpec.Enabled = textBoxBFrequency.Enabled = textBoxBPulseTime.Enabled = textBoxDelay.Enabled = false;
                // Applying while in continuous mode still saves the burst values, and
                // ValidateTOFScanParameters checks them anyway.
                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "radioButtonConMode_CheckedChanged() Error: " + err.Message + "\n\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void radioButtonBurstMode_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode burstModeNode = rootElement.SelectSingleNode("Mode/Burst/Checked");
                // Writes Burst/Checked, which no code in this file reads back.
                burstModeNode.InnerText = radioButtonBurstMode.Checked ? "true" : "false";

                // Enable/disable text edit boxes, based on states of burst/continuous radio buttons
                textBoxNumSpec.Enabled = textBoxBFrequency.Enabled = textBoxBPulseTime.Enabled = textBoxDelay.Enabled = true;
                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "radioButtonBurstMode_CheckedChanged() Error: " + err.Message + "\n\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Turns Enter into a move to the next control in tab order, passing over labels and radio
        /// buttons. Focus leaving the box raises its Leave handler, so Enter also commits the typed
        /// value.
        /// </summary>
        private void textBox_AnyKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    // The search can walk into nested group boxes; a null result ends the loop and
                    // nothing takes focus.
                    Control nextControl = GetNextControl(sender as Control, true);
                    if (nextControl != null)
                    {
                        while (nextControl is Label || nextControl is RadioButton)
                            nextControl = GetNextControl(nextControl, true);
                        if (nextControl != null)
                            nextControl.Focus();
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: anyTextBox_KeyUp() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same pattern as the other Leave handlers: skip if the node already holds the box text,
        /// otherwise validate, clamp, beep if clamped, reformat, store and enable Apply.
        /// </summary>
        private void textBoxStartMass_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;

                XmlNode SMassNode = rootElement.SelectSingleNode("StartMass");
                // Text comparison, not numeric: typing "5" over a node holding "5.000" goes on,
                // reformats to "5.000" and enables Apply.
                if (SMassNode.InnerText == textBoxStartMass.Text)
                    return;

                double mass;
                // Text rejected by the validator leaves the node and the box unchanged.
                if (!GlobalClass.ValidateTxtBoxForDoubleGrZero(textBoxStartMass, out mass)) return;

                // The ceiling comes from the current frequency box, e.g. an unapplied frequency
                // edit lowers it at once.
                if (!rangeChkMass(ref mass))
                {
                    System.Console.Beep();
                }
                // Example: "0.05" becomes 0.1, is shown as "0.100" after a beep, and that text is
                // stored in the node.
                textBoxStartMass.Text = formatMass(mass);
                SMassNode.InnerText = textBoxStartMass.Text;

                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxStartMass_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Identical to textBoxStartMass_Leave, but for the EndMass node; start and end are not
        /// compared with each other here.
        /// </summary>
        private void textBoxEndMass_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;

                XmlNode EMassNode = rootElement.SelectSingleNode("EndMass");
                if (EMassNode.InnerText == textBoxEndMass.Text)
                    return;

                double mass;
                if (!GlobalClass.ValidateTxtBoxForDoubleGrZero(textBoxEndMass, out mass)) return;

                if (!rangeChkMass(ref mass))
                {
                    System.Console.Beep();
                }
                textBoxEndMass.Text = formatMass(mass);
                EMassNode.InnerText = textBoxEndMass.Text;

                buttonApply.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxEndxMass_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textBoxDataColDelay_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                
                XmlNode DataColDelayNode = rootElement.SelectSingleNode("DataCollectDelay");
                if (DataColDelayNode.InnerText == textBoxDataColDelay.Text)
                    return;

                double dataColDelay;
                // This validator is not the greater-than-zero one, so negative text gets through
                // and rangeChkDataColDelay turns it into 0.
                if (GlobalClass.ValidateTxtBoxForDouble(textBoxDataColDelay, out dataColDelay))
                {
                    if (!rangeChkDataColDelay(ref dataColDelay))
                    {
                        System.Console.Beep();
                    }
                    textBoxDataColDelay.Text = formatDataColDelay(dataColDelay);
                    DataColDelayNode.InnerText = textBoxDataColDelay.Text;
                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxDataColDelay_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Public entry for code outside the dialog to set the averaging count. It writes both box
        /// and node without a range check and marks Apply pending.
        /// </summary>
        public void OnSomeOneChangedPtsToAve(uint ptsToAve)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode ptsToAveNode = rootElement.SelectSingleNode("PointsToAve");
                textBoxPtsToAve.Text = ptsToAveNode.InnerText = ptsToAve.ToString();
                buttonApply.Enabled = true;
            }
            catch(Exception err)
            {
                MessageBox.Show(this, "Error:  OnSomeOneChangedPtsToAve() - " + err.Message + "\n" + err.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Leave handler for the averaging count, with no range check beyond the validator.
        /// </summary>
        private void textBoxPtsToAve_Leave(object sender, EventArgs e)
        {

            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode ptsToAveNode = rootElement.SelectSingleNode("PointsToAve");

                if (ptsToAveNode.InnerText == textBoxPtsToAve.Text)
                    return;

            	uint ptsToAve;

                if (GlobalClass.ValidateTxtBoxForUint(textBoxPtsToAve, out ptsToAve))
                {
                    // Stores the box text as typed, not a reformatted number, so box and node stay
                    // identical.
                    ptsToAveNode.InnerText = textBoxPtsToAve.Text;
                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxPtsToAve_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The trigger frequency gets no range clamp here; its limits against the pulse and burst
        /// values are enforced only on apply.
        /// </summary>
        private void textBoxFreq_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode freqNode = rootElement.SelectSingleNode("Trigger/Frequency");

                if (freqNode.InnerText == textBoxFreq.Text)
                    return;

                double freq;

                if (GlobalClass.ValidateTxtBoxForDouble(textBoxFreq, out freq))
                {
                    // Reformats to one decimal. Masses already shown are not re-clamped against
                    // the new frequency until a mass box is left or the controls are refilled.
                    freqNode.InnerText = textBoxFreq.Text = String.Format("{0:0.0}", freq);

                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxFreq_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// The box is read-only in the designer, and ValidateTOFScanParameters recomputes
        /// MinSpecLen on every apply, overwriting what this stores.
        /// </summary>
        private void textBoxMinSpecLen_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                
                XmlNode minSpecLenNode = rootElement.SelectSingleNode("MinSpecLen");
                if(minSpecLenNode.InnerText == textBoxMinSpecLen.Text)
                    return;
                int minSpecLen;
                if(GlobalClass.ValidateTxtBoxForInt(textBoxMinSpecLen, out minSpecLen))
                {
                    if (!rangeChkMinSpecLen(ref minSpecLen))
                    {
                        System.Console.Beep();
                    }
                    // Example: 0 becomes 1 with a beep, and "1" is written to both box and node.
                    minSpecLenNode.InnerText = textBoxMinSpecLen.Text = minSpecLen.ToString();
                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxMinSpecLen_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Baseline Leave handler: clamp to plus or minus 10000, three decimals, e.g. "12.5" is
        /// stored as "12.500".
        /// </summary>
        private void textBoxBaseline_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode baselineNode = rootElement.SelectSingleNode("Baseline");

                if (baselineNode.InnerText == textBoxBaseline.Text)
                    return;

                double rngChk;
                if (GlobalClass.ValidateTxtBoxForDouble(textBoxBaseline, out rngChk))
                {
                    if (!rangeChkBaseline(ref rngChk))
                    {
                        System.Console.Beep();
                    }
                    textBoxBaseline.Text = formatBaseline(rngChk);

                    baselineNode.InnerText = textBoxBaseline.Text;
                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxBaseline_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Trigger pulse Leave handler; the pulse-shorter-than-period rule against the trigger
        /// frequency runs only in ValidateTOFScanParameters.
        /// </summary>
        private void textBoxTPulseTime_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode tPulseTimeNode = rootElement.SelectSingleNode("Trigger/Selnotor/PulseTime");

                if (tPulseTimeNode.InnerText == textBoxTPulseTime.Text)
                    return;

                double rngChk;
                if (GlobalClass.ValidateTxtBoxForDoubleGrZero(textBoxTPulseTime, out rngChk))
                {
                    if (!rangeChkTime(ref rngChk))
                    {
                        System.Console.Beep();
                    }
                    textBoxTPulseTime.Text = formatBaseline(rngChk);  // 3 dec pt precision
                    tPulseTimeNode.InnerText = textBoxTPulseTime.Text;
                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxTPulseTime_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clamps to 0 through 1000 here; the tighter three-quarters-of-ratio limit is applied only
        /// on apply.
        /// </summary>
        private void textBoxNumSpec_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode numSpecNode = rootElement.SelectSingleNode("Mode/Burst/NumberSpectra");

                if (numSpecNode.InnerText == textBoxNumSpec.Text)
                    return;

                int numSpec;

                if (GlobalClass.ValidateTxtBoxForInt(textBoxNumSpec, out numSpec))
                {
                    if (!rangeChkNumSpec(ref numSpec))
                    {
                        System.Console.Beep();
                    }
                    numSpecNode.InnerText = textBoxNumSpec.Text = numSpec.ToString();
                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxNumSpec_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clamp to 1 through 100000 with one decimal; the burst-not-below-trigger rule waits until
        /// apply.
        /// </summary>
        private void textBoxBFrequency_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode bFreqNode = rootElement.SelectSingleNode("Mode/Burst/Frequency");

                if (bFreqNode.InnerText == textBoxBFrequency.Text)
                    return;

                double bFreq;
                if (GlobalClass.ValidateTxtBoxForDoubleGrZero(textBoxBFrequency, out bFreq))
                {
                    if (!rangeChkFrequency(ref bFreq))
                    {
                        System.Console.Beep();
                    }
                    bFreqNode.InnerText = textBoxBFrequency.Text = formatFrequency(bFreq);

                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxBFrequency_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Burst pulse Leave handler: clamped to 0.01 through 1000 us, three decimals; the burst
        /// period limit is enforced on apply.
        /// </summary>
        private void textBoxBPulseTime_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode bPulseTimeNode = rootElement.SelectSingleNode("Mode/Burst/PulseTime");

                if (bPulseTimeNode.InnerText == textBoxBPulseTime.Text)
                    return;

                double bpt;
                if (GlobalClass.ValidateTxtBoxForDoubleGrZero(textBoxBPulseTime, out bpt))
                {
                    if (!rangeChkTime(ref bpt))
                    {
                        System.Console.Beep();
                    }
                    bPulseTimeNode.InnerText = textBoxBPulseTime.Text = formatBaseline(bpt);
                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxBPulseTime_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textBoxDelay_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement rootElement = xmlEditScanTOFDoc.DocumentElement;
                XmlNode delayNode = rootElement.SelectSingleNode("Mode/Burst/Delay");

                if (delayNode.InnerText == textBoxDelay.Text)
                    return;

                double delay;
                if (GlobalClass.ValidateTxtBoxForDouble(textBoxDelay, out delay))
                {
                    // A negative delay only beeps; it is stored and shown unchanged, like the
                    // flag-only check when the controls are filled.
                    if (!(delay >= 0.0))
                    {
                        System.Console.Beep();
                    }
                    delayNode.InnerText = textBoxDelay.Text = formatBaseline(delay);
                    buttonApply.Enabled = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxDelay_Leave() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Applies only when edits are pending, then hides. If applyScan reports an error, the
        /// dialog still hides with Apply left enabled.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (buttonApply.Enabled)
            {
                applyScan();
            }
            Visible = false;
        }

        /// <summary>
        /// Throws away every unapplied edit, including a path chosen by Load or Save As, by
        /// recopying the shared document and path.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Load the original scan tof document back to xmlEditScanTOFDoc
                xmlEditScanTOFDoc.LoadXml(GlobalClass.XmlScanTOFDoc.InnerXml);

                // Update scan tof parameters in the GUI
                tmpScanTofFl = GlobalClass.caScanTOFSetupPathName.TrimEnd('\0');
                setEditingFlName(GlobalClass.caScanTOFSetupPathName.TrimEnd('\0'));

                // Radio and check assignments inside the refill fire handlers that enable Apply,
                // so Apply is cleared after it.
                initCtrlsWithNewTOFScan();
                buttonApply.Enabled = false;

                // Hidden only after the reset, so the next showing starts from the shared
                // document.
                this.Visible = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: buttonCancel_Click() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Same commit path as OK, but the dialog stays open.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            applyScan();
        }
    }
}
