/*
 * Runs the QGA box over a serial line and turns its answers into spectra for the scope, trend and
 * file writer. Connect opens the port named in the tune and sends the box every QGA value. Ask
 * carries each command-and-answer exchange under portLock, so UI commands and the worker's scan
 * commands never interleave. StartQGAScan starts a background ScanLoop; its spectra go
 * synchronously to newSpectrum on the UI thread, which trims SpecList, saves while a save is
 * active and plots. scanRun is a run number that each start and stop increases, so a worker from
 * an earlier run drops its results and its errors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Selnotor
{
    /// <summary>
    /// The QGA scan: talks to the QGA box over the serial port named by the tune's QGA port element, acquires
    /// spectra as the .scnqga setup says on a worker thread, and hands each one to the "QGA" scope, trend review
    /// and the .msd writer on the UI thread. The window shows the box's state.
    /// </summary>
    public partial class RgaWindow : Form
    {
        /// <summary>
        /// Scan is only another name for Scanning and has the same value.
        /// </summary>
        public enum QGAModes { Scanning, Trend, Scan = Scanning }
        /// <summary>
        /// Time ends a save after saveModeNum minutes and Count after saveModeNum spectra; with
        /// None, neither limit in SavingSpectratoTrend ever matches.
        /// </summary>
        public enum SaveModeType { None, Time, Count }

        #region Private members
        private frmMain dlgMain;
        /// <summary>
        /// Guards portStream, portReader and pendingLine; both Connect and Ask take it, and Monitor
        /// locks are re-entrant, so Connect can call Ask while holding it.
        /// </summary>
        private readonly object portLock = new object();
        private Stream portStream;
        private StreamReader portReader;
        /// <summary>
        /// Kept between calls so that a read still running after a short wait is reused, and a
        /// second ReadLineAsync is never started on the same reader.
        /// </summary>
        private System.Threading.Tasks.Task<string> pendingLine;     // the read in progress on the port
        private string portName = "";
        private string lastError = "";
        /// <summary>
        /// Replaced as a whole new array, so the worker, which copies the reference once per
        /// spectrum, never sees a mix of old and new values.
        /// </summary>
        private double[] scanSettings;             // start mass, end mass, samples per m/z, scan speed
        private double[,] trendMasses;             // mass, dwell (ms)
        /// <summary>
        /// DateTime ticks of 100 ns; a Data time is (now - startTicks) / 1e7 seconds.
        /// </summary>
        private long startTicks;
        /// <summary>
        /// Run number compared by ScanLoop against the run it was started with.
        /// </summary>
        private int scanRun;
        private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        private bool isSaving = false;
        private bool saveRequest = false;
        private SaveModeType saveMode = SaveModeType.None;
        private double saveModeNum = 0;
        private int saveFromCount;                 // SpecCount and time when the save was asked for
        private long saveFromTicks;
        private Dictionary<int, Color> lineColors;
        private double[,] massRanges;
        private bool writeDataToFile;
        private bool writeForever;
        private string dataFileName;
        private MsdFileIO QGAWriter = new MsdFileIO();
        #endregion

        #region Public properties
        public QGAModes QGADisplayMode { get; set; }
        public List<Spectrum> SpecList { get; set; }              // newest last, the last SpecNumAve spectra
        public List<Spectrum> QGASpecList { get { return SpecList; } }
        public int SpecCount { get; set; }
        /// <summary>
        /// Zero behaves as 1, because newSpectrum trims to Math.Max(1, SpecNumAve).
        /// </summary>
        public uint SpecNumAve { get; set; }
        public bool IsScanning { get; set; }
        public bool IsConnected { get; set; }
        #endregion

        public RgaWindow(frmMain dlgMainIn)
        {
            try
            {
                InitializeComponent();
                dlgMain = dlgMainIn;
                SpecList = new List<Spectrum>();
                SpecNumAve = 1;
                // Invoke and BeginInvoke from the worker need a window handle, and this window may
                // never be shown.
                CreateHandle();     // the worker hands spectra to the UI thread through this window
                if (GlobalClass.XmlScanQGADoc != null)
                {
                    lock (GlobalClass.XmlScanQGADoc)
                    {
                        // Only the exact text "true" selects Trend; any other text, including
                        // "True", gives Scanning.
                        QGADisplayMode = GlobalClass.XmlScanQGADoc.DocumentElement.SelectSingleNode("Mode/Trend/Checked").InnerText == "true" ? QGAModes.Trend : QGAModes.Scanning;
                        SetQGAScanSettings();
                    }
                }
                // A failed connection does not throw here: Connect records it in lastError and the
                // window shows it.
                Connect();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "RgaWindow() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Settings and commands
        /// <summary>
        /// Re-reads the scan setup (GlobalClass.XmlScanQGADoc); the next spectrum uses it.
        /// </summary>
        public void SetQGAScanSettings()
        {
            try
            {
                lock (GlobalClass.XmlScanQGADoc)
                {
                    XmlElement root = GlobalClass.XmlScanQGADoc.DocumentElement;
                    XmlNodeList speeds = root.SelectNodes("ScanSpeeds/Speed");
                    // The speed is the ScanSpeeds/Speed node at the 0-based SelectedIndex. An
                    // index out of range gives a null node and an exception, which is caught
                    // below. Because the array is assigned only after every value has been parsed,
                    // scanSettings then keeps its earlier array.
                    scanSettings = new double[] { Convert.ToDouble(root.SelectSingleNode("Mode/Scanning/StartMass").InnerText),
                        Convert.ToDouble(root.SelectSingleNode("Mode/Scanning/EndMass").InnerText),
                        Convert.ToDouble(root.SelectSingleNode("Mode/Scanning/SamplesPerMz").InnerText),
                        Convert.ToDouble(speeds.Item(Convert.ToInt32(root.SelectSingleNode("ScanSpeeds/SelectedIndex").InnerText)).InnerText) };
                    List<double[]> masses = new List<double[]>();
                    foreach (XmlNode mass in root.SelectNodes("Masses/Mass"))
                    {
                        string dwell = mass.SelectSingleNode("./Dwell").InnerText;
                        // A mass with an empty Number is skipped, and an empty Dwell defaults to
                        // 100 ms: Number 28 with Dwell "" gives {28, 100}.
                        if (mass.SelectSingleNode("./Number").InnerText.Length > 0)
                            masses.Add(new double[] { Convert.ToDouble(mass.SelectSingleNode("./Number").InnerText), dwell.Length > 0 ? Convert.ToDouble(dwell) : 100 });
                    }
                    // The table is built in full before it is assigned, so the worker reads either
                    // the old table or the new one.
                    double[,] trend = new double[masses.Count, 2];
                    for (int i = 0; i < masses.Count; i++)
                    {
                        trend[i, 0] = masses[i][0];
                        trend[i, 1] = masses[i][1];
                    }
                    trendMasses = trend;
                }
                UpdateState();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "SetQGAScanSettings() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The box command that sets a tune element: "SET name value", spaces in the name as '_'.
        /// </summary>
        public string SetCommand(string elementID)
        {
            try
            {
                // An unknown ID makes elm null; the exception is shown and null is returned. For
                // example, ElementName "Emission Current" with Value "2" gives "SET
                // Emission_Current 2".
                XmlNode elm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[ElementID=\"" + elementID + "\"]");
                return "SET " + elm.SelectSingleNode("./ElementName").InnerText.Replace(' ', '_') + " " + elm.SelectSingleNode("./Value").InnerText;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "SetCommand() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        public void QGAsend2QpBox(string command)
        {
            try
            {
                // Not yet connected, or the tune names another port: connecting sends every QGA value, this one too.
                XmlNode portElm = tunePortElement();
                // Compares the tune's current port value with the name the open port was opened
                // with.
                if (!IsConnected || (portElm != null && portElm.SelectSingleNode("./Value").InnerText != portName))
                    Connect();
                else if (command != null)
                    Ask(command, 3000);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "QGAsend2QpBox() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The settings the box holds, as {alias, value} rows of the tune's QGA elements.
        /// </summary>
        public string[][] QGAGetcontrolsTable()
        {
            List<string[]> table = new List<string[]>();
            try
            {
                // The answer is read as "name=value" pairs separated by ';'. Each pair is split at
                // its first '=' only, so a value may itself hold '='. A name matches a QGA element
                // when its ElementName, with spaces as '_', is equal; unmatched names give no row,
                // and on an error the rows gathered so far are returned.
                foreach (string pair in Ask("GET", 3000).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] nameValue = pair.Split(new char[] { '=' }, 2);
                    foreach (XmlNode elm in GlobalClass.XmlWrkTuneDoc.SelectNodes("//SelnotorElement[InstType=\"QGA\"]"))
                        if (elm.SelectSingleNode("./ElementName").InnerText.Replace(' ', '_') == nameValue[0])
                            table.Add(new string[] { elm.SelectSingleNode("./Alias").InnerText, nameValue[1] });
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "QGAGetcontrolsTable() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return table.ToArray();
        }
        #endregion

        #region Port
        private XmlNode tunePortElement()
        {
            // SelectSingleNode returns the first matching element in document order, and its Value
            // is used as the port name.
            return GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[InstType=\"QGA\" and starts-with(ValidValues,\"COM\")]");
        }

        /// <summary>
        /// Opens the tune's QGA port and sends the box every QGA element value.
        /// </summary>
        private bool Connect()
        {
            lock (portLock)
            {
                // Closes any earlier port first, so a reconnect to another port name releases the
                // old one.
                Disconnect();
                try
                {
                    XmlNode portElm = tunePortElement();
                    if (portElm == null)
                        throw new Exception("the tune has no QGA port element");
                    portName = portElm.SelectSingleNode("./Value").InnerText;
                    try
                    {
                        // 115200 baud; every other line setting is the SerialPort default.
                        SerialPort serialPort = new SerialPort(portName, 115200);
                        serialPort.Open();
                        portStream = serialPort.BaseStream;
                    }
                    catch (IOException)
                    {
                        // A pseudo-terminal has no modem lines, so Mono's SerialPort refuses it: open the path itself.
                        portStream = new FileStream(portName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                    }
                    portReader = new StreamReader(portStream, Encoding.ASCII);
                    // Drop what is left on the line from before (an answer to a program that quit).
                    while (nextLine().Wait(300))
                        pendingLine = null;
                    IsConnected = true;
                    // Elements whose Value is "NA" or empty are not sent, and neither is the port
                    // element itself.
                    foreach (XmlNode elm in GlobalClass.XmlWrkTuneDoc.SelectNodes("//SelnotorElement[InstType=\"QGA\" and Value!=\"NA\" and Value!=\"\"]"))
                        if (elm != portElm)
                            Ask(SetCommand(elm.SelectSingleNode("./ElementID").InnerText), 3000);
                    Ask("GET", 3000);       // the box answers
                    lastError = "";
                }
                catch (Exception e)
                {
                    // Any failure, whether opening, a timeout or an ERR answer, leaves the window
                    // disconnected, with the message in lastError; Connect then returns false.
                    Disconnect();
                    lastError = e.Message;
                }
            }
            // Called outside the lock; UpdateState does nothing when it runs off the UI thread.
            UpdateState();
            return IsConnected;
        }

        private void Disconnect()
        {
            if (portStream != null)
                try { portStream.Close(); } catch (Exception) { }
            portStream = null;
            portReader = null;
            pendingLine = null;
            IsConnected = false;
        }

        /// <summary>
        /// Returns the read in progress or starts a new one; the caller sets pendingLine to null
        /// once it has used the result.
        /// </summary>
        private System.Threading.Tasks.Task<string> nextLine()
        {
            if (pendingLine == null)
                pendingLine = portReader.ReadLineAsync();
            return pendingLine;
        }

        /// <summary>
        /// Sends one command line and returns the box's answer line.
        /// </summary>
        private string Ask(string command, int timeoutMs)
        {
            lock (portLock)
            {
                if (portStream == null)
                    throw new IOException("the QGA box is not connected");
                byte[] line = Encoding.ASCII.GetBytes(command + "\n");
                portStream.Write(line, 0, line.Length);
                portStream.Flush();
                System.Threading.Tasks.Task<string> answer = nextLine();
                // On a timeout the port is closed, which drops the read in progress along with the
                // stream, so a late answer cannot be taken for the answer to a later command.
                if (!answer.Wait(timeoutMs))
                {
                    Disconnect();
                    lastError = "no answer on " + portName;
                    throw new TimeoutException("the QGA box does not answer on " + portName);
                }
                // Cleared only after an answer has arrived, so the next Ask starts a fresh read.
                pendingLine = null;
                // A null line means the stream ended. An answer beginning with "ERR" throws with
                // the command attached, but the port stays open.
                if (answer.Result == null || answer.Result.StartsWith("ERR"))
                    throw new IOException("QGA box: " + answer.Result + " (to " + command + ")");
                return answer.Result;
            }
        }
        #endregion

        #region Scan
        public void StartQGAScan()
        {
            try
            {
                // A second start during a scan is ignored.
                if (IsScanning)
                    return;
                if (!IsConnected && !Connect())
                {
                    MessageBox.Show(this, "StartQGAScan() Error: the QGA box is not connected on '" + portName + "': " + lastError, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                SetQGAScanSettings();
                SpecCount = saveFromCount = 0;
                SpecList.Clear();
                startTicks = saveFromTicks = DateTime.Now.Ticks;
                IsScanning = true;
                // The worker keeps its own run number and stops once scanRun moves on.
                int run = ++scanRun;
                Thread scanThread = new Thread(() => ScanLoop(run));
                // A background thread does not keep the process running at exit.
                scanThread.IsBackground = true;
                scanThread.Start();
                UpdateState();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "StartQGAScan() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void StopQGAScan()
        {
            // Does not wait for the worker: this is called while the scan document is locked.
            // The worker's spectrum or failure in flight is dropped.
            IsScanning = false;
            // Both the worker's loop test and its catch then see a stale run. A worker blocked in
            // Ask notices only after the answer arrives or its timeout ends.
            scanRun++;
            UpdateState();
        }

        private void ScanLoop(int run)
        {
            try
            {
                while (IsScanning && run == scanRun)
                {
                    SpectrumQGA spec = QGADisplayMode == QGAModes.Trend ? acquireTrend() : acquireScan();
                    // Checked again after the long Ask, so a scan stopped meanwhile delivers
                    // nothing. Invoke waits until newSpectrum has finished, so the worker starts
                    // the next spectrum only afterwards.
                    if (IsScanning && run == scanRun)
                        Invoke(new MethodInvoker(delegate () { newSpectrum(spec); }));
                }
            }
            catch (Exception e)
            {
                // An error from a stopped run or a disposed window is dropped without a message.
                if (run != scanRun || IsDisposed)
                    return;
                IsScanning = false;
                // BeginInvoke lets the worker end without waiting for the message box to close.
                BeginInvoke(new MethodInvoker(delegate ()
                {
                    dlgMain.SetQGA(false);      // unticks the menu
                    MessageBox.Show(this, "ScanLoop() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));
            }
        }

        // Scanning mode: one SCAN of the mass range; Data[i] = {seconds since start, intensity, mass}.
        private SpectrumQGA acquireScan()
        {
            double[] s = scanSettings;
            double secs = (DateTime.Now.Ticks - startTicks) / 1e7;
            // The expected point count, used only for the timeout. Start 1, end 100 and 10 samples
            // per m/z give n = 99 * 10 + 1 = 991; with a speed of 100 the timeout is 10000 + 9 =
            // 10009 ms.
            int n = (int)Math.Round((s[1] - s[0]) * s[2]) + 1;
            DateTime t0 = DateTime.Now;
            // Invariant culture keeps '.' as the decimal mark both ways; the answer is read as
            // intensities separated by single spaces.
            string[] values = Ask(string.Format(inv, "SCAN {0} {1} {2} {3}", s[0], s[1], s[2], s[3]), 10000 + (int)(n / s[3])).Split(' ');
            double scanSecs = (DateTime.Now - t0).TotalSeconds;
            SpectrumQGA spec = new SpectrumQGA() { StartMass = s[0], EndMass = s[1], SamplesPerLine = (int)s[2], ScanSpeed = s[3] };
            spec.Data = new double[values.Length][];
            for (int i = 0; i < values.Length; i++)
                spec.Data[i] = new double[] { secs + scanSecs * i / values.Length, double.Parse(values[i], inv), s[0] + i / s[2] };
            return finishSpectrum(spec);
        }

        // Trend mode: one MASS per listed mass, with its dwell; Data[i] = {seconds since start, intensity, mass}.
        private SpectrumQGA acquireTrend()
        {
            double[,] m = trendMasses;
            int n = m.GetLength(0);
            // This exception ends the scan through ScanLoop's catch.
            if (n == 0)
                throw new Exception("no masses are listed for Trend mode");
            // StartMass and EndMass are the first and last masses in list order, not the smallest
            // and largest.
            SpectrumQGA spec = new SpectrumQGA() { StartMass = m[0, 0], EndMass = m[n - 1, 0], SamplesPerLine = n, ScanSpeed = scanSettings[3] };
            spec.Data = new double[n][];
            for (int i = 0; i < n; i++)
            {
                // Each mass gets 3000 ms plus its dwell: a 100 ms dwell gives 3100 ms.
                double intensity = double.Parse(Ask(string.Format(inv, "MASS {0} {1}", m[i, 0], m[i, 1]), 3000 + (int)m[i, 1]), inv);
                // Each point is time-stamped after its own answer arrives.
                spec.Data[i] = new double[] { (DateTime.Now.Ticks - startTicks) / 1e7, intensity, m[i, 0] };
            }
            return finishSpectrum(spec);
        }

        private SpectrumQGA finishSpectrum(SpectrumQGA spec)
        {
            spec.RelativeTimeStamp = DateTime.Now;
            spec.NumPoints = spec.Data.Length;
            // A single sum, the total intensity of all points.
            spec.IntensitySums = new double[1];
            spec.MaxIntensity = double.MinValue;
            foreach (double[] pt in spec.Data)
            {
                spec.IntensitySums[0] += pt[1];
                // The strict '>' keeps the mass of the first point holding the maximum.
                if (pt[1] > spec.MaxIntensity)
                {
                    spec.MaxIntensity = pt[1];
                    spec.Maxmz = pt[2];
                }
                spec.MinIntensity = Math.Min(spec.MinIntensity, pt[1]);
            }
            return spec;
        }

        // On the UI thread: keep the spectrum, save/trend it, plot it.
        private void newSpectrum(SpectrumQGA spec)
        {
            try
            {
                // ScanNum counts from 1 since the scan started.
                spec.ScanNum = ++SpecCount;
                SpecList.Add(spec);
                // Oldest first out: with SpecNumAve 3, the fourth spectrum removes the first one.
                while (SpecList.Count > Math.Max(1, SpecNumAve))
                    SpecList.RemoveAt(0);

                if (isSaving)
                {
                    SavingSpectratoTrend();
                }
                else if (QGAWriter.WriteInProgress)
                {
                    QGAWriter.EndWriting();
                    dlgMain.dlgTrend.StopRealTmDisplay();
                }

                if (dlgMain.dlgScopeQGA != null)
                    dlgMain.dlgScopeQGA.PlotQGASpectrum();
                UpdateState();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "newSpectrum() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region DataSaving
        public void StartFetchingData(string flName, double[,] massRangesIn,
        SaveModeType saveModeIn, double saveModeNumIn, Dictionary<int, Color> lineColorsIn,
        bool saveReqIn, bool isSavingIn, bool hasNewPara, bool writeToFile, bool writeForeverIn)
        {
            dataFileName = flName; // used only when saving data
            // massRanges is copied, so later changes by the caller do not reach this window;
            // lineColors is kept by reference.
            massRanges = (double[,])massRangesIn.Clone();
            saveMode = saveModeIn;
            saveModeNum = saveModeNumIn;
            lineColors = lineColorsIn;
            saveRequest = saveReqIn;
            isSaving = isSavingIn;
            writeDataToFile = writeToFile;
            writeForever = writeForeverIn;
            // Time and Count limits are counted from this call, not from the start of the scan.
            saveFromCount = SpecCount;
            saveFromTicks = DateTime.Now.Ticks;
        }

        public void StopSavingData()
        {
            saveRequest = false;
            isSaving = false;
            // The writer ends first: StopRealTmDisplay calls back here.
            if (QGAWriter.WriteInProgress)
            {
                QGAWriter.EndWriting();
                dlgMain.dlgTrend.StopRealTmDisplay();
            }
        }

        private void SavingSpectratoTrend()
        {
            Spectrum newest = SpecList[SpecList.Count - 1];
            // Only the first spectrum after a save request opens the writer and the trend display;
            // clearing saveRequest makes later spectra only write and update.
            if (saveRequest)
            {
                if (writeDataToFile)
                {
                    // Trailing NUL characters are stripped from the path strings before they are
                    // passed on.
                    QGAWriter.InitializeWriting(dataFileName, InstrumentType.QGA, massRanges,
                        GlobalClass.caConfigFilePathName.TrimEnd('\0'), GlobalClass.caTunePathName.TrimEnd('\0'),
                        "", GlobalClass.caScanQGASetupPathName.TrimEnd('\0'));
                }
                dlgMain.dlgTrend.StartRealTmDisplay(dataFileName,
                    (double[,])massRanges.Clone(), lineColors, InstrumentType.QGA, GlobalClass.caScanQGASetupPathName.TrimEnd('\0'));
                if (!dlgMain.dlgTrend.Visible)
                    dlgMain.dlgTrend.Visible = true;
                if (dlgMain.dlgTrend.WindowState == FormWindowState.Minimized)
                    dlgMain.dlgTrend.WindowState = FormWindowState.Normal;
                saveRequest = false;
            }

            if (writeDataToFile)
            {
                QGAWriter.Write(newest);
                QGAWriter.ListSpectrum = SpecList;
            }

            if (dlgMain.dlgTrend != null)
                dlgMain.dlgTrend.UpdateDisplayRealTm((SpectrumQGA)newest.Clone(), lineColors, !writeForever);

            if (!writeForever)
            {
                string done = null;
                // Time: with saveModeNum 2, saving ends once now is at least 1,200,000,000 ticks
                // after saveFromTicks. Count: with saveFromCount 10 and saveModeNum 5, it ends at
                // SpecCount 15, the fifth spectrum after the call; the (int) cast turns 5.7 into
                // 5.
                if (saveMode == SaveModeType.Time && DateTime.Now.Ticks >= saveFromTicks + TimeSpan.FromMinutes(saveModeNum).Ticks)
                    done = saveModeNum.ToString() + " minutes of data have been saved.";
                else if (saveMode == SaveModeType.Count && SpecCount - saveFromCount >= (int)saveModeNum)
                    done = saveModeNum.ToString() + " scans of data have been saved.";
                if (done != null)
                {
                    // Flags are cleared and the writer is ended before StopRealTmDisplay, so any
                    // call back into StopSavingData finds nothing left open.
                    isSaving = false;
                    saveRequest = false;
                    if (writeDataToFile)
                        QGAWriter.EndWriting();
                    dlgMain.dlgTrend.StopRealTmDisplay();
                    dlgMain.dlgScopeQGA.DoneSaving(done);
                }
            }
        }
        #endregion

        #region Window
        private void UpdateState()
        {
            // Calls made off the UI thread leave the labels as they are, until the next call made
            // on the UI thread.
            if (InvokeRequired)
                return;
            int points = SpecList.Count > 0 ? SpecList[SpecList.Count - 1].NumPoints : 0;
            // The line order follows labelNames; the last error is shown only while disconnected.
            labelValues.Text = portName + "\r\n" + (IsConnected ? "yes" : "no" + (lastError.Length > 0 ? " (" + lastError + ")" : "")) + "\r\n"
                + (IsScanning ? "yes" : "no") + "\r\n" + (QGADisplayMode == QGAModes.Trend ? "Trend" : "Scanning") + "\r\n" + SpecCount + " (last: " + points + " points)";
        }

        private void RgaWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Hidden, not closed, so the scan and its port stay.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                this.Visible = false;
                e.Cancel = true;
            }
        }
        #endregion
    }
}
