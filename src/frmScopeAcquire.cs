/*
 * Starts and stops saving scans to a trend file for the instrument picked by the owning scope
 * window's Name. Browse fills the path box; Start checks the path, builds one whole-mass range
 * with one red line and hands them to the matching global scan object's StartFetchingData; Stop
 * calls that object's StopSavingData. The scope window is held so both handlers can dispatch on
 * its Name and post status text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Selnotor
{
    /// <summary>
    /// The scope's Acquire dialog: saves the spectra of the instrument behind the scope (chosen by
    /// the scope's Name) to a trend file (*.trend, as Trend Review lists it), for a number of minutes
    /// or a number of scans.
    /// </summary>
    public partial class frmScopeAcquire : Form
    {
        private frmScope dlgScope;

        public frmScopeAcquire(frmScope dlgScopeIn)
        {
            InitializeComponent();
            dlgScope = dlgScopeIn;
            // Begin idle, with Start enabled and Stop disabled.
            StopAcquistion();
        }

        /// <summary>
        /// Puts the dialog back to idle once a save has ended (frmScope.DoneSaving) or was stopped.
        /// </summary>
        public void StopAcquistion()
        {
            buttonStart.Enabled = true;
            buttonStop.Enabled = false;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // Only seed the folder when DataDir is set; otherwise the dialog keeps its own default
            // folder.
            if (GlobalClass.DataDir != null)
                saveFileDialogMsd.InitialDirectory = GlobalClass.DataDir;
            if (saveFileDialogMsd.ShowDialog(this) == DialogResult.OK)
                textBoxFile.Text = saveFileDialogMsd.FileName;
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            try
            {
                // Trimming makes a whitespace-only entry count as empty and be rejected.
                string file = textBoxFile.Text.Trim();
                if (file == "")
                    throw new ArgumentException("Choose the trend file to save to.");
                // The up-down allows 1 to 1,000,000 (default 10), so num is at least 1. It counts
                // minutes or scans depending on the radio button.
                double num = (double)numericUpDownNum.Value;
                bool byTime = radioButtonTime.Checked;
                // the total over all masses, one trend line
                double[,] massRanges = { { 0.0, 0.0 } };
                Dictionary<int, Color> lineColors = new Dictionary<int, Color>() { { 1, Color.Red } };
                // Each case assigns started the null check of its scan object. Starting runs only
                // when that object exists, and a Name matching no case leaves started false.
                bool started = false;
                switch (dlgScope.Name)
                {
                    case "Quad Profile":
                        if (started = GlobalClass.QuadScan != null)
                            GlobalClass.QuadScan.StartFetchingData(file, massRanges, byTime ? QuadScan.SaveModeType.Time : QuadScan.SaveModeType.Count, num, lineColors, true, true, true, true, false);
                        break;
                    case "TOF Time":
                    case "TOF Mass":
                        if (started = GlobalClass.TOFScan != null)
                            GlobalClass.TOFScan.StartFetchingData(file, massRanges, byTime ? frmScanTOF.SaveModeType.Time : frmScanTOF.SaveModeType.Count, num, lineColors, true, true, true, true, false);
                        break;
                    case "QGA":
                        if (started = GlobalClass.QGAScan != null)
                            GlobalClass.QGAScan.StartFetchingData(file, massRanges, byTime ? RgaWindow.SaveModeType.Time : RgaWindow.SaveModeType.Count, num, lineColors, true, true, true, true, false);
                        break;
                }
                if (!started)
                    throw new InvalidOperationException("No instrument is behind the window \"" + dlgScope.Text + "\".");
                // The buttons switch only after a successful start. Any exception above leaves the
                // dialog idle and shows the message.
                buttonStart.Enabled = false;
                buttonStop.Enabled = true;
                dlgScope.setStatusTxt("Saving to " + file);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "buttonStart_Click() Error: " + ex.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike Start, these calls don't check for null. A missing scan object throws,
                // and the message box below shows the error.
                switch (dlgScope.Name)
                {
                    case "Quad Profile":
                        GlobalClass.QuadScan.StopSavingData();
                        break;
                    case "TOF Time":
                    case "TOF Mass":
                        GlobalClass.TOFScan.StopSavingData();
                        break;
                    case "QGA":
                        GlobalClass.QGAScan.StopSavingData();
                        break;
                }
                dlgScope.setStatusTxt("Saving stopped.");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "buttonStop_Click() Error: " + ex.Message, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // This sits outside the try, so the dialog returns to idle even when stopping threw.
            StopAcquistion();
        }
    }
}
