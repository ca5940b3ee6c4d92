/*
 * Shows the working XML configuration (GlobalClass.XmlWrkCfgOnlyDoc) as an expandable table and
 * lets the user edit an element's Value, Alias or Comment in place. Each edit is written into the
 * working document straight away. Apply or OK copies every SelnotorElement, matched by ElementID,
 * into GlobalClass.XmlConfigDoc and saves it to a file the user picks. Cancel copies the saved
 * elements back over the working ones. The constructor's order matters: the COM port is checked
 * first, then the column getters are wired, then the tree is built. The Apply button's Enabled
 * state doubles as the "unsaved changes" flag, which CfgOnlyChanged and SaveConfig read. Closing
 * the form only hides it, so the same instance and its pending edits live on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using BrightIdeasSoftware;
using NationalInstruments.ModularInstruments.SystemServices.DeviceServices;


namespace Selnotor
{
    public class frmConfig : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Composite format built in HandleCellEditStarting from the element's DisplayDecimals; for
        /// example, 2 gives "{0:0.00}". The leave and scroll handlers use it to format analog-out
        /// numbers.
        /// </summary>
        private string currentAnalogOutFormat = "";
        /// <summary>
        /// Lower bound of the analog-out element being edited, read from ValidLow. While it is
        /// null, the lifted comparisons in validateCfgNum return false, so the range test passes.
        /// </summary>
        private int? curAnalogOutValidLow = null;
        /// <summary>
        /// Upper bound read from ValidHigh. HandleCellEditStarting swaps it with the low bound when
        /// needed, so that low &lt;= high holds.
        /// </summary>
        private int? curAnalogOutValidHigh = null;
        /// <summary>
        /// Whole-number step read from Increment. The small scroll bar moves the value by this
        /// amount and the big one by ten times it.
        /// </summary>
        private int currentAnalogOutInc;
        /// <summary>
        /// Toggle that makes the big scroll handler act on only every second Scroll event. It is a
        /// form-level field, so every spin editor shares it.
        /// </summary>
        private bool bigIncDone;
        private bool smallIncDone;
        /// <summary>
        /// Helper that turns XML element nodes into CTreeBranch rows and attaches their children.
        /// Both createConfigTree and nothing else in this form use it.
        /// </summary>
        private FancyTreeUtils cfgTreeUt = new ConfigTreeUtis();
        /// <summary>
        /// Starts true. checkForValidComPort clears it when the configured port is absent and a
        /// different one has been substituted.
        /// </summary>
        private bool validComPortFound = true;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfig));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeListViewConfig = new BrightIdeasSoftware.TreeListView();
            this.olvColumn1 = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumn2 = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumn3 = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumn4 = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumn5 = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListViewConfig)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(636, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.redoToolStripMenuItem,
            this.toolStripSeparator4,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripSeparator5,
            this.selectAllToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            this.editToolStripMenuItem.Visible = false;
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.undoToolStripMenuItem.Text = "&Undo";
            // 
            // redoToolStripMenuItem
            // 
            this.redoToolStripMenuItem.Name = "redoToolStripMenuItem";
            this.redoToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.redoToolStripMenuItem.Text = "&Redo";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(119, 6);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cutToolStripMenuItem.Image")));
            this.cutToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.cutToolStripMenuItem.Text = "Cu&t";
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripMenuItem.Image")));
            this.copyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.copyToolStripMenuItem.Text = "&Copy";
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripMenuItem.Image")));
            this.pasteToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.pasteToolStripMenuItem.Text = "&Paste";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(119, 6);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.selectAllToolStripMenuItem.Text = "Select &All";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.indexToolStripMenuItem,
            this.searchToolStripMenuItem,
            this.toolStripSeparator6,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpToolStripMenuItem.Visible = false;
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.contentsToolStripMenuItem.Text = "&Contents";
            // 
            // indexToolStripMenuItem
            // 
            this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            this.indexToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.indexToolStripMenuItem.Text = "&Index";
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            this.searchToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.searchToolStripMenuItem.Text = "&Search";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(119, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.aboutToolStripMenuItem.Text = "&About...";
            // 
            // treeListViewConfig
            // 
            this.treeListViewConfig.AllColumns.Add(this.olvColumn1);
            this.treeListViewConfig.AllColumns.Add(this.olvColumn2);
            this.treeListViewConfig.AllColumns.Add(this.olvColumn3);
            this.treeListViewConfig.AllColumns.Add(this.olvColumn4);
            this.treeListViewConfig.AllColumns.Add(this.olvColumn5);
            this.treeListViewConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListViewConfig.CellEditActivation = BrightIdeasSoftware.ObjectListView.CellEditActivateMode.DoubleClick;
            this.treeListViewConfig.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1,
            this.olvColumn2,
            this.olvColumn3,
            this.olvColumn4,
            this.olvColumn5});
            this.treeListViewConfig.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListViewConfig.EmptyListMsg = "No configuration file loaded";
            this.treeListViewConfig.EmptyListMsgFont = new System.Drawing.Font("Arial", 18F);
            this.treeListViewConfig.FullRowSelect = true;
            this.treeListViewConfig.Location = new System.Drawing.Point(0, 24);
            this.treeListViewConfig.MultiSelect = false;
            this.treeListViewConfig.Name = "treeListViewConfig";
            this.treeListViewConfig.OwnerDraw = true;
            this.treeListViewConfig.RevealAfterExpand = false;
            this.treeListViewConfig.SelectColumnsOnRightClick = false;
            this.treeListViewConfig.ShowGroups = false;
            this.treeListViewConfig.ShowItemCountOnGroups = true;
            this.treeListViewConfig.Size = new System.Drawing.Size(630, 280);
            this.treeListViewConfig.TabIndex = 3;
            this.treeListViewConfig.UseCellFormatEvents = true;
            this.treeListViewConfig.UseCompatibleStateImageBehavior = false;
            this.treeListViewConfig.View = System.Windows.Forms.View.Details;
            this.treeListViewConfig.VirtualMode = true;
            this.treeListViewConfig.BeforeSorting += new System.EventHandler<BrightIdeasSoftware.BeforeSortingEventArgs>(this.treeListViewConfig_BeforeSorting);
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "Element";
            this.olvColumn1.HeaderFont = null;
            this.olvColumn1.IsEditable = false;
            this.olvColumn1.MinimumWidth = 150;
            this.olvColumn1.Text = "Element Name";
            this.olvColumn1.ToolTipText = "Element Name";
            this.olvColumn1.Width = 150;
            // 
            // olvColumn2
            // 
            this.olvColumn2.AspectName = "Alias";
            this.olvColumn2.HeaderFont = null;
            this.olvColumn2.Text = "Alias";
            this.olvColumn2.Width = 150;
            // 
            // olvColumn3
            // 
            this.olvColumn3.AspectName = "Value";
            this.olvColumn3.HeaderFont = null;
            this.olvColumn3.MinimumWidth = 75;
            this.olvColumn3.Text = "Value";
            this.olvColumn3.Width = 75;
            // 
            // olvColumn4
            // 
            this.olvColumn4.AspectName = "Unit";
            this.olvColumn4.HeaderFont = null;
            this.olvColumn4.IsEditable = false;
            this.olvColumn4.MinimumWidth = 50;
            this.olvColumn4.Text = "Units";
            this.olvColumn4.Width = 50;
            // 
            // olvColumn5
            // 
            this.olvColumn5.AspectName = "Comment";
            this.olvColumn5.HeaderFont = null;
            this.olvColumn5.Text = "Comment";
            this.olvColumn5.Width = 180;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(391, 309);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(470, 309);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(549, 309);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 6;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // frmConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(636, 337);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.treeListViewConfig);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "frmConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Configuration";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListViewConfig)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        
        /// <summary>
        /// Controls created by InitializeComponent. olvColumn1 to olvColumn5 show the Element,
        /// Alias, Value, Unit and Comment aspects, and InitializeTreeList sets their aspect
        /// getters.
        /// </summary>
        private MenuStrip menuStrip1;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem undoToolStripMenuItem;
        private ToolStripMenuItem redoToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem contentsToolStripMenuItem;
        private ToolStripMenuItem indexToolStripMenuItem;
        private ToolStripMenuItem searchToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private TreeListView treeListViewConfig;
        private OLVColumn olvColumn1;
        private OLVColumn olvColumn3;
        private OLVColumn olvColumn4;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonApply;
        private OLVColumn olvColumn2;
        private OLVColumn olvColumn5;
        #region
        #region
        /// <summary>
        /// False after construction only if the configured serial port was missing and the first
        /// available port was put in its place.
        /// </summary>
        public bool ValidComPortFound
        {
            get
            {
                return validComPortFound;
            }
        }


        /// <summary>
        /// Entry point for other code after it changes the working configuration. It rebuilds the
        /// tree from the working document, then marks changes as pending so that a later OK, Apply
        /// or SaveConfig writes them out.
        /// </summary>
        public void OnSomeOneChangedGlobalCfg()
        {
            createConfigTree();
            GlobalClass.ConfigChanged = buttonApply.Enabled = true;
        }
        #endregion
        #endregion

        /// <summary>
        /// Builds the rows shown in the tree. It selects the SelnotorElement nodes whose Parent
        /// text is "root" and orders them with RankBySibOrder. Each one becomes a CTreeBranch, gets
        /// its children attached, and is added to the list. Any exception is reported in a message
        /// box, and the tree keeps whatever it showed before.
        /// </summary>
        private void createConfigTree()
        {
            try
            {
                List<CTreeBranch> showList = new List<CTreeBranch>();                
                string Xpath = "//SelnotorElement[Parent = \"root\"]";   
                XmlNodeList rootChildren = GlobalClass.XmlWrkCfgOnlyDoc.SelectNodes(Xpath);
                // The result is a keyed collection; the loop walks it in its ranked order and uses
                // the node held in each entry's Value.
                var HiearSortedChildren = XmlDomUtils.RankBySibOrder(rootChildren, GlobalClass.XmlWrkTuneDoc, true, true);
                for (int ix = 0; ix < HiearSortedChildren.Count; ix++)           
                {
                    XmlNode node = HiearSortedChildren.ElementAt(ix).Value;
                    CTreeBranch tBranch = (CTreeBranch)cfgTreeUt.createNewTreeBranch(node);
                    /// get any children of the addded branch
                    Xpath = "//SelnotorElement[Parent = \"" + node.SelectSingleNode("./ElementName").InnerText + "\"]";   
                    // Children are found by matching their Parent text to this node's ElementName.
                    // Only this level is queried here, and any deeper levels are left to
                    // addChildBranches.
                    XmlNodeList childBranchs = GlobalClass.XmlWrkCfgOnlyDoc.SelectNodes(Xpath);
                    if ((childBranchs != null) && (childBranchs.Count > 0))
                    {
                        cfgTreeUt.addChildBranches(tBranch, childBranchs, GlobalClass.XmlWrkCfgOnlyDoc, true, true);
                    }
                    showList.Add(tBranch);
                }
                // SetObjects replaces the entire row list, so calling this method again (after
                // Cancel or an outside change) gives a fresh tree rather than appended rows.
                // ExpandAll then opens every branch.
                this.treeListViewConfig.SetObjects(showList);
                this.treeListViewConfig.ExpandAll();
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "createConfigTree() Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Wires the delegates that TreeListView calls for expansion, children and cell text; each
        /// row object is a CTreeBranch. Every delegate catches its own exception, shows it and
        /// returns false or null, so one bad row does not stop the others from drawing. The
        /// constructor calls this before createConfigTree, so the getters exist by the time objects
        /// are set.
        /// </summary>
        private void InitializeTreeList()
        {
            ///
            ///  setup to use my branches
            ///
            try
            {
                treeListViewConfig.CanExpandGetter = delegate(object x) 
                {
                    try
                    {
                        // A branch shows an expander only when it has at least one child branch;
                        // the "&& true" does not change the result.
                        return ((((CTreeBranch)x).ChildBranches.Count > 0) && true);
                    }
                    catch (Exception eX)
                    {
                        MessageBox.Show(this, "Error: treeListView1.CanExpandGetter() -  " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                };
                treeListViewConfig.ChildrenGetter = delegate(object x) 
                {
                    try
                    {
                        return ((CTreeBranch)x).ChildBranches;
                    }
                    catch (Exception eX)
                    {
                        MessageBox.Show(this, "Error: treeListView1.ChildrenGetter() -  " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };
                
                ///  first column
                olvColumn1.AspectGetter = delegate(object x) 
                {
                    try
                    {
                        return ((CTreeBranch)x).ElementName;
                    }
                    catch (Exception eX)
                    {
                        MessageBox.Show(this, "Error: olvColumn1.AspectGetter -  " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };

                /// second column
                olvColumn2.AspectGetter = delegate(object x) 
                {
                    try
                    {
                        return ((CTreeBranch)x).Alias;
                    }
                    catch (Exception eX)
                    {
                        MessageBox.Show(this, "Error: olvColumn1.AspectGetter -  " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };

                /// third column                               
                this.olvColumn3.AspectGetter =  delegate(object x)
                {
                    try
                    {
                        // A stored Value of "NA" is shown as a blank cell. The branch's Value
                        // itself is left as "NA".
                        if (((CTreeBranch)x).Value == "NA")
                        {
                            return "";
                        }
                        else
                        {
                            return ((CTreeBranch)x).Value;
                        }
                    }
                    catch (Exception eX)
                    {
                        MessageBox.Show(this, "Error: olvColumn2.AspectGetter -  " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };

                /// fourth column                               
                this.olvColumn4.AspectGetter = delegate(object x)
                {
                    try
                    {
                        // Same rule for units: "NA" is displayed as blank without changing the
                        // branch.
                        if (((CTreeBranch)x).Unit == "NA")
                        {
                            return "";
                        }
                        else
                        {
                            return ((CTreeBranch)x).Unit;
                        }
                    }
                    catch (Exception eX)
                    {
                        MessageBox.Show(this, "Error: olvColumn3.AspectGetter -  " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };

                /// fifth column                               
                this.olvColumn5.AspectGetter = delegate(object x)
                {
                    try
                    {
                        return (((CTreeBranch)x).Comment);
                    }
                    catch (Exception eX)
                    {
                        MessageBox.Show(this, "Error: olvColumn4.AspectGetter -  " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                };
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: InitializeTreeList() -  " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Checks that the COM port named in the configuration exists on this PC. If not, the first available
        /// port is put into the working configuration and the Apply button is enabled.
        /// </summary>
        private void checkForValidComPort()
        {
            try
            {
                // Looks up the Value of the element named "PIC_RS-232 Com Port". If the working
                // configuration has no such element, the check is skipped and nothing changes.
                string xpath = "//SelnotorElement[ElementName=\"PIC_RS-232 Com Port\"]/Value";
                XmlNode comPortNode = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath);
                if (comPortNode == null)
                {
                    return;
                }
                string sCfgPort = comPortNode.InnerText;
                // GetPortNames returns the serial port names present on this machine. If there are
                // none, the user is warned and the configured value is left as it is.
                string[] availableComPorts = SerialPort.GetPortNames();
                if (availableComPorts.GetLength(0) < 1)
                {
                    System.Console.Beep();
                    MessageBox.Show("No valid COM ports seem to exist on this computer", "Selnotor Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                bool portFound = false;
                // The match is an exact, case-sensitive string comparison between the configured
                // name and each reported name.
                foreach (string availablePort in availableComPorts)
                {
                    if (availablePort == sCfgPort)
                    {
                        portFound = true;
                        break;
                    }
                }
                if (!portFound)
                {
                    System.Console.Beep();
                    MessageBox.Show("The COM port specified in the configuration XML file, \"" + sCfgPort + ",\" does not exist on this PC. The COM port will be arbitrarily specified as " + availableComPorts[0] + ". Note: you will need to Apply in the Configuration dialog to set this COM port (or you may chosse a different COM port from the list of available COM ports and then Apply that one).", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // The substitute is the first reported port, and it is written only into the
                    // working document. Enabling Apply makes it a pending change that must be
                    // saved like any user edit.
                    comPortNode.InnerText = availableComPorts[0];
                    buttonApply.Enabled = true;
                    validComPortFound = false;
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "checkForValidComPort() Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Construct the form
        /// </summary>
        public frmConfig()
        {
            // Runs in this order: build the controls, hook close and cell-edit events, check the
            // COM port, wire the getters, and fill the tree.
            this.InitializeComponent();
            this.Closing += new System.ComponentModel.CancelEventHandler(frmObjectDlg_Closing);
            treeListViewConfig.CellEditStarting +=
                new CellEditEventHandler(this.HandleCellEditStarting);
            /// This will be triggered when user hits enter in Column 3. We use this to feed the value back to the state object manipulated in the tree view
            treeListViewConfig.CellEditFinishing +=
                new CellEditEventHandler(this.treelistview_CellEditFinishing);
            /// deactivate the Apply button since we are showing the original setting
            buttonApply.Enabled = false;
            // Runs before createConfigTree, so a substituted port already appears in the tree's
            // Value column.
            checkForValidComPort();
            InitializeTreeList();           
            this.createConfigTree();
            /// TOOLTIP
            ToolTip ttDblClamp = new ToolTip();
            ttDblClamp.SetToolTip(treeListViewConfig, "To edit a field double left click in cell.");

            // The form shows itself as soon as it is constructed. It is shown non-modally, so
            // callers do not wait on it.
            this.Visible = true;                  
        }


        /// <summary>
        /// Cancelling the close keeps the form and its controls alive for reuse. Edits already in
        /// the working document stay there until Apply or Cancel deals with them.
        /// </summary>
        private void frmObjectDlg_Closing(object sender, CancelEventArgs e)
        {
            // just need a toggle in this case
            this.Visible = false;
            e.Cancel = true;
        }

        /// <summary>
        /// This is where we check for Enable, Type and other features
        /// </summary>
        private void HandleCellEditStarting(object sender, CellEditEventArgs e)
        {
            // Chooses the in-place editor when the user starts editing a cell. Rows whose Parent
            // is "root" cannot be edited in any column. In the Value column, the editor depends on
            // IOType. Analog Out gets a spin editor. Digital Out, Internal and State get a
            // drop-down list. Analog In, Digital In and Not IO cannot be edited. Other columns
            // keep ObjectListView's default editor. Apply is enabled for every non-root row that
            // gets this far, including ones cancelled here.
            try
            {
                if (((CTreeBranch)e.RowObject).Parent.ToString() == "root")
                {
                    e.Cancel = true;
                    return;
                }
                string sInType = ((CTreeBranch)e.RowObject).IOType;
                // The element name is taken from the selected item's first column and used as the
                // key in every XPath lookup below.
                string sElementName = this.treeListViewConfig.SelectedItem.SubItems[(int)0].Text;
                if (e.Column.AspectName == "Value")   
                {
                    
                    #region Analog Addition
                    if (sInType == "Analog Out")
                    {                        
                        string xpath = "//SelnotorElement[ElementName=\""
                                        + sElementName + "\"]"
                                        + "/IOType/AnalogOut/DisplayDecimals";
                        string sFloatDecis = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath).InnerText;
                        // DisplayDecimals must be an integer. For example, 3 builds "{0:0" then
                        // ".0", "0", "0", then "}", giving "{0:0.000}"; 0 gives "{0:0}".
                        int iFloatDecis = System.Convert.ToInt16(sFloatDecis);
                        currentAnalogOutFormat = "{0:0";
                        for (int ums = 1; ums <= iFloatDecis; ums++)
                        {
                            currentAnalogOutFormat += ums == 1 ? ".0" : "0";
                        }
                        currentAnalogOutFormat += "}";
                        DoubleSpin.DoubleSpinControl doubSpin = new DoubleSpin.DoubleSpinControl();
                        xpath = "//SelnotorElement[ElementName=\""
                                        + sElementName + "\"]"
                                        + "/IOType/AnalogOut/Increment";
                        string sIncrement = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath).InnerText;
                        // Increment is parsed with ToInt16, so it must be a whole number in short
                        // range. Otherwise the exception ends the setup and is reported below.
                        this.currentAnalogOutInc = System.Convert.ToInt16(sIncrement);
                        xpath = "//SelnotorElement[ElementName=\""
                                        + sElementName + "\"]"
                                        + "/IOType/AnalogOut/ValidLow";
                        string sValidDac = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath).InnerText;
                        this.curAnalogOutValidLow = System.Convert.ToInt32(sValidDac);
                        xpath = "//SelnotorElement[ElementName=\""
                                        + sElementName + "\"]"
                                        + "/IOType/AnalogOut/ValidHigh";
                        sValidDac = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath).InnerText;
                        this.curAnalogOutValidHigh = System.Convert.ToInt32(sValidDac);
                        // Keeps low <= high whatever order the XML gives. For example, ValidLow 10
                        // and ValidHigh -5 become low -5 and high 10.
                        if (this.curAnalogOutValidHigh < this.curAnalogOutValidLow)
                        {                            
                            int temp = (int)this.curAnalogOutValidHigh;
                            this.curAnalogOutValidHigh = this.curAnalogOutValidLow;
                            this.curAnalogOutValidLow = temp;
                        }
                        if (e.Value.ToString().Contains("."))
                        {
                            doubSpin.textBoxForSpins.Text = string.Format(this.currentAnalogOutFormat, e.Value.ToString());
                        }
                        else
                        {
                            doubSpin.textBoxForSpins.Text = e.Value.ToString();
                        }
                        // The editor is drawn 7 pixels left of the cell and 7 pixels taller than
                        // it.
                        doubSpin.Bounds = new Rectangle(e.CellBounds.X - 7, e.CellBounds.Y,
                            e.CellBounds.Width, e.CellBounds.Height + 7);
                        doubSpin.textBoxForSpins.Enter += new EventHandler(this.doubleSpinTextBox_Enter);
                        doubSpin.textBoxForSpins.Leave += new EventHandler(this.doubleSpinTextBox_Leave);
                        doubSpin.textBoxForSpins.KeyDown += new KeyEventHandler(this.doubleSpinTextBox_KeyDown);
                        doubSpin.textBoxForSpins.KeyUp += new KeyEventHandler(this.doubleSpinTextBox_KeyUp);
                        doubSpin.vScrollBarBig.Scroll += new ScrollEventHandler(doubleSpinvScrollBarBig_Scroll);
                        doubSpin.vScrollBarSmall.Scroll += new ScrollEventHandler(doubleSpinvScrollBarSmall_Scroll);
                        // Tag carries the row's CTreeBranch, so validateCfgNum and the Leave
                        // handler can reach the row's stored Value and ElementName.
                        doubSpin.Tag = e.RowObject;
                        // Setting e.Control makes ObjectListView use this control as the cell
                        // editor instead of its default.
                        e.Control = doubSpin;
                        doubSpin.textBoxForSpins.Select();
                    }
                        #endregion
                        #region Analog  In
                    else if (sInType.StartsWith("Analog In"))
                    {
                        // Analog inputs are shown but cannot be edited.
                        e.Cancel = true;
                    }
                        #endregion
                        #region Digital  Out State Internal
                    else if (sInType.StartsWith("Digital Out") || sInType.StartsWith("Internal") || sInType.StartsWith("State"))
                    {
                        ComboBox cb = new ComboBox();
                        string xpath = "//SelnotorElement[ElementName=\""
                                    + sElementName + "\"]"
                                    + "/ValidValues";
                        // ValidValues is a semicolon-separated list; for example, "On;Off" gives
                        // two choices. For some instrument types, a first entry of "COM" or
                        // "NI-DEV" swaps the list for live hardware names.
                        string[] sVals = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath).InnerText.Split(';');
                        xpath = "//SelnotorElement[ElementName=\""
                                        + sElementName + "\"]"
                                        + "/Value";
                        string sval = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath).InnerText;
                        string sInstType = ((CTreeBranch)e.RowObject).InstType.ToString();

                        bool bSpecialHW = false;  // assume PIC HW first
                        // For QGA and Optics, "COM" lists the serial ports present and selects the
                        // one equal to the current Value, falling back to index 0. With no ports,
                        // the only item is "No port Found", and index 0 selects it.
                        if ((sInstType == "QGA") || (sInstType == "Optics"))
                        {
                            if (sVals[0] == "COM")
                            {
                                string[] availableComPorts = SerialPort.GetPortNames();
                                string availablePort;
                                bool valueFound = false;
                                if (availableComPorts.GetLength(0) < 1)
                                {
                                    cb.Items.Add("No port Found");
                                }
                                for (int ip = 0; ip < availableComPorts.GetLength(0); ip++)
                                {
                                    availablePort = availableComPorts[ip];
                                    cb.Items.Add(availablePort);
                                    ///Check to see if the valid value is pre-existing or if an invalid value exists.
                                    ///If it exsits it will be used to set the drop down selection box. Otherwise
                                    ///the 0 index of the drop down allowable options will be used.
                                    if (availablePort == sval)
                                    {
                                        cb.SelectedIndex = ip;
                                        valueFound = true;
                                    }
                                }
                                if (!valueFound)
                                {
                                    cb.SelectedIndex = 0;
                                }
                                bSpecialHW = true;
                            }
                        }
                        else if ((sInstType == "TOF") || (sInstType == "Quad"))
                        {
                        
                            if (sVals[0] == "NI-DEV")
                            {
                                // For TOF and Quad, "NI-DEV" lists the names of the devices that
                                // the "NI-SCOPE" ModularInstrumentsSystem reports. The first one
                                // is selected when any exist; the current Value is not looked for.
                                ModularInstrumentsSystem miSystem =
                                    new ModularInstrumentsSystem("NI-SCOPE");
                                foreach (DeviceInfo devInfo in miSystem.DeviceCollection)
                                {
                                    cb.Items.Add(devInfo.Name);
                                }
                                if (miSystem.DeviceCollection.Count > 0)
                                {
                                    cb.SelectedIndex = 0;
                                }
                                bSpecialHW = true;
                            }
                        }

                        // For every other type, the items are the ValidValues entries, and the
                        // loop stops at the first entry whose text equals the current Value.
                        if (!bSpecialHW)
                        {
                            cb.Items.AddRange(sVals);
                            int i = 0;
                            for (; i < cb.Items.Count; i++)
                            {
                                if (cb.Items[i].ToString() == sval)
                                {
                                    break;
                                }
                            }
                            cb.SelectedIndex = i;
                        }
                        cb.Bounds = e.CellBounds;
                        cb.Font = ((BrightIdeasSoftware.ObjectListView)sender).Font;
                        // DropDownList stops free typing, so cbobox_changed only ever sees one of
                        // the listed values.
                        cb.DropDownStyle = ComboBoxStyle.DropDownList;
                        cb.Tag = e.RowObject;
                        cb.Text = String.Format("{0}", e.Value);
                        // Each selection change is written to the row and the working XML
                        // immediately, not when the edit finishes.
                        cb.SelectedValueChanged +=
                            new EventHandler(this.cbobox_changed);
                        e.Control = cb;
                    }
                        #endregion
                        #region Digital  In    Not IO
                    else if (sInType.StartsWith("Digital In") || sInType.StartsWith("Not IO"))
                    {
                        e.Cancel = true;
                    }
                        #endregion
                }
                buttonApply.Enabled = true;
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "HandelCellEditStarting() Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }


        #region  Numeric up - down Support
        /// <summary>
        /// Validates the text box string to be a valid Analog Out value for this parameter setting.
        /// </summary>
        private bool validateCfgNum(DoubleSpin.DoubleSpinControl doubSpin)
        {
            // Accepts the editor text as-is when it equals the row's stored Value. Otherwise it
            // must parse as a double within the inclusive range [low, high]; a failure beeps and
            // returns false. For example, with range 0 to 100, "100" passes and "100.5" fails.
            // Leave uses the result to decide whether to store the value; KeyUp and the scroll
            // handlers only use it to color the box.
            try
            {
                System.Windows.Forms.TextBox txtBox = doubSpin.textBoxForSpins;
                if (txtBox.Text == ((TreeBranch)doubSpin.Tag).Value)
                {
                    return true;
                }
                else
                {
                    double setVal;
                    bool validFloat = double.TryParse(txtBox.Text, out setVal);
                    if (validFloat == false)
                    {
                        System.Console.Beep();
                        return false;
                    }
                    else if ((setVal > this.curAnalogOutValidHigh) || (setVal < this.curAnalogOutValidLow))
                    {
                        System.Console.Beep();
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "validateCfgNum Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Marks the spin text box as being edited when it gets focus.
        /// </summary>
        private void doubleSpinTextBox_Enter(object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.TextBox textBox = (System.Windows.Forms.TextBox)sender;
                textBox.BackColor = GlobalClass.editColor;
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "doubleSpinTextBox_Enter Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores the spin editor's number when focus leaves it. Text that fails validateCfgNum is
        /// left in the box and nothing is stored. Valid text is reformatted and written to both the
        /// row's Value and the Value child of the working XML element. For example, "{0:0.00}"
        /// turns 3.14159 into "3.14".
        /// </summary>
        private void doubleSpinTextBox_Leave(object sender, System.EventArgs e)
        {
            try
            {
                /// validate the value
                DoubleSpin.DoubleSpinControl doubSpin = (DoubleSpin.DoubleSpinControl)((System.Windows.Forms.TextBox)sender).Parent;
                System.Windows.Forms.TextBox textBox = doubSpin.textBoxForSpins;
                if (!this.validateCfgNum(doubSpin))
                {
                    return;
                }
                /// update display object
                ((CTreeBranch)doubSpin.Tag).Value = string.Format(this.currentAnalogOutFormat,
                    System.Convert.ToDouble(textBox.Text));
                ///update XML table
                string sElementName = ((CTreeBranch)doubSpin.Tag).ElementName;
                // The XML element is found by ElementName, as in the other handlers.
                string xpath = "//SelnotorElement[ElementName =\"" + sElementName + "\"]";
                XmlNode node = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath);
                string sElementId = node.SelectSingleNode("./ElementID").InnerText;
                node.SelectSingleNode("./Value").InnerText = string.Format(this.currentAnalogOutFormat,
                    System.Convert.ToDouble(textBox.Text));
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "doubleSpinTextBox_Leave Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void doubleSpinTextBox_KeyDown(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Colors the box after each key and stores nothing. A partial entry ("-", ".", "-." or
        /// blank) keeps the edit color because the user may still be typing. Any other text that
        /// fails validation gets the error color.
        /// </summary>
        private void doubleSpinTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                System.Windows.Forms.TextBox textBox = (System.Windows.Forms.TextBox)sender;
                if ((textBox.Text.Trim() == "-"))
                {
                    textBox.BackColor = GlobalClass.editColor;
                }
                else if (textBox.Text.Trim() == ".")
                {
                    textBox.BackColor = GlobalClass.editColor;
                }
                else if ((textBox.Text.Trim() == "-."))
                {
                    textBox.BackColor = GlobalClass.editColor;
                }
                else if (textBox.Text.Trim().Length == 0)
                {
                    textBox.BackColor = GlobalClass.editColor;
                }
                else if (!this.validateCfgNum((DoubleSpin.DoubleSpinControl)textBox.Parent))
                {
                    textBox.BackColor = GlobalClass.errColor;
                }
                else
                {
                    textBox.BackColor = GlobalClass.editColor;
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "doubleSpinTextBox_KeyUp Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void doubleSpinvScrollBarBig_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            try
            {
                DoubleSpin.DoubleSpinControl doubSpin = (DoubleSpin.DoubleSpinControl)((System.Windows.Forms.VScrollBar)sender).Parent;
                System.Windows.Forms.TextBox textBox = doubSpin.textBoxForSpins;
                /// a bit of a hack- but these events seem to get fired twice for each mouse scroll
                if (this.bigIncDone)
                {
                    this.bigIncDone = false;
                    return;
                }
                else
                {
                    this.bigIncDone = true;
                }
                // The value goes up when NewValue is below OldValue or equals 0, and down
                // otherwise.
                bool bAdd = ((((int)e.OldValue) > ((int)e.NewValue)) || (((int)e.NewValue) == 0));

                int iInc = this.currentAnalogOutInc * 10;
                if (bAdd)
                {
                    textBox.Text = string.Format(this.currentAnalogOutFormat,
                        System.Convert.ToDouble(textBox.Text) + iInc);
                }
                else
                {
                    textBox.Text = string.Format(this.currentAnalogOutFormat,
                        System.Convert.ToDouble(textBox.Text) - iInc); ;
                }
                if (!this.validateCfgNum(doubSpin))
                {
                    textBox.BackColor = GlobalClass.errColor;
                }
                else
                {
                    textBox.BackColor = GlobalClass.editColor;
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "doubleSpinvScrollBarBig_Scroll Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same as the big scroll bar, but steps by a single Increment and uses its own toggle,
        /// smallIncDone.
        /// </summary>
        private void doubleSpinvScrollBarSmall_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            try
            {
                DoubleSpin.DoubleSpinControl doubSpin = (DoubleSpin.DoubleSpinControl)((System.Windows.Forms.VScrollBar)sender).Parent;
                System.Windows.Forms.TextBox textBox = doubSpin.textBoxForSpins;
                /// a bit of a hack- but these events seem to get fired twice for each mouse scroll
                if (this.smallIncDone)
                {
                    this.smallIncDone = false;
                    return;
                }
                else
                {
                    this.smallIncDone = true;
                }
                bool bAdd = ((((int)e.OldValue) > ((int)e.NewValue)) || (((int)e.NewValue) == 0));
                if (bAdd)
                {
                    textBox.Text = string.Format(this.currentAnalogOutFormat,
                        System.Convert.ToDouble(textBox.Text) + this.currentAnalogOutInc);
                }
                else
                {
                    textBox.Text = string.Format(this.currentAnalogOutFormat,
                        System.Convert.ToDouble(textBox.Text) - this.currentAnalogOutInc);
                }
                if (!this.validateCfgNum(doubSpin))
                {
                    textBox.BackColor = GlobalClass.errColor;
                }
                else
                {
                    textBox.BackColor = GlobalClass.editColor;
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "doubleSpinvScrollBarSmall_Scroll Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region  Drop-down- Combo box Support
        /// This drills down to XML value

        /// <summary>
        /// this executes when the Display text has been commited in any edit mode (i.e. numcbobox or dropboxval)
        /// </summary>
        private void treelistview_CellEditFinishing(object sender, CellEditEventArgs e)
        {
            // Alias and Comment edits that were not cancelled are copied into the matching child
            // of the working XML element, found by the selected row's name. Value edits were
            // already stored by the Leave or selection-change handlers, so here the row is only
            // redrawn.
            if (e.Column.Text == "Alias" && !e.Cancel)
            {
                string sElementName = this.treeListViewConfig.SelectedItem.SubItems[(int)0].Text;
                string xpath = "//SelnotorElement[ElementName=\"" + sElementName + "\"]" + "/Alias";
                XmlNode node = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath);
                node.InnerText = e.Control.Text;
            }
            else if (e.Column.Text == "Comment" && !e.Cancel)
            {
                string sElementName = this.treeListViewConfig.SelectedItem.SubItems[(int)0].Text;
                string xpath = "//SelnotorElement[ElementName=\"" + sElementName + "\"]" + "/Comment";
                XmlNode node = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath);
                node.InnerText = e.Control.Text;
            }
            else if (e.Column.Text == "Value")
            {
                ((BrightIdeasSoftware.ObjectListView)sender).RefreshItem(e.ListViewItem);
                e.Cancel = true;        // prevents the change from being updated twice on the object
            }          
        }   



        /// <summary>
        /// Sorting is always cancelled, so rows keep the order that RankBySibOrder produced.
        /// </summary>
        private void treeListViewConfig_BeforeSorting(object sender, BrightIdeasSoftware.BeforeSortingEventArgs e)
        {
            e.Canceled = true;
        }

      
        /// <summary>
        /// The row shows cb.Text, and the working XML gets the text of the selected item. With
        /// DropDownList these are the same value.
        /// </summary>
        private void cbobox_changed(object sender, System.EventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox)sender;
                ((CTreeBranch)cb.Tag).Value = cb.Text;
                string sElementName = ((CTreeBranch)cb.Tag).ElementName;
                string xpath = "//SelnotorElement[ElementName =\"" + sElementName + "\"]";
                XmlNode node = GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(xpath);                
                node.SelectSingleNode("./Value").InnerText = cb.Items[cb.SelectedIndex].ToString();
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "cbobox_changed() Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion


        #region Apply/OK/Cancel BUTTONS
    /// <summary>
        /// This will create a new XML file with all the changes made. 
        /// </summary>
        private bool applyCfg()
        {
            // Saves all pending edits. It asks for a file first; if the dialog is cancelled it
            // returns false and nothing is copied. It then replaces each XmlConfigDoc element with
            // the working copy of the same ElementID, saves XmlConfigDoc, records the path and
            // clears the pending flags. Any exception shows a message and returns false, so
            // callers treat it as not saved.
            try
            {
                SaveFileDialog saveDlog = new SaveFileDialog();
                saveDlog.DefaultExt = ".cfg";
                // Trailing NUL characters are stripped from the stored path before it is offered
                // as the default file name.
                saveDlog.FileName = GlobalClass.caConfigFilePathName.TrimEnd('\0');
                // The initial directory is everything before the last backslash or '/' (Mono's
                // file dialogs give '/').
                int pnLastSlash = GlobalClass.caConfigFilePathName.LastIndexOfAny(new[] { '\\', '/' });
                saveDlog.InitialDirectory = GlobalClass.caConfigFilePathName.Substring(0, pnLastSlash);
                saveDlog.Filter = "Configuration files (*.cfg)|*.cfg|All files (*.*)|*.*";
                if (saveDlog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                XmlNodeList cfgElements = GlobalClass.XmlWrkCfgOnlyDoc.SelectNodes("//SelnotorElement");
                /// lock the document to be safe
                lock (GlobalClass.XmlConfigDoc)
                {
                    // Every SelnotorElement of the working copy replaces the node with the same
                    // ElementID in XmlConfigDoc, so ElementID has to be unique in both documents
                    // for the copy to line up one to one.
                    foreach (XmlElement cfgElement in cfgElements)
                    {
                        string ID = cfgElement.SelectSingleNode("ElementID").InnerText;
                        string xpath = "//SelnotorElement[ElementID=\"" + ID + "\"]";
                        XmlNode oldNodeInCfgDoc = GlobalClass.XmlConfigDoc.SelectSingleNode(xpath);
                        XmlNode parentOldNodeInCfgDoc = oldNodeInCfgDoc.ParentNode;
                        // ImportNode makes a deep copy owned by XmlConfigDoc. ReplaceChild only
                        // accepts a node from the same document as the parent.
                        XmlNode newNodeInCfgDoc = GlobalClass.XmlConfigDoc.ImportNode(cfgElement, true);
                        parentOldNodeInCfgDoc.ReplaceChild(newNodeInCfgDoc, oldNodeInCfgDoc);
                    }
                }

                lock (GlobalClass.XmlConfigDoc)
                {
                    GlobalClass.XmlConfigDoc.Save(saveDlog.FileName);
                }

                // Later saves default to the file just written. Clearing ConfigChanged and
                // disabling Apply marks the working document and the saved configuration as
                // matching.
                GlobalClass.caConfigFilePathName = saveDlog.FileName;
                GlobalClass.ConfigChanged = buttonApply.Enabled = false;
                
                return true;
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "applyCfg() Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;  
            }
        }

        /// <summary>
        /// Pending changes are tracked only by whether Apply is enabled.
        /// </summary>
        public bool CfgOnlyChanged()
        {
            return buttonApply.Enabled;
        }

        /// <summary>
        /// Saves only when changes are pending. applyCfg still shows the save dialog, and its
        /// result is not passed back.
        /// </summary>
        public void SaveConfig()
        {
            if (buttonApply.Enabled)
            {
                applyCfg();
            }
        }

        /// <summary>
        /// The form hides only after a successful save; a cancelled dialog or a failed save leaves
        /// it open.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if (applyCfg())
            {
                this.Visible = false;
            }
        }

        /// <summary>
        /// Hides the form, then discards unsaved edits. If Apply is disabled, the working document
        /// already matches what was last saved. Otherwise each working element is replaced by a
        /// copy of the saved element with the same ElementID, Apply is disabled, and the tree is
        /// rebuilt from the restored data.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.Visible = false;
                if (!buttonApply.Enabled)
                {
                    /// nothing to disregard since no changes to the working copy had been applied
                    return;
                }
                /// We need to blow out any changes made to the work Document since the config dlg was opened
                List<XmlElement> cfgElements = GlobalClass.XmlWrkCfgOnlyDoc.SelectNodes("//SelnotorElement").Cast<XmlElement>().ToList();
                lock (GlobalClass.XmlConfigDoc)
                {
                    foreach (XmlElement cfgElement in cfgElements)
                    {
                        string ID = cfgElement.SelectSingleNode("ElementID").InnerText;
                        string xpath = "//SelnotorElement[ElementID=\"" + ID + "\"]";
                        XmlNode newNodeInCfgDoc = GlobalClass.XmlConfigDoc.SelectSingleNode(xpath);
                        XmlNode oldNodeInCfgWrkDoc = cfgElement.ParentNode;
                        XmlNode importOldNodeInCfgwrkDoc = GlobalClass.XmlWrkCfgOnlyDoc.ImportNode(newNodeInCfgDoc, true);
                        // Each working-copy element is swapped for a fresh import of the element
                        // with the same ElementID in the saved configuration, so every edit since
                        // the last Apply is lost. ReplaceChild mutates the working document, so
                        // the nodes from SelectNodes were copied into a list before the loop.
                        oldNodeInCfgWrkDoc.ReplaceChild(importOldNodeInCfgwrkDoc, (XmlNode)cfgElement);
                    }
                }

                buttonApply.Enabled = false;
                this.createConfigTree();
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "buttonCancel_Click() Error: " + eX.Message + "\n\n" + eX.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves without hiding the form. If the save dialog is cancelled, Apply stays enabled and
        /// the edits stay pending.
        /// </summary>
        private void buttonApply_Click(object sender, System.EventArgs e)
        {
            this.applyCfg();
        }

        #endregion
    }
}
