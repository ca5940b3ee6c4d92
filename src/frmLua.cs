/*
 * Gives the user a window for running Lua against the program's data. It uses one LuaInterface
 * state, made in the constructor, where Get and Set of an OutsideWorldToSelnotor instance are
 * registered as Lua functions. Typed commands go through buttonExec_Click, which stores the
 * command's results in Lua globals and shows them. DoFile commands and the Load button both go to
 * processLuaFile. After a file runs, its global SelnotorIDs table names the ids it changed. Each
 * id is mapped through GlobalClass.SelnotorIdToDomRefs to the XmlDocument that holds it, and the
 * tune and config screens are told to refresh.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using LuaInterface;

namespace Selnotor
{
    public class frmLua : System.Windows.Forms.Form
    {
        /// <summary>
        /// Count of valueN names in luaFuncRetValsList, and the bound of the loop that reads them
        /// back in buttonExec_Click.
        /// </summary>
        private const int legalLuaRetNun = 100;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxLuaCmdandExe;
        private System.Windows.Forms.Button buttonExec;
        private System.Windows.Forms.TextBox textBoxLuaResult;
        private System.Windows.Forms.TextBox textBoxLuaCmd;
        private System.Windows.Forms.Label labelLuaCmd;
        private System.Windows.Forms.GroupBox groupBoxLoadLua;
        private System.Windows.Forms.TextBox textBoxLuaFile;
        private System.Windows.Forms.Label labelLuaFile;
        private System.Windows.Forms.Button buttonLoad;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.GroupBox groupBoxLuaLoad;
        private System.Windows.Forms.ListBox listBoxLuaResults;
        /// <summary>
        /// The single Lua state for this form. Globals set by any command or file stay in it and
        /// are visible to later commands and files.
        /// </summary>
        private LuaInterface.Lua lua;
        private OutsideWorldToSelnotor fromOutside;
        /// <summary>
        /// Comma-separated names "value1, value2, ..., value100", used as the left side of a Lua
        /// multiple assignment so that each value a command returns lands in its own global.
        /// </summary>
        private string luaFuncRetValsList;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLua));
            this.groupBoxLuaCmdandExe = new System.Windows.Forms.GroupBox();
            this.buttonExec = new System.Windows.Forms.Button();
            this.textBoxLuaResult = new System.Windows.Forms.TextBox();
            this.textBoxLuaCmd = new System.Windows.Forms.TextBox();
            this.labelLuaCmd = new System.Windows.Forms.Label();
            this.groupBoxLoadLua = new System.Windows.Forms.GroupBox();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxLuaFile = new System.Windows.Forms.TextBox();
            this.labelLuaFile = new System.Windows.Forms.Label();
            this.groupBoxLuaLoad = new System.Windows.Forms.GroupBox();
            this.listBoxLuaResults = new System.Windows.Forms.ListBox();
            this.groupBoxLuaCmdandExe.SuspendLayout();
            this.groupBoxLoadLua.SuspendLayout();
            this.groupBoxLuaLoad.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLuaCmdandExe
            // 
            this.groupBoxLuaCmdandExe.Controls.Add(this.buttonExec);
            this.groupBoxLuaCmdandExe.Controls.Add(this.textBoxLuaResult);
            this.groupBoxLuaCmdandExe.Controls.Add(this.textBoxLuaCmd);
            this.groupBoxLuaCmdandExe.Controls.Add(this.labelLuaCmd);
            this.groupBoxLuaCmdandExe.Location = new System.Drawing.Point(11, 11);
            this.groupBoxLuaCmdandExe.Name = "groupBoxLuaCmdandExe";
            this.groupBoxLuaCmdandExe.Size = new System.Drawing.Size(291, 87);
            this.groupBoxLuaCmdandExe.TabIndex = 1;
            this.groupBoxLuaCmdandExe.TabStop = false;
            this.groupBoxLuaCmdandExe.Text = "Execute lua command";
            // 
            // buttonExec
            // 
            this.buttonExec.Enabled = false;
            this.buttonExec.Location = new System.Drawing.Point(199, 26);
            this.buttonExec.Name = "buttonExec";
            this.buttonExec.Size = new System.Drawing.Size(75, 23);
            this.buttonExec.TabIndex = 3;
            this.buttonExec.Text = "Execute";
            this.buttonExec.UseVisualStyleBackColor = true;
            this.buttonExec.Click += new System.EventHandler(this.buttonExec_Click);
            // 
            // textBoxLuaResult
            // 
            this.textBoxLuaResult.Location = new System.Drawing.Point(22, 55);
            this.textBoxLuaResult.Name = "textBoxLuaResult";
            this.textBoxLuaResult.ReadOnly = true;
            this.textBoxLuaResult.Size = new System.Drawing.Size(252, 20);
            this.textBoxLuaResult.TabIndex = 0;
            this.textBoxLuaResult.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBoxLuaCmd
            // 
            this.textBoxLuaCmd.Location = new System.Drawing.Point(91, 26);
            this.textBoxLuaCmd.Name = "textBoxLuaCmd";
            this.textBoxLuaCmd.Size = new System.Drawing.Size(100, 20);
            this.textBoxLuaCmd.TabIndex = 2;
            this.textBoxLuaCmd.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxLuaCmd_KeyUp);
            // 
            // labelLuaCmd
            // 
            this.labelLuaCmd.AutoSize = true;
            this.labelLuaCmd.Location = new System.Drawing.Point(17, 29);
            this.labelLuaCmd.Name = "labelLuaCmd";
            this.labelLuaCmd.Size = new System.Drawing.Size(77, 13);
            this.labelLuaCmd.TabIndex = 0;
            this.labelLuaCmd.Text = "Lua command:";
            // 
            // groupBoxLoadLua
            // 
            this.groupBoxLoadLua.Controls.Add(this.buttonLoad);
            this.groupBoxLoadLua.Controls.Add(this.buttonBrowse);
            this.groupBoxLoadLua.Controls.Add(this.textBoxLuaFile);
            this.groupBoxLoadLua.Controls.Add(this.labelLuaFile);
            this.groupBoxLoadLua.Location = new System.Drawing.Point(13, 101);
            this.groupBoxLoadLua.Name = "groupBoxLoadLua";
            this.groupBoxLoadLua.Size = new System.Drawing.Size(286, 88);
            this.groupBoxLoadLua.TabIndex = 4;
            this.groupBoxLoadLua.TabStop = false;
            this.groupBoxLoadLua.Text = "Load lua file";
            // 
            // buttonLoad
            // 
            this.buttonLoad.Enabled = false;
            this.buttonLoad.Location = new System.Drawing.Point(199, 55);
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Size = new System.Drawing.Size(75, 23);
            this.buttonLoad.TabIndex = 7;
            this.buttonLoad.Text = "Load";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(199, 26);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 6;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // textBoxLuaFile
            // 
            this.textBoxLuaFile.Location = new System.Drawing.Point(91, 26);
            this.textBoxLuaFile.Name = "textBoxLuaFile";
            this.textBoxLuaFile.Size = new System.Drawing.Size(100, 20);
            this.textBoxLuaFile.TabIndex = 5;
            this.textBoxLuaFile.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxLuaFile_KeyUp);
            // 
            // labelLuaFile
            // 
            this.labelLuaFile.AutoSize = true;
            this.labelLuaFile.Location = new System.Drawing.Point(17, 29);
            this.labelLuaFile.Name = "labelLuaFile";
            this.labelLuaFile.Size = new System.Drawing.Size(44, 13);
            this.labelLuaFile.TabIndex = 0;
            this.labelLuaFile.Text = "Lua file:";
            // 
            // groupBoxLuaLoad
            // 
            this.groupBoxLuaLoad.Controls.Add(this.listBoxLuaResults);
            this.groupBoxLuaLoad.Location = new System.Drawing.Point(13, 196);
            this.groupBoxLuaLoad.Name = "groupBoxLuaLoad";
            this.groupBoxLuaLoad.Size = new System.Drawing.Size(284, 116);
            this.groupBoxLuaLoad.TabIndex = 8;
            this.groupBoxLuaLoad.TabStop = false;
            this.groupBoxLuaLoad.Text = "Lua file load results:";
            // 
            // listBoxLuaResults
            // 
            this.listBoxLuaResults.FormattingEnabled = true;
            this.listBoxLuaResults.HorizontalScrollbar = true;
            this.listBoxLuaResults.Location = new System.Drawing.Point(11, 18);
            this.listBoxLuaResults.Name = "listBoxLuaResults";
            this.listBoxLuaResults.Size = new System.Drawing.Size(266, 95);
            this.listBoxLuaResults.TabIndex = 9;
            // 
            // frmLua
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(316, 325);
            this.Controls.Add(this.groupBoxLuaLoad);
            this.Controls.Add(this.groupBoxLoadLua);
            this.Controls.Add(this.groupBoxLuaCmdandExe);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmLua";
            this.Text = "Selnotor Lua";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLua_FormClosing);
            this.groupBoxLuaCmdandExe.ResumeLayout(false);
            this.groupBoxLuaCmdandExe.PerformLayout();
            this.groupBoxLoadLua.ResumeLayout(false);
            this.groupBoxLoadLua.PerformLayout();
            this.groupBoxLuaLoad.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Any failure during setup is shown in a message box instead of being thrown to the
        /// caller.
        /// </summary>
        public frmLua()
        {
            try
            {
                InitializeComponent();

                luaFuncRetValsList = "value1";
                // Starting from "value1", each pass appends ", valueN" for N from 2 to
                // legalLuaRetNun, giving "value1, value2, ..., value100".
                for (int i = 2; i <= legalLuaRetNun; i++)
                    luaFuncRetValsList += ", value" + i.ToString();

                lua = new LuaInterface.Lua();

                fromOutside = new OutsideWorldToSelnotor();

                // Expose the functions.
                lua.RegisterFunction("Get", fromOutside, fromOutside.GetType().GetMethod("Get"));
                // Both functions are bound to the same fromOutside instance, so Lua calls to Get
                // and Set act on that one object. GetMethod looks the method up by name.
                lua.RegisterFunction("Set", fromOutside, fromOutside.GetType().GetMethod("Set"));
            }
            catch (System.Exception error)
            {
                MessageBox.Show(this, "Error VerifyQuad(): " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// For each key of the script's SelnotorIDs table whose mapped document is domToCheck, this
        /// tells the tune screen that the id changed. Keys must convert to int. A non-numeric key
        /// throws, which ends the loop and is reported in a message box.
        /// </summary>
        private void modifyTuneValsChangedByLua(XmlDocument domToCheck)
        {
            try
            {
                LuaTable ht = lua.GetTable("SelnotorIDs");
                if (ht == null)
                    return;

                XmlDocument xmlLuaElmDom = null;
                foreach (DictionaryEntry de in ht)
                {
                    GlobalClass.SelnotorIdToDomRefs.TryGetValue(Convert.ToInt32(de.Key), out xmlLuaElmDom);
                    // The == is a reference comparison on XmlDocument, so an id matches only when
                    // its mapped document is the very same object as domToCheck.
                    if ((xmlLuaElmDom != null) && (xmlLuaElmDom == domToCheck))
                    {
                        GlobalClass.DlgMain.dlgTune.OnSomeOneChangedGlobalTune(de.Key.ToString());
                    }
                }
            }
            catch (System.Exception error)
            {
                MessageBox.Show(this, "Error: modifyTuneValsChangedByLua() - " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true as soon as any key in SelnotorIDs maps to domToCheck. Returns false when
        /// the table is absent, when no key matches, or after reporting an exception such as a key
        /// that won't convert to int.
        /// </summary>
        private bool luaScriptChangedSelnotorElmInDom(XmlDocument domToCheck)
        {
            try
            {
                LuaTable ht = lua.GetTable("SelnotorIDs");
                if (ht == null)
                    return false;

                XmlDocument xmlLuaElmDom = null;
                foreach (DictionaryEntry de in ht)
                {
                    GlobalClass.SelnotorIdToDomRefs.TryGetValue(Convert.ToInt32(de.Key), out xmlLuaElmDom);
                    if ((xmlLuaElmDom != null) && (xmlLuaElmDom == domToCheck))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (System.Exception error)
            {
                MessageBox.Show(this, "Error: luaScriptChangedTune() - " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        /// <summary>
        /// Runs the file, then requires it to define a global table SelnotorIDs listing the ids it
        /// changed. Without that table nothing is pushed to the screens.
        /// </summary>
        private void processLuaFile(string luaFileName)
        {
            try
            {
                // Runs the file in the shared state. Because that state persists, a SelnotorIDs
                // table left by an earlier file or command still counts if this file does not
                // define one.
                lua.DoFile(luaFileName);

                LuaTable ht = lua.GetTable("SelnotorIDs");
                if (ht == null)
                {
                    Console.Beep();
                    MessageBox.Show(this, "Lua table 'SelnotorIDs' was not found.\n\n\tThe lua file will not be loaded into memory...", "Selnotor",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Lists each entry as "key = value" in the order the table enumerates.
                // buttonLoad_Click clears the list first, but the DoFile command path does not.
                foreach (DictionaryEntry de in lua.GetTable("SelnotorIDs"))
                    listBoxLuaResults.Items.Add(de.Key + " = " + de.Value);

                // The tune screen is notified once per matching id. The config screen is refreshed
                // once, as a whole, if any id belongs to the config document.
                modifyTuneValsChangedByLua(GlobalClass.XmlWrkTuneDoc);
                if (luaScriptChangedSelnotorElmInDom(GlobalClass.XmlWrkCfgOnlyDoc))
                    GlobalClass.DlgMain.dlgConfig.OnSomeOneChangedGlobalCfg();
            }
            catch (System.Exception error)
            {
                MessageBox.Show(this, "Error processLuaFile(): " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textBoxLuaCmd_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Execute is enabled only while the box holds non-whitespace text. Enter then runs
                // the command directly, passing null EventArgs, which buttonExec_Click does not
                // use.
                if (textBoxLuaCmd.Text.Trim().Length != 0)
                {
                    textBoxLuaResult.Clear();
                    buttonExec.Enabled = true;
                    if (e.KeyCode == Keys.Enter)
                        buttonExec_Click(sender, null);
                }
                else
                    buttonExec.Enabled = false;

            }
            catch (System.Exception error)
            {
                MessageBox.Show(this, "Error textBoxLuaCmd_KeyUp(): " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonExec_Click(object sender, EventArgs e)
        {
            try
            {
                // Commands starting with Get or Set have their result stored in the global value
                // and cast to string. A result of another type makes the cast throw, which is
                // reported by the general handler below.
                if (textBoxLuaCmd.Text.StartsWith("Get"))
                {
                    lua.DoString("value = " + textBoxLuaCmd.Text);
                    textBoxLuaResult.Text = (string)lua["value"];
                }
                else if (textBoxLuaCmd.Text.StartsWith("Set"))
                {
                    lua.DoString("value = " + textBoxLuaCmd.Text);
                    textBoxLuaResult.Text = (string)lua["value"];
                }
                else if (textBoxLuaCmd.Text.StartsWith("DoFile"))
                {
                    string cmdStr = textBoxLuaCmd.Text.Trim();
                    // Takes the text between the first "(" and the first ")". For "DoFile(a.lua)",
                    // i = 7, j = 11, k = 5 and the path is "a.lua". The text is passed unchanged,
                    // with no unquoting. Without a ")", k goes negative and Substring throws.
                    int i = cmdStr.IndexOf("(") + 1;
                    int j = cmdStr.IndexOf(")") - 1;
                    int k = j - i + 1;
                    cmdStr = cmdStr.Substring(i, k);
                    processLuaFile(cmdStr);
                    textBoxLuaResult.Clear();
                    string originalVal = (string)lua["originalVal"];
                }
                else
                {
                    // Any other command runs as "value1, ..., value100 = <command>". Lua sets
                    // names beyond the returned values to nil, so no value from an earlier command
                    // is carried into this result.
                    lua.DoString(luaFuncRetValsList + " = " + textBoxLuaCmd.Text);
                    string retVals = "";
                    // Joins the returned values up to the first nil. For example, a command
                    // returning 3 and 4 displays "3, 4".
                    for (int i = 1; i < legalLuaRetNun; i++)
                    {
                        string  varName = "value" + i.ToString();
                        if (lua[varName] == null)
                            break;
                        if (i > 1)
                            retVals += ", ";
                        retVals += lua[varName].ToString();
                    }
                    textBoxLuaResult.Text = retVals;
                }
            }
            catch (LuaInterface.LuaException error)
            {
                MessageBox.Show(this, "Lua Error: buttonExec_Clickg() - " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Exception error)
            {
                MessageBox.Show(this, "Error: buttonExec_Clickg() - " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDlg = new OpenFileDialog();
                string defaultDir = "";
                // With no DataDir set, the start folder is derived from the config path.
                // "C:\App\Config\x.cfg" is cut before "Config" to give "C:\App\", and "Data" is
                // appended to give "C:\App\Data". If the path has no "Config", Substring throws
                // and the error is reported below.
                if (GlobalClass.DataDir == null)
                {
                    int ndxStart = GlobalClass.caConfigFilePathName.IndexOf("Config");
                    defaultDir = GlobalClass.caConfigFilePathName.Substring(0, ndxStart);
                    defaultDir += "Data";
                 }
                else
                    defaultDir = GlobalClass.DataDir;
                openFileDlg.InitialDirectory = defaultDir;
                openFileDlg.DefaultExt = ".lua";
                openFileDlg.Filter = "Lua files (*.lua)|*.lua|Lua files (*.lua)|*.lua|All files (*.*)|*.*";
                if (openFileDlg.ShowDialog() == DialogResult.OK)
                {
                    // A file picked here enables Load without any typing in the box, so
                    // textBoxLuaFile_KeyUp is not needed to enable it.
                    textBoxLuaFile.Text = openFileDlg.FileName;
                    buttonLoad.Enabled = true;
                }
            }
            catch (System.Exception error)
            {
                MessageBox.Show(this, "Error: buttonBrowse_Click() - " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textBoxLuaFile_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Same rule as the command box: Load is enabled only for non-whitespace text, and
                // Enter loads at once.
                if (textBoxLuaFile.Text.Trim().Length != 0)
                {
                    buttonLoad.Enabled = true;
                    if (e.KeyCode == Keys.Enter)
                        buttonLoad_Click(sender, null);
                }
                else
                    buttonLoad.Enabled = false;

            }
            catch (System.Exception error)
            {
                MessageBox.Show(this, "Error: textBoxLuaFile_KeyUp() - " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks the path before running, so a missing file produces an information
                // message instead of a Lua error.
                if (!File.Exists(textBoxLuaFile.Text))
                {
                    Console.Beep();
                    MessageBox.Show(this, "The file " + textBoxLuaFile.Text + " does not exist.", "Selnotor",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Clears the previous results so the list shows only this file's SelnotorIDs
                // entries. processLuaFile reports its own errors.
                listBoxLuaResults.Items.Clear();
                processLuaFile(textBoxLuaFile.Text);
            }
            catch (LuaInterface.LuaException error)
            {
                MessageBox.Show(this, "Lua Error: buttonExec_Clickg() - " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Exception error)
            {
                MessageBox.Show(this, "Error: buttonExec_Clickg() - " + error.Message + "\n" + error.StackTrace, "Selnotor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void frmLua_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels the close and hides the form instead. The form, and its Lua state with all
            // loaded globals, stay alive and can be shown again.
            this.Visible = false;
            e.Cancel = true;
        }
    }
}
