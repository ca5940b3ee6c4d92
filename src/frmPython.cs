/*
 * Hosts IronPython in a window: the user either types one Python command or picks a .py file, and
 * both run in one script scope created once in the constructor. Before each run, Set and Get
 * delegates bound to one OutsideWorldToSelnotor instance are placed into that scope, so scripts
 * can read and write elements by integer id. Names a loaded file defines stay in the scope and can
 * be used by later commands. The Execute and Load buttons start disabled; the KeyUp handlers
 * enable them while their text box holds non-blank text, and Enter triggers the matching click
 * handler. Text a loaded file prints is captured and listed line by line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.DAQmx;
using System.IO;
using LuaInterface;
using Microsoft.Scripting.Hosting;
using IronPython;

namespace Selnotor
{
    public class frmPython : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxPythonLoad;
        private System.Windows.Forms.ListBox listBoxPythonResults;
        private System.Windows.Forms.GroupBox groupBoxLoadPy;
        private System.Windows.Forms.Button buttonLoad;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textBoxPythonFile;
        private System.Windows.Forms.Label labelPythonFile;
        private System.Windows.Forms.GroupBox groupBoxPyCmdandExe;
        private System.Windows.Forms.Button buttonExec;
        private System.Windows.Forms.TextBox textBoxLuaResult;
        private System.Windows.Forms.TextBox textBoxPythonCmd;
        private System.Windows.Forms.Label labelPythonCmd;
        /// <summary>
        /// Target object of the Get and Set delegates handed to scripts; one instance serves every
        /// run of this form.
        /// </summary>
        private OutsideWorldToSelnotor fromOutside;
        private ScriptRuntime pyRunTm;
        /// <summary>
        /// Signature a script sees as Get(id): takes an element id and returns its value as a
        /// string.
        /// </summary>
        public delegate string PythonGet(int elmId);        //Python Get
        /// <summary>
        /// Signature a script sees as Set(id, value); the string it returns is passed back to the
        /// script.
        /// </summary>
        public delegate string PythonSet(int elmId, string value);  // Python Set
        private readonly ScriptEngine pyEngine;
        /// <summary>
        /// Created once, so variables and functions survive between commands and file loads until
        /// the form is closed.
        /// </summary>
        private readonly ScriptScope pyScope;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxPythonLoad = new System.Windows.Forms.GroupBox();
            this.listBoxPythonResults = new System.Windows.Forms.ListBox();
            this.groupBoxLoadPy = new System.Windows.Forms.GroupBox();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxPythonFile = new System.Windows.Forms.TextBox();
            this.labelPythonFile = new System.Windows.Forms.Label();
            this.groupBoxPyCmdandExe = new System.Windows.Forms.GroupBox();
            this.buttonExec = new System.Windows.Forms.Button();
            this.textBoxLuaResult = new System.Windows.Forms.TextBox();
            this.textBoxPythonCmd = new System.Windows.Forms.TextBox();
            this.labelPythonCmd = new System.Windows.Forms.Label();
            this.groupBoxPythonLoad.SuspendLayout();
            this.groupBoxLoadPy.SuspendLayout();
            this.groupBoxPyCmdandExe.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxPythonLoad
            // 
            this.groupBoxPythonLoad.Controls.Add(this.listBoxPythonResults);
            this.groupBoxPythonLoad.Location = new System.Drawing.Point(-1, 191);
            this.groupBoxPythonLoad.Name = "groupBoxPythonLoad";
            this.groupBoxPythonLoad.Size = new System.Drawing.Size(305, 116);
            this.groupBoxPythonLoad.TabIndex = 11;
            this.groupBoxPythonLoad.TabStop = false;
            this.groupBoxPythonLoad.Text = "Python file load results:";
            // 
            // listBoxPythonResults
            // 
            this.listBoxPythonResults.FormattingEnabled = true;
            this.listBoxPythonResults.HorizontalScrollbar = true;
            this.listBoxPythonResults.Location = new System.Drawing.Point(11, 18);
            this.listBoxPythonResults.Name = "listBoxPythonResults";
            this.listBoxPythonResults.Size = new System.Drawing.Size(288, 95);
            this.listBoxPythonResults.TabIndex = 9;
            // 
            // groupBoxLoadPy
            // 
            this.groupBoxLoadPy.Controls.Add(this.buttonLoad);
            this.groupBoxLoadPy.Controls.Add(this.buttonBrowse);
            this.groupBoxLoadPy.Controls.Add(this.textBoxPythonFile);
            this.groupBoxLoadPy.Controls.Add(this.labelPythonFile);
            this.groupBoxLoadPy.Location = new System.Drawing.Point(-1, 96);
            this.groupBoxLoadPy.Name = "groupBoxLoadPy";
            this.groupBoxLoadPy.Size = new System.Drawing.Size(307, 88);
            this.groupBoxLoadPy.TabIndex = 10;
            this.groupBoxLoadPy.TabStop = false;
            this.groupBoxLoadPy.Text = "Load python file";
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
            // textBoxPythonFile
            // 
            this.textBoxPythonFile.Location = new System.Drawing.Point(91, 26);
            this.textBoxPythonFile.Name = "textBoxPythonFile";
            this.textBoxPythonFile.Size = new System.Drawing.Size(100, 20);
            this.textBoxPythonFile.TabIndex = 5;
            this.textBoxPythonFile.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxPythonFile_KeyUp);
            // 
            // labelPythonFile
            // 
            this.labelPythonFile.AutoSize = true;
            this.labelPythonFile.Location = new System.Drawing.Point(17, 29);
            this.labelPythonFile.Name = "labelPythonFile";
            this.labelPythonFile.Size = new System.Drawing.Size(59, 13);
            this.labelPythonFile.TabIndex = 0;
            this.labelPythonFile.Text = "Python file:";
            // 
            // groupBoxPyCmdandExe
            // 
            this.groupBoxPyCmdandExe.Controls.Add(this.buttonExec);
            this.groupBoxPyCmdandExe.Controls.Add(this.textBoxLuaResult);
            this.groupBoxPyCmdandExe.Controls.Add(this.textBoxPythonCmd);
            this.groupBoxPyCmdandExe.Controls.Add(this.labelPythonCmd);
            this.groupBoxPyCmdandExe.Location = new System.Drawing.Point(-3, 6);
            this.groupBoxPyCmdandExe.Name = "groupBoxPyCmdandExe";
            this.groupBoxPyCmdandExe.Size = new System.Drawing.Size(312, 87);
            this.groupBoxPyCmdandExe.TabIndex = 9;
            this.groupBoxPyCmdandExe.TabStop = false;
            this.groupBoxPyCmdandExe.Text = "Execute python command";
            // 
            // buttonExec
            // 
            this.buttonExec.Enabled = false;
            this.buttonExec.Location = new System.Drawing.Point(227, 26);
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
            this.textBoxLuaResult.Size = new System.Drawing.Size(284, 20);
            this.textBoxLuaResult.TabIndex = 0;
            this.textBoxLuaResult.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBoxPythonCmd
            // 
            this.textBoxPythonCmd.AcceptsReturn = true;
            this.textBoxPythonCmd.Location = new System.Drawing.Point(110, 26);
            this.textBoxPythonCmd.Name = "textBoxPythonCmd";
            this.textBoxPythonCmd.Size = new System.Drawing.Size(111, 20);
            this.textBoxPythonCmd.TabIndex = 2;
            this.textBoxPythonCmd.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxPythonCmd_KeyUp);
            // 
            // labelPythonCmd
            // 
            this.labelPythonCmd.AutoSize = true;
            this.labelPythonCmd.Location = new System.Drawing.Point(17, 29);
            this.labelPythonCmd.Name = "labelPythonCmd";
            this.labelPythonCmd.Size = new System.Drawing.Size(92, 13);
            this.labelPythonCmd.TabIndex = 0;
            this.labelPythonCmd.Text = "Python command:";
            // 
            // frmPython
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(315, 312);
            this.Controls.Add(this.groupBoxPythonLoad);
            this.Controls.Add(this.groupBoxLoadPy);
            this.Controls.Add(this.groupBoxPyCmdandExe);
            this.Name = "frmPython";
            this.Text = "Selnotor Python";
            this.groupBoxPythonLoad.ResumeLayout(false);
            this.groupBoxLoadPy.ResumeLayout(false);
            this.groupBoxLoadPy.PerformLayout();
            this.groupBoxPyCmdandExe.ResumeLayout(false);
            this.groupBoxPyCmdandExe.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public frmPython()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Created before the scope is used, so the delegates bound in the click handlers
            // always have a target.
            fromOutside = new OutsideWorldToSelnotor();       // python's callbacks

            pyRunTm = IronPython.Hosting.Python.CreateRuntime();
            pyEngine = IronPython.Hosting.Python.CreateEngine();
            pyScope = pyEngine.CreateScope();

        }

        

        ////////////////////////////////////////////////////////////////////
        private void textBoxPythonCmd_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Trim makes whitespace-only text count as empty, which disables Execute.
                if (textBoxPythonCmd.Text.Trim().Length != 0)
                {
                    // Clears the previous result as soon as the command is edited, so a shown
                    // result always belongs to the current text.
                    textBoxLuaResult.Clear();
                    buttonExec.Enabled = true;

                    if (e.KeyCode == Keys.Return)
                    {
                        // Called directly with null event arguments, which buttonExec_Click does
                        // not use.
                        this.buttonExec_Click(sender, null);
                    }
                }
                else
                    buttonExec.Enabled = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error textBoxPythonCmd_KeyUp(): " + err.Message + "\n" + err.StackTrace,
                            "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void buttonExec_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same shared scope and bindings as buttonLoad_Click; an expression's value is shown.
                pyScope.SetVariable("Set", new PythonSet(fromOutside.Set));
                pyScope.SetVariable("Get", new PythonGet(fromOutside.Get));
                // Runs the text in the shared scope. An expression yields its value, and a null
                // result is shown as empty text.
                object result = pyEngine.Execute(textBoxPythonCmd.Text, pyScope);
                textBoxLuaResult.Text = (result == null) ? "" : result.ToString();
            }
            catch (Exception err)
            {
                // Python syntax and runtime errors arrive here as exceptions; the previous result
                // box was already cleared on typing.
                MessageBox.Show(this, "Error: buttonExec_Click() - " + err.Message + "\n" + err.StackTrace,
                            "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        ////////////////////////////////////////////////////////////////////
        private void textBoxPythonFile_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Same rule as the command box: blank or whitespace-only text disables Load.
                if (textBoxPythonFile.Text.Trim().Length != 0)
                {
                    buttonLoad.Enabled = true;
                    if (e.KeyCode == Keys.Return)
                    {
                        // Load
                        this.buttonLoad_Click(sender, null);
                    }
                }
                else
                    buttonLoad.Enabled = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: textBoxPythonFile_KeyUp() - " + err.Message + "\n" + err.StackTrace,
                            "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void buttonBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                string dataDir = "";
                // Without DataDir, the folder is built from the config path: the text before the
                // first "Config" plus "Data", e.g. C:\Selnotor\Config\a.xml gives C:\Selnotor\Data.
                if (GlobalClass.DataDir == null)       // 10/15/18 change output to DataDir in XML
                {
                    // IndexOf is case-sensitive and finds the first "Config"; if none is present
                    // it returns -1, Substring throws, and the catch below shows the error.
                    int indx = GlobalClass.caConfigFilePathName.IndexOf(@"Config");
                    dataDir = GlobalClass.caConfigFilePathName.Substring(0, indx);
                    dataDir += @"Data";
                }
                else
                    dataDir = GlobalClass.DataDir;
                ofd.InitialDirectory = dataDir;

                ofd.DefaultExt = ".py";
                ofd.Filter = "Python files (*.py)|*.py|Lua files (*.py)|*.py|All files (*.*)|*.*";

                // Cancelling leaves the file text box and Load button as they were.
                if (ofd.ShowDialog() != DialogResult.OK)
                    return;

                // Setting Text from code raises no KeyUp, so Load is enabled explicitly on the
                // next line.
                textBoxPythonFile.Text = ofd.FileName;
                buttonLoad.Enabled = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: buttonBrowse_Click() - " + err.Message + "\n" + err.StackTrace,
                            "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void buttonLoad_Click(object sender, System.EventArgs e)
        {
            
            try
            {
                // check file existence
                if (!File.Exists(textBoxPythonFile.Text))
                {
                    // A missing file returns here, before the earlier load results are cleared.
                    Console.Beep();
                    MessageBox.Show(this, "The file " + textBoxPythonFile.Text + " does not exist.", "Selnotor",
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Cleared before the run, so the list shows only output from this load.
                listBoxPythonResults.Items.Clear();

                // Delegates are rebound on every load, so Set and Get are restored even if an
                // earlier script reassigned those names in the shared scope.
                PythonSet pset = new PythonSet(fromOutside.Set);
                PythonGet pget = new PythonGet(fromOutside.Get);



                pyScope.SetVariable("Set", pset);
                pyScope.SetVariable("Get", pget);

                // Script errors, syntax or runtime, surface as exceptions and end up in the
                // message box below. What the script prints is listed as its load results.
                MemoryStream output = new MemoryStream();
                // A fresh stream per load keeps earlier output out of this load's results.
                pyEngine.Runtime.IO.SetOutput(output, System.Text.Encoding.UTF8);
                // pyScope.Engine is pyEngine, so the file runs in the same scope as typed
                // commands.
                pyScope.Engine.ExecuteFile(textBoxPythonFile.Text, pyScope);
                // Splitting on both '\r' and '\n' with empty entries removed keeps Windows line
                // endings from adding blank rows: "a\r\nb\r\n" gives "a" and "b". If the script
                // throws, control skips this line and nothing is listed.
                listBoxPythonResults.Items.AddRange(System.Text.Encoding.UTF8.GetString(output.ToArray()).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));


            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: buttonExec_Clickg() - " + err.Message + "\n" + err.StackTrace,
                            "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        
        }
    }

}
