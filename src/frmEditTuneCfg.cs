using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Selnotor
{
    public partial class frmEditTuneCfg : Form
    {
        frmTuneDlg parentTuneDlg = null;
        FancyTreeUtils treeUt = new FancyTreeUtils();
        List<String> potentialParents = new List<string>();
        // this will hold the values we may want to revert back to in the event of an error
        private Dictionary<string, string> xmlElmsIn = new Dictionary<string,string>();

        // this will hold the values we may want to revert back to in the event of an error
        String lastValue = "";
        String lastAlias = "";
        String lastUserLow = "";
        String lastUserHigh = "";

        XmlNode xmlToModify = null;


        public String Alias
        {
            get { return textBoxAlias.Text; }
        }
        public String Value
        {
            get { return textBoxValue.Text;  }
        }
        public String Comment
        {
            get { return textBoxComment.Text;  }
        }
        public String Unit
        {
            get { return textBoxUnit.Text;  }
        }
        public bool VisibleChk
        {
            get { return checkBoxVisible.Checked; }
        }
        public bool EnabledChk
        {
            get { return checkBoxEnabled.Checked; }
        }
        public String TreeParent
        {
            get { return comboBoxParent.Text;  }
        }
        public decimal DisplayRank
        {
            get { return numericUpDownDisRank.Value;  }
        }
        public bool WantChildren
        {
            get { return checkBoxWantChild.Checked;  }
        }
        public String UserLow
        {
            get { return textBoxUserLow.Text;  }
        }
        /// <summary>
        /// UserHigh returns the text as typed; only the Leave handler checks that it parses as a
        /// double, and a failed check leaves the text in place.
        /// </summary>
        public String UserHigh
        {
            get { return textBoxUserHigh.Text;  }
        }
        public String Increment
        {
            get { return numericUpDownInc.Value.ToString();  }
        }
        public String MasterCmd
        {
            get { return comboBoxMasterCmd.Text;  }
        }
        public String MasterState
        {
            get { return comboBoxMasterState.Text;  }
        }
        public bool AutoShowStateRelationship
        {
            get { return checkBoxAutoMove.Checked;  }
        }
        public String DisplayPrecision
        {
            get { return numericUpDownDisPrec.Value.ToString();  }
        }

        /// <summary>
        /// If the work area XML document gets changed (usually value), reflect those changes here.
        /// </summary>
        /// <param name="elmId">for example, "10"</param>
        public void UpdateValue(String elmId)
        {
            try
            {
                if (elmId == textBoxID.Text)
                {
                    textBoxValue.Text = xmlToModify.SelectSingleNode("./Value").InnerText;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: updateValue() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void UpdateTuneConfigToModify(String elmId)
        {
            try
            {
                initDone = false;
                XmlNode nd;
                // The ID is spliced into the XPath between double quotes, so an ID containing a
                // double quote breaks the query. When no element matches, xmlToModify is null and
                // the next line throws into the catch below.
                String strPath = "//SelnotorElement[ElementID =\"" + elmId + "\"]";
                // This node belongs to the working tune document, not to the loaded configuration.
                // Apply, UpdateValue and the Comment and Unit change checks all read this live
                // node.
                xmlToModify = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strPath);

                textBoxID.Text = xmlToModify.SelectSingleNode("./ElementID").InnerText;
                textBoxInstrType.Text = xmlToModify.SelectSingleNode("./InstType").InnerText;
                textBoxName.Text = xmlToModify.SelectSingleNode("./ElementName").InnerText;
                textBoxComment.Text = xmlToModify.SelectSingleNode("./Comment").InnerText;
                textBoxAlias.Text = lastAlias = xmlToModify.SelectSingleNode("./Alias").InnerText;
                textBoxValue.Text = lastValue = xmlToModify.SelectSingleNode("./Value").InnerText;

                String unit = xmlToModify.SelectSingleNode("./Unit").InnerText;
                // "NA" is stored for "no unit" and shown as an empty box. Update Config writes the
                // box text back unchanged, so an empty unit is stored as "" rather than "NA".
                textBoxUnit.Text = (unit == "NA") ? "" : unit;

                checkBoxVisible.Checked = (xmlToModify.SelectSingleNode("./Visible").InnerText == "true");
                checkBoxEnabled.Checked = (xmlToModify.SelectSingleNode("./Enabled").InnerText == "true");

                textBoxValue.Enabled = textBoxUnit.Enabled = comboBoxParent.Enabled = true;

                // populate the list from which we can choose a parent.
                // this involves big nested trees.

                String strParentOfThis = xmlToModify.SelectSingleNode("./Parent").InnerText;
                // Both spellings mark the top of the tree. Such an element gets only "Root" in the
                // parent list, and later its value, unit and parent are locked.
                bool noParent = (strParentOfThis == "Root" || strParentOfThis == "root");

                // The list is rebuilt on every call because restore and UpdateTuneConfigToModify
                // can run again on a form that is already open.
                comboBoxParent.Items.Clear();
                List<String> list;

                // add "Root" to the potential parents if there isn't already one in the list.
                if (noParent)
                {
                    comboBoxParent.Items.Add("Root");
                    comboBoxParent.SelectedIndex = 0;
                }
                else
                {
                    // parents are elements already made parent of at least on element
                    list = new List<String>();
                    XmlNodeList nl = GlobalClass.XmlWrkTuneDoc.SelectNodes("//SelnotorElement");
                    foreach (XmlNode parent in nl)
                    {
                        // Only names that already appear as some element's Parent become
                        // candidates here. A leaf can be offered only through potentialParents
                        // below.
                        String name = parent.SelectSingleNode("./Parent").InnerText;

                        // don't add "Root" again
                        if (name == "Root" || name == "root")
                            continue;

                        // if the node is already in the list of potential parents, don't add it again
                        if (list.Exists(delegate(String item) { return item == name; }))
                            continue;

                        // The parent name is spliced into a double-quoted XPath, so a name
                        // containing a double quote makes SelectSingleNode throw.
                        strPath = "//SelnotorElement[ElementName =\"" + name + "\"]";
                        nd = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strPath);
                        if (nd == null)
                            continue;

                        // skip those with visible/enabled = false
                        if (nd.SelectSingleNode("./Visible").InnerText == "false" ||
                            nd.SelectSingleNode("./Enabled").InnerText == "false")
                            continue;

                        // This skips the element itself, so it cannot be offered as its own
                        // parent.
                        if (nd.SelectSingleNode("./ElementID").InnerText == elmId)
                            continue;

                        // The leading spaces in this path are ignored by the XPath parser, so it
                        // reads the same as "./ElementName".
                        String nodeName = nd.SelectSingleNode("   ./ElementName").InnerText;
                        if (nodeName != textBoxName.Text && nodeName != "Root" && nodeName != "root")
                        {
                            comboBoxParent.Items.Add(nodeName);
                            list.Add(nodeName);
                        }
                    }

                    // "potential" parents are those with no children (leaves) but are
                    // "want_child = true". Don't add any to the combo box that are already there.
                    foreach (String potParent in potentialParents)
                    {
                        // This compares against the alias, while checkBoxWantChild_CheckedChanged
                        // adds the ElementName to potentialParents. The two filters agree only
                        // when alias and name are the same.
                        if (potParent == textBoxAlias.Text)
                            continue;

                        bool inACB = false;
                        for (int idx = 0; idx < comboBoxParent.Items.Count; idx++)
                        {
                            if (comboBoxParent.Items[idx].ToString() == potParent)
                            {
                                inACB = true;
                                break;
                            }
                        }

                        strPath = "//SelnotorElement[ElementID=\"" + elmId + "\"]/ElementName";
                        String descUs = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strPath).InnerText;

                        // When potParent names no element, SelectSingleNode returns null and this
                        // line throws, which aborts the whole load into the catch.
                        strPath = "//SelnotorElement[ElementName=\"" + potParent + "\"]/ElementName";
                        String ascen = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strPath).InnerText;

                        // A descendant of this element is left out, so the user cannot make a
                        // cycle by choosing one of its own children as its parent.
                        bool isDescendant = XmlDomUtils.IsDescendant(descUs, ascen);

                        // don't add it if it's already in the combobox
                        if (!inACB && !isDescendant)
                        {
                            comboBoxParent.Items.Add(potParent);
                        }
                    }

                    // select the present selection
                    for (int idx = 0; idx < comboBoxParent.Items.Count; idx++)
                    {
                        // There is no break, so if the same text appears twice the later index
                        // wins. If nothing matches, no item is selected and TreeParent is "".
                        if (comboBoxParent.Items[idx].ToString() == strParentOfThis)
                            comboBoxParent.SelectedIndex = idx;
                    }
                }


                // The Minimum must be set before Value below. Otherwise a Rank below zero would
                // not be rejected when it is assigned.
                numericUpDownDisRank.Minimum = (decimal)0.0;
                // This line sets DisPrec, not DisRank, even though it sits among the DisRank
                // settings.
                numericUpDownDisPrec.ThousandsSeparator = true;
                numericUpDownDisRank.DecimalPlaces = 1;
                numericUpDownDisRank.Increment = (decimal)0.5;
                // Setting Value fires numericUpDownDisRank_ValueChanged, which enables Apply. The
                // last line of this method disables Apply again for that reason.
                numericUpDownDisRank.Value = Convert.ToDecimal(xmlToModify.SelectSingleNode("./Rank").InnerText);

                bool hasChildren = false;
                if (noParent)
                {
                    // A root element counts as a parent without checking its children, so "Want
                    // children" is forced on and locked for it.
                    hasChildren = true;
                }
                else
                {
                    // Check the XML doc to determine whether it has children, because if it does then we show it so.
                    hasChildren = XmlDomUtils.XmlHasAtLeastOneChild(elmId, GlobalClass.XmlWrkTuneDoc);
                }

                if (hasChildren)
                {
                    checkBoxWantChild.Checked = true;
                    // An element that already has children must stay a parent, so this choice is
                    // locked.
                    checkBoxWantChild.Enabled = false;
                }
                else
                {
                    String alas = xmlToModify.SelectSingleNode("./Alias").InnerText;
                    bool found = potentialParents.Exists(delegate(String item) { return item == alas; });
                    // Setting Checked fires checkBoxWantChild_CheckedChanged, which changes
                    // potentialParents while this method is running.
                    checkBoxWantChild.Checked = found;
                    checkBoxWantChild.Enabled = true;
                }

                bool isAnaOut = xmlToModify.SelectSingleNode("./IOType/AnalogOut") != null;
                bool isAnaIn = xmlToModify.SelectSingleNode("./IOType/AnalogIn") != null;

                // These parameters are only for analog in and analog out types
                groupBoxAnalogOut.Visible = isAnaOut | isAnaIn;
                // Limits, increment and master command apply only to analog out. Analog in shows
                // just the display precision.
                labelUsrLowLmt.Visible = textBoxUserLow.Visible =
                    labelUsrHighLmt.Visible = textBoxUserHigh.Visible =
                    labelIncr.Visible = numericUpDownInc.Visible =
                    comboBoxMasterCmd.Visible = isAnaOut;

                labelMasterState.Visible = comboBoxMasterState.Visible = isAnaOut;

                labelDisPrec.Visible = numericUpDownDisPrec.Visible = (isAnaOut | isAnaIn);

                if (isAnaOut)
                {
                    XmlNode anaOut = xmlToModify.SelectSingleNode("./IOType/AnalogOut");

                    groupBoxAnalogOut.Text = "Analog out";
                    textBoxUserLow.Text = anaOut.SelectSingleNode("./UserLow").InnerText;
                    textBoxUserHigh.Text = anaOut.SelectSingleNode("./UserHigh").InnerText;
                    // Value must lie between Minimum (1, set in the designer) and Maximum (100 by
                    // default). Anything outside, such as 0.5 or 0, throws
                    // ArgumentOutOfRangeException and aborts the load. DecimalPlaces is 0 at this
                    // point.
                    numericUpDownInc.Value = Convert.ToDecimal(anaOut.SelectSingleNode("./Increment").InnerText);
                    numericUpDownDisPrec.Value = Convert.ToDecimal(anaOut.SelectSingleNode("./DisplayDecimals").InnerText);

                    comboBoxMasterCmd.Items.Clear();
                    comboBoxMasterCmd.Items.Add("None");

                    // "None" is item 0. If neither "None" nor any name below matches, nothing
                    // stays selected, and Update Config then fails on SelectedItem being null.
                    if (xmlToModify.SelectSingleNode("./IOType/AnalogOut/MasterCmd").InnerText == "None")
                        comboBoxMasterCmd.SelectedIndex = 0;

                    // Item indices are offset by one for the leading "None". This counter tracks
                    // the combo index and skips this element, so an element cannot be its own
                    // master.
                    int index = 1;
                    XmlNodeList list1 = GlobalClass.XmlWrkTuneDoc.SelectNodes("//SelnotorElement[IOType/AnalogOut]");
                    foreach (XmlNode node in list1)
                    {
                        // The object casts force a reference comparison, which identifies the same
                        // DOM node.
                        if ((object)node != (object)xmlToModify)
                        {
                            comboBoxMasterCmd.Items.Add(node.SelectSingleNode("./ElementName").InnerText);

                            if (node.SelectSingleNode("./ElementName").InnerText ==
                                xmlToModify.SelectSingleNode("./IOType/AnalogOut/MasterCmd").InnerText)
                                comboBoxMasterCmd.SelectedIndex = index;

                            index++;
                        }
                    }


                    // initially, select the element who is this's master
                    String masterStateTxt = xmlToModify.SelectSingleNode(
                        "./IOType/AnalogOut/State/Master").InnerText;
                    // This list comes from elements whose IOType text is "State". Update Config
                    // rebuilds the same combo from the StateNames of "Optic State" instead, so the
                    // two lists can differ.
                    XmlNodeList masterStates = GlobalClass.XmlWrkTuneDoc.SelectNodes(
                        "//SelnotorElement[IOType=\"State\"]/ElementName");

                    comboBoxMasterState.Items.Clear();
                    comboBoxMasterState.Items.Add("None");
                    // A selection of 0 fires SelectedValueChanged, but initDone is false while the
                    // controls are loaded, so auto-move does not run.
                    comboBoxMasterState.SelectedIndex = 0;

                    for (int x = 0; x < masterStates.Count; x++)
                    {
                        comboBoxMasterState.Items.Add(masterStates[x].InnerText);

                        if (masterStates[x].InnerText == masterStateTxt)
                        {
                            // x + 1 accounts for the leading "None". For example, the third state,
                            // at x = 2, becomes index 3.
                            comboBoxMasterState.SelectedIndex = x + 1;
                        }
                    }
                }
                else if (isAnaIn)
                {
                    groupBoxAnalogOut.Text = "Analog in";
                    numericUpDownDisPrec.Value =
                        (decimal)Convert.ToInt16(xmlToModify.SelectSingleNode(
                        "./IOType/AnalogIn/DisplayDecimals").InnerText);
                }

                if (noParent)
                {
                    // If the fixed element "Root" is being edited, do not allow
                    // changes to the value or unit, and to the parent element.
                    textBoxValue.Enabled = textBoxUnit.Enabled = comboBoxParent.Enabled = false;
                }

                // This must stay last. Loading the controls fires change handlers that turn Apply
                // on, and this resets it so that only user edits enable it.
                buttonApply.Enabled = false;
                initDone = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: updateTuneToModify() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                         MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// frmEditTuneCfg constructor - Called when user wants to edit an item already in the tune configuration doc.
        /// 1. Loads the frmEditTuneCfg formwith fields based on the selected tune element.
        /// </summary>
        /// <param name="elmId">elementID of the element chosen to be edited: for example, "8"</param>
        public frmEditTuneCfg(frmTuneDlg dlgTune, String elmId)
        {
            try
            {
                InitializeComponent();
                // initDone holds auto-move in comboBoxMasterState_SelectedValueChanged off while
                // the selections are first being filled.
                initDone = false;

                // Put the selected element stuff into the text boxes, etc.
                UpdateTuneConfigToModify(elmId);

                initDone = true;
                // parentTuneDlg is assigned only after the load. If the load throws, the form
                // still opens, with parentTuneDlg set but xmlToModify possibly null.
                parentTuneDlg = dlgTune;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: frmEditTuneCfg() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Event handlers
        /********************EVENT HANDLERS*********************/
        /// <summary>
        /// This event happens when the user is finished editing he text box and leaves the control.
        /// If changed, this will loop through the xml document and make sure that the alias value is unique
        /// since we can't have duplicate names in the tune configuration doc.
        /// </summary>
        private void textBoxAlias_Leave(object sender, EventArgs e)
        {
            // make sure they actually changed the value - maybe they used the enter key.
            if (lastAlias == textBoxAlias.Text)
                return;

            // See if the value of the text box is already in the XML and whether it's already used
            // by another alias.
            XmlDomUtils.XmlValFound xmlFound =
                XmlDomUtils.FindValueInXML("Alias", textBoxAlias.Text, GlobalClass.XmlWrkTuneDoc);
            // The search looks at the whole working document, and that includes this element's own
            // current alias.
            if (xmlFound == XmlDomUtils.XmlValFound.Yes)
            {
                // If the alias is already in use, bump it up by one, and search for both new alias
                // until we find the one that's not in use
                int num = 0;
                String popList = "";
                do
                {
                    num++;
                    // The number is appended to the typed text, so "Pump" becomes "Pump1", then
                    // "Pump2", and so on until an unused one is found.
                    popList = textBoxAlias.Text + num.ToString();
                    xmlFound = XmlDomUtils.FindValueInXML("Alias", popList, GlobalClass.XmlWrkTuneDoc);
                } while (xmlFound == XmlDomUtils.XmlValFound.Yes);

                textBoxAlias.Text = popList;
                buttonApply.Enabled = true;
            }
            else if (xmlFound == XmlDomUtils.XmlValFound.No)
                buttonApply.Enabled = true;

            // Unsuccessful read from XML document. Error message(s) have already been
            // displayed to the user, and the text box reverted to the properties of the
            // currently selected element.  
            if (xmlFound == XmlDomUtils.XmlValFound.Error)
            {
                String currentXmlValue = null;
                // No code here fills xmlElmsIn. TryGetValue therefore yields null, and the box is
                // cleared.
                this.xmlElmsIn.TryGetValue("Alias", out currentXmlValue);
                textBoxAlias.Text = currentXmlValue;
                System.Console.Beep();
                textBoxAlias.Focus();
            }
        }
        private void textBoxValue_Leave(object sender, EventArgs e)
        {
            try
            {
                // make sure they actually changed the value - maybe they used the enter key.
                if (textBoxValue.Text == lastValue)
                    return;

                double gibberish;
                // On a parse failure it returns without enabling Apply. Any message to the user is
                // up to ValidateTxtBoxForDouble.
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxValue, out gibberish))
                    return;

                lastValue = gibberish.ToString();
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxValue_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        private void textBoxComment_Leave(object sender, EventArgs e)
        {
            // This compares against the live working node, so after Apply has written that text
            // the next Leave does not count it as a change.
            if (textBoxComment.Text != xmlToModify.SelectSingleNode("./Comment").InnerText)
                buttonApply.Enabled = true;
        }
        private void textBoxUnit_Leave(object sender, EventArgs e)
        {
            // The stored "NA" is shown as "", so leaving the box empty for an "NA" unit still
            // enables Apply.
            if (textBoxUnit.Text != xmlToModify.SelectSingleNode("./Unit").InnerText)
                buttonApply.Enabled = true;
        }
        private void checkBoxVisible_CheckedChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
        private void checkBoxEnabled_CheckedChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        bool parentChanged = false;
        public bool ParentChanged
        {
            get { return parentChanged;  }
        }
        /// <summary>
        /// SelectionChangeCommitted fires only for user choices. Changes made in code, such as
        /// auto-move, do not set parentChanged.
        /// </summary>
        private void comboBoxParent_SelectionChangeCommitted(object sender, EventArgs e)
        {
            parentChanged = true;
            buttonApply.Enabled = true;
        }
        private void numericUpDownDisRank_ValueChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        /// <summary>
        /// When the 'want child' gets checked/unchecked, add/remove the element from
        /// the combo box that lists the potentional parents.
        /// </summary>
        private void checkBoxWantChild_CheckedChanged(object sender, EventArgs e)
        {
            // The ElementName is added here, although UpdateTuneConfigToModify looks up the alias
            // to decide the initial check state.
            String alas = xmlToModify.SelectSingleNode("./ElementName").InnerText;
            if (checkBoxWantChild.Checked)
                potentialParents.Add(alas);
            else
            {
                potentialParents.Remove(alas);
                // Unchecking also drops the element from the parent choices. If it was the
                // selected parent, the selection is cleared.
                comboBoxParent.Items.Remove(alas);
            }

            buttonApply.Enabled = true;
        }

        private void textBoxUserLow_Leave(object sender, EventArgs e)
        {
            try
            {
                // make sure they actually changed the value - maybe they used the enter key.
                if (textBoxUserLow.Text == lastUserLow)
                    return;

                double gibberish;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxUserLow, out gibberish))
                    return;

                lastUserLow = gibberish.ToString();
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxUserLow_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void textBoxUserHigh_Leave(object sender, EventArgs e)
        {
            try
            {
                // make sure they actually changed the value - maybe they used the enter key.
                if (textBoxUserHigh.Text == lastUserHigh)
                    return;

                double gibberish;
                if (!GlobalClass.ValidateTxtBoxForDouble(textBoxUserHigh, out gibberish))
                    return;

                lastUserHigh = gibberish.ToString();
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: textBoxUserHigh_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        private void numericUpDownInc_Leave(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Might have changed the decimal places property.  Increment affected accordingly.
        /// </summary>
        private void numericUpDownDisPrec_Leave(object sender, EventArgs e)
        {
            try
            {
                // The increment spinner shows the same number of decimals as display precision.
                // DecimalPlaces above 99 throws, but the designer caps DisPrec at 99.
                numericUpDownInc.DecimalPlaces = Convert.ToInt16(numericUpDownDisPrec.Value);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: numericUpDownDisPrec_Leave() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void numericUpDownInc_ValueChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
        private void numericUpDownDisPrec_ValueChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
        private void comboBoxMasterCmd_SelectionChangeCommitted(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
        private void comboBoxMasterState_SelectionChangeCommitted(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        bool initDone = false; // this Ensures that all edits have been applied in the loading of this form before proceding.
        private void comboBoxMasterState_SelectedValueChanged(object sender, EventArgs e)
        {
            // This blocks auto-move while UpdateTuneConfigToModify fills the combos.
            if (!initDone)
                return;

            if (checkBoxAutoMove.Checked)
            {
                if (comboBoxMasterState.Text == "None")
                {
                    // "None" sends the element back under the fixed "Optics" parent. If "Optics"
                    // is not in the list, SelectedItem does not change.
                    comboBoxParent.SelectedItem = "Optics";
                    return;
                }

                bool found = false;
                foreach (string item in comboBoxParent.Items)
                {
                    if (item == comboBoxMasterState.Text)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // The master state is added as a parent choice even when it was filtered out
                    // earlier. Update Config then looks it up by ElementName.
                    comboBoxParent.Items.Add(comboBoxMasterState.Text);
                }

                comboBoxParent.SelectedItem = comboBoxMasterState.Text;
            }
        }

        private void checkBoxAutoMove_CheckedChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        //Press Enter Key in any Text Box will allow to go to next control
        private void anyTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;

                    // Find the children of this control, which let us select the controls.
                    Control parentCtrl = this.GetNextControl(sender as Control, true);
                    if (parentCtrl != null)
                    {
                        // If the next control is a label, select the one after that...  Labels
                        // are not what we want when we hit ENTER.
                        while (parentCtrl is Label)
                        {
                            parentCtrl = this.GetNextControl(parentCtrl, true);
                        }

                        if (parentCtrl != null)
                            parentCtrl.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: anyTextBox_KeyUp() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        ///***************BUTTON HANDLERS******************/
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The alias is read from the working node and not from the text box, so the tree
            // update is keyed by the alias stored before the edit.
            String alias = xmlToModify.SelectSingleNode("./Alias").InnerText;
            // OK and Apply both hand the update to the tune dialog. How the form's properties are
            // written into the working tune is up to that dialog.
            parentTuneDlg.UpdateModifiedTuneTree(alias);
            Close();
        }
        private void buttonApply_Click(object sender, EventArgs e)
        {
            if (checkBoxAutoMove.Checked)
            {
                // move the selection to where it should go. But this ensures it will be there. 
                if (comboBoxParent.Text != comboBoxMasterState.Text)
                    comboBoxParent.SelectedItem = comboBoxMasterState.Text;
            }

            String alias = xmlToModify.SelectSingleNode("./Alias").InnerText;
            parentTuneDlg.UpdateModifiedTuneTree(alias);

            buttonApply.Enabled = false;
        }
        private void buttonUpdateCfg_Click(object sender, EventArgs e)
        {
            try
            {

                // Make a clone of the node we want to update and make the updates.
                // We can't just muck around with xmlToModify because we have to keep it in-tact
                // in case the user hits the apply button again after applying these changes to the
                // local config document.
                XmlNode cloneOfxmlMod = xmlToModify.Clone();

                cloneOfxmlMod.SelectSingleNode("Comment").InnerText = textBoxComment.Text;
                cloneOfxmlMod.SelectSingleNode("Alias").InnerText = textBoxAlias.Text;
                cloneOfxmlMod.SelectSingleNode("Value").InnerText = textBoxValue.Text;
                cloneOfxmlMod.SelectSingleNode("Unit").InnerText = textBoxUnit.Text;
                cloneOfxmlMod.SelectSingleNode("Visible").InnerText = (checkBoxVisible.Checked) ? "true" : "false";
                cloneOfxmlMod.SelectSingleNode("Enabled").InnerText = (checkBoxEnabled.Checked) ? "true" : "false";

                bool isAnaOut = xmlToModify.SelectSingleNode("./IOType/AnalogOut") != null;
                bool isAnaIn = xmlToModify.SelectSingleNode("./IOType/AnalogIn") != null;

                if (isAnaOut)
                {
                    cloneOfxmlMod.SelectSingleNode("./IOType/AnalogOut/UserLow").InnerText = textBoxUserLow.Text;
                    cloneOfxmlMod.SelectSingleNode("./IOType/AnalogOut/UserHigh").InnerText = textBoxUserHigh.Text;
                    cloneOfxmlMod.SelectSingleNode("./IOType/AnalogOut/Increment").InnerText = numericUpDownInc.Value.ToString();
                    // SelectedItem is null when no master matched during load, and this line then
                    // throws into the catch.
                    cloneOfxmlMod.SelectSingleNode("./IOType/AnalogOut/MasterCmd").InnerText = comboBoxMasterCmd.SelectedItem.ToString();

                    // re-populate the master state combo box.
                    String txtForMastBox = comboBoxMasterState.Text;
                    cloneOfxmlMod.SelectSingleNode(
                        "./IOType/AnalogOut/State/Master").InnerText = txtForMastBox;

                    // This throws a NullReferenceException into the catch when there is no element
                    // named "Optic State" with StateNames.
                    XmlNode optStaCliNames = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(
                        "//SelnotorElement[ElementName=\"Optic State\"]/StateNames");
                    String[] stNames = optStaCliNames.InnerText.Split(';');

                    comboBoxMasterState.Items.Clear();
                    comboBoxMasterState.Items.Add("None"); // don't connect this to any master

                    if (txtForMastBox == "None")
                        comboBoxMasterState.SelectedIndex = 0;

                    // This makes "None" the selection whatever the stored master, and a matching
                    // name in the loop below replaces it.
                    comboBoxMasterState.SelectedIndex = 0;

                    for (int i = 0; i < stNames.Count(); i++)
                    {
                        // add it
                        comboBoxMasterState.Items.Add(stNames[i]);
                        if (txtForMastBox == stNames[i])
                        {
                            comboBoxMasterState.SelectedIndex = i + 1;
                        }
                    }


                }

                if (isAnaOut | isAnaIn)
                {
                    String decimalsPath = isAnaOut ? "./IOType/AnalogOut/DisplayDecimals" : "./IOType/AnalogIn/DisplayDecimals";
                    cloneOfxmlMod.SelectSingleNode(decimalsPath).InnerText = numericUpDownDisPrec.Value.ToString();
                }

                if (comboBoxParent.SelectedItem.ToString() == "Root")
                {
                    cloneOfxmlMod.SelectSingleNode("Parent").InnerText = "Root";
                }
                else
                {
                    // This looks up the name only to confirm it exists. A null here throws, and
                    // the catch stops the replace, so the configuration is left unchanged.
                    String strPath = "//SelnotorElement[ElementName=\"" + comboBoxParent.Text + "\"]/ElementName";
                    XmlNode nd = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strPath);
                    cloneOfxmlMod.SelectSingleNode("Parent").InnerText = nd.InnerText;
                }

                cloneOfxmlMod.SelectSingleNode("Rank").InnerText = numericUpDownDisRank.Value.ToString(); ;


                String myId = xmlToModify.SelectSingleNode("./ElementID").InnerText;
                // This query uses single quotes while the others use double quotes. An ID
                // containing a single quote breaks it.
                String strPth = "//SelnotorElement[ElementID ='" + myId + "']";
                XmlNode oldNode = GlobalClass.XmlConfigDoc.SelectSingleNode(strPth);
                XmlNode parent = oldNode.ParentNode;
                // ImportNode is required because the clone belongs to the working document, and
                // ReplaceChild accepts only nodes owned by XmlConfigDoc.
                XmlNode newNode = GlobalClass.XmlConfigDoc.ImportNode(cloneOfxmlMod, true);
                parent.ReplaceChild(newNode, oldNode);

                // Marked as the remote Set marks it: the Configuration dialog's Apply saves it, and closing offers to.
                GlobalClass.DlgMain.dlgConfig.OnSomeOneChangedGlobalCfg();

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: buttonUpdateCfg_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void buttonRestorCfg_Click(object sender, EventArgs e)
        {
            try
            {
                String strPth;
                // read from file.
                String myId = xmlToModify.SelectSingleNode("./ElementID").InnerText;
                strPth = "//SelnotorElement[ElementID ='" + myId + "']";
                XmlNode fileNode = GlobalClass.XmlConfigDoc.SelectSingleNode(strPth);

                textBoxID.Text = fileNode.SelectSingleNode("./ElementID").InnerText;
                textBoxInstrType.Text = fileNode.SelectSingleNode("./InstType").InnerText;
                textBoxName.Text = fileNode.SelectSingleNode("./ElementName").InnerText;
                textBoxComment.Text = fileNode.SelectSingleNode("./Comment").InnerText;
                textBoxAlias.Text = lastAlias = fileNode.SelectSingleNode("./Alias").InnerText;
                textBoxValue.Text = lastValue = fileNode.SelectSingleNode("./Value").InnerText;

                String unit = fileNode.SelectSingleNode("./Unit").InnerText;
                textBoxUnit.Text = (unit == "NA") ? "" : unit;

                checkBoxVisible.Checked = (fileNode.SelectSingleNode("./Visible").InnerText == "true");
                checkBoxEnabled.Checked = (fileNode.SelectSingleNode("./Enabled").InnerText == "true");

                // The analog-out check uses the working node. A configuration node without the
                // AnalogOut fields makes the reads below throw.
                if (xmlToModify.SelectSingleNode("./IOType/AnalogOut") != null)
                {
                    if (textBoxUserLow.Visible)
                        textBoxUserLow.Text = fileNode.SelectSingleNode("./IOType/AnalogOut/UserLow").InnerText;

                    if (textBoxUserHigh.Visible)
                        textBoxUserHigh.Text = fileNode.SelectSingleNode("./IOType/AnalogOut/UserHigh").InnerText;

                    if (numericUpDownInc.Visible)
                        numericUpDownInc.Value = Convert.ToDecimal(fileNode.SelectSingleNode(
                        "./IOType/AnalogOut/Increment").InnerText);

                    if (numericUpDownDisPrec.Visible)
                    {
                        numericUpDownDisPrec.Value = Convert.ToDecimal(fileNode.SelectSingleNode(
                            "./IOType/AnalogOut/DisplayDecimals").InnerText);
                    }

                    if (comboBoxMasterCmd.Visible)
                    {
                        for (int i = 0; i < comboBoxMasterCmd.Items.Count; i++)
                        {
                            if (comboBoxMasterCmd.Items[i].ToString() ==
                                fileNode.SelectSingleNode("./IOType/AnalogOut/MasterCmd").InnerText)
                            {
                                comboBoxMasterCmd.SelectedIndex = i;
                                break;
                            }
                        }
                    }

                    String strMaster = fileNode.SelectSingleNode("./IOType/AnalogOut/State/Master").InnerText;

                    // Only names already in the combo can be selected. If the stored master is not
                    // listed, the old selection stays.
                    for (int i = 0; i < comboBoxMasterState.Items.Count; i++)
                    {
                        if (strMaster == (String)comboBoxMasterState.Items[i])
                        {
                            comboBoxMasterState.SelectedIndex = i;
                            break;
                        }
                    }
                }


                // Restore fills only the controls and does not write any document. Apply or Update
                // Config must be used to write the restored values.
                buttonApply.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: buttonRestoreCfg_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        #endregion
    }
}
