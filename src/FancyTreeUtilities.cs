/*
 * Turns a flat XML document of SelnotorElement nodes into a tree of TreeBranch objects. A child is
 * linked to its parent by its Parent text matching the parent's ElementName. addChildBranches
 * ranks the given nodes by sibling order through XmlDomUtils.RankBySibOrder and builds a branch
 * for each through the virtual createNewTreeBranch, so a subclass decides the branch type. It then
 * queries the whole document for that node's children and recurses, passing the same document and
 * filter flags down every level. The XML fields are copied as plain strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

// 9/30/17 create fancyTreeForm using DOM w/o expand & collapse

namespace Selnotor
{
    /// <summary>
    /// One display node per SelnotorElement, with its fields copied as text from the XML.
    /// </summary>
    class TreeBranch
    {
        public string ID { get; set; }
        public string Alias { get; set; }
        public string Parent { get; set; }
        public string Value { get; set; }
        public string Unit { get; set; }
        public string IOType { get; set; }
        public string InstType { get; set; }
        public string DevType { get; set; }

        /// <summary>
        /// Starts as an empty list, so a leaf branch never has null children; addChildBranches
        /// replaces the whole list rather than appending to it.
        /// </summary>
        public List<TreeBranch> ChildBranches = new List<TreeBranch>();
    }

    /// <summary>
    /// Adds the two fields that only the configuration tree fills (see ConfigTreeUtis).
    /// </summary>
    class CTreeBranch : TreeBranch
    {
        public string ElementName { get; set; }
        public string Comment { get; set; }
    }

    class FancyTreeUtils 
    {
        public FancyTreeUtils()
        {
        }
        ~FancyTreeUtils()
        {
        }

        /// <summary>
        /// Reads every field unconditionally, so each of Alias, Parent, Value, Unit, InstType,
        /// IOType and DevType must exist. If one is missing, the exception is shown and null is
        /// returned.
        /// </summary>
        public virtual TreeBranch createNewTreeBranch(XmlNode selnotorElm)
        {            
            try
            {
                TreeBranch newTreeBranch = new TreeBranch();

                newTreeBranch.Alias = selnotorElm.SelectSingleNode("Alias").InnerText;
                newTreeBranch.Parent = selnotorElm.SelectSingleNode("Parent").InnerText;
                newTreeBranch.Value = selnotorElm.SelectSingleNode("Value").InnerText;
                newTreeBranch.Unit = selnotorElm.SelectSingleNode("Unit").InnerText;
                newTreeBranch.InstType = selnotorElm.SelectSingleNode("InstType").InnerText;

                // 10/1/17 new to handle this new structure: <IOType><AnalogIn /></IOType> 
                if(selnotorElm.SelectSingleNode("./IOType/AnalogIn") != null)
                    newTreeBranch.IOType = "Analog In";
                else if(selnotorElm.SelectSingleNode("./IOType/AnalogOut") != null)
                    newTreeBranch.IOType = "Analog Out";
                else if(selnotorElm.SelectSingleNode("./IOType/DigitalOut") != null)
                    newTreeBranch.IOType = "Digital Out";
                else
                    newTreeBranch.IOType = selnotorElm.SelectSingleNode("IOType").InnerText;  // earlier than 9/30/17

                // DevType is read after the IOType branch, so a missing DevType still leaves the
                // method returning null.
                newTreeBranch.DevType = selnotorElm.SelectSingleNode("DevType").InnerText;

                return newTreeBranch;
            }
            catch (Exception err)
            {
                MessageBox.Show("Error: createNewTreeBranch() - " + err.Message + "\n" + err.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
        }

        /// <summary>
        /// Fills parentBranch.ChildBranches from xmlChildren in sibling rank order and recurses
        /// into each child's own children. xmlWholeTree must be the document holding all elements,
        /// because child lookups search it globally.
        /// </summary>
        public void addChildBranches(TreeBranch parentBranch, XmlNodeList xmlChildren, 
                                            XmlDocument xmlWholeTree, bool showDisabled, bool showInvis)
        {
            try
            {
                // Children are collected in a new list and assigned only at the end, so if this
                // call throws, parentBranch keeps its previous children.
                List<TreeBranch> vChildBranches = new List<TreeBranch>();
                //  ranked by Sibling element
                SortedDictionary<int, XmlNode> dicRankBySib = XmlDomUtils.RankBySibOrder(
                                                xmlChildren, xmlWholeTree, showDisabled, showInvis);

                // A SortedDictionary enumerates in ascending key order, so ElementAt(j) walks the
                // nodes from lowest rank to highest.
                for (int j = 0; j < dicRankBySib.Count; j++)
                {
                    XmlNode selnotorElm = dicRankBySib.ElementAt(j).Value;
                    // Dispatches to the subclass override when called on a ConfigTreeUtis.
                    TreeBranch childBranch = createNewTreeBranch(selnotorElm);    // virtual method

                    // Example: ElementName Pump1 with both filters on gives //SelnotorElement[Parent
                    // = "Pump1"][Enabled !="false"][Visible !="false"]. In XPath, != is false when
                    // the Enabled or Visible child is absent, so such elements are left out when
                    // filtering.
                    string xqry = "//SelnotorElement[Parent = \"" + selnotorElm.SelectSingleNode("./ElementName").InnerText + "\"]";
                    if (!showDisabled)
                        xqry += "[Enabled !=\"false\"]";
                    if (!showInvis)
                        xqry += "[Visible !=\"false\"]";

                    // The "//" query searches the whole document, so a child is found wherever it
                    // sits in the XML, as long as its Parent text matches.
                    XmlNodeList childElmList = xmlWholeTree.SelectNodes(xqry);

                    // The recursion runs only when children exist, so leaves keep their empty
                    // list. Errors inside a recursive call are caught there, and this loop
                    // continues with the next sibling.
                    if (childElmList != null && childElmList.Count > 0)
                        addChildBranches(childBranch, childElmList, xmlWholeTree, showDisabled, showInvis);

                    vChildBranches.Add(childBranch);
                }
                // Replaces, rather than merges with, any children the parent already had.
                parentBranch.ChildBranches = vChildBranches;
            }
            catch (Exception err)
            {
                MessageBox.Show("Error: AddChildBranches() - " + err.Message + "\n" + err.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
