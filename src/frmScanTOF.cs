/*
 * Drives a scope card that records time-of-flight spectra, optionally with counter-generated
 * trigger pulses, turns each record into a calibrated spectrum and passes it to the scope,
 * profiler and trend windows and to a data file. StartTOFScan starts a thread that sets up the
 * triggers and arms the card. Each completed asynchronous fetch arrives in
 * scopeMultipleRecordReader_FetchFromSingleChannelCompleted, which builds spectra, updates the
 * dialogs, saves, and re-arms the card while IsConnected is true. CommunicateToTOFCard,
 * StartSelnotorTrigger and makeTOFSpectrum read their settings from the shared XML documents in
 * GlobalClass while holding a lock on each document. Saving is set up by StartFetchingData and
 * ended by StopSavingData or by the time or count limit, and file writes are serialized by
 * mutexIO.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using System.Threading;
using System.Xml;
using System.Linq;
using NationalInstruments;
using NationalInstruments.DAQmx;
using NationalInstruments.ModularInstruments.Scope;
using NationalInstruments.ModularInstruments;

namespace Selnotor
{
    //////////////////////////////////////////////////
    /// TOF Sofware interface for Selnotor
    //////////////////////////////////////////////////
    public class frmScanTOF : Form
    {
        ////////////////////////////////////////
        //  Variable declarations
        ////////////////////////////////////////
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The reader the card is fetched through. InitializeComponent hooks its completion event
        /// to the fetch handler, and CommunicateToTOFCard binds it to sampleScopeSession before
        /// each fetch.
        /// </summary>
        private ScopeMultipleRecordReader scopeMultipleRecordReader;

        private List<Thread> TOFThreads = new List<Thread>();
        private Mutex mutexMeth = new Mutex();
        private Mutex mutexIO = new Mutex();

        public bool PlotData = true;
        /// <summary>
        /// Set by StartFetchingData to ask for a new save run. saveSpectrumToTrend clears it the
        /// first time it runs, so the file and trend window are set up once per run.
        /// </summary>
        private bool saveRequest;
        /// <summary>
        /// While true, the fetch handler passes each spectrum to saveSpectrumToTrend.
        /// </summary>
        public bool IsSaving { get; set; }
        /// <summary>
        /// Cleared by TOFClose. While true, the fetch handler re-arms the card after every
        /// completed fetch.
        /// </summary>
        public bool IsConnected { get; set; }
        /// <summary>
        /// True from the moment CommunicateToTOFCard starts arming the card until the fetch
        /// completes or fails. It keeps a second arm from starting while one is pending. Clearing
        /// it makes updateConcomitantDlgs skip drawing.
        /// </summary>
        public bool IsScanning { get; set; }
        /// <summary>
        /// Spectra handled since the last reset. StartFetchingData, TOFScanLoop and a parameter
        /// restart set it to 0, and Count save mode compares against it.
        /// </summary>
        public int SpecCount { get; set; }
        /// <summary>
        /// Largest number of spectra kept in TOFSpecList, 10 by default. Older ones are dropped
        /// from the front.
        /// </summary>
        public UInt32 SpecNumAve { get; set; }

        /// <summary>
        /// When true, the scope and profiler windows only get a meter reading instead of a full
        /// plot.
        /// </summary>
        public bool ScopeBusy { get; set; }
        public bool HasNewData { get; set; }
        /// <summary>
        /// When set, the next completed fetch restarts the whole scan so new settings take effect,
        /// and no spectra are saved until then.
        /// </summary>
        public bool HasNewPara { get; set; }

        /// <summary>
        /// Spectrum most recently built by the fetch handler. The dialogs and the saver each get
        /// clones of it.
        /// </summary>
        SpectrumTOF_MT curSpec;
        public List<SpectrumTOF_MT> TOFSpecList { get; set; }
        public int SPECTRUM_COUNTER = 0;    // spectra drawn by the scopes
        public Dictionary<string, double> topLabels = new Dictionary<string, double>();    // label -> point index of the mass plot

        private frmScope dlgScope;
        private frmMain dlgMain;
        DateTime TimeCheck;

        private ScopeSession sampleScopeSession { get; set; }
        private ScopeMultipleRecordReader sampleScopeMultipleRecordsReader { get; set; }
        public string DataFileName { get; set; }
        /// <summary>
        /// Counter task that outputs trigger pulses. StartSelnotorTrigger creates it, and
        /// StopTOFScan stops and disposes it.
        /// </summary>
        private Task TrigTask;
        private Task vcheckTask;
        private Task BurstTask;

        /// <summary>
        /// Data file writer. Every use of it outside the constructors is wrapped in mutexIO.
        /// </summary>
        private MsdFileIO TOFWriter;
        public enum SaveModeType { None, Time, Count };
        /// <summary>
        /// With None, neither limit applies and saving runs until StopSavingData.
        /// </summary>
        private SaveModeType saveMode;
        /// <summary>
        /// Limit for saveMode: minutes for Time, number of spectra for Count.
        /// </summary>
        private double saveModeNum;
        private Dictionary<int, Color> lineColors;
        /// <summary>
        /// Mass ranges for the file and trend display. StartFetchingData stores a copy, so later
        /// changes to the caller's array do not reach it.
        /// </summary>
        private double[,] massRanges;
        private bool writeDataToFile;
        /// <summary>
        /// When true, the Time and Count limits are ignored and saving runs until StopSavingData.
        /// </summary>
        private bool writeForever;
        
        ////////////////////////////////////////
        //  For the designer
        ////////////////////////////////////////
        public frmScanTOF()
        {
            // Parameterless form for the designer. It leaves dlgScope and dlgMain null, so the
            // dialog updates and save paths that use them need the other constructor.
            InitializeComponent();
            TOFThreads = new List<Thread>();
            mutexIO = new Mutex();

            sampleScopeSession = new NationalInstruments.ModularInstruments.Scope.ScopeSession();
            sampleScopeMultipleRecordsReader = new ScopeMultipleRecordReader(sampleScopeSession);

            saveRequest = IsSaving = IsConnected = IsScanning = ScopeBusy = HasNewData = HasNewPara = false;
            SpecCount = 0;
            SpecNumAve = 10;
            DataFileName = null;

            TOFWriter = new MsdFileIO();
            TOFSpecList = new List<SpectrumTOF_MT>();

        }
        ////////////////////////////////////////
        //  Constructor
        ////////////////////////////////////////
        public frmScanTOF(frmScope dlgScopeIn, frmMain dlgMainIn)
        {
            // The scope and main windows kept here are the ones updateConcomitantDlgs draws into
            // and the save path reports to.
            dlgScope = dlgScopeIn;
            dlgMain = dlgMainIn;

            InitializeComponent();
            TOFThreads = new List<Thread>();
            mutexIO = new Mutex();

            sampleScopeSession = new ScopeSession();
            sampleScopeMultipleRecordsReader = new ScopeMultipleRecordReader(sampleScopeSession);

            saveRequest = IsSaving = IsConnected = IsScanning = ScopeBusy = HasNewData = HasNewPara = false;
            SpecCount = 0;
            SpecNumAve = 10;
            // Whether spectra are plotted is taken from the main window when this form is created.
            PlotData = dlgMain.PlotTOFData;
            DataFileName = null;

            TOFWriter = new MsdFileIO();
            TOFSpecList = new List<SpectrumTOF_MT>();
        }

        ////////////////////////////////////////
        //  Destructor
        ////////////////////////////////////////
        ~frmScanTOF()
        {

        }

        /// <summary>
        /// Disposing the designer container also disposes scopeMultipleRecordReader, which was
        /// created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the reader inside the components container and wires its fetch-completed event
        /// to the handler below.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.scopeMultipleRecordReader = new NationalInstruments.ModularInstruments.Scope.ScopeMultipleRecordReader(this.components);
            this.SuspendLayout();
            this.scopeMultipleRecordReader.FetchFromSingleChannelCompleted += new NationalInstruments.ModularInstruments.Scope.ScopeMultipleRecordReader.FetchFromSingleChannelCompletedEventHandler(this.scopeMultipleRecordReader_FetchFromSingleChannelCompleted);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 262);
            this.Name = "frmScanTOF";
            this.Text = "frmScanTOF";
            this.ResumeLayout(false);
        }

        ////////////////////////////////////////
        //  Initializes NI Card
        ////////////////////////////////////////
        public void InitNIDevInterface()
        {
            try
            {
                // Registers channels "0" and "1" on the session. CommunicateToTOFCard indexes
                // Channels by the SignalInput setting, so that setting must match one of these
                // names, and this method must run before scanning.
                ScopeChannel scopeChannel0 = new ScopeChannel("0");
                ScopeChannel scopeChannel1 = new ScopeChannel("1");
                sampleScopeSession.Channels.AddRange(new ScopeChannel[] { scopeChannel0, scopeChannel1 });
                // Immediate is only a starting value. CommunicateToTOFCard sets an analog or
                // digital edge trigger before each acquisition.
                sampleScopeSession.Triggers.Reference.Type = ScopeReferenceTriggerType.Immediate;
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box and not rethrown.
                System.Windows.Forms.MessageBox.Show("Error: InitNIDevInterface() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        ////////////////////////////////////////
        //  Opens connection to NI Card
        ////////////////////////////////////////
        public bool TOFOpen()
        {
            string sPhysChannel;

            try
            {
                sPhysChannel = "";
                sPhysChannel = "Dev2";
                // The session is bound to the device name "Dev2" and opened, which is needed
                // before its serial number can be read.
                sampleScopeSession.ResourceDescriptor = sPhysChannel;
                sampleScopeSession.Open();

                ApplicationException severialNumberException;
                // Only cards whose serial number is in NIClass.SerialList are accepted. Any other
                // card makes the open fail through the catch below.
                if (!NIClass.SerialList.Contains(sampleScopeSession.SerialNumber))
                {
                    severialNumberException = new ApplicationException("Serial number: " + sampleScopeSession.SerialNumber + " on acquisition card not recognized");
                    throw severialNumberException;
                }

                return true;
            }
            catch (Exception ex)
            {
                // On any failure the session is closed again, and both the original error and a
                // general installation error are reported without a message box. The caller only
                // sees false.
                sampleScopeSession.Close();
                frmMain.ExceptionFromSomeWithNoMsgBox(ex);
                ApplicationException scopeCardException = new ApplicationException("TOF card not installed correctly.");
                frmMain.ExceptionFromSomeWithNoMsgBox(scopeCardException);

                return false;
            }
        }

        ////////////////////////////////////////
        //  Closes connection to NI Card
        ////////////////////////////////////////
        public bool TOFClose()
        {
            try
            {
                // The session is closed only if it is open, and all state flags are cleared. With
                // IsConnected false, the fetch handler will not re-arm the card when a pending
                // fetch ends.
                if (sampleScopeSession.IsOpen)
                    sampleScopeSession.Close();

                IsScanning = false;
                IsConnected = false;
                IsSaving = false;
                saveRequest = false;
                return true;
            }
            catch (Exception ex)
            {
                frmMain.ExceptionFromSomeWithNoMsgBox(ex);
                return false;
            }

        }

        ////////////////////////////////////////
        //  Infinite loop to read and display data
        ////////////////////////////////////////
        private void TOFScanLoop()
        {
            try
            {
                // Runs once, on the thread StartTOFScan creates. The start time stored here is
                // what Time save mode measures its minutes from, and SpecCount restarts at 0.
                NIClass.StartTimeinTicks = DateTime.Now.Ticks;
                SpecCount = 0;
                if (!IsScanning)
                {
                    // When the Selnotor trigger is checked, the counter pulses and the burst
                    // output are set up before the card is armed.
                    XmlNode node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Trigger/Selnotor/Checked");
                    bool SelnotorTrig = bool.Parse(node.InnerText);
                    if (SelnotorTrig)
                        StartSelnotorTrigger();

                    CommunicateToTOFCard();
                }

            }
            catch (Exception ex)
            {
                // Failures, including a missing node or an unparsable flag, are shown, and the
                // thread then ends.
                System.Windows.Forms.MessageBox.Show("Error : TOFScanLoop() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        ////////////////////////////////////////
        //  Initializes NI card and receives data from card
        ////////////////////////////////////////
        private void CommunicateToTOFCard()
        {
            // Only one fetch is armed at a time. If one is pending or the session is closed,
            // nothing happens. IsScanning is set at once, so a second call returns here.
            if (IsScanning || !sampleScopeSession.IsOpen)
                return;

            IsScanning = true;
            Exception ex = null;

            XmlNode node;

            string ExternalTrigSrc;
            double AITriggerFreq;
            string ChanNick;
            long NumberOfSpectra;
            bool IsContinuous;

            double ChanVPP;
            double TriggerReferencePosition;
            long MinRecordLength;
            double MinRecordSampRate;
            double FirstMass;

            try
            {
                // a thread safe read from the global data object
                lock (GlobalClass.XmlScanTOFDoc)
                {
                    // All settings are copied to locals while the document lock is held, so the
                    // card setup below works from one consistent set of values.
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Trigger/NICardInput");
                    ExternalTrigSrc = node.InnerText;
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Trigger/Frequency");
                    AITriggerFreq = double.Parse(node.InnerText);
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/SignalInput");
                    ChanNick = node.InnerText;
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Mode/Burst/NumberSpectra");
                    NumberOfSpectra = long.Parse(node.InnerText);
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Mode/Continuous/Checked");
                    IsContinuous = bool.Parse(node.InnerText);
                    // Continuous mode fetches one record per arm and relies on the handler to
                    // re-arm after each. Burst mode fetches NumberSpectra records in one arm.
                    if (IsContinuous)
                        NumberOfSpectra = 1;
                    else
                    {
                        node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Mode/Burst/NumberSpectra");
                        NumberOfSpectra = int.Parse(node.InnerText);
                    }

                    // The channel range is fixed at 0.1 V peak to peak, DC coupled, with no offset
                    // and a probe attenuation of 1.
                    ChanVPP = 0.1;
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/DataCollectDelay");
                    TriggerReferencePosition = double.Parse(node.InnerText);
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/StartMass");
                    FirstMass = double.Parse(node.InnerText);
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/MinSampRate");
                    MinRecordSampRate = double.Parse(node.InnerText);
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/MinSpecLen");
                    MinRecordLength = long.Parse(node.InnerText);
                }

                if (!sampleScopeSession.IsOpen)
                    throw new Exception("TOF card not installed properly.");

                scopeMultipleRecordReader.ScopeSession = sampleScopeSession;
                sampleScopeSession.Channels[ChanNick].Range = ChanVPP;
                sampleScopeSession.Channels[ChanNick].Offset = 0.0;
                sampleScopeSession.Channels[ChanNick].Coupling = ScopeChannelCoupling.DC;
                sampleScopeSession.Channels[ChanNick].ProbeAttenuation = 1.0;
                sampleScopeSession.Channels[ChanNick].Enabled = true;


                double onBoardMemorySize = sampleScopeSession.Timing.OnboardMemorySize;
                // MinSampRate is in MHz and MinSpecLen is in samples; for example, 1000 becomes
                // 1e9 samples per second. Both are minimums, which is why the fetch below asks for
                // ActualRecordLength.
                sampleScopeSession.Timing.MinimumSampleRate = MinRecordSampRate * 1000000;
                sampleScopeSession.Timing.MinimumRecordLength = MinRecordLength;
                sampleScopeSession.Timing.NumberOfRecordsToAcquire = NumberOfSpectra;
                sampleScopeSession.Timing.EnforceRealtime = true;

                // Reference position 0 puts the whole record after the trigger. The delay adds
                // DataCollectDelay to the flight time of StartMass, both in nanoseconds, and
                // divides by 10^9. For example, 500 plus a flight time of 1500 gives 2000 ns, a
                // delay of 2e-6 s.
                sampleScopeSession.Triggers.Reference.ReferencePosition = 0;
                sampleScopeSession.Triggers.Reference.Source = ExternalTrigSrc;
                sampleScopeSession.Triggers.Reference.Delay = PrecisionTimeSpan.FromSeconds((TriggerReferencePosition + GlobalClass.MasstoTime(FirstMass)) / Math.Pow(10, 9));
                sampleScopeSession.Triggers.Reference.Holdoff = PrecisionTimeSpan.FromSeconds(0);
                // The source named "TRIG" gets an analog edge at 1 V. Any other source name is set
                // up as a rising digital edge.
                if (ExternalTrigSrc == "TRIG")
                {
                    sampleScopeSession.Triggers.Reference.Type = ScopeReferenceTriggerType.AnalogEdge;
                    sampleScopeSession.Triggers.Reference.AnalogEdge.Level = 1; //volts
                    sampleScopeSession.Triggers.Reference.AnalogEdge.Coupling = ScopeTriggerCoupling.DC;
                    sampleScopeSession.Triggers.Reference.AnalogEdge.Slope = ScopeTriggerSlope.Positive;
                }
                else
                {
                    sampleScopeSession.Triggers.Reference.Type = ScopeReferenceTriggerType.DigitalEdge;
                    sampleScopeSession.Triggers.Reference.DigitalEdge.Slope = ScopeTriggerSlope.Positive;
                }

                // Initiate arms the card, then the fetch runs asynchronously for all records with
                // a 10 s timeout. Its result or error arrives in the completion handler, which
                // clears IsScanning once the fetch ends.
                sampleScopeSession.Acquisition.Initiate();
                scopeMultipleRecordReader.FetchFromSingleChannelAsync(ChanNick, 0, sampleScopeSession.Timing.NumberOfRecordsToAcquire, 
                    sampleScopeSession.Timing.ActualRecordLength, PrecisionTimeSpan.FromSeconds(10.0), null); 
            }
            catch (ArgumentException argErr)
            {
                // Argument and driver errors are kept in ex and shown by the finally block.
                // IsScanning is reset in every catch so a later call can arm again.
                ex = argErr;
                IsScanning = false;
            }
            catch (ModularInstrumentsException scopeErr)
            {
                ex = scopeErr;
                IsScanning = false;
            }
            catch (Exception err)
            {
                IsScanning = false;
                // Other errors are shown directly, without the method name.
                System.Windows.Forms.MessageBox.Show(err.Message + "\n" + err.StackTrace);
            }
            finally
            {
                if (ex != null)
                    System.Windows.Forms.MessageBox.Show("Error: CommunicateToTOFCard() - " 
                        + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }


        private void updateConcomitantDlgs(SpectrumTOF_MT TOFSpec)
        {
            try
            {
                // Nothing is drawn once scanning has been stopped.
                if (!IsScanning)
                    return;

                Thread.Sleep(5000); // Need to wait at least 1.25 s

                // dlgMain is checked for disposal before each use because it may be closed while
                // this runs.
                if(!dlgMain.IsDisposed)
                    dlgMain.UpdateTOFMessage("Scan: " + SpecCount.ToString());

                // This runs on the card's thread, so the windows are refreshed on the UI thread.
                if (!dlgMain.IsDisposed)
                    dlgMain.Invoke((MethodInvoker)dlgMain.Refresh);

                // Update scope dialog
                if (dlgScope != null && PlotData)
                {
                    // A visible scope window that is not busy gets the full time-axis plot.
                    // Otherwise only its meter is set to the mean intensity, IntensitySums[0]
                    // divided by NumPoints; for example, a sum of 300 over 100 points gives 3.
                    if (dlgScope.Visible && !ScopeBusy && !dlgScope.IsDisposed)
                        dlgScope.PlotTOFData("Time", TOFSpec);
                    else if (!dlgScope.IsDisposed)
                        dlgScope.UpdateMeter(TOFSpec.IntensitySums[0] / TOFSpec.NumPoints);

                    // Refresh is marshalled through dlgMain.Invoke, which blocks this thread until
                    // the UI thread has run it.
                    if (!dlgScope.IsDisposed)
                        dlgMain.Invoke((MethodInvoker)dlgScope.Refresh);
                }

                // Update profiler dialog
                if (dlgMain.dlgScopeProf != null && PlotData)
                {
                    // The profiler window follows the same rule but plots against mass.
                    if (dlgMain.dlgScopeProf.Visible && !ScopeBusy && !dlgMain.dlgScopeProf.IsDisposed)
                        dlgMain.dlgScopeProf.PlotTOFData("Mass", TOFSpec);
                    else if (!dlgMain.dlgScopeProf.IsDisposed)
                        dlgMain.dlgScopeProf.UpdateMeter(TOFSpec.IntensitySums[0] / TOFSpec.NumPoints);

                    if (!dlgMain.dlgScopeProf.IsDisposed)
                        dlgMain.Invoke((MethodInvoker)dlgMain.dlgScopeProf.Refresh);
                }
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show("Error: updateConcomitantDlgs() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        ////////////////////////////////////////
        //  Read next TOF spectrum
        ////////////////////////////////////////
        private void scopeMultipleRecordReader_FetchFromSingleChannelCompleted(object sender, ScopeMultipleRecordReader.FetchFromSingleChannelCompletedEventArgs e)
        {
            try
            {
                // A fetch that completes after the session was closed is dropped without
                // re-arming.
                if (!sampleScopeSession.IsOpen)
                    return;

                // CheckForError returns true when the fetch failed. The records are processed only
                // when it returns false.
                bool result = CheckForError(e);

                if (!result)
                {
                    TimeCheck = DateTime.Now;
                    AnalogWaveform<double>[] waveform = e.Result;
                    long recordIndex;
                    // The loop runs over the record count configured on the card: one in
                    // continuous mode, or NumberSpectra in burst mode.
                    long numberOfRecords = sampleScopeSession.Timing.NumberOfRecordsToAcquire;

                    for (recordIndex = 0; recordIndex < numberOfRecords; recordIndex++)
                    {
                        // The timestamp of the record's first sample becomes the spectrum's time.
                        DateTime[] timeTaken = waveform[recordIndex].GetTimeStamps(0, 1);
                        curSpec = makeTOFSpectrum(waveform[recordIndex].GetRawData(), timeTaken[0]);

                        // The dialogs and the saver each get their own clone of curSpec.
                        updateConcomitantDlgs((SpectrumTOF_MT)curSpec.Clone());

                        // A save asked with new parameters starts after the restart below.
                        if (IsSaving && !HasNewPara)
                            saveSpectrumToTrend((SpectrumTOF_MT)curSpec.Clone());

                        // SpecCount rises only after saving, which is why Count save mode adds one
                        // to it.
                        SpecCount++;
                        HasNewData = true;
                    }
                }

                // Whether records came through or not, the fetch is over. Clearing IsScanning lets
                // CommunicateToTOFCard arm again.
                IsScanning = false;

                if (IsConnected)
                {
                    // New parameters stop the trigger task and start a new scan thread, which sets
                    // up the triggers again and resets the start time. Otherwise the card is
                    // re-armed directly on this thread.
                    if (HasNewPara)
                    {
                        SpecCount = 0;
                        StopTOFScan();
                        StartTOFScan();
                        HasNewPara = false;
                    }
                    else
                        CommunicateToTOFCard();
                }
            }
            catch (Exception err)
            {
                // After any failure here the card stays un-armed until StartTOFScan or
                // CommunicateToTOFCard runs again.
                IsScanning = false;
                System.Windows.Forms.MessageBox.Show("Error: FetchCompleted() - " + err.Message + "\n" + err.StackTrace, "Selnotor",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public void StartSelnotorTrigger()
        {
            try
            {
                bool ContinuousMode ;
                double TrigPulseFreq;
                double TrigPulseWidth;
                double ExBeamTime;
                int BurstLength;
                double BurstFreq;
                double burstPulseDel;

                // All pulse settings are read while the document lock is held. The widths and
                // delay are in microseconds, matching the period 1/f × 10^6 they are divided by.
                lock (GlobalClass.XmlScanTOFDoc)
                {
                    XmlNode n = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Trigger/Frequency");
                    TrigPulseFreq = double.Parse(n.InnerText);
                    n = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Trigger/Selnotor/PulseTime");
                    TrigPulseWidth = double.Parse(n.InnerText);
                    n = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Mode/Continuous/Checked");
                    ContinuousMode = bool.Parse(n.InnerText);
                    n = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Mode/Burst/NumberSpectra");
                    BurstLength = int.Parse(n.InnerText);
                    n = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Mode/Burst/Frequency");
                    BurstFreq = double.Parse(n.InnerText);
                    n = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Mode/Burst/PulseTime");
                    ExBeamTime = double.Parse(n.InnerText);
                    n = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Mode/Burst/Delay");
                    burstPulseDel = double.Parse(n.InnerText);
                }

                TrigTask = new Task();
                // Burst mode drives three counters on TDSDIO1. ctr0 runs at BurstFreq with a duty
                // of ExBeamTime over the burst period. ctr1 runs at TrigPulseFreq. ctr2 runs at
                // TrigPulseFreq with a duty of BurstLength/BurstFreq × TrigPulseFreq. ctr0 and
                // ctr2 start after burstPulseDel × 10E-7 seconds, that is, burstPulseDel scaled by
                // 1e-6.
                if (!ContinuousMode)
                {
                    TrigTask.COChannels.CreatePulseChannelFrequency("TDSDIO1/ctr0","TTrig0", COPulseFrequencyUnits.Hertz, COPulseIdleState.High, burstPulseDel * 10E-7, BurstFreq, (ExBeamTime / (1 / BurstFreq * Math.Pow(10, 6))));
                    // The duty cycle here is one minus width over period. At 10000 Hz the period
                    // is 100 µs, so a 10 µs width gives 0.9.
                    TrigTask.COChannels.CreatePulseChannelFrequency("TDSDIO1/ctr1", "TTrig1", COPulseFrequencyUnits.Hertz, COPulseIdleState.High, 0.0, TrigPulseFreq, (1 - (TrigPulseWidth / ((1 / TrigPulseFreq) * Math.Pow(10, 6)))));//Scope Trigger
                    TrigTask.COChannels.CreatePulseChannelFrequency("TDSDIO1/ctr2", "TTrig2", COPulseFrequencyUnits.Hertz, COPulseIdleState.High, burstPulseDel * 10E-7, TrigPulseFreq, BurstLength/BurstFreq*TrigPulseFreq);//Excitation Beam
                }
                else
                {
                    // Continuous mode uses two counters at TrigPulseFreq. ctr0 has a duty of width
                    // over period, 0.1 for the example above, and ctr1 has a fixed duty of 0.0001.
                    TrigTask.COChannels.CreatePulseChannelFrequency("TDSDIO1/ctr0", "TTrig0", COPulseFrequencyUnits.Hertz, COPulseIdleState.High, burstPulseDel * 10E-7, TrigPulseFreq, (TrigPulseWidth / ((1 / TrigPulseFreq) * Math.Pow(10, 6))));
                    TrigTask.COChannels.CreatePulseChannelFrequency("TDSDIO1/ctr1", "TTrig1", COPulseFrequencyUnits.Hertz, COPulseIdleState.High, 0.0, TrigPulseFreq, 0.0001);//Scope Trigger
                }
                // All counters wait for a rising edge on /TDSAI1/PFI0 and then run continuously.
                TrigTask.Triggers.StartTrigger.Type = StartTriggerType.DigitalEdge;
                TrigTask.Triggers.StartTrigger.DigitalEdge.Edge = DigitalEdgeStartTriggerEdge.Rising;
                TrigTask.Triggers.StartTrigger.DigitalEdge.Source = "/TDSAI1/PFI0";
                TrigTask.Timing.ConfigureImplicit(SampleQuantityMode.ContinuousSamples);

                // Verify checks the settings against the hardware before Start, so invalid
                // settings are reported before any output begins.
                TrigTask.Control(TaskAction.Verify);
                TrigTask.Start();
                // The burst analog output is set only after the counters have started.
                StartBurstTrigger();

            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show("Error: StartSelnotorTrigger() - " + err.Message + "\n" + err.StackTrace, "Selnotor",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public void StartBurstTrigger()
        {
            try
            {
                double expBeamPower = 0;

                // One sample is read from TDSAI1/ai15 in a ±10 V range. The using block disposes
                // the task right after the read.
                using (vcheckTask = new Task("vCheck"))
                {
                    vcheckTask.AIChannels.CreateVoltageChannel("TDSAI1/ai15", "voltcheck", (AITerminalConfiguration)(-1), -10.0,10.0,AIVoltageUnits.Volts);

                    AnalogMultiChannelReader vcheckReader = new AnalogMultiChannelReader(vcheckTask.Stream);
                    double[] vcheck = vcheckReader.ReadSingleSample();
                    expBeamPower = vcheck[0];
                }



                // The output on TDSAO3/ao8 is stepped to 0 V, then 5 V, then to the voltage just
                // read. The true first argument makes each write start the task itself, and
                // leaving the using block disposes the task.
                using (BurstTask = new Task("burstTask"))
                {
                    string physicalChannel = "TDSAO3/ao8";
                    BurstTask.AOChannels.CreateVoltageChannel(physicalChannel, "aoChannel", -10.0, 10.0, AOVoltageUnits.Volts);
                    AnalogSingleChannelWriter writer = new AnalogSingleChannelWriter(BurstTask.Stream);

                    bool skip = true;
                    writer.WriteSingleSample(skip, 0);

                    skip = true;
                    writer.WriteSingleSample(skip, 5);
                    skip = true;
                    writer.WriteSingleSample(skip, expBeamPower);
                }
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show("Error: StartSelnotorTrigger() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        ////////////////////////////////////////
        //  Starts the Infinite data reading/processing thread
        ////////////////////////////////////////
        public void StartTOFScan()
        {
            try
            {
                // Each call starts a new thread that runs TOFScanLoop once. The caller returns
                // without waiting.
                Thread updateThread = new Thread(new ThreadStart(TOFScanLoop));
                updateThread.Start();
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show("Error: StartTOFScan() - " + err.Message + "\n" + err.StackTrace, "Selnotor",  System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        ////////////////////////////////////////
        //  Stops the loop
        ////////////////////////////////////////
        public void StopTOFScan()
        {
            try
            {
                // Clearing IsScanning stops dialog updates, and the trigger task is stopped and
                // disposed. A fetch already armed still ends in the handler, which re-arms while
                // IsConnected is true.
                IsScanning = false;
                if (TrigTask != null)
                {
                    TrigTask.Stop();
                    TrigTask.Dispose();
                }
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show("Error: StopTOFScan() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        ////////////////////////////////////////
        //  Is there an error within the data aquisition?
        ////////////////////////////////////////
        public static bool CheckForError(ScopeMultipleRecordReader.FetchFromSingleChannelCompletedEventArgs e)
        {
            // check for errors during fetch
            if (e.Error != null)
            {
                // The inner exception's message is shown when there is one, otherwise the error's
                // own. The return value is true whenever an error is present.
                if (e.Error.InnerException != null)
                    System.Windows.Forms.MessageBox.Show("Error: TOFDataAquisition() - " + e.Error.InnerException.Message + "\n" + e.Error.StackTrace, "Selnotor",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                else
                    System.Windows.Forms.MessageBox.Show("Error: TOFDataAquisition() - " + e.Error.Message + "\n" + e.Error.StackTrace, "Selnotor", 
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                return true;
            }
            return false;
        }
        ////////////////////////////////////////
        //  Make a spectrum class to output 
        ////////////////////////////////////////
        private SpectrumTOF_MT makeTOFSpectrum(double[] data, DateTime TimeTaken)
        {
            try
            {
                SpectrumTOF_MT TOFSpec = new SpectrumTOF_MT();

                // A single intensity sum is kept and is added up over all points below.
                TOFSpec.IntensitySums = new double[1];
                TOFSpec.RelativeTimeStamp = TimeTaken;

                double startMass, collectDelay, sampRate, baseline;
                double[] calibCoef = new double[3];
                bool invertSignal = false;

                // a thread safe read from the global data object
                lock (GlobalClass.XmlScanTOFDoc)
                {
                    // Scan settings are read while the scan document lock is held. InvertSignal
                    // takes effect only when its text is exactly "true".
                    XmlNode node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/StartMass");
                    startMass = double.Parse(node.InnerText);
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/DataCollectDelay");
                    collectDelay = double.Parse(node.InnerText);
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/MinSampRate");
                    sampRate = double.Parse(node.InnerText);
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Baseline");
                    baseline = double.Parse(node.InnerText);
                    node = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/InvertSignal");
                    if (node.InnerText == "true")
                        invertSignal = true;
                }

                // Read mass calibration constants
                lock (GlobalClass.XmlCalTOFDoc)
                {
                    // The three calibration coefficients are read while the calibration document
                    // lock is held.
                    XmlNode node = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef1");
                    calibCoef[0] = double.Parse(node.InnerText);
                    node = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef2");
                    calibCoef[1] = double.Parse(node.InnerText);
                    node = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef3");
                    calibCoef[2] = double.Parse(node.InnerText);
                }

                // MinSampRate is in MHz, so the point spacing in seconds is 1/(rate × 10^6). At
                // 1000 MHz it is 1e-9 s, which becomes 1 ns per point after the × 10^9 below.
                double samplePeriod = 1 / (sampRate * 1000000);
                // Each point holds three values: [0] time in ns, [1] intensity, [2] mass.
                double[][] specData = new double[System.Linq.Enumerable.Count(data)][];

                int polarity = 1;
                if (invertSignal)
                    polarity = -1;

                // Max and min start from the first point. An empty record therefore throws here,
                // and the catch returns null.
                TOFSpec.MaxIntensity = TOFSpec.MinIntensity = (data[0] * 1000 + baseline) * polarity;

                for (int i = 0; i < System.Linq.Enumerable.Count(data); i++)
                {
                    specData[i] = new double[3];
                    // Time starts at the same offset the card trigger was delayed by,
                    // DataCollectDelay plus the flight time of StartMass, and rises by one sample
                    // period per point.
                    specData[i][0] = collectDelay + GlobalClass.MasstoTime(startMass) + i * samplePeriod * Math.Pow(10, 9);
                    // Card volts are scaled to millivolts, the baseline (mV) added and the polarity applied.
                    specData[i][1] = (data[i] * 1000 + baseline) * polarity;
                    // Mass is (t/1000 × c0 + c1)^2 + c2, with t in ns. For t = 2000, c0 = 3, c1 =
                    // 0.5 and c2 = 0, the term is 6.5 and the mass is 42.25.
                    double calibTerm = specData[i][0] / 1000 * calibCoef[0] + calibCoef[1];
                    specData[i][2] = calibTerm * calibTerm + calibCoef[2];

                    // The >= comparison lets a later point with equal intensity take over, so the
                    // peak's mass and time are those of the last point at the maximum.
                    if (specData[i][1] >= TOFSpec.MaxIntensity)
                    {
                        TOFSpec.MaxIntensity = specData[i][1];
                        TOFSpec.Maxmz = specData[i][2];
                        TOFSpec.MaxTime = specData[i][0];
                    }
                    if (specData[i][1] <= TOFSpec.MinIntensity)
                        TOFSpec.MinIntensity = specData[i][1];

                    TOFSpec.IntensitySums[0] += specData[i][1];
                }

                TOFSpec.Data = specData;
                TOFSpec.NumPoints = System.Linq.Enumerable.Count(data);

                // Start and end time and mass come from the first and last points.
                TOFSpec.StartTime = specData[0][0];
                TOFSpec.StartMass = specData[0][2];
                TOFSpec.EndTime = specData[TOFSpec.NumPoints - 1][0];
                TOFSpec.EndMass = specData[TOFSpec.NumPoints - 1][2];

                // The spectrum joins a rolling list that is trimmed from the front to the newest
                // SpecNumAve entries.
                TOFSpecList.Add(TOFSpec);

                while (TOFSpecList.Count > SpecNumAve)
                {
                    TOFSpecList.RemoveAt(0);
                }

                return TOFSpec;
            }
            catch (Exception ex)
            {
                // On failure the error is shown with this form as owner, and null is returned.
                System.Windows.Forms.MessageBox.Show(this, "Error: MakeTOFSpectrum() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                return null;
            }
        }

        public void StartFetchingData(string flName, double[,] massRangesIn, SaveModeType saveModeIn, double saveModeNumIn, Dictionary<int, Color> lineColorsIn, bool saveReqIn, bool isSavingIn, bool hasNewPara, bool writeToFile, bool writeForeverIn)
        {
            // Stores the settings for a save run and resets SpecCount so a Count limit starts
            // fresh. The file and trend setup itself happens in saveSpectrumToTrend on the next
            // saved spectrum.
            DataFileName = flName;
            massRanges = (double[,])massRangesIn.Clone();
            saveMode = saveModeIn;
            saveModeNum = saveModeNumIn;
            // lineColors is kept by reference, so the caller's later changes reach the trend
            // display.
            lineColors = lineColorsIn;
            saveRequest = saveReqIn;
            IsSaving = isSavingIn;
            HasNewPara = hasNewPara;
            writeDataToFile = writeToFile;
            writeForever = writeForeverIn;
            SpecCount = 0;

            dlgScope.setStatusTxt("");
        }

        public void StopSavingData()
        {
            // The flags are cleared first so the handler stops calling the saver. Then, under
            // mutexIO, the file is closed if a write is open, and the trend window is told on the
            // UI thread to stop its live display.
            saveRequest = false;
            IsSaving = false;
            mutexIO.WaitOne();
            if (TOFWriter.WriteInProgress)
            {
                TOFWriter.EndWriting();
                dlgMain.BeginInvoke((MethodInvoker)(() => dlgMain.dlgTrend.StopRealTmDisplay()));
            }
            mutexIO.ReleaseMutex();
        }

        private void saveSpectrumToTrend(SpectrumTOF_MT spec)
        {
            try
            {
                // Setup runs once per save request. The flag is cleared first, so later spectra
                // skip this block.
                if (saveRequest)
                {
                    saveRequest = false;

                    if (writeDataToFile)
                    {
                        mutexIO.WaitOne();
                        // Under mutexIO the writer opens DataFileName with the mass ranges and the
                        // four settings paths, each trimmed of trailing null characters.
                        TOFWriter.InitializeWriting(DataFileName, InstrumentType.NIcRIO, massRanges, GlobalClass.caConfigFilePathName.TrimEnd(new char[] { '\0' }), GlobalClass.caTunePathName.TrimEnd(new char[] { '\0' }), GlobalClass.caCalTOFPathName.TrimEnd(new char[] { '\0' }), GlobalClass.caScanTOFSetupPathName.TrimEnd(new char[] { '\0' }));

                        // If writing has not begun yet, the thread pauses briefly once before
                        // releasing the lock.
                        if (!TOFWriter.WriteInProgress) { Thread.SpinWait(1000); };
                        mutexIO.ReleaseMutex();
                    }

                    // The trend window is started and shown on the UI thread.
                    dlgMain.BeginInvoke((MethodInvoker)(() => dlgMain.dlgTrend.StartRealTmDisplay(DataFileName, (double[,])massRanges.Clone(), lineColors, InstrumentType.NIcRIO, GlobalClass.caScanTOFSetupPathName.TrimEnd(new char[] { '\0' }))));
                    while (!dlgMain.dlgTrend.RealTmDisplayMode) { Thread.SpinWait(1000); };

                    // By this point the spin above has waited for the trend window to enter live
                    // mode. Invoke then shows the window on the UI thread and restores it if
                    // minimized.
                    dlgMain.Invoke((MethodInvoker)delegate
                    {
                        if (!dlgMain.dlgTrend.Visible)
                            dlgMain.dlgTrend.Visible = true;

                        if (dlgMain.dlgTrend.WindowState == FormWindowState.Minimized)
                            dlgMain.dlgTrend.WindowState = FormWindowState.Normal;
                    });
                }

                // When file output is on, every spectrum passed in is written under mutexIO.
                if (writeDataToFile)
                {
                    mutexIO.WaitOne();
                    TOFWriter.Write(spec);
                    mutexIO.ReleaseMutex();
                }

                // The trend window gets its own clone on the UI thread and is refreshed even when
                // it is not in live mode.
                if (dlgMain.dlgTrend != null && IsSaving)
                {
                    dlgMain.Invoke((MethodInvoker)delegate
                    {
                        if (dlgMain.dlgTrend.RealTmDisplayMode)
                            dlgMain.dlgTrend.UpdateDisplayRealTm((SpectrumTOF_MT)spec.Clone(), lineColors, false);
                        dlgMain.dlgTrend.Refresh();
                    });
                }

                if (!writeForever)
                {
                    if (saveMode == SaveModeType.Time)
                    {
                        // Time mode measures from the scan start stored by TOFScanLoop. For
                        // example, 2 minutes is 2 × 60 × 10^7 = 1.2e9 ticks.
                        if (DateTime.Now.Ticks >= NIClass.StartTimeinTicks + TimeSpan.FromMinutes(saveModeNum).Ticks)
                        {
                            // Ending a run clears the save flags, closes the file under mutexIO
                            // and stops the live trend display on the UI thread.
                            if (IsSaving)
                                StopSavingData();

                            if (writeDataToFile)
                            {
                                mutexIO.WaitOne();
                                TOFWriter.EndWriting();
                                mutexIO.ReleaseMutex();
                            }

                            dlgMain.BeginInvoke((MethodInvoker)(() => dlgMain.dlgTrend.StopRealTmDisplay()));
                            // Either TOF scope ("TOF Time" or "TOF Mass") may have started the save from its
                            // Acquire dialog, so both are told it has ended.
                            dlgScope.DoneSaving(saveModeNum.ToString() + " minutes of data have been saved.");
                            dlgMain.dlgScopeProf.DoneSaving(saveModeNum.ToString() + " minutes of data have been saved.");
                        }
                    }
                    else if (saveMode == SaveModeType.Count)
                    {
                        // SpecCount is reset by StartFetchingData and on every scan restart. It
                        // does not count this spectrum yet.
                        if (SpecCount + 1 >= saveModeNum)
                        {
                            // With saveModeNum 100, the run ends on the spectrum handled while
                            // SpecCount is 99, the 100th since the reset.
                            if (IsSaving)
                                StopSavingData();

                            if (writeDataToFile)
                            {
                                mutexIO.WaitOne();
                                TOFWriter.EndWriting();
                                mutexIO.ReleaseMutex();
                            }

                            dlgMain.BeginInvoke((MethodInvoker)(() => dlgMain.dlgTrend.StopRealTmDisplay()));
                            // Either TOF scope ("TOF Time" or "TOF Mass") may have started the save from its
                            // Acquire dialog, so both are told it has ended.
                            dlgScope.DoneSaving(saveModeNum.ToString() + " scans of data have been saved.");
                            dlgMain.dlgScopeProf.DoneSaving(saveModeNum.ToString() + " scans of data have been saved.");
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Errors are shown and not rethrown, so the fetch handler goes on with the next
                // record.
                System.Windows.Forms.MessageBox.Show("Error: InitNIDevInterface() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
