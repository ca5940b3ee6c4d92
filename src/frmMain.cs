/*
 * Builds the application's working state and opens its windows from a menu. The constructor loads
 * the XML setup files, derives a config-only document that leaves out every element the tune also
 * holds, and maps each element ID to its document. It then builds the scopes, scan controllers and
 * dialogs, in the order their constructors need. The menu either shows one of those windows,
 * recording it in openedDlgs, or turns an instrument on or off through SetQuad, SetTOF or SetQGA.
 * Scan threads report back through the Update methods, which hand the work to the UI thread. On
 * closing, the window offers to save the tune, the configuration and any setup or calibration
 * dialog that was opened, then stops the instruments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Selnotor
{
    /// <summary>
    /// The main window: loads the setup files from the Config folder beside the executable, builds
    /// the instrument controllers, scopes and dialogs, and opens them from its menu.
    /// </summary>
    public partial class frmMain : Form
    {
        #region Public members

        public enum scopeAxisChoice { counts, time, mass }

        /// <summary>
        /// Each of these is built once in the constructor and kept for the window's lifetime; the
        /// menu shows the same instance again rather than making a new one.
        /// </summary>
        public frmTuneDlg dlgTune;
        public frmConfig dlgConfig;
        public frmOptimize dlgOptimizeTune;
        public frmScanQuadSetup dlgScanQuadSetup;
        public frmScanTOFSetup dlgScanTOFSetup;
        public frmScanQGASetup dlgScanQGASetup;
        public frmCalQuad dlgCalQuad;
        public frmCalTOF dlgCalTOF;
        public frmQuadTest dlgQuadTest;
        public frmQuadDecadeRun dlgQuadDecadeRun;
        public frmQuadTransCurve dlgQuadTransCurve;
        public frmScope dlgScopeQuad;       // "Quad Profile"
        public frmScope dlgScopeTOFTime;    // "TOF Time"
        public frmScope dlgScopeProf;       // "TOF Mass"
        public frmScope dlgScopeQGA;        // "QGA"
        public frmScope dlgScopeOpt;        // "Optimize"
        public frmTrendReview dlgTrend;
        public bool PlotTOFData = true;

        #endregion

        /// <summary>
        /// Made on first use from the menu and remade when the user has closed one, since closing a
        /// window opened with Show disposes it.
        /// </summary>
        private frmLua dlgLua;
        private frmPython dlgPython;
        /// <summary>
        /// The TOF state the menu toggles; it becomes true only when TOFOpen reports a connection.
        /// </summary>
        private bool tofOn = false;
        /// <summary>
        /// Makes InitNIDevInterface run only once per session, on the first TOF start.
        /// </summary>
        private bool tofChannelsMade = false;
        // Dialogs opened from the menu; only these are asked to save on exit.
        private HashSet<Form> openedDlgs = new HashSet<Form>();

        #region Constructor and start-up

        public frmMain()
        {
            InitializeComponent();
            try
            {
                // ExceptionFromSomeWithNoMsgBox finds this window through GlobalClass.DlgMain and
                // posts to its status line only once the window handle exists.
                GlobalClass.DlgMain = this;
                this.Text = GlobalClass.VersionString;
                // LoadSetupFiles must come first, because InitGlobals reads the config, tune and
                // config-only documents that it fills.
                LoadSetupFiles();
                InitGlobals();

                // The Optimize scope is made first because each of the other four scopes takes it
                // as a constructor argument.
                dlgScopeOpt = MakeScope(new frmScope(this), "Optimize");
                dlgScopeQuad = MakeScope(new frmScope(dlgScopeOpt, this), "Quad Profile");
                dlgScopeTOFTime = MakeScope(new frmScope(dlgScopeOpt, this), "TOF Time");
                dlgScopeProf = MakeScope(new frmScope(dlgScopeOpt, this), "TOF Mass");
                dlgScopeQGA = MakeScope(new frmScope(dlgScopeOpt, this), "QGA");
                dlgScopeQGA.IsQGA = true;

                // The scan controllers come after the scopes, since each is given the scope it
                // draws into.
                GlobalClass.QuadScan = new QuadScan(dlgScopeQuad, dlgScopeOpt, this);
                GlobalClass.TOFScan = new frmScanTOF(dlgScopeTOFTime, this);
                GlobalClass.QGAScan = new RgaWindow(this);

                // frmTuneDlg makes its frmOptimize (it needs the tune dialog); frmQuadTest reaches it here.
                dlgTune = new frmTuneDlg(null, dlgScopeOpt);
                // The Optimize entry in the menu and frmQuadTest both use the instance the tune
                // dialog made, so only one exists.
                dlgOptimizeTune = dlgTune.dlgOptimizeTune;
                GlobalClass.RS232Interface = new RS232Interface(dlgTune);

                dlgConfig = new frmConfig();
                dlgConfig.Visible = false;      // frmConfig shows itself when built
                dlgScanQuadSetup = new frmScanQuadSetup();
                dlgCalQuad = new frmCalQuad(this);
                dlgQuadTest = new frmQuadTest(this);
                dlgScanTOFSetup = new frmScanTOFSetup(this);
                dlgScanQGASetup = new frmScanQGASetup(this);
                dlgCalTOF = new frmCalTOF();
                dlgTrend = new frmTrendReview(this);
                // Loaded now, hidden: a window's first Load formats its chart (axes, legend), which must not come
                // after a scan has started drawing there.
                foreach (Form chartWindow in new Form[] { dlgScopeOpt, dlgScopeQuad, dlgScopeTOFTime, dlgScopeProf, dlgScopeQGA, dlgTrend })
                {
                    chartWindow.Show();
                    chartWindow.Hide();
                }

                // These flags come from InitGlobals, so an instrument disabled in the
                // configuration cannot be started from the menu.
                quadToolStripMenuItem.Enabled = GlobalClass.Devices.Quad_enabled;
                tofToolStripMenuItem.Enabled = GlobalClass.Devices.TOF_enabled;
                qgaToolStripMenuItem.Enabled = GlobalClass.Devices.QGA_enabled;
            }
            catch (Exception e)
            {
                // A failure at any step, such as a missing or malformed setup file, skips every
                // later step: the fields built after it stay null, and the window still opens.
                MessageBox.Show(this, "frmMain() Error: " + e.Message + "\n\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads the configuration, tune, scan-setup and calibration files of the Config folder
        /// beside the executable. The paths keep '\\' as separator, as the dialogs split them on it.
        /// </summary>
        private void LoadSetupFiles()
        {
            // StartupPath has no trailing separator, hence the leading "\\"; for example,
            // "<startup>" gives "<startup>\\Config\\Selnotor.cfg".
            string cfgDir = Application.StartupPath + "\\Config\\";
            GlobalClass.DataDir = Application.StartupPath + "\\Data\\";

            // The names are kept so that ShowFiles can display them and the dialogs know which
            // files they belong to.
            GlobalClass.caConfigFilePathName = cfgDir + "Selnotor.cfg";
            GlobalClass.caTunePathName = cfgDir + "Selnotor.tun";
            GlobalClass.caScanQuadSetupPathName = cfgDir + "Default.scnq";
            GlobalClass.caScanTOFSetupPathName = cfgDir + "Default.scntof";
            GlobalClass.caScanQGASetupPathName = cfgDir + "Default.scnqga";
            GlobalClass.caCalQuadPathName = cfgDir + "Default.calq";
            GlobalClass.caCalTOFPathName = cfgDir + "Default.caltof";

            // The config and tune files are loaded into the existing documents on GlobalClass; the
            // other five are replaced by new ones from LoadDoc.
            GlobalClass.XmlConfigDoc.Load(cfgDir + "Selnotor.cfg");
            GlobalClass.XmlWrkTuneDoc.Load(cfgDir + "Selnotor.tun");
            GlobalClass.XmlScanQuadDoc = LoadDoc(cfgDir + "Default.scnq");
            GlobalClass.XmlScanTOFDoc = LoadDoc(cfgDir + "Default.scntof");
            GlobalClass.XmlScanQGADoc = LoadDoc(cfgDir + "Default.scnqga");
            GlobalClass.XmlCalQuadDoc = LoadDoc(cfgDir + "Default.calq");
            GlobalClass.XmlCalTOFDoc = LoadDoc(cfgDir + "Default.caltof");

            // The working config holds only the config elements that the tune does not hold.
            HashSet<string> tuneIds = new HashSet<string>();
            // IDs are trimmed both here and when matching, so whitespace around an ID does not
            // stop a match.
            foreach (XmlNode n in GlobalClass.XmlWrkTuneDoc.SelectNodes("//SelnotorElement/ElementID"))
                tuneIds.Add(n.InnerText.Trim());
            // Copied through OuterXml, so removing nodes from the working copy leaves XmlConfigDoc
            // whole.
            GlobalClass.XmlWrkCfgOnlyDoc.LoadXml(GlobalClass.XmlConfigDoc.OuterXml);
            // Nodes are copied to a list first, so removing them does not disturb the enumeration;
            // for example, config IDs 1, 2 and 3 with a tune holding 2 leaves 1 and 3.
            foreach (XmlNode n in GlobalClass.XmlWrkCfgOnlyDoc.SelectNodes("//SelnotorElement").Cast<XmlNode>().ToList())
                if (tuneIds.Contains(n.SelectSingleNode("ElementID").InnerText.Trim()))
                    n.ParentNode.RemoveChild(n);

            // Activated fires only later, so the label is also filled once now.
            Activated += (s, e) => ShowFiles();
            ShowFiles();
        }

        // The files in use, again each time the window is activated: the tune and config dialogs may have loaded others.
        private void ShowFiles()
        {
            // Trailing NUL characters are trimmed from the two path strings so they do not show in
            // the label.
            labelFiles.Text = "Configuration: " + GlobalClass.caConfigFilePathName.TrimEnd('\0') + "\nTune: " + GlobalClass.caTunePathName.TrimEnd('\0') + "\nData: " + GlobalClass.DataDir;
        }

        /// <summary>
        /// Each file gets its own new document; XmlDocument.Load throws on a missing or malformed
        /// file, and that exception reaches the constructor's catch.
        /// </summary>
        private static XmlDocument LoadDoc(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        /// <summary>
        /// Card serials, remote access, element-to-document map, enabled devices and the optics
        /// channel arrays (Dev3/Dev4 ao0-31, TDSAO1-4 ao0-15, all at 0 V).
        /// </summary>
        private void InitGlobals()
        {
            NIClass.AddtoSerialNumCollection();
            GlobalClass.FromOutsideWorld = new OutsideWorldToSelnotor();

            // Every ID in the tune points to the tune document, and every ID in the config-only
            // copy points to that copy; because the copy has had the tune's IDs removed, an ID
            // from the config lands in only one of them. For example, ID 7 held by the tune maps
            // to XmlWrkTuneDoc. int.Parse throws on an ID that is not numeric.
            GlobalClass.SelnotorIdToDomRefs = new Dictionary<int, XmlDocument>();
            foreach (XmlDocument doc in new XmlDocument[] { GlobalClass.XmlWrkTuneDoc, GlobalClass.XmlWrkCfgOnlyDoc })
                foreach (XmlNode n in doc.SelectNodes("//SelnotorElement/ElementID"))
                    GlobalClass.SelnotorIdToDomRefs[int.Parse(n.InnerText)] = doc;

            SelnotorDevices devices = new SelnotorDevices();
            // Only elements whose Parent is EnabledDevices count. Value must be exactly "true", so
            // "True" reads as off; an unknown InstType is ignored, and when a type is repeated the
            // last entry wins.
            foreach (XmlNode n in GlobalClass.XmlConfigDoc.SelectNodes("//SelnotorElement[Parent=\"EnabledDevices\"]"))
            {
                bool on = n.SelectSingleNode("Value").InnerText == "true";
                switch (n.SelectSingleNode("InstType").InnerText)
                {
                    case "Quad": devices.Quad_enabled = on; break;
                    case "TOF": devices.TOF_enabled = on; break;
                    case "QGA": devices.QGA_enabled = on; break;
                    case "Optics": devices.Optics_enabled = on; break;
                }
            }
            GlobalClass.Devices = devices;

            // There are 64 channels. Column 0 is the channel name and column 1 the voltage as
            // text. Indexes 0-31 map to Dev3/ao0-31 and indexes 32-63 to Dev4/ao0-31. The USB
            // names use i/16+1 for the device and i%16 for the output; for example, i = 37 gives
            // "Dev4/ao5" and "TDSAO3/ao5". The working and zero arrays start with the same values.
            for (int i = 0; i < 64; i++)
            {
                GlobalClass.OptVArray[i, 0] = GlobalClass.OptZeroVArray[i, 0] = (i < 32 ? "Dev3/ao" + i : "Dev4/ao" + (i - 32));
                GlobalClass.OptUSBVArray[i, 0] = GlobalClass.OptUSBZeroVArray[i, 0] = "TDSAO" + (i / 16 + 1) + "/ao" + (i % 16);
                GlobalClass.OptVArray[i, 1] = GlobalClass.OptZeroVArray[i, 1] = "0";
                GlobalClass.OptUSBVArray[i, 1] = GlobalClass.OptUSBZeroVArray[i, 1] = "0";
            }
        }

        /// <summary>
        /// Sets both Name and Text and returns the same scope, so it can be built and named in one
        /// expression.
        /// </summary>
        private frmScope MakeScope(frmScope scope, string name)
        {
            scope.Name = scope.Text = name;
            return scope;
        }

        #endregion

        #region Instruments

        public void SetOptics(bool on)
        {
            try
            {
                // Opens only when not connected and closes only when connected, so a repeated call
                // does nothing.
                if (on && !NIClass.IsOptConnected)
                    NIClass.OpticsOpen();
                else if (!on && NIClass.IsOptConnected)
                    NIClass.OpticsClose();
                // Taken from the actual connection state, so an open that fails leaves the flag
                // false.
                GlobalClass.Devices.Optics_active = NIClass.IsOptConnected;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "SetOptics() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void SetQuad(bool on)
        {
            try
            {
                QuadScan quad = GlobalClass.QuadScan;
                // QuadScan is null when the constructor failed before it was built.
                if (quad == null)
                    return;
                if (on && !quad.IsConnected)
                {
                    IntPtr handle = dlgScopeQuad.Handle;   // the scan Invokes on the scope (meter), shown or not
                    // The scan starts only when QuadOpen reports success; otherwise IsConnected
                    // stays false.
                    quad.IsConnected = quad.QuadOpen();
                    if (quad.IsConnected)
                        quad.StartQuadScan();
                }
                else if (!on && quad.IsConnected)
                {
                    // The scan is stopped before the card is closed.
                    quad.StopQuadScan();
                    quad.QuadClose();
                }
                // The check mark follows the real connection, so a failed open leaves the menu
                // item unchecked.
                GlobalClass.Devices.Quad_active = quad.IsConnected;
                quadScanToolStripMenuItem.Checked = quad.IsConnected;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "SetQuad() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void SetQGA(bool on)
        {
            try
            {
                if (GlobalClass.QGAScan == null)
                    return;
                // Unlike the other instruments, there is no state check here: Start or Stop is
                // always called, and the result is read back from IsScanning.
                if (on)
                    GlobalClass.QGAScan.StartQGAScan();
                else
                    GlobalClass.QGAScan.StopQGAScan();
                // One chained assignment sets both the check mark and the active flag to
                // IsScanning.
                GlobalClass.Devices.QGA_active = qgaScanToolStripMenuItem.Checked = GlobalClass.QGAScan.IsScanning;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "SetQGA() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SetTOF(bool on)
        {
            try
            {
                frmScanTOF tof = GlobalClass.TOFScan;
                // The state is tracked in tofOn rather than in tof.IsConnected, and the menu
                // toggles from it.
                if (on && !tofOn)
                {
                    if (!tofChannelsMade)
                    {
                        // The scan thread Invokes on both scopes, shown or not: make their handles.
                        IntPtr handle = dlgScopeTOFTime.Handle;
                        handle = dlgScopeProf.Handle;
                        tof.InitNIDevInterface();
                        tofChannelsMade = true;
                    }
                    // When the card does not open, the status bar says so and tofOn stays false,
                    // which unchecks the menu item.
                    tof.IsConnected = tof.TOFOpen();
                    if (tof.IsConnected)
                        tof.StartTOFScan();
                    else
                        UpdateTOFMessage("TOF card not connected");
                    tofOn = tof.IsConnected;
                }
                else if (!on && tofOn)
                {
                    // The scan is stopped before the card is closed, and then the state is
                    // cleared.
                    tof.StopTOFScan();
                    tof.TOFClose();
                    tofOn = false;
                }
                GlobalClass.Devices.TOF_active = tofOn;
                tofScanToolStripMenuItem.Checked = tofOn;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "SetTOF() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Updates from the scan threads

        /// <summary>
        /// Records an error without a message box: in the trace and on the status line. Safe from
        /// any thread; never throws.
        /// </summary>
        public static void ExceptionFromSomeWithNoMsgBox(Exception e)
        {
            try
            {
                // A null exception gives an empty message, which clears the status text.
                string msg = e == null ? "" : e.Source + ": " + e.Message;
                Trace.WriteLine(DateTime.Now.ToString() + " Selnotor " + msg);
                frmMain main = GlobalClass.DlgMain;
                // BeginInvoke queues the update without waiting, so this works from a scan thread;
                // the checks skip it when there is no live window handle. The empty catch keeps
                // any failure from escaping.
                if (main != null && main.IsHandleCreated && !main.IsDisposed)
                    main.BeginInvoke(new Action(() => main.toolStripStatusMessage.Text = msg));
            }
            catch
            {
            }
        }

        // Runs the action on the UI thread; from another thread it is queued there.
        private void OnUiThread(Action action)
        {
            // Off the UI thread the action is queued and the caller goes on before it runs; on the
            // UI thread it runs at once.
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        public void UpdateTOFMessage(string message)
        {
            try
            {
                OnUiThread(() => toolStripStatusTOF.Text = message);
            }
            catch (Exception e)
            {
                // This catches failures of the hand-off itself, such as BeginInvoke with no window
                // handle; they go to the trace and the status line.
                ExceptionFromSomeWithNoMsgBox(e);
            }
        }

        public void UpdateBaseline(string baseline)
        {
            try
            {
                OnUiThread(() =>
                {
                    // This inner try is needed because the lambda runs later on the UI thread,
                    // outside the outer try; its errors are shown in a message box.
                    try
                    {
                        dlgQuadTest.UpdateBaseline(baseline);
                        dlgScanQuadSetup.UpdateBaseline(baseline);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(this, "UpdateBaseline() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                });
            }
            catch (Exception e)
            {
                ExceptionFromSomeWithNoMsgBox(e);
            }
        }

        /// <summary>
        /// The precursor run passes the mass it runs on, which is the mass shown in the quad test
        /// dialog; that dialog writes the resolution into the calibration.
        /// </summary>
        public void UpdateResolution(string mass, string value)
        {
            try
            {
                OnUiThread(() =>
                {
                    try
                    {
                        dlgQuadTest.UpdateResolution(value);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(this, "UpdateResolution() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                });
            }
            catch (Exception e)
            {
                ExceptionFromSomeWithNoMsgBox(e);
            }
        }

        public void UpdateTuneDialog(string id)
        {
            try
            {
                // Passes the changed element ID to the tune dialog on the UI thread.
                OnUiThread(() => dlgTune.OnSomeOneChangedGlobalTune(id));
            }
            catch (Exception e)
            {
                ExceptionFromSomeWithNoMsgBox(e);
            }
        }

        #endregion

        #region Menu

        private void ShowWindow(Form dlg)
        {
            try
            {
                // A HashSet ignores repeats; being in this set is what makes the closing handler
                // offer a setup or calibration save.
                openedDlgs.Add(dlg);
                dlg.Show();
                // A minimized window is restored, because Show alone would leave it minimized.
                if (dlg.WindowState == FormWindowState.Minimized)
                    dlg.WindowState = FormWindowState.Normal;
                dlg.BringToFront();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "ShowWindow() Error: " + e.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void configurationToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgConfig); }
        private void tuneToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgTune); }
        private void exitToolStripMenuItem_Click(object sender, EventArgs e) { Close(); }
        private void quadScanSetupToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgScanQuadSetup); }
        private void tofScanSetupToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgScanTOFSetup); }
        private void qgaScanSetupToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgScanQGASetup); }
        private void quadCalibrationToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgCalQuad); }
        private void tofCalibrationToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgCalTOF); }
        /// <summary>
        /// Passes the opposite of the live connection state, so each click toggles the scan.
        /// </summary>
        private void quadScanToolStripMenuItem_Click(object sender, EventArgs e) { SetQuad(!GlobalClass.QuadScan.IsConnected); }
        private void quadTestToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgQuadTest); }
        private void quadProfileToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgScopeQuad); }
        private void tofScanToolStripMenuItem_Click(object sender, EventArgs e) { SetTOF(!tofOn); }
        private void tofTimeToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgScopeTOFTime); }
        private void tofMassToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgScopeProf); }
        private void qgaScanToolStripMenuItem_Click(object sender, EventArgs e) { SetQGA(!GlobalClass.QGAScan.IsScanning); }
        /// <summary>
        /// The QGA window is a Form itself, so it goes through ShowWindow like the dialogs.
        /// </summary>
        private void qgaWindowToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(GlobalClass.QGAScan); }
        private void qgaScopeToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgScopeQGA); }
        private void trendReviewToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgTrend); }
        private void optimizeScopeToolStripMenuItem_Click(object sender, EventArgs e) { ShowWindow(dlgScopeOpt); }

        private void luaConsoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dlgLua == null || dlgLua.IsDisposed)
                dlgLua = new frmLua();
            ShowWindow(dlgLua);
        }

        private void pythonConsoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dlgPython == null || dlgPython.IsDisposed)
                dlgPython = new frmPython();
            ShowWindow(dlgPython);
        }

        #endregion

        #region Closing

        /// <summary>
        /// Offers to save what the opened dialogs hold unsaved, then stops the instruments.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The tune and the configuration change from outside their dialogs too (consoles, remote control).
                dlgTune.CheckForTuneSave();
                // The configuration is checked whether or not its dialog was opened; Yes saves it,
                // No leaves the file as it is.
                if (dlgConfig.CfgOnlyChanged() &&
                    MessageBox.Show(this, "The Configuration has changed. Would you like to save it?", "Selnotor", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    dlgConfig.SaveConfig();
                // Setup and calibration dialogs are asked only when they were opened from the
                // menu.
                if (openedDlgs.Contains(dlgScanQuadSetup))
                    dlgScanQuadSetup.CheckForScanSave();
                if (openedDlgs.Contains(dlgScanTOFSetup))
                    dlgScanTOFSetup.CheckForScanSave();
                if (openedDlgs.Contains(dlgScanQGASetup))
                    dlgScanQGASetup.CheckForScanSave();
                if (openedDlgs.Contains(dlgCalQuad))
                    dlgCalQuad.CheckForCalSave();
                if (openedDlgs.Contains(dlgCalTOF))
                    dlgCalTOF.CheckForCalSave();

                // The instruments are stopped after the save prompts. SetQuad and SetTOF do
                // nothing when already off, but SetQGA always calls Stop, hence the IsScanning
                // check; optics go last.
                SetQuad(false);
                SetTOF(false);
                if (GlobalClass.QGAScan.IsScanning)
                    SetQGA(false);
                SetOptics(false);
            }
            catch (Exception ex)
            {
                // An error is shown, but closing goes on, since e.Cancel is never set.
                MessageBox.Show(this, "frmMain_FormClosing() Error: " + ex.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}
