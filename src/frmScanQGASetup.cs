/*
 * Edits a working copy of the shared QGA scan setup XML and applies it back on request. The
 * constructor copies GlobalClass.XmlScanQGADoc into xmlEditingScanQGA, and initCtrlsWithNewQGAScan
 * fills the controls from that copy. Each accepted edit writes straight into the working document
 * and enables Apply, whose enabled state also serves as the unsaved-changes flag for OK and
 * CheckForScanSave. Apply copies the working document into the shared one under a lock, saves it,
 * and pushes the mode to GlobalClass.QGAScan, while Cancel reloads from the shared document. Mass
 * nodes follow grid rows by index: they are created lazily when a row is edited or coloured, and a
 * trailing empty node is removed before saves.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PdfSharp.Drawing;

namespace Selnotor
{
    public partial class frmScanQGASetup : Form
    {
        /// <summary>
        /// Starts as the applied path and is changed by Load and Save As, then reset by Cancel;
        /// Save writes here, and Apply both saves here and copies it into
        /// GlobalClass.caScanQGASetupPathName.
        /// </summary>
        private string tmpQgaScanFl;    // This is where we collect saveAs filename
        /// <summary>
        /// Used only by Apply, to reach the QGA scope window.
        /// </summary>
        private frmMain dlgMain;        // Parent

        public frmScanQGASetup(frmMain dlgMainIn)
        {
            try
            {
                InitializeComponent();
                dlgMain = dlgMainIn;
                // Copying through InnerXml gives an independent document, so edits reach the
                // shared setup only through Apply or CheckForScanSave.
                xmlEditingScanQGA.LoadXml(GlobalClass.XmlScanQGADoc.InnerXml);

                // Tweak column value types to enable user typed values to be sorted
                dataGridViewTrend.Columns["Mass"].ValueType = typeof(double);
                // A typed value that cannot convert to these types raises DataError, which only
                // beeps.
                dataGridViewTrend.Columns["DwellTime"].ValueType = typeof(float);
                dataGridViewTrend.Columns["Description"].ValueType = typeof(string);

                // Fill controls
                initCtrlsWithNewQGAScan();
                // Trailing NUL characters are stripped; this path also seeds the file dialogs.
                this.tmpQgaScanFl = GlobalClass.caScanQGASetupPathName.TrimEnd('\0');
                setEditingFlName(this.tmpQgaScanFl);
                // Filling the controls sets the radio buttons, whose CheckedChanged handlers
                // enable Apply, so Apply is cleared only after the fill.
                buttonApply.Enabled = false;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "frmScanQGASetup() Error: " + exc.Message + "\n\n" + exc.StackTrace,
        "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Local Utility Methods
        //======================== Local Utility Methods =================================
        private XmlDocument xmlEditingScanQGA = new XmlDocument();
        /// <summary>
        /// Shows the path that Save writes and Apply applies.
        /// </summary>
        private void setEditingFlName(string flName)
        {
            labelFlName.Text = "Editing: " + flName;
        }
        /// <summary>
        /// Cells 0 to 2 are Mass, DwellTime and Description, in the order of the designer's
        /// Columns.AddRange; true only when all three hold a value.
        /// </summary>
        private bool rowFilled(int row)
        {
            return dataGridViewTrend.Rows[row].Cells[0].Value != null
                && dataGridViewTrend.Rows[row].Cells[1].Value != null
                && dataGridViewTrend.Rows[row].Cells[2].Value != null;
        }
        /// <summary>
        /// Removes at most one node, the last Mass, and only when its Number, Dwell, Description
        /// and Color/Name are all empty (Width is not checked). The node that makeNewXmlMassNodes
        /// makes for the grid's new-row line is such a node. With no Mass nodes, lastMassIdx is -1
        /// and Item returns null, so nothing happens.
        /// </summary>
        private void deleteLastMassNodeEmpty()
        {
            try
            {
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                XmlNodeList massNodes = xmlRoot.SelectNodes("Masses/Mass");
                int lastMassIdx = massNodes.Count - 1;
                XmlNode lastMass = massNodes.Item(lastMassIdx);
                if (lastMass != null
                    && lastMass.SelectSingleNode("./Number").InnerText.Length == 0
                    && lastMass.SelectSingleNode("./Dwell").InnerText.Length == 0
                    && lastMass.SelectSingleNode("./Description").InnerText.Length == 0
                    && lastMass.SelectSingleNode("./Color/Name").InnerText.Length == 0)
                {
                    XmlNode massesNode = xmlRoot.SelectSingleNode("Masses");
                    massesNode.RemoveChild(massNodes.Item(lastMassIdx));
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "makeNewQgaXmlMassNode() Error: " + exc.Message + "\n\n" + exc.StackTrace,
        "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The do-while appends at least one node even when the counts already match, then keeps
        /// going until the Mass count reaches Rows.Count, which includes the new-row line. Example:
        /// 2 nodes and a 4-row grid (3 typed rows plus the new row) gives nodes 3 and 4. The root
        /// needs a Masses element, or AppendChild runs on null and the error box is shown.
        /// </summary>
        private void makeNewXmlMassNodes()
        {

            try
            {
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
               
                do
                {
                    // Every child is created empty, so the new node reads as empty to
                    // deleteLastMassNodeEmpty until a cell or colour is written into it.
                    XmlElement massNode = xmlEditingScanQGA.CreateElement("Mass", "");
                    XmlElement xmlNum = xmlEditingScanQGA.CreateElement("Number", "");
                    XmlElement xmlWidth = xmlEditingScanQGA.CreateElement("Width", "");
                    XmlElement xmlDwell = xmlEditingScanQGA.CreateElement("Dwell", "");
                    XmlElement xmlDesc = xmlEditingScanQGA.CreateElement("Description", "");
                    XmlElement xmlColor = xmlEditingScanQGA.CreateElement("Color");
                    XmlElement xmlName = xmlEditingScanQGA.CreateElement("Name");
                    XmlElement xmlA = xmlEditingScanQGA.CreateElement("A");
                    XmlElement xmlR = xmlEditingScanQGA.CreateElement("R");
                    XmlElement xmlG = xmlEditingScanQGA.CreateElement("G");
                    XmlElement xmlB = xmlEditingScanQGA.CreateElement("B");
                    xmlColor.AppendChild(xmlName);   // name
                    xmlColor.AppendChild(xmlA);   // alpha
                    xmlColor.AppendChild(xmlR);   // red
                    xmlColor.AppendChild(xmlG);   // green
                    xmlColor.AppendChild(xmlB);   // blue
                    massNode.AppendChild(xmlNum);   // mass
                    massNode.AppendChild(xmlWidth);   // width
                    massNode.AppendChild(xmlDwell);   // dwell ms
                    massNode.AppendChild(xmlDesc);   // description
                    massNode.AppendChild(xmlColor);
                    // The count in the loop condition is re-queried after each append, so it sees
                    // this node.
                    xmlRoot.SelectSingleNode("Masses").AppendChild(massNode);
                }
                while (xmlRoot.SelectNodes("Masses/Mass").Count < this.dataGridViewTrend.Rows.Count);
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "makeNewQgaXmlMassNode() Error: " + exc.Message + "\n\n" + exc.StackTrace,
        "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Row i is filled from Mass node i, so the grid must start empty; the callers clear it
        /// first. A missing element anywhere in the expected paths throws, is caught and shown, and
        /// leaves the remaining controls as they were.
        /// </summary>
        private void initCtrlsWithNewQGAScan()
        {
            try
            {
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                // Clearing avoids duplicate speeds when the form is refilled after Load or Cancel.
                this.comboBoxScanSpeed.Items.Clear();

                // Combo box scan speeds
                XmlNodeList xmlScanSpeeds = xmlRoot.SelectNodes("ScanSpeeds/Speed");
                foreach (XmlNode xmlScanSpeed in xmlScanSpeeds)
                {
                    this.comboBoxScanSpeed.Items.Add(xmlScanSpeed.InnerText);
                }

                // The saved selection is an index stored as text; one outside the item range
                // throws when it is assigned.
                this.comboBoxScanSpeed.SelectedIndex = Convert.ToInt16(xmlRoot.SelectSingleNode("ScanSpeeds/SelectedIndex").InnerText);

                // Scan mode
                this.radioButtonScanning.Checked = xmlRoot.SelectSingleNode("Mode/Scanning/Checked").InnerText == "true" ? true : false;
                // Only the exact text "true" checks a button. Setting Checked fires the
                // CheckedChanged handlers, which write the flags back to XML and set which
                // controls are enabled.
                this.radioButtonTrend.Checked = xmlRoot.SelectSingleNode("Mode/Trend/Checked").InnerText == "true" ? true : false;

                // Scanning attributes
                this.textBoxSampMz.Text = xmlRoot.SelectSingleNode("Mode/Scanning/SamplesPerMz").InnerText;
                // The values go into the text boxes unvalidated; validation happens only on Leave.
                this.textBoxStartMass.Text = xmlRoot.SelectSingleNode("Mode/Scanning/StartMass").InnerText;
                // Mass nodes are matched to rows by position, not by any key in the node.
                this.textBoxEndMass.Text = xmlRoot.SelectSingleNode("Mode/Scanning/EndMass").InnerText;

                // Trending masses
                XmlNodeList xmlMasses = xmlRoot.SelectNodes("Masses/Mass");
                for (int i = 0; i < xmlMasses.Count; i++)
                {
                    // Rows.Add inserts ahead of the new-row line, so the added row has index i,
                    // and RowsAdded sets its button caption.
                    dataGridViewTrend.Rows.Add();
                    dataGridViewTrend.Rows[i].Cells["Mass"].Value = xmlMasses.Item(i).SelectSingleNode("Number").InnerText;
                    dataGridViewTrend.Rows[i].Cells["DwellTime"].Value = xmlMasses.Item(i).SelectSingleNode("Dwell").InnerText;
                    dataGridViewTrend.Rows[i].Cells["Description"].Value = xmlMasses.Item(i).SelectSingleNode("Description").InnerText;
                    dataGridViewTrend.Rows[i].Cells["Color"].Value = "Select Color...";

                    // Colors
                    XmlNode xmlColor = xmlMasses.Item(i).SelectSingleNode("./Color");
                    // A colour is used only when Name is set; the colour is rebuilt from the
                    // stored A, R, G and B, not from the name.
                    if (xmlColor.SelectSingleNode("./Name").InnerText.Length != 0)
                    {
                        // byte.Parse throws on non-numeric text or values above 255, which ends
                        // the fill at this row.
                        byte A = byte.Parse(xmlColor.SelectSingleNode("./A").InnerText);
                        byte R = byte.Parse(xmlColor.SelectSingleNode("./R").InnerText);
                        byte G = byte.Parse(xmlColor.SelectSingleNode("./G").InnerText);
                        byte B = byte.Parse(xmlColor.SelectSingleNode("./B").InnerText);
                        Color color = System.Drawing.Color.FromArgb(A, R, G, B);
                        // Every cell, the button cell included, takes the colour here, while
                        // CellClick colours only the first three.
                        for (int j = 0; j < dataGridViewTrend.Rows[i].Cells.Count; j++)
                        {
                            dataGridViewTrend.Rows[i].Cells[j].Style.ForeColor = color;
                        }
                    }
                }

                // Color parameter needs to be the same sequence in the Columns.AddRange list, and is 0 based
                int lastRow = dataGridViewTrend.Rows.Count - 1;
                // The last row is the new-row line, which has not been through the loop above; if
                // the grid had no rows, index -1 would throw.
                dataGridViewTrend.Rows[lastRow].Cells[3].Value = "Select Color...";
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "initCtrls() Error: " + exc.Message + "\n\n" + exc.StackTrace,
        "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region QGA Scan window close operations

        /// <summary>
        /// Asks to save only when Apply is enabled. On Yes the working document replaces the shared
        /// one and is written to the chosen file, but it does not call SetQGAScanSettings or
        /// disable Apply.
        /// </summary>
        public void CheckForScanSave()
        {
            try
            {
                if (buttonApply.Enabled)
                {
                    DialogResult dr = MessageBox.Show(this, "The QGA Scan file has changed. Would you like to save it?", "Selnotor", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        SaveFileDialog saveFileDialog = new SaveFileDialog();
                        saveFileDialog.DefaultExt = ".scnqga";
                        saveFileDialog.FileName = tmpQgaScanFl;
                        // Keeps the trailing backslash or '/' (Mono's file dialogs give '/'). For
                        // example, C:\a\b.scnqga gives C:\a\.
                        string insFolder = tmpQgaScanFl.Substring(0, tmpQgaScanFl.LastIndexOfAny(new[] { '\\', '/' }) + 1);
                        saveFileDialog.InitialDirectory = insFolder;
                        saveFileDialog.Filter = "Scan QGA files (*.scnqga)|*.scnqga|All files (*.*)|*.*";
                        // Cancelling the dialog leaves the global path, shared document and edits
                        // untouched.
                        if (saveFileDialog.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        // The global path is set before the write.
                        GlobalClass.caScanQGASetupPathName = saveFileDialog.FileName;
                        // Locks the same object as Apply, so the copy and the write happen
                        // together for any code that also locks it.
                        lock (GlobalClass.XmlScanQGADoc)
                        {
                            GlobalClass.XmlScanQGADoc.LoadXml(xmlEditingScanQGA.InnerXml);
                            GlobalClass.XmlScanQGADoc.Save(GlobalClass.caScanQGASetupPathName.Trim('\0'));
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: CheckForScanSave() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        #endregion

        #region Qga settings window events
        //------------------- Event Handlers --------------------------
        private void frmScanQGASetup_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing only hides the window, so this instance and any unapplied edits stay alive
            // for its next showing, and Close from OK ends up here too.
            this.Visible = false;
            e.Cancel = true;        // Prevents disposal upon close
        }
        // File menu
        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                // The folder here excludes the trailing separator. A path with no separator gives
                // -1, which Substring rejects; the exception is caught and shown before any dialog
                // opens.
                int lastBwSlh = tmpQgaScanFl.LastIndexOfAny(new[] { '\\', '/' });
                openFileDialog.InitialDirectory = tmpQgaScanFl.Substring(0, lastBwSlh);
                openFileDialog.DefaultExt = ".scnqga";
                openFileDialog.FileName = tmpQgaScanFl;
                openFileDialog.Filter = "Scan QGA files (*.scnqga)|*.scnqga|All files (*.*)|*.*";
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // The file is read into a separate document first, so a load failure leaves the
                // current edits, grid and file name in place.
                XmlDocument newScanQGA = new XmlDocument();
                newScanQGA.Load(openFileDialog.FileName);
                // With the working document emptied, the RowsRemoved events from Rows.Clear find
                // no Mass nodes and remove nothing.
                xmlEditingScanQGA.LoadXml("<QGAScan/>");
                // The grid is emptied because initCtrlsWithNewQGAScan fills rows from index 0.
                this.dataGridViewTrend.Rows.Clear();
                xmlEditingScanQGA = newScanQGA;
                this.initCtrlsWithNewQGAScan();
                // The loaded setup differs from the applied one, so Apply is enabled to let it be
                // applied.
                this.buttonApply.Enabled = true;
                this.tmpQgaScanFl = openFileDialog.FileName;
                setEditingFlName(openFileDialog.FileName);
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: loadToolStripMenuItem_Click() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes only the working document to the edited path; unlike Apply it leaves the shared
        /// document, the global path and the Apply state unchanged.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The trailing empty node is recreated by makeNewXmlMassNodes at the next edit or
            // colour choice.
            this.deleteLastMassNodeEmpty();
            xmlEditingScanQGA.Save(tmpQgaScanFl);
        }
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                int lastBwSlh = tmpQgaScanFl.LastIndexOfAny(new[] { '\\', '/' });
                // The folder from the edited path is replaced a few lines down by the folder of
                // the applied path, which is also the name offered.
                saveFileDialog.InitialDirectory = tmpQgaScanFl.Substring(0, lastBwSlh);
                saveFileDialog.DefaultExt = ".scnqga";
                saveFileDialog.FileName = GlobalClass.caScanQGASetupPathName.TrimEnd('\0');
                string fileDir = saveFileDialog.FileName.Substring(0, saveFileDialog.FileName.LastIndexOfAny(new[] { '\\', '/' }));
                saveFileDialog.InitialDirectory = fileDir;
                saveFileDialog.Filter = "Scan QGA files (*.scnqga)|*.scnqga|All files (*.*)|*.*";
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // The empty node is dropped only after the user confirms a target file.
                this.deleteLastMassNodeEmpty();
                xmlEditingScanQGA.Save(saveFileDialog.FileName);

                // Don't forget to update file name being displayed but first make sure it's not the same file
                // or user can reload from edits
                if (tmpQgaScanFl != saveFileDialog.FileName)
                {
                    tmpQgaScanFl = saveFileDialog.FileName;
                    setEditingFlName(saveFileDialog.FileName);
                    // Enabling Apply lets the new path become the applied path and be copied to
                    // the shared setup.
                    buttonApply.Enabled = true;
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: saveAsToolStripMenuItem_Click() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Scan speed
        private void comboBoxScanSpeed_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                // The index is stored rather than the text, and initCtrlsWithNewQGAScan reads it
                // back into SelectedIndex.
                xmlRoot.SelectSingleNode("ScanSpeeds/SelectedIndex").InnerText = this.comboBoxScanSpeed.SelectedIndex.ToString();
                this.buttonApply.Enabled = true;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: comboBoxScanSpeed_SelectionChangeCommitted() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Scan mode
        private void radioButtonScanning_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                // Writes only this button's own flag, since the Trend flag is written by its
                // handler. The scanning text boxes are enabled and the grid disabled whether this
                // button was checked or unchecked.
                xmlRoot.SelectSingleNode("Mode/Scanning/Checked").InnerText = this.radioButtonScanning.Checked ? "true" : "false";
                this.textBoxSampMz.Enabled = this.textBoxStartMass.Enabled = this.textBoxEndMass.Enabled = true;
                this.dataGridViewTrend.Enabled = false;
                this.buttonApply.Enabled = true;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "radioButtonScanning_CheckedChanged() Error: " + exc.Message + "\n\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void radioButtonTrend_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                // Mirror of the Scanning handler: writes its own flag and, whatever the new
                // Checked value, disables the text boxes and enables the grid.
                xmlRoot.SelectSingleNode("Mode/Trend/Checked").InnerText = this.radioButtonTrend.Checked ? "true" : "false";
                this.textBoxSampMz.Enabled = this.textBoxStartMass.Enabled = this.textBoxEndMass.Enabled = false;
                this.dataGridViewTrend.Enabled = true;
                this.buttonApply.Enabled = true;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "radioButtonTrend_CheckedChanged() Error: " + exc.Message + "\n\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Group box scanning operations
        private void textBoxStartMass_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Shared by all three scanning text boxes: Return moves focus on in tab order,
                // which raises Leave and so runs that box's validation.
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;   // Prevent annoying beep
                    Control ctrl = GetNextControl((Control)sender, true);
                    if (ctrl != null)
                    {
                        // Labels cannot take focus and are skipped; a null from GetNextControl is
                        // not a Label, so the loop ends.
                        while (ctrl is Label)
                        {
                            ctrl = GetNextControl(ctrl, true); // Find next settable control
                        }
                        if (ctrl != null)
                        {
                            ctrl.Focus();
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: anyTextBox_KeyUp() - " + exc.Message + "\n" + exc.StackTrace,
            "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Unchanged text returns at once, so tabbing through does not enable Apply.
        /// </summary>
        private void textBoxSampMz_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                XmlNode xmlSampPerMz = xmlRoot.SelectSingleNode("Mode/Scanning/SamplesPerMz");
                if (xmlSampPerMz.InnerText == textBoxSampMz.Text)
                {
                    return;
                }
                uint val;
                // The text is stored only when GlobalClass.ValidateTxtBoxForUintGrZero returns
                // true; the parsed value itself is not used.
                if (GlobalClass.ValidateTxtBoxForUintGrZero(textBoxSampMz, out val))
                {
                    xmlSampPerMz.InnerText = this.textBoxSampMz.Text;
                    this.buttonApply.Enabled = true;    // From here on, this will fire on most control change events
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: textBoxMinSampMz_Leave() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void textBoxStartMass_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                XmlNode xmlStartMass = xmlRoot.SelectSingleNode("Mode/Scanning/StartMass");
                if (xmlStartMass.InnerText == textBoxStartMass.Text)
                {
                    return;
                }
                double val;
                // The check against the end mass runs only after this validation succeeds.
                if (!GlobalClass.ValidateTxtBoxForDoubleGrZero(textBoxStartMass, out val))
                {
                    return;
                }
                // If faulty, prevent exit until fixed
                if (textBoxEndMass.Text.Length > 0 && Convert.ToDouble(textBoxStartMass.Text) >= Convert.ToDouble(textBoxEndMass.Text))
                {
                    Console.Beep();
                    textBoxStartMass.Text = (Convert.ToDouble(textBoxEndMass.Text) - 1.0).ToString();
                    textBoxStartMass.Focus();
                    return;
                }
                xmlStartMass.InnerText = this.textBoxStartMass.Text;
                this.buttonApply.Enabled = true;
             
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: textBoxStartMass_Leave() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void textBoxEndMass_Leave(object sender, EventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                XmlNode xmlEndMass = xmlRoot.SelectSingleNode("Mode/Scanning/EndMass");
                if (xmlEndMass.InnerText == textBoxEndMass.Text)
                {
                    return;
                }
                double val;
                // Same flow as the start mass, with the comparison reversed.
                if (!GlobalClass.ValidateTxtBoxForDoubleGrZero(textBoxEndMass, out val))
                {
                    return;
                }

                // If faulty, prevent exit until fixed
                if (textBoxStartMass.Text.Length > 0 && Convert.ToDouble(textBoxEndMass.Text) <= Convert.ToDouble(textBoxStartMass.Text))
                {
                    Console.Beep();
                    textBoxEndMass.Text = (Convert.ToDouble(textBoxStartMass.Text) + 1.0).ToString();
                    textBoxEndMass.Focus();
                    return;
                }

                xmlEndMass.InnerText = this.textBoxEndMass.Text;
                this.buttonApply.Enabled = true;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: textBoxEndxMass_Leave() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Trend controls
        private void dataGridViewTrend_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling this event replaces the grid's default error dialog with a beep; the bad
            // value is not written to XML.
            Console.Beep();
        }

        /// <summary>
        /// Only the first row of the event gets the caption; this also runs for the new-row line.
        /// </summary>
        private void dataGridViewTrend_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                // The color parameter needs to be the same sequence in the Columns.AddRange list and is 0 based
                dataGridViewTrend.Rows[e.RowIndex].Cells[3].Value = "Select Color...";
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: dataGridViewTrend_RowsAddede() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Keeps Mass nodes aligned with rows by removing the node at the same index. Example: rows
        /// 0 to 2 have nodes and row 1 is deleted, so node 1 goes and the old node 2 becomes node
        /// 1. A row that never got a node removes nothing, and only one node is removed per event.
        /// </summary>
        private void dataGridViewTrend_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            try
            {
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                XmlNode xmlMasses = xmlRoot.SelectSingleNode("Masses");
                XmlNodeList massNodeList = xmlRoot.SelectNodes("Masses/Mass");

                if (e.RowIndex < massNodeList.Count)
                {
                    xmlMasses.RemoveChild(massNodeList.Item(e.RowIndex));
                }
                // Apply is enabled even when no node was removed, as with Rows.Clear.
                buttonApply.Enabled = true;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: dataGridViewTrend_RowsRemoved() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void dataGridViewTrend_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Only the button column reacts; row -1 is the header.
                if (e.ColumnIndex != 3 || e.RowIndex == -1)
                {
                    return;
                }
                ColorDialog colorDialog = new ColorDialog();
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                    XmlNodeList xmlMasses = xmlRoot.SelectNodes("Masses/Mass");
                    // makeNewXmlMassNodes fills up to Rows.Count, so the clicked row, the new-row
                    // line included, has a node after this.
                    if (xmlMasses.Count < dataGridViewTrend.Rows.Count)
                    {
                        makeNewXmlMassNodes();
                        xmlMasses = xmlRoot.SelectNodes("Masses/Mass");
                    }
                    Color col = colorDialog.Color;
                    // Colours only the three data cells, leaving the button cell unchanged.
                    dataGridViewTrend.Rows[e.RowIndex].Cells[0].Style.ForeColor =
                        dataGridViewTrend.Rows[e.RowIndex].Cells[1].Style.ForeColor =
                        dataGridViewTrend.Rows[e.RowIndex].Cells[2].Style.ForeColor = col;
                    XmlNode xmlColor = xmlMasses.Item(e.RowIndex).SelectSingleNode("Color");
                    // Name is stored so that initCtrlsWithNewQGAScan knows a colour is set; the
                    // colour itself is rebuilt from A, R, G and B.
                    xmlColor.SelectSingleNode("Name").InnerText = col.Name;
                    xmlColor.SelectSingleNode("A").InnerText = col.A.ToString();
                    xmlColor.SelectSingleNode("R").InnerText = col.R.ToString();
                    xmlColor.SelectSingleNode("G").InnerText = col.G.ToString();
                    xmlColor.SelectSingleNode("B").InnerText = col.B.ToString();
                    this.buttonApply.Enabled = true;
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: dataGridViewTrend_CellClick() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void dataGridViewTrend_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Under Mono a row typed into the new-row line joins the grid only after this event, and
                // its cells read empty until then: the edit is taken up once, when it has joined.
                if (sender != null && e.RowIndex == dataGridViewTrend.NewRowIndex)
                {
                    // A null sender marks the deferred call, so it is not deferred again;
                    // BeginInvoke runs it after the current event finishes.
                    BeginInvoke((MethodInvoker)(() => dataGridViewTrend_CellEndEdit(null, e)));
                    return;
                }
                XmlElement xmlRoot = xmlEditingScanQGA.DocumentElement;
                XmlNodeList xmlMasses = xmlRoot.SelectNodes("Masses/Mass");
                // Nodes are added only once the edited row is missing one.
                if (xmlMasses.Count <= e.RowIndex)
                {
                    // Example: 2 nodes while row 3 of a 5-row grid is edited adds nodes up to 5,
                    // the new-row line included.
                    makeNewXmlMassNodes();
                    xmlMasses = xmlRoot.SelectNodes("Masses/Mass");
                }
                XmlNode xmlNode = null;
                // The switch covers only the three text columns.
                switch (e.ColumnIndex)
                {
                    case 0:
                        xmlNode = xmlMasses.Item(e.RowIndex).SelectSingleNode("Number");
                        break;
                    case 1:
                        xmlNode = xmlMasses.Item(e.RowIndex).SelectSingleNode("Dwell");
                        break;
                    case 2:
                        xmlNode = xmlMasses.Item(e.RowIndex).SelectSingleNode("Description");
                        break;
                }
                // The cell's value is stored as text; a cell whose Value is null throws here, and
                // the error box is shown with the XML unchanged.
                xmlNode.InnerText = dataGridViewTrend.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                this.buttonApply.Enabled = true;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: dataGridViewTrend_CellEndEdit() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Edits reach the XML through CellEndEdit, not here.
        /// </summary>
        private void dataGridViewTrend_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
             
        }


        // Cancel/Apply buttons operations
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Applies only when there are pending changes; Close is then turned into a hide by
            // FormClosing.
            if (this.buttonApply.Enabled)
            {
                buttonApply_Click(sender, e);
            }
            this.Close();
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Throws away the working edits by rebuilding everything from the shared, applied
                // document.
                this.comboBoxScanSpeed.Items.Clear();
                // Emptying the document first means the RowsRemoved events from Rows.Clear find no
                // Mass nodes to remove.
                this.xmlEditingScanQGA.LoadXml("<QGAScan/>");
                this.dataGridViewTrend.Rows.Clear();    // Removes all rows for QGA trendings
                this.xmlEditingScanQGA.LoadXml(GlobalClass.XmlScanQGADoc.InnerXml); // Refresh with current primary
                this.initCtrlsWithNewQGAScan();

                // We're saving nothing now
                this.buttonApply.Enabled = false;
                this.tmpQgaScanFl = GlobalClass.caScanQGASetupPathName.TrimEnd('\0');
                setEditingFlName(GlobalClass.caScanQGASetupPathName.TrimEnd('\0'));

                // Hides without Close, so FormClosing is not raised.
                this.Visible = false;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: buttonCancel_Click() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Under the lock it drops the trailing empty node, copies the working document into the
        /// shared one, repoints the global path and saves; it then applies the mode and settings
        /// and tells the scope window.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            try
            {
                lock (GlobalClass.XmlScanQGADoc)
                {
                    // First handle the XML file and bookkeeping
                    this.deleteLastMassNodeEmpty();
                    GlobalClass.XmlScanQGADoc.LoadXml(xmlEditingScanQGA.InnerXml);
                    GlobalClass.caScanQGASetupPathName = this.tmpQgaScanFl;
                    // Saving inside the lock keeps the shared document and its file the same for
                    // any code that locks the document.
                    GlobalClass.XmlScanQGADoc.Save(this.tmpQgaScanFl);

                    // QGA first because it makes changes to rgaScanSetup
                    if (this.radioButtonTrend.Checked)
                        GlobalClass.QGAScan.QGADisplayMode = RgaWindow.QGAModes.Trend;
                    else
                        GlobalClass.QGAScan.QGADisplayMode = RgaWindow.QGAModes.Scanning;
                    // The display mode is set just above, so the settings are applied with the
                    // chosen mode.
                    GlobalClass.QGAScan.SetQGAScanSettings();

                    // The next three can happen for sure if the scopeQGA display exists
                    if (dlgMain.dlgScopeQGA != null)
                    {
                        dlgMain.dlgScopeQGA.SomeoneModifiedQGA();
                        // Trend mode forces a profile display with averaging off; in Scanning mode
                        // both are left as they are.
                        if (this.radioButtonTrend.Checked)
                        {
                            dlgMain.dlgScopeQGA.SpecDisplayType = frmScope.SpectrumDisplayType.Profile;
                            dlgMain.dlgScopeQGA.Averaging = false;
                        }
                    }
                }
                // Reached only when nothing threw, so a failed apply leaves Apply enabled and the
                // changes still pending.
                this.buttonApply.Enabled = false;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(this, "Error: buttonApply_Click() - " + exc.Message + "\n" + exc.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
