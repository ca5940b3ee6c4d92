/*
 * Builds the configuration-tree node for one SelnotorElement XML node by overriding the base
 * builder, so FancyTreeUtils.addChildBranches produces CTreeBranch objects when run on a
 * ConfigTreeUtis. An element whose Parent text is "root" gets empty Alias, Value, Unit and
 * Comment, and those children are never looked up. IOType comes from the name of a marker child
 * element when one is present, otherwise from its text. The file also holds a small EventArgs type
 * that carries one string.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace Selnotor
{
    class ConfigTreeUtis : FancyTreeUtils 
    {
        public ConfigTreeUtis()
        {
            
        }
        ~ConfigTreeUtis()
        {
          
        }
        public override TreeBranch createNewTreeBranch(XmlNode selnotorElm)
        {
            try
            {
                CTreeBranch newTreeBranch = new CTreeBranch();

                // Parent is read first because it decides whether Alias, Value, Unit and Comment
                // are read at all, so a root element may lack them without failing.
                string sParent = selnotorElm.SelectSingleNode("Parent").InnerText;
                newTreeBranch.Alias = (sParent == "root") ? "" : selnotorElm.SelectSingleNode("Alias").InnerText;
                newTreeBranch.Parent = sParent;
                newTreeBranch.Value = (sParent == "root") ? "" : selnotorElm.SelectSingleNode("Value").InnerText;
                newTreeBranch.Unit = (sParent == "root") ? "" : selnotorElm.SelectSingleNode("Unit").InnerText;
                newTreeBranch.InstType = selnotorElm.SelectSingleNode("InstType").InnerText;

                XmlNode ioType = selnotorElm.SelectSingleNode("IOType");
                // Checked in the order AnalogOut, AnalogIn, DigitalOut, so if several markers are
                // present the first match wins. A missing IOType element leaves ioType null, and
                // this call then throws into the catch below.
                if (ioType.SelectSingleNode("./AnalogOut") != null)
                    newTreeBranch.IOType = "Analog Out";
                else if (ioType.SelectSingleNode("./AnalogIn") != null)
                    newTreeBranch.IOType = "Analog In";
                else if (ioType.SelectSingleNode("./DigitalOut") != null)
                    newTreeBranch.IOType = "Digital Out";
                else
                    newTreeBranch.IOType = ioType.InnerText;                    // earlier than 5/26/18

                newTreeBranch.DevType = selnotorElm.SelectSingleNode("DevType").InnerText;

                string elmName = selnotorElm.SelectSingleNode("ElementName").InnerText;
                // Only the exact spellings "config" and "Config" map to "Configuration only";
                // "CONFIG", for example, passes through unchanged.
                newTreeBranch.ElementName = (elmName == "config" || elmName == "Config") ?
                    "Configuration only" : selnotorElm.SelectSingleNode("ElementName").InnerText;
                newTreeBranch.Comment = (sParent == "root") ? "" : selnotorElm.SelectSingleNode("Comment").InnerText;

                return newTreeBranch;
            }
            catch (Exception err)
            {
                // Any required child that is missing (for a non-root element: Alias, Value, Unit,
                // InstType, IOType, DevType, ElementName, Comment) makes SelectSingleNode return
                // null and InnerText throw. The error is then shown and the caller receives null.
                MessageBox.Show("Error: createNewTreeBranch() - " + err.Message + "\n" + err.StackTrace,
                    "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
        }
    }

    /// <summary>
    /// Event data carrying a single string in the public StringValue field.
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        public string StringValue;
        public StringEventArgs(string s) { StringValue = s; }
    }
}
