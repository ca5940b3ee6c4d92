namespace Selnotor
{
    using System;
    using System.Xml;
    using System.Linq;
    using System.Drawing;
    using System.Data;
    using System.Timers;
    using System.Windows.Forms;
    using System.Threading;
    using System.Reflection;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.IO;
    using System.Drawing.Drawing2D;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using BrightIdeasSoftware;
    using DoubleSpin;
    using System.IO.Ports;
    using NationalInstruments.DAQmx;
    using NationalInstruments.ModularInstruments.Scope;
    using NationalInstruments.ModularInstruments;
    using NationalInstruments.ModularInstruments.SystemServices.DeviceServices;



    /// <summary>
    /// Display and edit the tune elements of the current tune file in a tree
    /// </summary>
    public partial class frmTuneDlg : System.Windows.Forms.Form
    {    
        private void OnIdle()
        {
        }

        /// <summary>
        /// Puts the given path in the title bar after a "Tune:" prefix. It is called at form load
        /// when a tune path is set, after loadTuneFile, and after Save As, so the title always
        /// shows the file that a plain Save would write.
        /// </summary>
        private void setEditingFileName(string file)
        {
            this.Text = "Tune:  " + file;
        }


        /// Constants
        const string rdBkId = "4000";
 

        /// Optimiziation feature
        public string oldOptValue = "0.0";
        /// <summary>
        /// ElementID of the analog out that the parameterless RunGenericOptimization sweeps. This
        /// file only reads it, so it must be set before that sweep runs, or int.Parse of the empty
        /// string throws and the sweep ends in the error box.
        /// </summary>
        public string optelementID = "";
        /// <summary>
        /// ElementID of the element read with GlobalClass.RS232Read after each sweep step; its DOM
        /// Value is taken as the signal whose highest reading marks the best setting.
        /// </summary>
        public string sigelementID = "";
        /// <summary>
        /// Averaging count passed as the second argument of RS232Read for the signal read in the
        /// parameterless sweep; it starts at 1.
        /// </summary>
        public int optAve = 1;
        /// <summary>
        /// Unsaved-change flag. It is set when a Value cell edit starts (even one that is then
        /// cancelled), when another part of the program reports a value change, when the tree's
        /// expansion differs from the DOM, and when the configuration dialog's changes are applied.
        /// It is cleared by loading a file, by Save, and by a Yes answer when redrawing. Load,
        /// redraw and CheckForTuneSave use it to decide whether to ask about saving.
        /// </summary>
        bool tuneChanged;
        /// <summary>
        /// Configuration dialog for one element. It stays null until the first "Edit configuration"
        /// click, and each click replaces it with a new instance. Every handler checks for null and
        /// for Visible before calling it.
        /// </summary>
        frmEditTuneCfg dlgEditTuneCfg;
        /// <summary>
        /// Optimization dialog. It is either passed into the constructor or created there with this
        /// form as its argument. frmTuneDlg_Activated brings it forward while a sweep runs.
        /// </summary>
        public frmOptimize dlgOptimizeTune;
        /// <summary>
        /// Scope window that the sweeps plot into and write messages to. It is kept exactly as
        /// passed to the constructor.
        /// </summary>
        public frmScope dlgScopeOpt;

        /// <summary>
        /// True while a sweep loop runs. Each loop pass checks it, so clearing it from outside
        /// stops the sweep after the current step without the final restore. The loop itself clears
        /// it when the end value is reached.
        /// </summary>
        public bool optimizing;
        /// <summary>
        /// When true, a finished sweep first writes back the value saved before the sweep and then
        /// writes the best value found. When false, only the saved value is restored.
        /// </summary>
        public bool AutoSet;
        
        // used for writing out u/d arrows on Analog Outs
        private double currentAnalogOutInc;
        /// <summary>
        /// Composite format string built from an analog out's DisplayDecimals. For 2 decimals the
        /// loop gives "{0:0.00}", and for 0 it gives "{0:0}". The Actual Value column getter, the
        /// edit start, apply and both scroll handlers all use this one field, so whichever of them
        /// ran last decides the format.
        /// </summary>
        private string currentAnalogOutFormat = "";
        /// <summary>
        /// Integer bounds read from ValidLow and ValidHigh when an analog out edit starts, and
        /// swapped if they are given in reverse order. They stay null until the first such edit.
        /// Comparisons against a null nullable are false in C#, so validateTuneNum accepts any
        /// number while they are unset.
        /// </summary>
        private int? curAnalogOutValidLow = null;
        private int? curAnalogOutValidHigh = null;

        /// <summary>
        /// Display filters, false by default. While false, the XPath queries leave out elements
        /// whose Enabled (or Visible) text is "false". RedrawTreeForDisabledOrVisible changes them,
        /// and the advanced-features dialog supplies the new values.
        /// </summary>
        private bool showDisabled;
        private bool showInvis;
        // for analog in updates
        private frmAnalogIns dlgAnaloIns;
        /// <summary>
        /// One entry for each element that has a running periodic-read timer. Entries are matched
        /// by element ID when toggling and by timer instance when a timer fires.
        /// </summary>
        private List<AnalogInUpdate> analogInUpdates = new List<AnalogInUpdate>();
        /// <summary>
        /// Set by MakeTuneController. It decides whether the version label comes back when the
        /// analog-out editor loses focus.
        /// </summary>
        private bool tuneIsInControl;

        /// <summary>
        /// Toggles for the two spin scroll bars. The first Scroll event sets the flag and is
        /// handled; the next one clears it and is skipped. So every second event is ignored, which
        /// matches the existing note that each gesture fires twice.
        /// </summary>
        private bool bigIncDone = false, smallIncDone = false;

        enum AI_index {default_value, increment, scale_min, scale_max, value_min, value_max, user_min, user_max, DAC_scale}
        enum DI_index {default_value, states_many}

        // tree handling
        private FancyTreeUtils treeUt = new FancyTreeUtils();


        /// <summary>
        /// constructor
        /// </summary>
        public frmTuneDlg(frmOptimize dlgOptIn, frmScope dlgScopeIn)
        {
            // Falls back to a new frmOptimize built with this form when the caller passes null, so
            // dlgOptimizeTune is always set once the constructor finishes.
            dlgOptimizeTune = dlgOptIn ?? new frmOptimize(this);

            dlgScopeOpt = dlgScopeIn;

            // The controls only exist after InitializeComponent, so the event hookups below must
            // come after it.
            InitializeComponent();
            // Routes every close request to frmObjectDlg_Closing, which always cancels it, so this
            // window is hidden rather than destroyed.
            Closing += new CancelEventHandler(frmObjectDlg_Closing);

            //IMPORTANT:
            this.treeListViewTune.CellEditStarting += new CellEditEventHandler(this.HandleCellEditStarting);
            // Lets the edit controls' own handlers store the value; the finishing handler then
            // cancels the list's default write-back.
            this.treeListViewTune.CellEditFinishing += new CellEditEventHandler(this.treelistview_CellEditFinishing);
            // Starts with no unsaved changes. The designer creates the optimize item disabled, and
            // the next call enables it.
            tuneChanged = false;
            enableOptimization();
        }

        #region Initialize and Loading Routines

        /// <summary>
        /// load tune page
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void frmTune_Load( object sender, System.EventArgs e )
        {
            // The getters must be installed before the tree is built. createTuneTree calls Expand
            // through expandBranchesViaDom, and that needs CanExpandGetter and ChildrenGetter to
            // already exist.
            try
            {
                InitializeTreeList();
                createTuneTree();

                // A null or empty tune path leaves the plain "Tune" title.
                if (GlobalClass.caTunePathName != null && GlobalClass.caTunePathName != "")
                    setEditingFileName(GlobalClass.caTunePathName);
                else
                    this.Text = "Tune";

            // The version text is filled now but stays hidden until MakeTuneController(true) shows
            // it.
            labelVersion.Text = GlobalClass.VersionString;

               }

            catch (Exception ex)
            {
                // Any failure while building the tree is only reported; the form still opens,
                // possibly with an empty or partial list.
                MessageBox.Show(this, "frmTune_Load() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Form Closing Functions

        /// <summary>
        /// While a sweep runs, activating this window hands focus to the optimization dialog.
        /// </summary>
        private void frmTuneDlg_Activated(object sender, EventArgs e)
        {
            if (optimizing)
                dlgOptimizeTune.Focus();
        }

        /// <summary>
        /// closing menu item
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void frmObjectDlg_Closing( Object sender, CancelEventArgs e )
        {
            // Never lets this form close. If the main window is visible this one just hides;
            // otherwise the main window is asked to close instead. In both cases Cancel is set
            // afterwards.
            if (GlobalClass.DlgMain.Visible)
                this.Visible = false;
            else
                GlobalClass.DlgMain.Close();
            e.Cancel = true;
        }

        #endregion


        /// <summary>
        /// initiate new tree branches
        /// </summary>
        /// <param name="selnotorElm">xml node</param>
        /// <returns>The new branch</returns>
        private TreeBranch createNewTreeBranch(XmlNode selnotorElm)
        {
            // Copies the element's ElementID, Alias, Parent, Value, Unit, InstType, IOType and
            // DevType text into a new TreeBranch. SelectSingleNode returns null for a missing
            // child, so an element without one of these children throws, shows the error box, and
            // returns null.
            try
            {
                TreeBranch newBranch = new TreeBranch();

                newBranch.ID = selnotorElm.SelectSingleNode("ElementID").InnerText;
                newBranch.Alias = selnotorElm.SelectSingleNode("Alias").InnerText;
                newBranch.Parent = selnotorElm.SelectSingleNode("Parent").InnerText;
                newBranch.Value = selnotorElm.SelectSingleNode("Value").InnerText;
                newBranch.Unit = selnotorElm.SelectSingleNode("Unit").InnerText;
                newBranch.InstType = selnotorElm.SelectSingleNode("InstType").InnerText;

                // An IOType holding an AnalogIn, AnalogOut or DigitalOut child element is reduced
                // to a fixed label. Any other IOType keeps its full text, which later code matches
                // against "State", "Internal", "Digital In" and "Not IO".
                if (selnotorElm.SelectSingleNode("./IOType/AnalogIn") != null)
                {
                    newBranch.IOType = "Analog In";
                }
                else if (selnotorElm.SelectSingleNode("./IOType/AnalogOut") != null)
                {
                    newBranch.IOType = "Analog Out";
                }
                else if (selnotorElm.SelectSingleNode("./IOType/DigitalOut") != null)
                {
                    newBranch.IOType = "Digital Out";
                }
                else
                    newBranch.IOType = selnotorElm.SelectSingleNode("IOType").InnerText;


                newBranch.DevType = selnotorElm.SelectSingleNode("DevType").InnerText;

                return newBranch;
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "createNewTreeeBranch() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
 
        /// <summary>
        /// add the children nodes to the tree
        /// </summary>
        /// <param name="parentBranch">the parent branch</param>
        /// <param name="xmlChildren">xml node children</param>
        private void addChildBranches(TreeBranch parentBranch, XmlNodeList xmlChildren, bool showDisable, bool showInvis)
        {
            // Builds the child list for one branch, with each child recursing into its own
            // children, and assigns the finished list to the parent only at the end. An exception
            // anywhere in a subtree leaves that parent's ChildBranches unassigned.
            try
            {
                List<TreeBranch> childBranches = new List<TreeBranch>();

                // The children are read in the ascending order of the integer keys returned by
                // RankBySibOrder, so that order becomes the row order under the parent.
                SortedDictionary<int, XmlNode> DictionSib = XmlDomUtils.RankBySibOrder(xmlChildren, GlobalClass.XmlWrkTuneDoc, showDisabled, showInvis);

                int loop = 0;
                while (loop < DictionSib.Count)
                {
                    // ElementAt walks the sorted dictionary from its start, so the loop index maps
                    // directly to rank order.
                    XmlNode selnotorElm = DictionSib.ElementAt(loop).Value;

                    // The branch is created before its children are found, so the recursion below
                    // can attach them to it.
                    TreeBranch newBranch = createNewTreeBranch(selnotorElm);

                    // make sure that the ouput array has an existing xml pointer in it
                    GlobalClass.UpdateGlobalOutArray(selnotorElm);


                    // execute xpath to find children elememnts
                    string strPath = "//SelnotorElement[Parent = \"" + selnotorElm.SelectSingleNode("./ElementName").InnerText + "\"]";

                    // Children are linked by name: an element is a child when its Parent text
                    // equals this element's ElementName. For example, a node named Lens with both
                    // filters active gives //SelnotorElement[Parent = "Lens"][Enabled
                    // !="false"][Visible !="false"]. In XPath 1.0, != against a missing child is
                    // false, so elements that have no Enabled or no Visible child are left out
                    // while that filter is active.
                    if (!showDisabled)
                        strPath += "[Enabled !=\"false\"]";

                    if (!showInvis)
                        strPath += "[Visible !=\"false\"]";

                    // The search covers the whole document with //, so any element in the document
                    // whose Parent names this element becomes a child, wherever it sits in the
                    // XML.
                    XmlNodeList tileNodeChildren = GlobalClass.XmlWrkTuneDoc.SelectNodes(strPath);



                    // determine if this branch is a leaf or a stem(it has children)
                    if (tileNodeChildren != null && tileNodeChildren.Count > 0)
                    {
                        // add the children to this branch recursively
                        addChildBranches(newBranch, tileNodeChildren, showDisabled, showInvis);
                    }

                    // add a new branch to parent child list
                    childBranches.Add(newBranch);
                    // Leaves and stems are both added; only stems get a non-empty child list from
                    // the recursion.
                    loop++;
                }

                // assign child list to parent
                parentBranch.ChildBranches = childBranches;
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "addChildBranches() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// expand or collapse the tree branches as stored in the DOM
        /// </summary>
        private void expandBranchesViaDom()
        {
            // Applies each row's stored Expanded text to the tree. The row count is read again on
            // every pass, so the children that an Expand inserts are visited later in the same
            // loop, and nested expansions open in one sweep.
            try
            {
                for (int i = 0; i < this.treeListViewTune.Items.Count; i++)
                {
                    OLVListItem item = this.treeListViewTune.GetItem(i);
                    string elmid = ((TreeBranch)item.RowObject).ID;
                    string strXPath = "//SelnotorElement[ElementID =\"" + elmid + "\"]/Expanded";
                    XmlNode NodeExpanded = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath);

                    // Only the exact texts "true" and "false" act; any other value leaves the row
                    // as it is.
                    if (NodeExpanded.InnerText == "true")
                    {
                        treeListViewTune.Expand(item.RowObject);
                    }

                    if (NodeExpanded.InnerText == "false")
                    {
                        treeListViewTune.Collapse(item.RowObject);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "exapndBranchesViaDom() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }




        /// <summary>
        /// load the xml to the tree list
        /// </summary>
        private void createTuneTree()
        {
            // Rebuilds the whole tree from the DOM. This creates new TreeBranch objects, so
            // expansion made in the UI is kept only if it was copied into the DOM first, and any
            // cached row in other code goes stale.
            try
            {
                // load the tile list from the xml file
                List<TreeBranch> branches = new List<TreeBranch>();

                // xml query to get any child elements
                string strPath = "//SelnotorElement[Parent = \"root\"]";

                // The same filters apply at the top level as in addChildBranches, so a
                // filtered-out root element also hides its whole subtree.
                if (!showDisabled)
                    strPath += "[Enabled !=\"false\"]";

                if (!showInvis)
                    strPath += "[Visible !=\"false\"]";

                // When optics are not enabled, the top-level element named EnabledDevices is left
                // out.
                if (!GlobalClass.Devices.Optics_enabled)
                    strPath += "[ElementName !=\"EnabledDevices\"]";

                XmlNodeList tileNodes = GlobalClass.XmlWrkTuneDoc.SelectNodes(strPath);

                // Runs over the whole document before any Value text is copied into branches, so
                // the branches receive the text as CoercePresicion leaves it.
                XmlDomUtils.CoercePresicion(GlobalClass.XmlWrkTuneDoc);


                // Top-level rows follow the same integer-key order as children do in
                // addChildBranches.
                SortedDictionary<int, XmlNode> DictionSib = XmlDomUtils.RankBySibOrder(tileNodes, GlobalClass.XmlWrkTuneDoc, showDisabled, showInvis);
                
                int loop = 0;
                while (loop < DictionSib.Count)
                {
                    // Each top-level element is processed like a child in addChildBranches, except
                    // that UpdateGlobalOutArray is not called for it here.
                    XmlNode selnotorElm = DictionSib.ElementAt(loop).Value;
                    TreeBranch selnotorBranch = createNewTreeBranch(selnotorElm);

                    // the xpath for any child elements
                    strPath = "//SelnotorElement[Parent = \"" + selnotorElm.SelectSingleNode("./ElementName").InnerText + "\"]";

                    if (!showDisabled)
                        strPath += "[Enabled !=\"false\"]";

                    if (!showInvis)
                        strPath += "[Visible !=\"false\"]";

                    // Same name-based child query as in addChildBranches, built here for the top
                    // level.
                    XmlNodeList branchChildren = GlobalClass.XmlWrkTuneDoc.SelectNodes(strPath);


                    if (branchChildren != null && branchChildren.Count > 0)
                    {
                        // add the children to this branch
                        addChildBranches(selnotorBranch, branchChildren, showDisabled, showInvis);
                    }

                    // Stems and leaves both become trunk entries; SetObjects below receives them
                    // in rank order.
                    branches.Add(selnotorBranch);
                    loop++;
                }

                // place the trunk
                treeListViewTune.SetObjects(branches);

                // Expansion can only be applied after SetObjects has produced the rows it looks
                // up.
                expandBranchesViaDom();
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "createTuneTree() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Installs the delegates through which TreeListView reads structure and cell text from
        /// TreeBranch objects. Each getter reports its own failures in a message box and returns a
        /// neutral value.
        /// </summary>
        private void InitializeTreeList()
        {
            try
            {
                // set the child function
                this.treeListViewTune.CanExpandGetter = delegate(object x)
                {
                    try
                    {
                        // A row shows an expander only when its ChildBranches list has entries.
                        return (((TreeBranch)x).ChildBranches.Count > 0) && true;
                    }

                    catch(Exception ex)
                    {
                        MessageBox.Show(this, "Error: treeListView1.CanExpandGetter() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                };


                // Returns the list built by addChildBranches. The tree never asks the DOM for
                // children, so DOM changes show only after createTuneTree runs.
                this.treeListViewTune.ChildrenGetter = delegate(object x)
                {
                    try
                    {
                        return ((TreeBranch)x).ChildBranches;
                    }

                    catch (Exception ex)
                    {
                        MessageBox.Show(this, "Error: treeListView1.ChildrenGetter() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };

                // The alias shown here is also the lookup key: many handlers take SubItems[0].Text
                // and search the DOM by Alias. SelectSingleNode returns the first match, so
                // duplicate aliases all resolve to the first element.
                this.olvColumn1.AspectGetter = delegate(object x)
                {
                    // the alias
                    try
                    {
                        return ((TreeBranch)x).Alias;
                    }

                  catch (Exception ex)
                    {
                        MessageBox.Show(this, "Error: olvColumn1.AspectGetter -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };



                // Every row asks for image index 0.
                this.olvColumn1.ImageGetter = delegate(object x)
                {
                    return 0;
                };


                // "NA" is stored as a placeholder and shown as an empty cell.
                this.olvColumn2.AspectGetter = delegate(object x)
                {
                    try
                    {
                        if (((TreeBranch)x).Value == "NA")
                            return "";

                        return ((TreeBranch)x).Value;
                    }

                    catch (Exception ex)
                    {
                        MessageBox.Show(this, "Error: olvColumn2.AspectGetter -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };

                // Units use the same "NA" to blank rule as the Value column.
                this.olvColumn3.AspectGetter = delegate(object x)
                {
                    try
                    {
                        if (((TreeBranch)x).Unit == "NA")
                            return "";

                        return ((TreeBranch)x).Unit;
                    }

                    catch (Exception ex)
                    {
                        MessageBox.Show(this, "Error: olvColumn3.AspectGetter -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };

                // Builds the Actual Value column text from the DOM rather than from the branch.
                // State rows show "*". Analog outs whose State/Master is not "None" get a "* "
                // prefix. Rows with a MasterCmd other than "None" then add their own Value to the
                // master's Value.
                this.olvColumn4.AspectGetter = delegate(object x)
                {
                    try
                    {
                        string retVal = "";

                        string strID = ((TreeBranch)x).ID;
                        string strXPath = "//SelnotorElement[ElementID =\"" + strID + "\"]";
                        XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath);

                        if (((TreeBranch)x).IOType == "State")
                            return "*";

                        XmlNode IOType = selnotorElm.SelectSingleNode("./IOType");

                        if (IOType == null)
                            return "";

                        // don't bother with a slave unless a master exists!
                        if (IOType.SelectSingleNode("./AnalogOut") != null && IOType.SelectSingleNode("./AnalogOut/State/Master").InnerText != "None")
                            retVal = "* ";

                        XmlNode MasterCmd;
                        if ((MasterCmd = IOType.SelectSingleNode("./AnalogOut/MasterCmd")) != null && MasterCmd.InnerText != "None")
                        {
                            strXPath = "//SelnotorElement[ElementName=\"" + MasterCmd.InnerText + "\"]/Value";
                            String masterOffsetS = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath).InnerText;
                            // The offset is the current Value of the element whose ElementName
                            // equals MasterCmd.
                            double masterOffset = Convert.ToDouble(masterOffsetS);

                            double masterVal = Convert.ToDouble(selnotorElm.SelectSingleNode("./Value").InnerText);
                            double value = masterVal + masterOffset;                            

                            String minVltgS = IOType.SelectSingleNode("./AnalogOut/ValidLow").InnerText;
                            // Bounds are parsed with Convert.ToInt32, so ValidLow and ValidHigh
                            // must be whole-number text. A value like "2.5" throws, and the error
                            // box is shown instead of the cell.
                            double minVltgD = Convert.ToInt32(minVltgS);

                            // Clamps the sum to the valid range. For example, own Value 2.5 plus
                            // master Value 1.25 gives 3.75; with ValidHigh 3 and two decimals the
                            // column shows "  3.00".
                            if (value < minVltgD)
                                value = minVltgD;

                            String maxVltgS = IOType.SelectSingleNode("./AnalogOut/ValidHigh").InnerText;
                            double maxVltgD = Convert.ToInt32(maxVltgS);

                            if (value > maxVltgD)
                                value = maxVltgD;

                            strXPath = "./IOType/AnalogOut/DisplayDecimals";
                            string dispPrec = selnotorElm.SelectSingleNode(strXPath).InnerText;
                            int iPrecision = Convert.ToInt16(dispPrec);
                            // The format is rebuilt here from DisplayDecimals, which also replaces
                            // the shared field that the editor uses.
                            currentAnalogOutFormat = "{0:0";

                            for (int i = 1; i <= iPrecision; i++)
                            {
                                currentAnalogOutFormat += (i == 1) ? ".0" : "0";
                            }
                            currentAnalogOutFormat += "}";

                            retVal += "  " + String.Format(currentAnalogOutFormat, value);
                        }

                        // Elements that have neither a state master nor a master command show an
                        // empty Actual Value cell.
                        return retVal;
                    }

                    catch (Exception ex)
                    {
                        MessageBox.Show(this, "Error: olvColumn4.AspectGetter -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };

            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: InitializeTreeList() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// IMPORTANT: This function handles the editing operation
        /// </summary>
        /// <param name="sender">rowobject</param>
        /// <param name="e">event</param>
        private void HandleCellEditStarting(object sender, BrightIdeasSoftware.CellEditEventArgs e)
        {
            // Decides which editor, if any, a Value cell gets, based on the branch's IOType label.
            // Top-level rows are never editable.
            try
            {
                if (((TreeBranch)e.RowObject).Parent.ToString() == "root")
                {
                    e.Cancel = true;
                    return;
                }

                // Only Value cells are handled; the designer makes the other columns non-editable.
                if (e.Column.AspectName == "Value")
                {
                    string strIOType = ((TreeBranch)e.RowObject).IOType.Trim();

                    // The element is found through the selected row's alias rather than through
                    // e.RowObject. This relies on the double-clicked row being the selected one,
                    // which full-row selection gives.
                    string curItemName = treeListViewTune.SelectedItem.SubItems[0].Text;


                    if (strIOType == "Analog Out")
                    {
                        // only analog outs get the new double spin control, there is a key handler in it and setting the "SelectionStart" property
                        // will give the start location of the keyboard's cursor

                        string xpath = "//SelnotorElement[Alias=\"" + curItemName + "\"]/IOType/AnalogOut/DisplayDecimals";
                        // Builds the same decimal format as the Actual Value getter, for example
                        // "{0:0.000}" when DisplayDecimals is 3.
                        string dispPrec = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath).InnerText;
                        int iPrecision = Convert.ToInt16(dispPrec);
                        currentAnalogOutFormat = "{0:0";

                        for (int i = 1; i <= iPrecision; i++)
                        {
                            currentAnalogOutFormat += (i == 1) ? ".0" : "0";
                        }
                        currentAnalogOutFormat += "}";


                        DoubleSpinControl doubleSpin = new DoubleSpinControl();


                        // default increment & define limits
                        xpath = "//SelnotorElement[Alias=\"" + curItemName + "\"]/IOType/AnalogOut/Increment";
                        string inc  = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath).InnerText;
                        // Increment is the small spin step; the big scroll bar uses ten times this
                        // value.
                        currentAnalogOutInc = Convert.ToDouble(inc);

                        xpath = "//SelnotorElement[Alias=\"" + curItemName + "\"]/IOType/AnalogOut/ValidLow";
                        string VlLow = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath).InnerText;
                        // ValidLow and ValidHigh must be whole numbers, because Convert.ToInt32
                        // throws on other text and the error ends the edit start.
                        curAnalogOutValidLow = Convert.ToInt32(VlLow);

                        xpath = "//SelnotorElement[Alias=\"" + curItemName + "\"]/IOType/AnalogOut/ValidHigh";
                        VlLow = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath).InnerText;
                        curAnalogOutValidHigh = Convert.ToInt32(VlLow);

                        // Orders the bounds. For example, ValidLow 10 and ValidHigh -10 become -10
                        // to 10, so the range check in validateTuneNum still works.
                        if (curAnalogOutValidHigh < curAnalogOutValidLow && curAnalogOutValidHigh.HasValue && curAnalogOutValidHigh.HasValue)
                        {
                            int swap = curAnalogOutValidHigh.Value;
                            curAnalogOutValidHigh = curAnalogOutValidLow;
                            curAnalogOutValidLow = swap;
                        }

                        // The text box starts with the cell's current value text.
                        if (e.Value.ToString().Contains("."))
                            doubleSpin.textBoxForSpins.Text = string.Format(currentAnalogOutFormat, e.Value.ToString());
                        else
                            doubleSpin.textBoxForSpins.Text = e.Value.ToString();

                        // The editor is placed 7 pixels left of the cell and made 7 pixels taller
                        // than it.
                        doubleSpin.Bounds = new Rectangle(e.CellBounds.X -7, e.CellBounds.Y, e.CellBounds.Width , e.CellBounds.Height+7);
                        
                        // Enter shows the hint label. Leave validates or clamps and then applies.
                        // KeyUp applies on Return. The two scroll bars step the value, with the
                        // big bar using ten increments.
                        doubleSpin.textBoxForSpins.Enter += new EventHandler(doubleSpinTextBox_Enter);
                        doubleSpin.textBoxForSpins.Leave += new EventHandler(doubleSpinTextBox_Leave);
                        doubleSpin.textBoxForSpins.KeyDown += new KeyEventHandler(doubleSpinTextBox_KeyDown);
                        doubleSpin.textBoxForSpins.KeyUp   += new KeyEventHandler(doubleSpinTextBox_KeyUp);
                        doubleSpin.vScrollBarBig.Scroll    += new ScrollEventHandler(doubleSpinvScrollBarBig_Scroll);
                        doubleSpin.vScrollBarSmall.Scroll  += new ScrollEventHandler(doubleSpinvScrollBarSmall_Scroll);

                        // The handlers only receive the spin control, so the row object travels in
                        // Tag.
                        doubleSpin.Tag = e.RowObject;
                        // Handing the control to ObjectListView makes the list place and show it
                        // as the cell editor.
                        e.Control      = doubleSpin;

                        // Focus goes straight to the text box, so typing can start at once.
                        doubleSpin.textBoxForSpins.Select();
                    }

                    else if (strIOType == "Analog In")
                    {
                        // analog ins are read only
                        e.Cancel = true;
                    }

                    else if (strIOType == "Digital Out" || strIOType == "Internal" || strIOType == "State")
                    {
                        // Digital outs, internal values and states are edited by choosing from a
                        // list.
                        ComboBox comboBox = new ComboBox();

                        string xpath = "//SelnotorElement[Alias=\"" + curItemName + "\"]";

                        // A state row's choices come from StateAliases; the others come from
                        // ValidValues. Both are split on ';', so "off;on" gives two items.
                        if (strIOType == "State")
                            xpath += "/StateAliases";
                        else
                            xpath += "/ValidValues";


                        string[] validValues = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath).InnerText.Split(';');

                        xpath = "//SelnotorElement[Alias=\"" + curItemName + "\"]/Value";
                        string curValue = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath).InnerText;

                        string instType = ((TreeBranch)e.RowObject).InstType.ToString();

                        // Set when the list is filled from live hardware instead of from the
                        // element's configured values. In that case the first port or device is
                        // selected, not the element's stored value.
                        bool qgaPort = false;
                        if (instType == "QGA")
                        {
                            // A first configured value of exactly "COM" means the list holds the
                            // serial port names present on this machine.
                            if (validValues[0] == "COM")
                            {
                                String[] serialPortNames = SerialPort.GetPortNames();

                                foreach (string name in serialPortNames)
                                    comboBox.Items.Add(name);

                                if (comboBox.Items.Count > 0)
                                    comboBox.SelectedIndex = 0;
                                qgaPort = true;
                            }
                        }
                        else if (instType == "TOF" || instType == "Quad")
                        {
                            if (validValues[0] == "NI-DEV")
                            {
                                // A first configured value of exactly "NI-DEV" means the list
                                // holds the names of the NI-SCOPE devices found now.
                                ModularInstrumentsSystem mIS = new ModularInstrumentsSystem("NI-SCOPE");

                                foreach (DeviceInfo device in mIS.DeviceCollection)
                                    comboBox.Items.Add(device.Name);

                                if(mIS.DeviceCollection.Count > 0)
                                    comboBox.SelectedIndex = 0;
                                
                                qgaPort = true;
                            }
                        }
                        
                        if (!qgaPort)
                        {
                            comboBox.Items.AddRange(validValues);
                            int count=0;
                            
                            // Finds the current value in the list. With items "off;on", the value
                            // "on" gives index 1. A value such as "half" runs the loop to 2, which
                            // equals the count, and falls back to index 0 ("off").
                            for (; count< comboBox.Items.Count; count++)
                            {
                                if (comboBox.Items[count].ToString() == curValue)
                                    break;
                            }

                            if (count == comboBox.Items.Count)
                                count = 0;

                            comboBox.SelectedIndex = count;
                        }

                        comboBox.Bounds = e.CellBounds;
                        comboBox.Font   = ((ObjectListView)sender).Font;

                        // DropDownList allows only the listed entries, so the stored value is
                        // always one of the offered strings.
                        comboBox.DropDownStyle = ComboBoxStyle.DropDownList;

                        comboBox.Tag  = e.RowObject;
                        comboBox.Text = string.Format("{0}", e.Value);
                       

                        // The change handler is attached only after the first selection is made,
                        // so opening the editor does not write anything to the DOM or the
                        // hardware.
                        comboBox.SelectedValueChanged += new EventHandler(cbobox_changed);
                        e.Control   = comboBox;
                    }

                    // can't edit these
                    else if (strIOType.StartsWith("Digital In") || strIOType.StartsWith("Not IO"))
                    {
                        // Digital inputs and non-IO elements cannot be edited.
                        e.Cancel = true;
                    }

                    // Reached for every Value cell, including ones cancelled above, so just
                    // starting an edit counts as a change.
                    tuneChanged = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "HandelCellEditStarting() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads one element over RS-232 and stores the outcome in its branch. The text "Success"
        /// makes the branch take the element's DOM Value; any other reply string becomes the
        /// branch's Value itself.
        /// </summary>
        private void updateSingleReadBack(string elmId, OLVListItem item)
        {
            try
            {
                string strXPath = "//SelnotorElement[ElementID=\"" + elmId + "\"]";
                XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath);

                string retVal = GlobalClass.RS232Read(elmId, 10);
                if (retVal == "Success")
                    ((TreeBranch)item.RowObject).Value = selnotorElm.SelectSingleNode("./Value").InnerText;
                else
                    ((TreeBranch)item.RowObject).Value = retVal; 
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "updateSingleReadBack() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Reads every element whose ElementID starts with "46" and writes the result straight into
        /// the Value cell text instead of the branch. Because of that, a later refresh of the row
        /// shows the branch's Value again.
        /// </summary>
        private void updateAllReadBacks()
        {
            try
            {
                string strXPath = "//SelnotorElement/ElementID[starts-with(.,'46')]/..";
                XmlNodeList xmlNodes = GlobalClass.XmlWrkTuneDoc.SelectNodes(strXPath);

                foreach (XmlNode selnotorElm in xmlNodes)
                {
                    string elmID = selnotorElm.SelectSingleNode("./ElementID").InnerText;
                    string instType = selnotorElm.SelectSingleNode("./InstType").InnerText;


                    string status;

                    // Only elements whose InstType is RS232 are read; the rest show the status
                    // "-2".
                    if (instType == "RS232")
                        status = GlobalClass.RS232Read(elmID, 10);
                    else
                        status = "-2";  // unsupported type




                    // find the branch to update
                    for (int i = 0; i < treeListViewTune.Items.Count; i++)
                    {
                        // Only rows currently in Items are matched, so elements under collapsed
                        // branches are read but not shown.
                        OLVListItem item = (OLVListItem)treeListViewTune.Items[i];
                        if (((TreeBranch)item.RowObject).ID == elmID)
                        {

                            if (status == "Success")
                            {
                                this.treeListViewTune.Items[i].SubItems[1].Text = selnotorElm.SelectSingleNode("./Value").InnerText;
                                break;
                            }

                            this.treeListViewTune.Items[i].SubItems[1].Text = status;
                            break;
                        }

                    }
                }
            }


            catch (Exception ex)
            {
                MessageBox.Show(this, "updateAllReadBack() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// update RS-232 returns via double click
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void treeListViewTune_DoubleClick(object sender, System.EventArgs e)
        {
            // A double-click both starts a cell edit and triggers this handler. On the readback
            // category row it reads all readbacks; on rows with an AnalogIn IOType it reads that
            // single element.
            try
            {
                // don't double click on column titles - that results in sort
                OLVListItem item = (OLVListItem)treeListViewTune.SelectedItem;
                string elmID = ((TreeBranch)item.RowObject).ID;


                if (elmID == rdBkId)     //"4000" is the readback category
                {
                    updateAllReadBacks();
                }
                else
                {
                    // don't bother trying to read from anything not Analog In
                    string strXPath = "//SelnotorElement[ElementID=\"" + elmID + "\"]/IOType/AnalogIn";
                    // Rows without an AnalogIn IOType are not read.
                    if (GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath) != null)
                    {
                        updateSingleReadBack(elmID, item);
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "treeListViewTune_DoubleClick() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends an analog out's value to hardware. When MasterCmd names another element, that
        /// element's Value is added as an offset. InstType text starting with "RS" goes through
        /// UpdateVoltageRS232; every other type goes through UpdateVoltage with false. The element
        /// must have a MasterCmd child, or the null lookup throws.
        /// </summary>
        private void updateHardwareForAnalogOut(XmlNode SelnotorAnalOut)
        {
            try
            {
                string elmID = SelnotorAnalOut.SelectSingleNode("./ElementID").InnerText;
                int newID = int.Parse(elmID);


                string valueS = SelnotorAnalOut.SelectSingleNode("./Value").InnerText;
                double value = Convert.ToDouble(valueS);

                string elmName = SelnotorAnalOut.SelectSingleNode("./ElementName").InnerText;
                string instType = SelnotorAnalOut.SelectSingleNode("./InstType").InnerText;


                XmlNode MasterCmd = SelnotorAnalOut.SelectSingleNode("./IOType/AnalogOut/MasterCmd");
                if (MasterCmd.InnerText != "None")
                {
                    string strXPath = "//SelnotorElement[ElementName=\"" + MasterCmd.InnerText + "\"]/Value";
                    XmlNode masterOffset = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath);
                    // For example, own Value 2.0 plus master Value 0.5 sends 2.5. The sum is not
                    // clamped here.
                    value += Convert.ToDouble(masterOffset.InnerText);
                }

                // update the tune
                if (instType.StartsWith("RS"))
                    GlobalClass.UpdateVoltageRS232(elmID, value.ToString());
                else
                    GlobalClass.UpdateVoltage(elmID, value.ToString(), false);


                // An element with no master of its own is treated as a possible master. Every
                // element whose MasterCmd names it is rewritten with this value plus its own
                // Value; for example master 5 and slave 0.5 send 5.5.
                if (MasterCmd.InnerText == "None")
                {
                    string strXPath = "//SelnotorElement[IOType/AnalogOut/MasterCmd=\"" + SelnotorAnalOut.SelectSingleNode("./ElementName").InnerText + "\"]";
                    XmlNodeList xmlNodes = GlobalClass.XmlWrkTuneDoc.SelectNodes(strXPath);

                    foreach (XmlNode SelnotorAnalOut2 in xmlNodes)
                    {
                        elmID = SelnotorAnalOut2.SelectSingleNode("./ElementID").InnerText;
                        string valueMS = SelnotorAnalOut2.SelectSingleNode("./Value").InnerText;
                        // The slave sum starts from the master's own text value, and each slave
                        // uses the master's InstType to pick the write routine.
                        double valueM = Convert.ToDouble(valueS) + Convert.ToDouble(valueMS);

                        // update the tune
                        if (instType.StartsWith("RS"))
                            GlobalClass.UpdateVoltageRS232(elmID, valueM.ToString());
                        else
                            GlobalClass.UpdateVoltage(elmID, valueM.ToString(), false);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "updateHardwareForAnalogOut() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Applies the spin control's number. The text is parsed and formatted with the cached
        /// decimal format, stored in both the branch and the DOM Value (found by Alias), and then
        /// sent out according to InstType. The text must parse, so callers validate or clamp it
        /// first.
        /// </summary>
        private void applyTuneNum(DoubleSpinControl doubSpin)
        {
            try
            {
                TextBox textBox = doubSpin.textBoxForSpins;

                double dblValue = Convert.ToDouble(textBox.Text);

                ((TreeBranch)doubSpin.Tag).Value = String.Format(currentAnalogOutFormat, dblValue);

                string strAlias = ((TreeBranch)doubSpin.Tag).Alias;

                string xpath = "//SelnotorElement[Alias =\"" + strAlias + "\"]";

                XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath);
                string elmID = selnotorElm.SelectSingleNode("./ElementID").InnerText;

                selnotorElm.SelectSingleNode("./Value").InnerText = String.Format(currentAnalogOutFormat, dblValue);

                // QGA sends its set command only while connected. TOF takes no action for any
                // DevType. Quad, Optics and RS232 analog outs are written to hardware and their
                // state bookkeeping is updated.
                switch (((TreeBranch)doubSpin.Tag).InstType)
                {
                    case "QGA":
                        selnotorElm.SelectSingleNode("./Value").InnerText = ((TreeBranch)doubSpin.Tag).Value;

                        if (GlobalClass.QGAScan.IsConnected)
                            GlobalClass.QGAScan.QGAsend2QpBox(GlobalClass.QGAScan.SetCommand(elmID));
                        break;


                    case "TOF":
                        switch (((TreeBranch)doubSpin.Tag).DevType)
                        {
                            case "CAL":
                                break;

                            case "THEO":
                                break;
                        }
                        break;



                    case "Quad":
                    case "Optics":
                    case "RS232":
                        string IOType = ((TreeBranch)doubSpin.Tag).IOType.Trim();


                        if (IOType == "Analog Out")
                        {
                            updateHardwareForAnalogOut(selnotorElm);

                            // When a state element rules this analog out, the new value is also
                            // stored as that state's saved value, so cbobox_changed can restore it
                            // when the state is chosen again.
                            string StateMaster      = selnotorElm.SelectSingleNode("./IOType/AnalogOut/State/Master").InnerText;

                            if (StateMaster != "None")
                            {
                                XmlNode selnotorElmMaster = GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[ElementName=\"" + StateMaster + "\"]");
                                string[] strSateValues  = selnotorElmMaster.SelectSingleNode("StateAliases").InnerText.Split(';');

                                string strAnalogOutVal  = selnotorElmMaster.SelectSingleNode("./Value").InnerText;

                                // find the state that matches
                                bool found = false;

                                int iValCount;

                                // Finds the master's current alias among its StateAliases. With
                                // "low;mid;high" and current "mid", the index is 1, so
                                // State/Value2 receives the new value.
                                for (iValCount = 0; iValCount < strSateValues.Count(); iValCount++)
                                {
                                    if (strSateValues[iValCount] == strAnalogOutVal)
                                    {
                                        found = true;
                                        break;
                                    }
                                }

                                if (found)
                                {
                                    // set the analog out over curState value
                                    string strcurState = "Value" + (iValCount + 1).ToString();
                                    selnotorElm.SelectSingleNode("./IOType/AnalogOut/State/" + strcurState).InnerText = selnotorElm.SelectSingleNode("./Value").InnerText;
                                }
                            }

                            OLVListItem item = (OLVListItem)treeListViewTune.SelectedItem;
                            // Redraws this row from its branch. The slave rows follow because
                            // their Actual Value is computed from this element's Value.
                            treeListViewTune.RefreshItem(item);  // needed to update value and checkbox

                            // can also refresh the Slave - IF IT EXISTS
                            List<OLVListItem> slaves = getSlaves(elmID);
                            if (slaves != null)
                            {
                                foreach (var slave in slaves)
                                    treeListViewTune.RefreshObject(slave.RowObject);
                            }
                        }

                        break;
                }

                // Keeps an open configuration dialog showing the value just applied.
                if (dlgEditTuneCfg != null)
                    if (dlgEditTuneCfg.Visible == true)
                        dlgEditTuneCfg.UpdateValue(elmID);

            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "applyTuneNum() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Accepts the text only if it parses as a double and lies within the cached bounds; the
        /// bounds themselves count as valid. Any failure beeps and returns false.
        /// </summary>
        private bool validateTuneNum(DoubleSpinControl doubSpin)
        {
            try
            {
                TextBox textBox = doubSpin.textBoxForSpins;

                double value;
                bool valid = double.TryParse(textBox.Text, out value);

                // check viability and all that other stuff....
                if (!valid)
                {
                    Console.Beep();
                    return false;
                }

                // With bounds -10 and 10, the value 10 passes and 10.5 fails.
                if (value > curAnalogOutValidHigh || value < curAnalogOutValidLow)
                {
                    Console.Beep();
                    return false;
                }

            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "validateTuneNum Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Editing starts: the box takes the edit colour and the SHIFT+Enter hint is brought to the
        /// front.
        /// </summary>
        private void doubleSpinTextBox_Enter(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = GlobalClass.editColor;

                labelAnalOut.Visible = true;
                labelAnalOut.BringToFront();

                // The version label is hidden while the hint shows; doubleSpinTextBox_Leave brings
                // it back when tuneIsInControl is set.
                if (labelVersion.Visible)
                    labelVersion.Visible = false;
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "doubleSpinTextBox_Enter Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Leaving the box always ends in an apply unless the text is not a number. A valid value
        /// is applied as it is. A number outside the bounds is replaced by the nearer bound and
        /// then applied; for example, bounds -10 to 10 and typed 12.5 give "10". Text that does not
        /// parse leaves the branch and the DOM unchanged.
        /// </summary>
        private void doubleSpinTextBox_Leave(object sender, EventArgs e)
        {
            try
            {
                DoubleSpinControl doubSpin = (DoubleSpinControl)((TextBox)sender).Parent;
                TextBox textBox = (TextBox)sender;

                if (validateTuneNum(doubSpin))
                {
                    applyTuneNum(doubSpin);
                }

                // it did not validate so set it to the nearest limit
                else
                {
                    double value;
                    bool valid = double.TryParse(doubSpin.textBoxForSpins.Text, out value);

                    if (valid)
                    {
                        if (value > curAnalogOutValidHigh)
                            textBox.Text = curAnalogOutValidHigh.ToString();
                        else if (value < curAnalogOutValidLow)
                            textBox.Text = curAnalogOutValidLow.ToString();
                        
                        applyTuneNum(doubSpin);
                    }
                }

                labelAnalOut.Visible = false;

                if(tuneIsInControl)
                    labelVersion.Visible = true;
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "doubleSpinTextBox_Leave Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Every key press puts the box back in the edit colour, which clears a previous error
        /// colour.
        /// </summary>
        private void doubleSpinTextBox_KeyDown(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = GlobalClass.editColor;
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "doubleSpinTextBox_KeyDown Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// KeyCode excludes modifier keys, so plain Enter and SHIFT+Enter both apply the value. The
        /// box turns the normal colour on success and the error colour when validation fails.
        /// </summary>
        private void doubleSpinTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == Keys.Return)
                {
                    DoubleSpinControl doubSpin = (DoubleSpinControl)((TextBox)sender).Parent;
                    TextBox textBox = (TextBox)sender;

                    if (validateTuneNum(doubSpin))
                    {
                        applyTuneNum(doubSpin);
                        textBox.BackColor = GlobalClass.normColor;
                    }
                    else
                    {
                        textBox.BackColor = GlobalClass.errColor;
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "doubleSpinTextBox_KeyUp Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Big step handler: changes the value by ten times Increment per handled event. With
        /// Increment 0.05, a step up from 1.20 in format "{0:0.00}" gives "1.70".
        /// </summary>
        private void doubleSpinvScrollBarBig_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                DoubleSpinControl doubSpin = (DoubleSpinControl)((VScrollBar)sender).Parent;
                TextBox textBox = doubSpin.textBoxForSpins;

                // check for double event firing - Signed int(2147483647) is the limit
                if (bigIncDone)
                {
                    bigIncDone = false;
                    return;
                }
                bigIncDone = true;


                double value;
                bool valid = double.TryParse(textBox.Text, out value);

                // Text that does not parse is replaced by the element's stored DOM Value, with a
                // beep, and nothing is applied.
                if (!valid)
                {
                    string itemName = treeListViewTune.SelectedItem.SubItems[0].Text;
                    string xPath    = "//SelnotorElement[Alias =\"" + itemName + "\"]/Value";
                    XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);

                    textBox.Text = selnotorElm.InnerText;
                    Console.Beep();
                    return;
                }


                // On a vertical bar the up arrow lowers the scroll value, so OldValue greater than
                // NewValue means a step up. A NewValue of 0 also counts as up, which covers
                // pressing up when the bar is already at its minimum and the value cannot fall.
                bool incrementUp = ((e.OldValue > e.NewValue) || (e.NewValue == 0));

                double currentAnalogOutBig = currentAnalogOutInc * 10;

                if (incrementUp)
                    textBox.Text = String.Format(currentAnalogOutFormat, Convert.ToDouble(textBox.Text) + currentAnalogOutBig);

                else
                    textBox.Text = String.Format(currentAnalogOutFormat, Convert.ToDouble(textBox.Text) - currentAnalogOutBig);



                // A stepped value outside the bounds stays in the box in the error colour and is
                // not applied.
                if (validateTuneNum(doubSpin))
                {
                    applyTuneNum(doubSpin);
                    doubSpin.textBoxForSpins.BackColor = GlobalClass.normColor;
                }
                else
                {
                    doubSpin.textBoxForSpins.BackColor = GlobalClass.errColor;
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "doubleSpinvScrollBarBig_Scroll Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Small step handler: the same flow as the big bar, but each handled event changes the
        /// value by one Increment, for example 1.20 to 1.25 when Increment is 0.05.
        /// </summary>
        private void doubleSpinvScrollBarSmall_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                DoubleSpinControl doubSpin = (DoubleSpinControl)((VScrollBar)sender).Parent;
                TextBox textBox = doubSpin.textBoxForSpins;

                // check for double event firing - INT MAX is the limit
                if (smallIncDone)
                {
                    smallIncDone = false;
                    return;
                }
                // Uses its own toggle, so events from the two bars do not skip each other.
                smallIncDone = true;


                double value;
                bool valid = double.TryParse(textBox.Text, out value);

                if (!valid)
                {
                    string itemName = treeListViewTune.SelectedItem.SubItems[0].Text;
                    string xPath = "//SelnotorElement[Alias =\"" + itemName + "\"]/Value";

                    XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);

                    textBox.Text = selnotorElm.InnerText;
                    Console.Beep();
                    return;
                }

                // The direction test is the same as for the big bar.
                bool incrementUp = ((e.OldValue > e.NewValue) || (e.NewValue == 0));

                if (incrementUp)
                    textBox.Text = String.Format(currentAnalogOutFormat, Convert.ToDouble(textBox.Text) + currentAnalogOutInc);
                else
                    textBox.Text = String.Format(currentAnalogOutFormat, Convert.ToDouble(textBox.Text) - currentAnalogOutInc);



                if (validateTuneNum(doubSpin))
                {
                    applyTuneNum(doubSpin);
                    doubSpin.textBoxForSpins.BackColor = GlobalClass.normColor;
                }
                else
                {
                    doubSpin.textBoxForSpins.BackColor = GlobalClass.errColor;
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "doubleSpinvScrollBarSmall_Scroll Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }


        /// <summary>
        /// Stores the chosen entry in the branch and in the DOM Value (found by Alias), then acts
        /// according to InstType. QGA sends its set command. For Quad, Optics and State, a State
        /// row switches the analog outs it rules, and Digital Out or Internal rows trigger the side
        /// effects below.
        /// </summary>
        private void cbobox_changed(object sender, EventArgs e)
        {
            try
            {
                ComboBox comboBox = (ComboBox)sender;

                ((TreeBranch)comboBox.Tag).Value = comboBox.Text;

                string strAlias = ((TreeBranch)comboBox.Tag).Alias;

                string xpath = "//SelnotorElement[Alias =\"" + strAlias + "\"]";


                XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xpath);

                string elmID = selnotorElm.SelectSingleNode("./ElementID").InnerText;


                selnotorElm.SelectSingleNode("./Value").InnerText = comboBox.Items[comboBox.SelectedIndex].ToString();


                // The switch uses InstType while the branches inside test IOType, so a state row
                // acts here only when its InstType is Quad, Optics or State.
                switch (((TreeBranch)comboBox.Tag).InstType)
                {
                    case "QGA":
                        selnotorElm.SelectSingleNode("./Value").InnerText = ((TreeBranch)comboBox.Tag).Value;
                        GlobalClass.QGAScan.QGAsend2QpBox(GlobalClass.QGAScan.SetCommand(elmID));
                        break;

                    case "Quad":
                    case "Optics":
                    case "State":
                        string IOType = ((TreeBranch)comboBox.Tag).IOType;

                        // Let's see if the anlog out needs updating if it is a type state case
                        if (IOType == "State")
                        {
                            string stateName = selnotorElm.SelectSingleNode("./ElementName").InnerText;
                            string curState = comboBox.Items[comboBox.SelectedIndex].ToString();
                            // The saved-value slot follows the list position: choosing the third
                            // alias selects "Value3".
                            string curStateNum = "Value" + (comboBox.SelectedIndex + 1).ToString();
                            bool found = false;

                            // Locks on the document object, the same lock UpdateModifiedTuneTree
                            // uses, so these changes do not interleave with other code that holds
                            // that lock.
                            lock (GlobalClass.XmlWrkTuneDoc)
                            {
                                XmlNodeList xmlNodes = GlobalClass.XmlWrkTuneDoc.SelectNodes("//SelnotorElement[IOType/AnalogOut]");
                                foreach (XmlNode analogOut in xmlNodes)
                                {
                                    string iot = analogOut.SelectSingleNode("./IOType").InnerText;

                                    // if this is an analog out with the current state as master
                                    // change the current state
                                    if (iot != "State")
                                    {
                                        // Each analog out must have State/Master, because it is
                                        // read without a null check.
                                        string mstrState = analogOut.SelectSingleNode("./IOType/AnalogOut/State/Master").InnerText;

                                        // lets udpate it baby
                                        if (mstrState == stateName)
                                        {
                                            // Records which slot is active, copies that slot's
                                            // saved value into Value, and sends it to hardware
                                            // together with any slaves.
                                            analogOut.SelectSingleNode("./IOType/AnalogOut/State/Current").InnerText = curStateNum;

                                            analogOut.SelectSingleNode("./Value").InnerText = analogOut.SelectSingleNode("./IOType/AnalogOut/State/" + curStateNum).InnerText;
                                            updateHardwareForAnalogOut(analogOut);
                                            found = true;
                                        }
                                    }
                                }
                            }

                            // refresh the tree list view
                            if (found)
                            {
                                // Only when at least one analog out followed the state are the
                                // rows refreshed: the selected row, every visible analog out whose
                                // State/Master names this state, and their slaves.
                                OLVListItem item = (OLVListItem)treeListViewTune.SelectedItem;
                                treeListViewTune.RefreshObject(item.RowObject);  // needed to update selection checkbox


                                // can also refresh the Slave - IF IT EXISTS
                                string AnalogOutXPath = "//SelnotorElement[IOType/AnalogOut/State/Master=\"" + stateName + "\"]";
                                XmlNodeList xmlNodes2 = GlobalClass.XmlWrkTuneDoc.SelectNodes(AnalogOutXPath);

                                foreach (XmlNode analogOut in xmlNodes2)
                                {
                                    for (int i = 0; i < this.treeListViewTune.Items.Count; i++)
                                    {
                                        OLVListItem item2 = this.treeListViewTune.GetItem(i);

                                        string item2rmp = ((TreeBranch)item2.RowObject).ID;
                                        string item4rmp = analogOut.SelectSingleNode("./ElementID").InnerText;


                                        if (item2rmp == item4rmp)
                                        {
                                            XmlNode curStateNode = analogOut.SelectSingleNode("./IOType/AnalogOut/State/Current");
                                            // Current holds a slot name such as "Value2", which
                                            // picks the saved value to show.
                                            XmlNode thevalue = analogOut.SelectSingleNode("./IOType/AnalogOut/State/" + curStateNode.InnerText);

                                            ((TreeBranch)item2.RowObject).Value = thevalue.InnerText;
                                            treeListViewTune.RefreshObject(item2.RowObject);
                                            foreach (OLVListItem slave in getSlaves(item2rmp) ?? new List<OLVListItem>())
                                                treeListViewTune.RefreshObject(slave.RowObject);
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                        else if (IOType.StartsWith("Digital Out") || IOType.StartsWith("Internal"))
                        {
                            // The DOM Value is set again from the branch, which holds the same
                            // chosen text.
                            selnotorElm.SelectSingleNode("./Value").InnerText = ((TreeBranch)comboBox.Tag).Value;

                            // These two ElementIDs also call SetPreAmp1and2 with the ID.
                            if (elmID == "3101" || elmID == "3104")
                            {
                                GlobalClass.SetPreAmp1and2(elmID);
                            }

                            if (IOType.StartsWith("Internal"))
                            {
                                // Internal values set HasNewPara on QuadScan whenever QuadScan
                                // exists.
                                if (GlobalClass.QuadScan != null)
                                    GlobalClass.QuadScan.HasNewPara = true;

                                // For ElementID "11", the entry "on" calls SetOptics(true) and any
                                // other entry calls SetOptics(false).
                                if (elmID == "11")
                                {
                                    string newvalue = comboBox.Items[comboBox.SelectedIndex].ToString();
                                    GlobalClass.DlgMain.SetOptics(newvalue == "on");
                                }

                            }

                            // Digital and internal IDs of 5000 or more refresh the global output
                            // array only while QuadScan is connected. A non-numeric ID makes
                            // int.Parse throw, and the error box is shown.
                            if (int.Parse(elmID) >= 5000)
                            {
                                if (GlobalClass.QuadScan != null && GlobalClass.QuadScan.IsConnected)
                                    GlobalClass.UpdateGlobalOutArray(selnotorElm);
                            }
                        }
                        break;
                }

                // Keeps an open configuration dialog in step with the new value.
                if (dlgEditTuneCfg != null)
                    if (dlgEditTuneCfg.Visible == true)
                        dlgEditTuneCfg.UpdateValue(elmID);
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "RedrawTreeForDisabledOrVisible() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// The edit controls' handlers have already stored any change, so for the Value column the
        /// default write-back is cancelled and the row is redrawn from its branch. Other columns
        /// are left to ObjectListView.
        /// </summary>
        private void treelistview_CellEditFinishing(object sender, CellEditEventArgs e)
        {
           
                if (e.Column.Text != "Value")
                    return;
               
                    ObjectListView olv = (ObjectListView)sender;
                olv.RefreshItem(e.ListViewItem);
                e.Cancel = true;
            
        }
        #region Main Menubar Event Handlers

        /// <summary>
        /// read a new file into the 
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void loadToolStripMenuItem_Click( object sender, System.EventArgs e )
        {
            // Offers to save unsaved changes to the current path before choosing another file.
            // "No" goes on without saving, and there is no way to cancel the load from this
            // prompt.
            if (tuneChanged)
            {
                DialogResult result = MessageBox.Show(this, "The last Tune has changed. Do you want to save the changes?", "Selnotor", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // Trailing NUL characters are stripped from the stored path before saving.
                    saveTuneFile(GlobalClass.caTunePathName.TrimEnd('\0'));
                }
            }

            // The folder and file name are split at the last backslash or '/' of the current tune
            // path (Mono's file dialogs give '/').
            int lastSlash = GlobalClass.caTunePathName.LastIndexOfAny(new[] { '\\', '/' });
            // The current path must contain a '\' or '/'. Otherwise LastIndexOfAny returns -1 and
            // Substring throws, and this handler has no catch.
            tuneFileDialog.InitialDirectory = GlobalClass.caTunePathName.Substring(0, lastSlash);
            tuneFileDialog.FileName = GlobalClass.caTunePathName.Substring(lastSlash + 1).TrimEnd('\0');  // fisrt char filename

            if (tuneFileDialog.ShowDialog() == DialogResult.OK)
            {
                // An open cell editor is a child control of the list; it is disposed so it cannot
                // write into branches that the reload replaces.
                if (this.treeListViewTune.Controls.Count == 1)  // remove any controls that are open on the screen
                    this.treeListViewTune.Controls[0].Dispose();

                loadTuneFile(tuneFileDialog.FileName);
            }
        }

        /// <summary>
        /// Brings the analog-in chart window back: shown, restored from minimized, and focused.
        /// </summary>
        private void readbacksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!dlgAnaloIns.Visible)
                dlgAnaloIns.Visible = true;

            if (dlgAnaloIns.WindowState != FormWindowState.Normal)
                dlgAnaloIns.WindowState = FormWindowState.Normal;

            if (!dlgAnaloIns.Focused)
                dlgAnaloIns.Focus();
        }

        /// <summary>
        /// save the tune file from the main menu
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void SavetoolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            // Writes the working DOM to the current path; saveTuneFile trims the path itself.
            string saveFileName = GlobalClass.caTunePathName;
            saveFileName.TrimEnd('\0');
            saveTuneFile(GlobalClass.caTunePathName);
            tuneChanged = false;
        }

        /// <summary>
        /// save the tune file
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void saveTuneFileAsToolStripMenuItem_Click( object sender, System.EventArgs e )
        {
            // The Save As dialog starts in the folder of the current path, which therefore needs a
            // separator.
            int lastSlash = GlobalClass.caTunePathName.LastIndexOfAny(new[] { '\\', '/' });
            saveTune.InitialDirectory = GlobalClass.caTunePathName.Substring(0, lastSlash);


            if ( saveTune.ShowDialog() != DialogResult.OK )
                return;

            saveTuneFile(saveTune.FileName);
            // The title takes the new path; saveTuneFile has already made it the current path.
            setEditingFileName(saveTune.FileName);
        }
        #endregion

        /// <summary>
        /// Evaluate the current Tune File and display the Tune Tree
        /// </summary>
        /// <param name="showDisabledIn">whether to show disabled Tune elements</param>
        /// <param name="showInvisIn">whether to show invisible Tune elements</param>
        public void RedrawTreeForDisabledOrVisible(bool showDisabledIn, bool showInvisIn)
        {
            // Offers to save, stores the new filters, and rebuilds the tree. Only a Yes answer
            // clears tuneChanged; No keeps it set for later prompts.
            try
            {
                if (tuneChanged)
                {
                    DialogResult result = MessageBox.Show(this, "The last Tune has changed. Do you want to save the changes?", "Selnotor", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        saveTuneFile(GlobalClass.caTunePathName.TrimEnd('\0'));
                        tuneChanged = false;
                    }
                }

                //The Xml dom must currently be maintained to remain in sync with this tree,
                //so don't update nodes based on previous showDisabled or showInvis values.
                //If other tabs are selected activity in them could overwrite changes in 
                //other tabs.
                showDisabled = showDisabledIn;
                // The filters must be stored before the rebuild, because createTuneTree and
                // addChildBranches read the fields.
                showInvis = showInvisIn;
                createTuneTree();
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "RedrawTreeForDisabledOrVisible() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Evaluate the current Xml DOM and redraw the Tune Tree
        /// </summary>
        public void RedrawTreeNoSaving()
        {
            // Rebuilds from the DOM without asking about saving, for use after the DOM has been
            // changed elsewhere.
            try
            {
                createTuneTree();
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "RedrawTreeNoSaving() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// determine if this tune window is the controller
        /// </summary>
        /// <param name="tuneMaster">true if tune is being controller</param>
        public void MakeTuneController(bool tuneMaster)
        {
            // true makes this window the main one: the main window is hidden, Exit and its
            // separator appear, and the version label shows. false reverses each of these. The
            // menu text switches so the same item toggles back.
            try
            {
                if (tuneMaster)
                {
                    hideMainSelnotorApplicationToolStripMenuItem.Text = "Unhide Main Applcation";
                    exitToolStripMenuItem.Visible = true;
                    toolStripSeparator2.Visible = true;
                    GlobalClass.DlgMain.Visible = false;
                    labelVersion.Visible = true;
                    tuneIsInControl = true;
                }
                else
                {
                    hideMainSelnotorApplicationToolStripMenuItem.Text = "Hide Main Applcation";
                    exitToolStripMenuItem.Visible = false;
                    toolStripSeparator2.Visible = false;
                    GlobalClass.DlgMain.Visible = true;
                    labelVersion.Visible = false;
                    tuneIsInControl = false;
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "MakeTuneController() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void hideMainSelnotorApplicationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passing whether the main window is visible makes the item a toggle: visible means
            // take control, hidden means give it back.
            MakeTuneController(GlobalClass.DlgMain.Visible);
        }

        private void advancedFeaturesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens modally with the current filters and rebuilds only after OK, and only when
                // a filter actually changed.
                frmTuneAdvanced dlgAdvn = new frmTuneAdvanced(this, showDisabled, showInvis);
                DialogResult res = dlgAdvn.ShowDialog();

                if (res == DialogResult.OK)
                {
                    if (dlgAdvn.ShowDisabled != showDisabled || dlgAdvn.ShowInvisible != showInvis)
                    {
                        RedrawTreeForDisabledOrVisible(dlgAdvn.ShowDisabled, dlgAdvn.ShowInvisible);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "advancedFeaturesToolStripMenuItem_Click() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// exit the whole application
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void exitToolStripMenuItem_Click( object sender, System.EventArgs e )
        {
            // Exit closes the main window instead of this form, which cannot close itself.
            GlobalClass.DlgMain.Close();
        }


        // expands tree items form root to tune element's position
        private Dictionary<string, bool> ExpandAndTrackFromRoot(string elmId)
        {
            // Walks Parent links up from the element, collecting each ancestor's ElementID but not
            // the element's own, until a Parent of "root" or "Root". It then expands the ancestors
            // from the top down and returns each one's earlier expansion state. For element E
            // under P under G under root, the list is [P, G]; G is expanded first, then P. A
            // Parent that names no element throws, and the partial map is returned.
            Dictionary<string, bool> hmExpanded = new Dictionary<string, bool>();

            try
            {
                List<string> idElements = new List<string>(); 

                string respElmName = "";
                while (true)
                {
                    string strXPath = "//SelnotorElement[ElementID=\"" + elmId + "\"]/Parent";
                    XmlNode parent = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath);
                    respElmName = parent.InnerText;

                    if (respElmName == "root" || respElmName == "Root")
                        break;

                    strXPath = "//SelnotorElement[ElementName=\"" + respElmName + "\"]";
                    XmlNode parentNode = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath);

                    string strParentElmuID = parentNode.SelectSingleNode("./ElementID").InnerText;

                    idElements.Add(strParentElmuID);
                    elmId = strParentElmuID;
                }

                // we go from root to elemnt id
                for (int i = idElements.Count - 1; i >= 0; i--)
                {
                    // The top-down order is needed because each ancestor's row only appears in
                    // Items after its own parent has been expanded.
                    for (int j = 0; j < this.treeListViewTune.Items.Count; j++)
                    {
                        OLVListItem item = (OLVListItem)this.treeListViewTune.GetItem(j);
                        string strID = ((TreeBranch)item.RowObject).ID;

                        if (idElements[i] == strID)
                        {
                            hmExpanded.Add(strID, treeListViewTune.IsExpanded(item.RowObject));
                            treeListViewTune.Expand(item.RowObject);

                            break;
                        }
                    }
                }

                return hmExpanded;
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "ExpandToRoot(string elmId) Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return hmExpanded;
            }
        }

        // somebody out there may change some tune
        public void OnSomeOneChangedGlobalTune(string elmId)
        {
            // Public entry for code that has already changed an element's DOM Value. It opens the
            // path to the row, copies the DOM Value into the branch, refreshes the row and its
            // slaves, restores the ancestors' expansion, and marks the tune as changed. It touches
            // the tree, so callers on other threads go through Invoke, as the parameterless sweep
            // does.
            try
            {
                string strXPath = "//SelnotorElement[ElementID=\"" + elmId + "\"]/Value";
                XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath);

                int topItemId = this.treeListViewTune.TopItemIndex;


                var expandedState = ExpandAndTrackFromRoot(elmId);


                // Only the first row with a matching ID is updated.
                for (int i = 0; i < this.treeListViewTune.Items.Count; i++)
                {
                    OLVListItem item = (OLVListItem)this.treeListViewTune.GetItem(i);
                    string curID = ((TreeBranch)item.RowObject).ID;

                    if (curID == elmId)
                    {
                        ((TreeBranch)item.RowObject).Value = selnotorElm.InnerText;
                        this.treeListViewTune.RefreshObject(item.RowObject);
                        foreach (OLVListItem slave in getSlaves(elmId) ?? new List<OLVListItem>())
                            this.treeListViewTune.RefreshObject(slave.RowObject);

                        break;
                    }
                }

                // return the expanded state still if forcing updates
                for (int i = 0; i < this.treeListViewTune.Items.Count; i++)
                {
                    OLVListItem item = (OLVListItem)this.treeListViewTune.GetItem(i);
                    string curID = ((TreeBranch)item.RowObject).ID;

                    bool wasExpanded;
                    if (expandedState.TryGetValue(curID, out wasExpanded))
                    {
                        // if it was opened fromt the start re expand it
                        if (wasExpanded)
                        {
                            treeListViewTune.Expand(item.RowObject);
                        }
                        else
                            treeListViewTune.Collapse(item.RowObject);
                    }
                }

                tuneChanged = true;
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "OnSomeOneChangedGlobalTune(string elmId) Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Returns the visible rows of elements whose MasterCmd names this element. It returns null
        /// when no element names it, so callers use a null check or ?? with an empty list.
        /// </summary>
        private List<OLVListItem> getSlaves(string elmIdMaster)
        {
            List<OLVListItem> retVal = null;

            try
            {
                string xPath = "//SelnotorElement[ElementID=\"" + elmIdMaster + "\"]/ElementName";
                XmlNode TempMasterElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);

                xPath = "//SelnotorElement[./IOType/AnalogOut/MasterCmd=\"" + TempMasterElm.InnerText + "\"]";
                XmlNodeList xElmlS = GlobalClass.XmlWrkTuneDoc.SelectNodes(xPath);

                if (xElmlS != null && xElmlS.Count != 0)
                    retVal = new List<OLVListItem>();

                // Slaves whose rows are under collapsed branches are not in Items and so are not
                // returned.
                foreach (XmlNode xElm in xElmlS)
                {
                    // update the tree directly  (find the element in the tree)
                    for (int j = 0; j < this.treeListViewTune.Items.Count; j++)
                    {
                        OLVListItem item = (OLVListItem)this.treeListViewTune.GetItem(j);
                        string curItemName = ((TreeBranch)item.RowObject).ID;

                        if (curItemName == xElm.SelectSingleNode("./ElementID").InnerText)
                        {
                            retVal.Add(item);
                        }
                    }
                }

                return retVal;
            }
 

            catch (Exception ex)
            {
                MessageBox.Show(this, "getSlaves(string elmId) Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

        }

        /// <summary>
        /// Save the Tune File as specified in filename
        /// </summary>
        /// <param name="filename">saved tune file path</param>
        private void saveTuneFile(string filename)
        {
            // Trims trailing NULs, removes any existing file, writes the DOM, and then makes the
            // written path the current one. Errors are only shown in a message box, so callers
            // carry on either way.
            try
            {
                // remove any old results
                string foo = filename;
                string fileName = foo.TrimEnd('\0');

                if (File.Exists(fileName))
                    File.Delete(fileName);

                GlobalClass.XmlWrkTuneDoc.Save(fileName);
                // The saved file is the current tune from now on, so a later Save writes it.
                GlobalClass.caTunePathName = fileName;
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "saveTuneFile() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// load a new tune file and update all inditeis
        /// </summary>
        /// <param name="filename">the file name to load</param>
        private void loadTuneFile(string filename)
        {
            // Parses the file into a separate document with XmlResolver set to null, so no
            // external DTDs or entities are fetched. It then hands both documents to
            // ResolveXmlValues; this method does not replace GlobalClass.XmlWrkTuneDoc itself.
            // After that it rebuilds the tree and, when optics are connected, pushes values to
            // hardware.
            try
            {
                // resolve all the read in Iternal chan values
                XmlDocument tmpTuneDoc = new XmlDocument();
                tmpTuneDoc.XmlResolver = null;
                tmpTuneDoc.Load(filename);
                XmlDomUtils.ResolveXmlValues(GlobalClass.XmlWrkTuneDoc, tmpTuneDoc);


                // set the global path name
                GlobalClass.caTunePathName = filename;
                // A fresh load starts with no unsaved changes, and the tree is rebuilt from the
                // updated DOM before any hardware writes.
                tuneChanged = false;
                createTuneTree();

                // update all current values
                if (NIClass.IsOptConnected)
                {
                    // Each optics channel kind is updated only when present: card outputs and
                    // their digital lines, USB outputs, and RS-232 outputs.
                    if (GlobalClass.OptCardNum != 0)
                    {
                        GlobalClass.UpdateAllOptics(GlobalClass.OptVArray);
                        GlobalClass.UpdateDigitalOpt(true);
                    }

                    if (GlobalClass.OptUSBNum != 0)
                    {
                        GlobalClass.UpdateAllUSBNIOptics(GlobalClass.OptUSBVArray);
                    }

                    if (GlobalClass.OptRS232exist == true)
                        GlobalClass.UpdateAllRS232Optics(true);
                }

                // The title shows the loaded path only after all the steps above have succeeded; a
                // failure leaves the old title.
                setEditingFileName(filename);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "loadTuneFile() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region TimeOfFlightOptimization

        private void diagnosticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        #endregion



        /// <summary>
        /// unload the current tune file
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void unloadTuneFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UnloadConfigTunePath();
        }

        private void UnloadConfigTunePath()
        {
            // Clears only the rows; the DOM and the current path are not changed.
            this.treeListViewTune.ClearObjects();
        }

        private void treeListView1_BeforeSorting(object sender, BeforeSortingEventArgs e)
        {
            // Cancels every sort, so clicking a column header never reorders the rows away from
            // the rank order built from the DOM.
            e.Canceled = true;
        }


        // function 1 is paste in right click menu
        private void testFunctionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Copies a table of alias and value pairs from the QGA scan into the DOM: each pair's
            // second string becomes the Value of the matching element under any SelnotorElements
            // node. Only the DOM is changed; branch values change after the next rebuild.
            string[][] QGAstuff = GlobalClass.QGAScan.QGAGetcontrolsTable();
            XmlNode selnotorElm=null;

            XmlNodeList alllist = GlobalClass.XmlWrkTuneDoc.SelectNodes("//SelnotorElements");
            foreach (string[] sa in QGAstuff)
            {
                for (int i = 0; i < alllist.Count; i++)
                {
                    // Only direct SelnotorElement children of a SelnotorElements node are matched
                    // by alias.
                    if ((selnotorElm = alllist.Item(i).SelectSingleNode("./SelnotorElement[Alias =\"" + sa[0] + "\"]")) != null)
                        selnotorElm.SelectSingleNode("./Value").InnerText = sa[1];
                }

            }

            treeListViewTune.Refresh();
        }

        /// <summary>
        /// Copies the current expansion of each visible row into its DOM Expanded text and sets
        /// tuneChanged when any text changes. Expanded text other than "true" or "false" is left
        /// alone.
        /// </summary>
        private void setDOM_ExpandCollapseBranches()
        {
            try
            {
                for (int i = 0; i < this.treeListViewTune.Items.Count; i++)
                {
                    OLVListItem item = (OLVListItem)this.treeListViewTune.Items[i];
                    string elmid = ((TreeBranch)item.RowObject).ID;
                    string strXPath = "//SelnotorElement[ElementID=\"" + elmid + "\"]/Expanded";
                    XmlNode NodeExpanded = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath);
                    if (NodeExpanded.InnerText == "true" && !treeListViewTune.IsExpanded(item.RowObject))
                    {
                        NodeExpanded.InnerText = "false";
                        tuneChanged = true;
                    }
                    if (NodeExpanded.InnerText == "false" && treeListViewTune.IsExpanded(item.RowObject))
                    {
                        NodeExpanded.InnerText = "true";
                        tuneChanged = true;
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "setDOM_ExpandCollapseBranches() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// ask to save the tune file if it has changed
        /// </summary>
        public void CheckForTuneSave()
        {
            // loop thru tree and save out the expanded xml parameter
            // that way duing shut down a a tune will show right when loaded
            setDOM_ExpandCollapseBranches();

            // The expansion is recorded first, so opening or closing branches alone is enough to
            // trigger this prompt. On Yes, a Save dialog opens prefilled with the current folder
            // and file name; cancelling it skips saving, and the chosen path becomes current.
            if (tuneChanged)
            {
                DialogResult result = MessageBox.Show(this, "The Tune file has changed. Would you like to save it?", "Selnotor", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    int lastSlash = GlobalClass.caTunePathName.LastIndexOfAny(new[] { '\\', '/' });
                    saveTune.InitialDirectory = GlobalClass.caTunePathName.Substring(0, lastSlash);
                    saveTune.FileName = GlobalClass.caTunePathName.Substring(lastSlash + 1).TrimEnd('\0');  // fisrt char filename

                    if (saveTune.ShowDialog() != DialogResult.OK)
                        return;

                    GlobalClass.caTunePathName = saveTune.FileName;

                    saveTuneFile(GlobalClass.caTunePathName);
                }
            }
        }

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void frmTuneDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When this form's FormClosing event is raised, an open configuration dialog is closed
            // as well.
            if (dlgEditTuneCfg != null)
            {
                if (dlgEditTuneCfg.Visible == true)
                    dlgEditTuneCfg.Close();
            }
        }

        private void frmTuneDlg_FormClosed(object sender, FormClosedEventArgs e)
        {

        }


        /// <summary>
        /// Opens a new configuration dialog for the selected row's element, found by alias and then
        /// by ElementID. Each click creates another instance, and later calls only reach the newest
        /// one.
        /// </summary>
        private void editConfigurationOfThisTuneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeListViewTune.SelectedItem == null)
                    return;

                string curItemName = treeListViewTune.SelectedItem.SubItems[0].Text;

                // figure out which element this is in the DOM
                string xPath = "//SelnotorElement[Alias =\"" + curItemName + "\"]";
                GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);


                string itemName = treeListViewTune.SelectedItem.SubItems[0].Text;
                xPath = "//SelnotorElement[Alias=\"" + itemName + "\"]/ElementID";


                string itemID = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath).InnerText;
               

                dlgEditTuneCfg = new frmEditTuneCfg(this, itemID);

                dlgEditTuneCfg.Show();
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "editConfigurationOfThisTuneToolStripMenuItem_Click() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Reads all readbacks, the same work as a double-click on the readback category row.
        /// </summary>
        private void updateAllAnalogInReadbacksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            updateAllReadBacks();
        }


        /// <summary>
        /// Reads the selected row's element once, the same as a double-click on an analog-in row.
        /// </summary>
        private void updateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OLVListItem item = (OLVListItem)treeListViewTune.SelectedItem;
                string elmID = ((TreeBranch)item.RowObject).ID;

                updateSingleReadBack(elmID, item);
            }

            catch (Exception ex)
            {
                MessageBox.Show("Error: updateToolStripMenuItem_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the configuration dialog's fields into the selected element's DOM node under the
        /// document lock, sends analog outs to hardware, and rebuilds the tree so changes to name,
        /// parent, rank or visibility take effect. If no row is selected, it first selects rows
        /// whose alias matches.
        /// </summary>
        public void UpdateModifiedTuneTree(string alias)
        {
            try
            {
                if (treeListViewTune.SelectedItem == null)
                {
                    // try to reselect the item
                    for (int i = 0; i < treeListViewTune.Items.Count; i++)
                    {
                        if (treeListViewTune.Items[i].SubItems[0].Text == alias)
                            treeListViewTune.Items[i].Selected = true;
                    }
                }

                // Nothing is applied while the configuration dialog is hidden.
                if (dlgEditTuneCfg != null && !dlgEditTuneCfg.Visible)
                    return;


                string curItemName = treeListViewTune.SelectedItem.SubItems[0].Text;
                OLVListItem item = treeListViewTune.SelectedItem;


                string xPath = "//SelnotorElement[Alias =\"" + curItemName + "\"]";
                XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);

                string elmId = selnotorElm.SelectSingleNode("./ElementID").InnerText;

                lock (GlobalClass.XmlWrkTuneDoc)
                {
                    // put into tune element into the DOM
                    // can't go by ID since it may have changed and the tree view doesn't track the id (needed to make this robust)
                    if (selnotorElm.SelectSingleNode("./Alias").InnerText != dlgEditTuneCfg.Alias)
                        selnotorElm.SelectSingleNode("./Alias").InnerText = treeListViewTune.SelectedItem.SubItems[0].Text = dlgEditTuneCfg.Alias;

                    if (selnotorElm.SelectSingleNode("./Comment").InnerText != dlgEditTuneCfg.Comment)
                        selnotorElm.SelectSingleNode("./Comment").InnerText = dlgEditTuneCfg.Comment;

                    if (selnotorElm.SelectSingleNode("./Value").InnerText != dlgEditTuneCfg.Value)
                        selnotorElm.SelectSingleNode("./Value").InnerText = treeListViewTune.SelectedItem.SubItems[1].Text = dlgEditTuneCfg.Value;

                    if (selnotorElm.SelectSingleNode("./Unit").InnerText != dlgEditTuneCfg.Unit)
                        selnotorElm.SelectSingleNode("./Unit").InnerText = treeListViewTune.SelectedItem.SubItems[2].Text = dlgEditTuneCfg.Unit;

                    // Visible and Enabled are always rewritten from the dialog's check boxes, even
                    // when they are unchanged.
                    selnotorElm.SelectSingleNode("./Visible").InnerText = (dlgEditTuneCfg.VisibleChk) ? "true" : "false";
                    selnotorElm.SelectSingleNode("./Enabled").InnerText = (dlgEditTuneCfg.EnabledChk) ? "true" : "false";

                    // Limits, increment, master command, decimals and state master are copied only
                    // for analog outs; analog ins only get their decimals.
                    if (selnotorElm.SelectSingleNode("./IOType/AnalogOut") != null)
                    {
                        selnotorElm.SelectSingleNode("./IOType/AnalogOut/UserLow").InnerText = dlgEditTuneCfg.UserLow;
                        selnotorElm.SelectSingleNode("./IOType/AnalogOut/UserHigh").InnerText = dlgEditTuneCfg.UserHigh;
                        selnotorElm.SelectSingleNode("./IOType/AnalogOut/Increment").InnerText = dlgEditTuneCfg.Increment;
                        selnotorElm.SelectSingleNode("./IOType/AnalogOut/MasterCmd").InnerText = dlgEditTuneCfg.MasterCmd;
                        selnotorElm.SelectSingleNode("./IOType/AnalogOut/DisplayDecimals").InnerText = dlgEditTuneCfg.DisplayPrecision;

                        selnotorElm.SelectSingleNode("./IOType/AnalogOut/State/Master").InnerText = dlgEditTuneCfg.MasterState;
                        if (dlgEditTuneCfg.AutoShowStateRelationship)
                        {
                        }
                    }
                    else if (selnotorElm.SelectSingleNode("./IOType/AnalogIn") != null)
                    {
                        selnotorElm.SelectSingleNode("./IOType/AnalogIn/DisplayDecimals").InnerText = dlgEditTuneCfg.DisplayPrecision;
                    }

                    // Find out if the new parent element is different
                    if (selnotorElm.SelectSingleNode("./Parent").InnerText != dlgEditTuneCfg.TreeParent &&
                        dlgEditTuneCfg.TreeParent != "Root" && dlgEditTuneCfg.TreeParent != "root")
                    {
                        // the xpath for the current node being exanmined
                        xPath = "//SelnotorElement[ElementName =\"" + dlgEditTuneCfg.TreeParent + "\"]";
                        XmlNode parentElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);

                        if (parentElm != null)
                        {
                            string parentNodeStr = parentElm.SelectSingleNode("./ElementName").InnerText;
                            selnotorElm.SelectSingleNode("./Parent").InnerText = parentNodeStr;

                            // Have the new parent be expanded
                            parentElm.SelectSingleNode("./Expanded").InnerText = "true";
                        }
                    }

                    // Update Rank only after Parent is set
                    if (selnotorElm.SelectSingleNode("./Rank").InnerText != dlgEditTuneCfg.DisplayRank.ToString())
                        selnotorElm.SelectSingleNode("./Rank").InnerText = dlgEditTuneCfg.DisplayRank.ToString();

                    // A parent display may have been change display it
                    if (dlgEditTuneCfg.ParentChanged)
                    {
                        XmlNode parent = selnotorElm.SelectSingleNode("./Parent");

                        if (parent.InnerText != "Root" && parent.InnerText != "root")
                        {
                            XmlNode parentElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[ElementName=\"" + parent.InnerText + "\"]");
                            parentElm.SelectSingleNode("./Expanded").InnerText = "true";
                        }
                    }

                    // Analog outs are sent to hardware with the possibly new master command while
                    // the lock is still held.
                    if (selnotorElm.SelectSingleNode("./IOType/AnalogOut") != null)
                        updateHardwareForAnalogOut(selnotorElm);
                }
                // The rebuild below re-reads every row from the DOM. For example, an element just
                // marked not visible disappears unless invisible elements are being shown.
                tuneChanged = true;

                // makes sure the new selnotor item ends up in the proper place.
                createTuneTree();
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "UpdateModifiedTuneTree(() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Selects rows whose text matches the alias and puts the element's DOM Value in the
        /// selected row's Value cell text. The redraw that follows reads the cell from the row's
        /// branch.
        /// </summary>
        public void UpdateTuneTreeBranch(string alias)
        {
            try
            {
                //find item in 
                for (int i = 0; i < treeListViewTune.Items.Count; i++)
                {
                    if (treeListViewTune.Items[i].SubItems[0].Text == alias)
                        treeListViewTune.Items[i].Selected = true;
                }

                string xPath = "//SelnotorElement[Alias =\"" + alias + "\"]";
                XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);
                treeListViewTune.SelectedItem.SubItems[1].Text = selnotorElm.SelectSingleNode("./Value").InnerText;
                  tuneChanged = true;

                OLVListItem item = (OLVListItem)treeListViewTune.SelectedItem;
                treeListViewTune.RefreshItem(item);

            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "UpdateTuneTreeBranch(() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }




        private void contextMenuStripTune_Opened(object sender, EventArgs e)
        {
            try
            {
                // The menu is closed when nothing is selected.
                object chk = treeListViewTune.SelectedItem;


                if (chk == null)
                    contextMenuStripTune.Close();

                string curItemName = treeListViewTune.SelectedItem.Text;
                string xPath = "//SelnotorElement[Alias =\"" + curItemName + "\"]";
                XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);

                // force optimization visible on AnalogOutElements
                if (selnotorElm.SelectSingleNode("./IOType/AnalogOut") == null)
                {
                    optimizeTuneValueToolStripMenuItem.Visible = false;
                }
                else
                {
                    optimizeTuneValueToolStripMenuItem.Visible = true;
                }

                // force update on AnalogIn elements
                if (selnotorElm.SelectSingleNode("./IOType/AnalogIn") == null)
                {
                    periodicallyUpdateToolStripMenuItem.Visible = false;
                    updateToolStripMenuItem.Visible = false;
                }
                else
                {
                    string ID = selnotorElm.SelectSingleNode("./ElementID").InnerText;

                    // change the text of periodicallyUpdateToolStripMenuItem label to Stop if the timer is running
                    if (analogInUpdates.Find(aInUp => aInUp.id == ID).id != null)
                        periodicallyUpdateToolStripMenuItem.Text = "Stop periodic update";
                    else
                        periodicallyUpdateToolStripMenuItem.Text = "Periodically update...";


                    periodicallyUpdateToolStripMenuItem.Visible = true;
                    updateToolStripMenuItem.Visible = true;
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "contextMenuStripTune_Opened() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void treeListViewTune_MouseDown(object sender, MouseEventArgs e)
        {
            // A right-click with no selected row closes the tune context menu.
            if (e.Button == MouseButtons.Right)
            {
                if (treeListViewTune.SelectedItem == null)
                    contextMenuStripTune.Close();
            }
        }



        /// <summary>
        /// On right-click, chooses which context menu the list uses: the readback menu for the
        /// readback category row, the tune menu otherwise, and none while the configuration dialog
        /// is visible or nothing is selected. On left-click, an open configuration dialog follows
        /// the selected element, or hides when nothing is selected.
        /// </summary>
        private void treeListViewTune_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    if (treeListViewTune.SelectedItem == null)
                    {
                        this.treeListViewTune.ContextMenuStrip = null;
                        if (dlgEditTuneCfg != null)
                        {
                            if (dlgEditTuneCfg.Visible == true)
                            {
                                dlgEditTuneCfg.Visible = false;
                            }
                        }
                    }
                    else
                    {
                        string itemName = treeListViewTune.SelectedItem.SubItems[0].Text;
                        string xPath = "//SelnotorElement[Alias=\"" + itemName + "\"]/ElementID";
                        string strID = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath).InnerText;

                        // The element is found by alias and then compared by ID with the readback
                        // category.
                        if (strID == rdBkId)     //"4000" is the readback category
                            this.treeListViewTune.ContextMenuStrip = contextMenuStripRdBcks;
                        else if (dlgEditTuneCfg == null)
                            this.treeListViewTune.ContextMenuStrip = contextMenuStripTune;
                        else if (dlgEditTuneCfg.Visible == false)
                            this.treeListViewTune.ContextMenuStrip = contextMenuStripTune;
                        else
                            this.treeListViewTune.ContextMenuStrip = null;
                    }
                }
                else if (e.Button == MouseButtons.Left)
                {
                    // update the tuneEditConfig window as you select different items in the tune tab
                    if (dlgEditTuneCfg != null)
                    {
                        // The dialog is updated only while it is visible.
                        if (dlgEditTuneCfg.Visible == true)
                        {
                            if (treeListViewTune.SelectedItem != null)
                            {
                                string itemName = treeListViewTune.SelectedItem.SubItems[0].Text;
                                string xPath = "//SelnotorElement[Alias=\"" + itemName + "\"]/ElementID";
                                string itemID = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath).InnerText;
                                dlgEditTuneCfg.UpdateTuneConfigToModify(itemID);

                            }

                            else
                                dlgEditTuneCfg.Visible = false;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: treeListViewTune_MouseUp() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps an open configuration dialog showing whichever element becomes selected, found
        /// through its alias.
        /// </summary>
        private void treeListViewTune_SelectionChanged(object sender, EventArgs e)
        {
            // update the tuneEditConfig window as you select different items in the tune tab
            if (dlgEditTuneCfg != null)
            {
                if (dlgEditTuneCfg.Visible == true && treeListViewTune.SelectedItem != null)
                {
                    string itemName = treeListViewTune.SelectedItem.SubItems[0].Text;
                    string xPath = "//SelnotorElement[Alias=\"" + itemName + "\"]/ElementID";
                    string itemID = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath).InnerText;
                    dlgEditTuneCfg.UpdateTuneConfigToModify(itemID);
                }
            }
            
            return;
        }


        #region (TUNE) Optimization routines
        /// <summary>
        /// enable the optimize menu item
        /// </summary>
        public void enableOptimization()
        {
            // The designer starts this item disabled; the constructor calls this method to turn it
            // on.
            optimizeTuneValueToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// disable the optimize menu item
        /// </summary>
        public void disableOptimization()
        {
            optimizeTuneValueToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// open the optimization dialogue
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event args</param>
        private void optimizeTuneValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // open up the optimization dialogs (the config dialog box and the chart dialog box
            try
            {
                // always try to open an empty optimization window
                dlgOptimizeTune.Visible = true;

                // unless the tune doesn't have anything to optimize to start with

                if (treeListViewTune.SelectedItem == null)
                    return;

                string curItemName = treeListViewTune.SelectedItem.Text;
                string xPath = "//SelnotorElement[Alias =\"" + curItemName + "\"]";
                XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);

                // can only optimized AnalogOut typed elements
                if (selnotorElm.SelectSingleNode("./IOType/AnalogOut") == null)
                {
                    MessageBox.Show(this, "Cannot run optimization on this element.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }


                dlgOptimizeTune.SetOptParameters(selnotorElm.SelectSingleNode("./ElementID").InnerText);

                dlgOptimizeTune.Visible = true;
                dlgOptimizeTune.WindowState = FormWindowState.Normal;
                dlgScopeOpt.Visible = true;
                dlgScopeOpt.WindowState = FormWindowState.Normal;

                dlgScopeOpt.Focus();
                dlgOptimizeTune.Focus();
                
                // moved start optimizing button to the optimize dialog window
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "optimizeTuneValueToolStripMenuItem_Click() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// One running periodic read: the element ID, the row it was started from, and its timer.
        /// As a struct, Find returns a copy, and List.Remove matches it by comparing its fields.
        /// </summary>
        private struct AnalogInUpdate
        {
            public string id;
            public OLVListItem branch;
            public System.Timers.Timer time;
        }

        /// <summary>
        /// time to call the new event
        /// </summary>
        private void onAnalogInTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the body runs on the
            // UI thread through Invoke. The entry is found by the timer that fired; a "Success"
            // reply updates the branch and adds a chart point at the timer's interval, and any
            // other reply is stored as the branch's Value.
            Invoke(new MethodInvoker(delegate ()
            {
                try
                {
                    AnalogInUpdate targUpdate = analogInUpdates.Find(aInUp => aInUp.time == (System.Timers.Timer)source);

                    string strXPath = "//SelnotorElement[ElementID =\"" + targUpdate.id + "\"]";
                    XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath);

                    string retVal = GlobalClass.RS232Read(targUpdate.id, 10);
                    if (retVal == "Success")
                    {
                        ((TreeBranch)targUpdate.branch.RowObject).Value = selnotorElm.SelectSingleNode("./Value").InnerText;

                        dlgAnaloIns.UpdateAnalogInChart(Convert.ToInt32(targUpdate.id), targUpdate.time.Interval, Convert.ToDouble(selnotorElm.SelectSingleNode("./Value").InnerText));
                    }
                    else
                        ((TreeBranch)targUpdate.branch.RowObject).Value = retVal;
                }
                catch(Exception ex)
                {
                    MessageBox.Show(this, "onAnalogInTimedEventk() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }));
        }


        /// <summary>
        /// Toggles periodic reading for the selected element. A running timer is stopped, its entry
        /// removed and its chart line ended. Otherwise the user is asked for a period, a timer is
        /// started, the chart window is created or shown, and the chart gets the current value as
        /// its first point.
        /// </summary>
        private void periodicallyUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OLVListItem item;
                {
                    item = (OLVListItem)treeListViewTune.SelectedItem;
                    string itemName = item.SubItems[0].Text;

                    string strXPath = "//SelnotorElement[Alias=\"" + itemName + "\"]/ElementID";
                    string itemID = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath).InnerText;

                    // check to see if updates are running for the current item, if so stop them
                    if (analogInUpdates.Count > 0)
                    {
                        AnalogInUpdate targUpdate = analogInUpdates.Find(aInUp => aInUp.id == itemID);

                        if (targUpdate.id != null)
                        {
                            targUpdate.time.Stop();
                            analogInUpdates.Remove(targUpdate);
                            dlgAnaloIns.StopDrawingReadback(Convert.ToInt32(itemID));
                            return;
                        }
                    }

                    
                    frmGetSeconds dlgGetSeconds = new frmGetSeconds();
                    dlgGetSeconds.StartPosition = FormStartPosition.CenterParent;
                    DialogResult dialogResult = dlgGetSeconds.ShowDialog();
                    if (dialogResult == DialogResult.OK)
                    {
                        AnalogInUpdate updateInfo = new AnalogInUpdate();
                        updateInfo.id = itemID;
                        updateInfo.branch = (OLVListItem)treeListViewTune.SelectedItem;

                        // Converts seconds to milliseconds, for example 5 to 5000. A period of 0
                        // gives an Interval of 0, which System.Timers.Timer rejects with an
                        // ArgumentException, and the error box is shown.
                        int timeMilisec = dlgGetSeconds.Seconds * 1000;
                        System.Timers.Timer updateTimer = new System.Timers.Timer();
                        updateTimer.Elapsed += new ElapsedEventHandler(onAnalogInTimedEvent);
                        updateTimer.Interval = timeMilisec;
                        // Enabling the timer already starts it; it first fires after one full
                        // interval.
                        updateTimer.Enabled = true;

                        updateInfo.time = updateTimer;

                        updateInfo.time.Start();  // redundant sinc it is already running

                        // The entry is added after the timer starts; onAnalogInTimedEvent runs its
                        // lookup through Invoke on the UI thread, the same thread that runs this
                        // handler.
                        analogInUpdates.Add(updateInfo);

                        if (dlgAnaloIns == null)
                        {
                            dlgAnaloIns = new frmAnalogIns();
                            dlgAnaloIns.Show();
                        }

                        else if (!dlgAnaloIns.Visible)
                            dlgAnaloIns.Visible = true;


                        strXPath = "//SelnotorElement[ElementID=\"" + itemID + "\"]/Value";
                        string itemValue = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath).InnerText;

                        dlgAnaloIns.UpdateAnalogInChart(Convert.ToInt32(itemID), timeMilisec, Convert.ToDouble(itemValue));

                        // The Readbacks menu appears once a chart window exists to bring back.
                        if (!readbacksToolStripMenuItem.Visible)
                            readbacksToolStripMenuItem.Visible = true;
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(this, "periodicallyUpdateToolStripMenuItem_Click() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Internal method for running the sequence
        /// 
        /// </summary>
        public void RunGenericOptimization(string ID, string alias, string startVS, string endVS, string incrementS, int aveOpt, string sigID)
        {
            // Steps the analog out ID from startVS to endVS by incrementS. At each step it writes
            // the value, reads sigID averaged aveOpt times, plots the pair and keeps the step with
            // the highest reading. IDs 2600 to 2699 are written with UpdateVoltageRS232 and all
            // others with UpdateVoltage.
            try
            {
                int hwID = int.Parse(ID);
                Boolean isRS232 = false;

                if (hwID >= 2600 && hwID < 2700)
                    isRS232 = true;


                double startV = Double.Parse(startVS);
                double endV = Double.Parse(endVS);
                double incrementV = Double.Parse(incrementS);
                int NumOfIteration = Convert.ToInt32(Math.Abs(endV - startV) / incrementV + 1.499999);
                double tempoStoreValue = startV;
                double voltageValue = startV;
                // The maximum starts at 0.0, so a reading must be above zero to count; if none is,
                // the start value is reported as best.
                double maximumIntensity = 0.0;

                string sigAlias = GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[ElementID =\"" + sigID + "\"]/Alias").InnerText;
                double baseLine = Double.Parse(GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[ElementID =\"" + sigID + "\"]/Value").InnerText);
                dlgScopeOpt.ShowMessage("Optimizing " + alias + " from " + startV + " to " + endV + " vs. " + sigAlias + ".");

                // The value before the sweep is saved so it can be written back when the sweep
                // ends.
                oldOptValue = GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[ElementID =\"" + ID + "\"]/Value").InnerText;

                optimizing = true;

                while(optimizing)
                {
                    if (isRS232)
                        GlobalClass.UpdateVoltageRS232(ID, voltageValue.ToString());
                    else
                        GlobalClass.UpdateVoltage(ID, voltageValue.ToString(), true);

                    GlobalClass.RS232Read(sigID, aveOpt);

                    string strXPath = "//SelnotorElement[ElementID =\"" + sigID + "\"]";
                    XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strXPath);
                    double opticsMaxVal = double.Parse(selnotorElm.SelectSingleNode("./Value").InnerText);

                    // Refreshes the tree rows for the signal and the stepped element. These calls
                    // are made directly on the thread running this method.
                    OnSomeOneChangedGlobalTune(sigID);
                    OnSomeOneChangedGlobalTune(ID);

                    dlgScopeOpt.PlotMaxData((double)voltageValue, (double)opticsMaxVal, alias);
                    dlgScopeOpt.EnableCtrls(true);

                    if (opticsMaxVal > maximumIntensity)
                    {
                        tempoStoreValue = voltageValue;
                        maximumIntensity = opticsMaxVal;
                    }

                    // The loop ends only when the value equals endV exactly. The clamp below
                    // guarantees this for a start at or below the end with a positive increment.
                    if (voltageValue == endV)//
                    {
                        optimizing = false;
                        // Marks the end of the series in the scope and reports the best setting
                        // found.
                        dlgScopeOpt.AddEmptyPoint(endV, opticsMaxVal, alias);
                        string message = "The " + alias + " has a maximum intensity with a value of " + tempoStoreValue +".";
                        dlgScopeOpt.ShowMessage(message);

                        if (isRS232)
                        {
                            // reload the original value
                           
                            GlobalClass.UpdateVoltageRS232(ID, oldOptValue);

                            if (AutoSet)
                            {
                                GlobalClass.UpdateVoltageRS232(ID, tempoStoreValue.ToString());
                            }
                        }
                        else
                        {
                            // reload the original value
                            GlobalClass.UpdateVoltage(ID, oldOptValue, true);

                            if (AutoSet)
                            {
                                GlobalClass.UpdateVoltage(ID, tempoStoreValue.ToString(), true);
                            }
                        }

                        // Shows the element's final value and tells the optimization dialog that
                        // the sweep is over, both on the UI thread.
                        this.Invoke(new MethodInvoker(() => OnSomeOneChangedGlobalTune(ID)));
                        this.Invoke(new MethodInvoker(() => dlgOptimizeTune.OnOptFinished()));
                    }

                    // Clamps the last step to the end. With start 0, end 1 and increment 0.3, the
                    // steps are 0, 0.3, 0.6, 0.9 and then 1.2, which is clamped to 1 and ends the
                    // loop after five readings.
                    voltageValue = voltageValue + incrementV;
                    if (voltageValue > endV)
                        voltageValue = endV;
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show("Error: RunGenericOptimization() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }





        /// <summary>
        /// Internal method for running the sequence
        /// </summary>
        public void RunGenericOptimization()
        {
            // Same sweep as the overload above, but its settings come from fields and from the
            // element's AnalogOut node: StartVoltage, EndVoltage and OptimizeIncrement, with
            // optelementID, sigelementID and optAve. All tree and dialog updates go through
            // Invoke, so it can run on a worker thread.
            try
            {
                int hwID = int.Parse(optelementID);
                Boolean isRS232 = false;

                if (hwID >= 2600 && hwID < 2700)
                    isRS232 = true;

                // getting the general info from the DOM
                string xPath = "//SelnotorElement[ElementID =\"" + optelementID + "\"]";
                XmlNode selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);
                // The value before the sweep is kept in oldOptValue for the restore at the end.
                oldOptValue = selnotorElm.SelectSingleNode("./Value").InnerText;
                string alias = selnotorElm.SelectSingleNode("./Alias").InnerText;
                double startV = Double.Parse(selnotorElm.SelectSingleNode("./IOType/AnalogOut/StartVoltage").InnerText);
                double endV = Double.Parse(selnotorElm.SelectSingleNode("./IOType/AnalogOut/EndVoltage").InnerText);
                double incrementV = Double.Parse(selnotorElm.SelectSingleNode("./IOType/AnalogOut/OptimizeIncrement").InnerText);
                int NumOfIteration = Convert.ToInt32(Math.Abs(endV - startV) / incrementV + 1.499999);

                // setting up the private class state variable
                double tempoStoreValue = startV;        //represent voltage with highest intensity
                double voltageValue = startV;
                double maximumIntensity = 0.0;

                // getting the intensity monitoring info
                xPath = "//SelnotorElement[ElementID =\"" + sigelementID + "\"]";
                XmlNode selnotorEl = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);

                string sigAlias = selnotorEl.SelectSingleNode("./Alias").InnerText;
                double baseLine = Double.Parse(selnotorEl.SelectSingleNode("./Value").InnerText);
                dlgScopeOpt.ShowMessage("Optimizing " + alias + " from " + startV + " to " + endV + " vs. " + sigAlias + ".");

                optimizing = true;
                // Disables the scope's file menu through the UI thread before stepping begins.
                this.Invoke(new MethodInvoker(() => dlgScopeOpt.EnableToggelFileMenu(false)));

                while(optimizing)
                {
                    if (isRS232)
                        GlobalClass.UpdateVoltageRS232(optelementID, voltageValue.ToString());
                    else
                        GlobalClass.UpdateVoltage(optelementID, voltageValue.ToString(), true);

                    // If this form was disposed, the loop stops straight after the write, so the
                    // last step's value stays in place and nothing is restored.
                    if (this.IsDisposed)
                        break;
                    GlobalClass.RS232Read(sigelementID, optAve);

                    xPath = "//SelnotorElement[ElementID =\"" + sigelementID + "\"]";
                    selnotorElm = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPath);
                    double opticsMaxVal = double.Parse(selnotorElm.SelectSingleNode("./Value").InnerText);

                    this.Invoke(new MethodInvoker(() => OnSomeOneChangedGlobalTune(sigelementID)));

                    // The sweep also stops if the scope window is gone, since every step plots
                    // into it.
                    if (dlgScopeOpt.IsDisposed)
                        break;

                    dlgScopeOpt.PlotMaxData(voltageValue, opticsMaxVal, alias);
                    this.Invoke(new MethodInvoker(() => dlgScopeOpt.EnableCtrls(true)));

                    // Keeps the first step that reached the highest reading seen so far; a later
                    // equal reading does not replace it.
                    if (opticsMaxVal > maximumIntensity)
                    {
                        tempoStoreValue = voltageValue;
                        maximumIntensity = opticsMaxVal;
                    }

                    // At the exact end value the series is closed, the best value is reported, and
                    // the optimization dialog is told the sweep is finished before the output is
                    // restored.
                    if (voltageValue == endV)
                    {
                        optimizing = false;

                        dlgScopeOpt.AddEmptyPoint(endV, opticsMaxVal, alias);
                        string message = "The " + alias + " has a maximum intensity with a value of " + tempoStoreValue + ".";
                        dlgScopeOpt.ShowMessage(message);
                        this.Invoke(new MethodInvoker(() => dlgOptimizeTune.OnOptFinished()));


                        if (isRS232)
                        {
                            // reload the original value
                            GlobalClass.UpdateVoltageRS232(optelementID, oldOptValue);

                            if (AutoSet)
                                GlobalClass.UpdateVoltageRS232(optelementID, tempoStoreValue.ToString());
                        }
                        else
                        {
                            // reload the original value
                            GlobalClass.UpdateVoltage(optelementID, oldOptValue, true);

                            if (AutoSet)
                                GlobalClass.UpdateVoltage(optelementID, tempoStoreValue.ToString(), true);
                        }

                     
                        this.Invoke(new MethodInvoker(() => OnSomeOneChangedGlobalTune(optelementID)));
                    }

                    // The step is clamped the same way as in the other overload, so the loop ends
                    // on the end value.
                    voltageValue = voltageValue + incrementV;
                    if (voltageValue > endV)
                        voltageValue = endV;
                }
            }
            
            catch (Exception ex)
            {
                MessageBox.Show("Error: RunGenericOptimization() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
