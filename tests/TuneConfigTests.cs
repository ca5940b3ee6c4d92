/*
 * Drives the tune and configuration dialogs of the running program through their own controls,
 * private fields and handlers, and checks the working XML documents, the tree lists and the files
 * the dialogs write. Ui finds private members by reflection, opens cell editors with simulated
 * double-clicks and answers file dialogs from the test thread. SavedState snapshots the shared
 * documents and paths on entry and reloads them on Dispose, so the next test sees them as they
 * were. Each test opens its dialog from the main menu and runs most steps inside p.Ui. Each test
 * also ends by checking what TakeBoxes returns: it must be empty unless a message is expected.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BrightIdeasSoftware;
using DoubleSpin;
using Xunit;

namespace Selnotor.Tests
{
    /// <summary>Reaches the dialogs' own controls and handlers, and drives their tree lists as the user does.</summary>
    static class Ui
    {
        /// <summary>
        /// Instance members of any visibility; static fields are not reached through these helpers.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(object o, string name)
        {
            // Walks up the base types with DeclaredOnly because GetField on a derived type does
            // not return a base class's private fields; the first declaring type found wins, so a
            // derived field hides a base field of the same name.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
            }
            // Reached only when no type in the chain declares the field; the exception names the
            // runtime type and the field.
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>
        /// Looks the field up on the runtime type only, without the base-type walk that Get does.
        /// </summary>
        public static void Set(object o, string name, object value) { o.GetType().GetField(name, All).SetValue(o, value); }

        public static object Call(object o, string name, params object[] args)
        {
            // Overloads are told apart by name and parameter count alone; First throws
            // InvalidOperationException when none matches.
            MethodInfo m = o.GetType().GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            // Unwraps TargetInvocationException so an assertion sees the exception the invoked
            // method threw rather than the reflection wrapper.
            try { return m.Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static void Menu(frmMain main, string text)
        {
            // Flattens the first level of each top menu's drop-down items; items nested deeper are
            // not searched.
            ToolStripMenuItem[] items = main.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                .SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).ToArray();
            // Ampersands are stripped so mnemonic markers do not break the match, and StartsWith
            // lets a test pass a prefix such as "Tune"; the first match in menu order is clicked.
            items.First(i => i.Text.Replace("&", "").StartsWith(text)).PerformClick();
        }

        public static OLVListItem Row(ObjectListView list, string name)
        {
            // Matches the first column's shown text exactly, so a row whose shown name changed is
            // found only by the new text; First throws when no row shows it.
            return list.Items.Cast<OLVListItem>().First(i => i.SubItems[0].Text == name);
        }

        public static string Cell(ObjectListView list, string row, int col) { return Row(list, row).SubItems[col].Text; }

        /// <summary>Selects the row and double-clicks the cell; returns the editor the list shows.</summary>
        public static Control EditCell(ObjectListView list, string row, int col)
        {
            OLVListItem item = Row(list, row);
            item.Selected = true;
            // The click lands 4 pixels into the row plus the widths of the columns left of col, at
            // the row's vertical middle; for example, for col 2 with columns 150 and 80 pixels
            // wide, x = b.X + 234, which falls inside the third column.
            Rectangle b = item.GetBounds(ItemBoundsPortion.Entire);
            int x = b.X + 4;
            for (int i = 0; i < col; i++) x += list.Columns[i].Width;
            // Calling the protected handler directly runs the list's double-click logic without a
            // real mouse; the click count of 2 marks it as a double-click.
            Call(list, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, x, b.Y + b.Height / 2, 0));
            // The list keeps the running edit in its private editArgs field; null there means no
            // editor opened, and null is returned.
            CellEditEventArgs edit = Get<CellEditEventArgs>(list, "editArgs");
            return edit == null ? null : edit.Control;
        }

        /// <summary>
        /// Sends Enter through ProcessDialogKey, as a key press would; the tests use it to commit
        /// the open cell editor.
        /// </summary>
        public static void Enter(ObjectListView list) { Call(list, "ProcessDialogKey", Keys.Enter); }

        /// <summary>One click on a spin bar's up arrow: a step and an EndScroll.</summary>
        public static void SpinUp(ScrollBar bar)
        {
            // A vertical scroll bar's up arrow sends SmallDecrement, so this is an up click, and
            // the EndScroll that follows completes the click as a real press does.
            Call(bar, "OnScroll", new ScrollEventArgs(ScrollEventType.SmallDecrement, 0, 0));
            Call(bar, "OnScroll", new ScrollEventArgs(ScrollEventType.EndScroll, 0, 0));
        }

        /// <summary>Runs open on the UI thread and answers the file dialog it shows with path, typed into the name box.</summary>
        public static void ChooseFile(ProgramFixture p, Action open, string path)
        {
            // BeginInvoke returns at once, so this thread stays free to find and answer the modal
            // file dialog that open shows on the UI thread.
            IAsyncResult done = p.Main.BeginInvoke(open);
            FileDialog dialog = null;
            // Looks for a visible form whose type is named DialogForm and takes the FileDialog
            // from its owner field, for up to 10 seconds; dialog is assigned inside the predicate
            // so the instance found is kept.
            Assert.True(p.WaitFor(() => (dialog = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "DialogForm")
                .Select(f => Get<FileDialog>(f, "owner")).FirstOrDefault()) != null, 10000), "no file dialog shown");
            // Typing into the name box and clicking the open/save button copies what a user does,
            // so the dialog's own path handling runs.
            p.Ui(() =>
            {
                Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Get<Button>(dialog, "openSaveButton").PerformClick();
            });
            // Waits up to 10 seconds for open to finish on the UI thread, which includes the work
            // it does after the dialog closes.
            Assert.True(done.AsyncWaitHandle.WaitOne(10000));
        }

        public static string Value(XmlDocument doc, string id, string field = "Value")
        {
            // The XPath finds the SelnotorElement whose ElementID child equals id and reads its
            // field child. field may be a nested path such as IOType/AnalogOut/Increment. A
            // missing node makes SelectSingleNode return null, so InnerText throws
            // NullReferenceException.
            return doc.SelectSingleNode("//SelnotorElement[ElementID=\"" + id + "\"]/" + field).InnerText;
        }
    }

    /// <summary>Keeps the documents, the tune and configuration paths and the dialogs' trees, and puts them back.</summary>
    sealed class SavedState : IDisposable
    {
        readonly ProgramFixture p;
        /// <summary>
        /// Snapshot taken by the constructor: the three documents as XML text and the two current
        /// paths.
        /// </summary>
        string tune, cfgOnly, cfg, tunePath, cfgPath;

        public SavedState(ProgramFixture p)
        {
            this.p = p;
            // Read on the UI thread through p.Ui, the thread on which the dialogs change these
            // globals.
            p.Ui(() => { tune = GlobalClass.XmlWrkTuneDoc.OuterXml; cfgOnly = GlobalClass.XmlWrkCfgOnlyDoc.OuterXml; cfg = GlobalClass.XmlConfigDoc.OuterXml; tunePath = GlobalClass.caTunePathName; cfgPath = GlobalClass.caConfigFilePathName; });
        }

        public void Dispose()
        {
            p.Ui(() =>
            {
                frmTuneDlg tuneDlg = p.Main.dlgTune;
                Form edit = Ui.Get<Form>(tuneDlg, "dlgEditTuneCfg");
                // An edit form left open by a test is closed before the documents are replaced;
                // one never created or already disposed is skipped.
                if (edit != null && !edit.IsDisposed) edit.Close();
                GlobalClass.XmlWrkTuneDoc.LoadXml(tune);
                GlobalClass.XmlWrkCfgOnlyDoc.LoadXml(cfgOnly);
                GlobalClass.XmlConfigDoc.LoadXml(cfg);
                // Trailing '\0' characters are trimmed, as the tests also do whenever they compare
                // these paths.
                GlobalClass.caTunePathName = tunePath.TrimEnd('\0');
                GlobalClass.caConfigFilePathName = cfgPath.TrimEnd('\0');
                // Both view flags are reset before RedrawTreeNoSaving, so the tree is rebuilt with
                // them off after a test such as the Advanced Features one has changed them.
                Ui.Set(tuneDlg, "showDisabled", false);
                Ui.Set(tuneDlg, "showInvis", false);
                tuneDlg.RedrawTreeNoSaving();
                // Cleared after the redraw, so the restored tune does not count as an unsaved
                // change, whatever the redraw did to the flag.
                Ui.Set(tuneDlg, "tuneChanged", false);
                // Puts the restored path back into the dialog's file name, undoing what a Save As
                // or Load set there.
                Ui.Call(tuneDlg, "setEditingFileName", GlobalClass.caTunePathName);
                // The configuration tree is rebuilt from the reloaded document, and Apply is
                // disabled so no change stays pending.
                Ui.Call(p.Main.dlgConfig, "createConfigTree");
                Ui.Get<Button>(p.Main.dlgConfig, "buttonApply").Enabled = false;
                // Both dialogs are hidden, so the next test opens them again from the menu.
                tuneDlg.Visible = p.Main.dlgConfig.Visible = false;
            });
        }
    }

    /// <summary>
    /// Tests in the same xUnit collection run one after another, so these never overlap others that
    /// drive the same program and globals.
    /// </summary>
    [Collection("Program")]
    public class TuneConfigTests
    {
        readonly ProgramFixture p;
        public TuneConfigTests(ProgramFixture p) { this.p = p; }

        /// <summary>
        /// Both trees are private fields of their dialogs and are fetched afresh on each read.
        /// </summary>
        TreeListView TuneList { get { return Ui.Get<TreeListView>(p.Main.dlgTune, "treeListViewTune"); } }
        TreeListView ConfigList { get { return Ui.Get<TreeListView>(p.Main.dlgConfig, "treeListViewConfig"); } }

        // The configuration editor: a value by the spin control (an out-of-limit one is refused) and by a combo,
        // then alias and comment (an edit left with Escape is dropped); Cancel puts the working configuration back.
        [Fact]
        public void ConfigEditorEditsValuesAliasAndCommentAndCancelRestores()
        {
            using (new SavedState(p))
            {
                // Empties the gathered boxes first, so the Assert.Empty at the end counts only
                // this test's messages.
                p.TakeBoxes();
                p.Ui(() => Ui.Menu(p.Main, "Configuration"));
                // The same document object is read after each edit, so the asserts see the
                // dialog's changes to it.
                XmlDocument doc = GlobalClass.XmlWrkCfgOnlyDoc;
                TreeListView list = ConfigList;
                p.Ui(() =>
                {
                    // Column 2 holds the value, edited here by a DoubleSpinControl starting at
                    // 90.0; one small up step gives 91.0 and one big up step gives 101.0, so the
                    // steps are 1 and 10.
                    DoubleSpinControl spin = (DoubleSpinControl)Ui.EditCell(list, "Detector Bias", 2);
                    Assert.Equal("90.0", spin.textBoxForSpins.Text);
                    Ui.SpinUp(spin.vScrollBarSmall);
                    Assert.Equal("91.0", spin.textBoxForSpins.Text);
                    Ui.SpinUp(spin.vScrollBarBig);
                    Assert.Equal("101.0", spin.textBoxForSpins.Text);
                    spin.textBoxForSpins.Text = "250";                      // above ValidHigh 200
                    Ui.Call(spin.textBoxForSpins, "OnLeave", EventArgs.Empty);
                    // Leaving the box with 250 is refused; no spin step has reached the working
                    // document in this dialog, so it still holds 90.0.
                    Assert.Equal("90.0", Ui.Value(doc, "1250"));
                    spin.textBoxForSpins.Text = "95.5";
                    Ui.Call(spin.textBoxForSpins, "OnLeave", EventArgs.Empty);
                    // Enter commits 95.5 to both the document and the shown cell.
                    Ui.Enter(list);
                    Assert.Equal("95.5", Ui.Value(doc, "1250"));
                    Assert.Equal("95.5", Ui.Cell(list, "Detector Bias", 2));

                    ComboBox baud = (ComboBox)Ui.EditCell(list, "RS232 Baud", 2);
                    Assert.Equal("9600", baud.Text);
                    // Index 1 of the baud list is 19200, as the next assert checks.
                    baud.SelectedIndex = 1;
                    Ui.Enter(list);
                    Assert.Equal("19200", Ui.Value(doc, "1201"));

                    ((TextBox)Ui.EditCell(list, "RS232 Parity", 1)).Text = "Parity";
                    Ui.Enter(list);
                    ((TextBox)Ui.EditCell(list, "RS232 Parity", 4)).Text = "even for box 2";
                    Ui.Enter(list);
                    // Column 1 edited the alias and column 4 the comment; each lands in the
                    // element's field of that name, while the first column keeps the name used to
                    // find the row.
                    Assert.Equal("Parity", Ui.Value(doc, "1202", "Alias"));
                    Assert.Equal("even for box 2", Ui.Value(doc, "1202", "Comment"));
                    Assert.Equal("Parity", Ui.Cell(list, "RS232 Parity", 1));
                    ((TextBox)Ui.EditCell(list, "RS232 Parity", 4)).Text = "abandoned";
                    // Escape abandons the open edit, so "abandoned" never reaches the Comment
                    // field.
                    Ui.Call(list, "ProcessDialogKey", Keys.Escape);
                    Assert.Equal("even for box 2", Ui.Value(doc, "1202", "Comment"));
                    // The edits so far have marked the configuration changed, which Cancel must
                    // undo.
                    Assert.True(p.Main.dlgConfig.CfgOnlyChanged());

                    // Cancel hides the dialog and returns each value, alias and comment, in the
                    // document and in the cells, to what it was before the dialog opened.
                    Ui.Get<Button>(p.Main.dlgConfig, "buttonCancel").PerformClick();
                    Assert.False(p.Main.dlgConfig.Visible);
                    Assert.False(p.Main.dlgConfig.CfgOnlyChanged());
                    Assert.Equal("90.0", Ui.Value(doc, "1250"));
                    Assert.Equal("9600", Ui.Value(doc, "1201"));
                    Assert.Equal("RS232 Parity", Ui.Value(doc, "1202", "Alias"));
                    Assert.Equal("", Ui.Value(doc, "1202", "Comment"));
                    Assert.Equal("9600", Ui.Cell(list, "RS232 Baud", 2));
                });
                Assert.Empty(p.TakeBoxes());
            }
        }

        // The tune dialog: an analog out by the spin bars, typed with Enter (out of limits: refused on Enter, set to
        // the limit when the editor is left), and a state and a digital out by their combos.
        [Fact]
        public void TuneDialogSetsAnalogOutBySpinAndTypingAndStateAndDigitalByCombo()
        {
            using (new SavedState(p))
            {
                p.TakeBoxes();
                p.Ui(() => Ui.Menu(p.Main, "Tune"));
                XmlDocument doc = GlobalClass.XmlWrkTuneDoc;
                TreeListView list = TuneList;
                p.Ui(() =>
                {
                    // In the tune dialog a spin step writes the document at once: Lens 1 starts at
                    // 10.0, one small step gives 11.0 and one big step gives 21.0.
                    DoubleSpinControl spin = (DoubleSpinControl)Ui.EditCell(list, "Lens 1", 1);
                    Ui.SpinUp(spin.vScrollBarSmall);
                    Assert.Equal("11.0", Ui.Value(doc, "2101"));
                    Ui.SpinUp(spin.vScrollBarBig);
                    Assert.Equal("21.0", Ui.Value(doc, "2101"));
                    Assert.Equal("21.0", Ui.Cell(list, "Lens 2", 3).Trim());  // Lens 2 follows its master command

                    spin.textBoxForSpins.Text = "12.5";
                    // A typed value is taken on the key-up of Return, without an Enter on the
                    // list.
                    Ui.Call(spin.textBoxForSpins, "OnKeyUp", new KeyEventArgs(Keys.Return));
                    Assert.Equal("12.5", Ui.Value(doc, "2101"));
                    spin.textBoxForSpins.Text = "250";                       // above ValidHigh 100
                    Ui.Call(spin.textBoxForSpins, "OnKeyUp", new KeyEventArgs(Keys.Return));
                    // 250 is above the limit, so the document keeps 12.5 and the box turns
                    // errColor.
                    Assert.Equal("12.5", Ui.Value(doc, "2101"));
                    Assert.Equal(GlobalClass.errColor, spin.textBoxForSpins.BackColor);
                    // Leaving the box while it holds the refused 250 sets the limit, 100.0, which
                    // Enter then commits.
                    Ui.Call(spin.textBoxForSpins, "OnLeave", EventArgs.Empty);
                    Ui.Enter(list);
                    Assert.Equal("100.0", Ui.Value(doc, "2101"));
                    Assert.Equal("100.0", Ui.Cell(list, "Lens 1", 1));

                    ComboBox state = (ComboBox)Ui.EditCell(list, "Optic State", 1);
                    state.SelectedIndex = 1;                                 // Negative: Lens 1 takes its Value2
                    Ui.Enter(list);
                    Assert.Equal("Negative", Ui.Value(doc, "1010"));
                    // Negative switches Lens 1 to its Value2, -10.0, and Lens 2, which follows it,
                    // shows the same.
                    Assert.Equal("-10.0", Ui.Value(doc, "2101"));
                    Assert.Equal("-10.0", Ui.Cell(list, "Lens 1", 1));
                    Assert.Equal("-10.0", Ui.Cell(list, "Lens 2", 3).Trim());
                    state = (ComboBox)Ui.EditCell(list, "Optic State", 1);
                    state.SelectedIndex = 0;                                 // back to Positive: the edited 100.0
                    Ui.Enter(list);
                    Assert.Equal("100.0", Ui.Cell(list, "Lens 1", 1));

                    ComboBox gate = (ComboBox)Ui.EditCell(list, "Ion Gate", 1);
                    // Chosen by item text rather than index, so the combo's item order does not
                    // matter.
                    gate.SelectedItem = "on";
                    Ui.Enter(list);
                    Assert.Equal("on", Ui.Value(doc, "5301"));
                    Assert.Equal("on", Ui.Cell(list, "Ion Gate", 1));
                });
                Assert.Empty(p.TakeBoxes());
            }
        }

        // Save As a new file, then Save: the new file gets the change and the sample tune is untouched;
        // loading the new file later brings its values back.
        [Fact]
        public void SaveAsThenSaveWritesTheNewFileAndLoadBringsItBack()
        {
            // A fresh folder per run under the temp path, removed in finally.
            string dir = Path.Combine(Path.GetTempPath(), "htune-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string saved = Path.Combine(dir, "Mine.tun");
            // Set inside p.Ui; before stays null if the run stops before reading, and then finally
            // skips restoring.
            string sample = null, before = null;
            try
            {
                using (new SavedState(p))
                {
                    p.TakeBoxes();
                    p.Ui(() => Ui.Menu(p.Main, "Tune"));
                    TreeListView list = TuneList;
                    p.Ui(() =>
                    {
                        sample = GlobalClass.caTunePathName.TrimEnd('\0');
                        before = File.ReadAllText(sample);
                        Ui.Call(p.Main.dlgTune, "saveTuneFile", saved);     // what Save As does with the chosen file
                        DoubleSpinControl spin = (DoubleSpinControl)Ui.EditCell(list, "Deflector", 1);
                        spin.textBoxForSpins.Text = "7.5";
                        Ui.Call(spin.textBoxForSpins, "OnKeyUp", new KeyEventArgs(Keys.Return));
                        Ui.Enter(list);
                        // Save writes to the file the dialog now edits, Mine.tun, and not to the
                        // sample.
                        Ui.Get<ToolStripMenuItem>(p.Main.dlgTune, "SavetoolStripMenuItem").PerformClick();
                    });
                    XmlDocument file = new XmlDocument();
                    file.Load(saved);
                    Assert.Equal("7.5", Ui.Value(file, "2201"));
                    // The sample tune on disk must still hold exactly the text read before.
                    Assert.Equal(before, File.ReadAllText(sample));

                    p.Ui(() =>
                    {
                        // A later unsaved edit to -3.0 is replaced when Mine.tun is loaded, which
                        // brings back 7.5 and puts the file name in the title.
                        DoubleSpinControl spin = (DoubleSpinControl)Ui.EditCell(list, "Deflector", 1);
                        spin.textBoxForSpins.Text = "-3.0";
                        Ui.Call(spin.textBoxForSpins, "OnKeyUp", new KeyEventArgs(Keys.Return));
                        Ui.Enter(list);
                        Ui.Call(p.Main.dlgTune, "loadTuneFile", saved);
                        Assert.Equal("7.5", Ui.Cell(list, "Deflector", 1));
                        Assert.Contains("Mine.tun", p.Main.dlgTune.Text);
                    });
                    Assert.Empty(p.TakeBoxes());
                }
            }
            finally
            {
                // If a save did reach the sample, its old text is written back so later tests find
                // it unchanged.
                if (before != null && File.ReadAllText(sample) != before) File.WriteAllText(sample, before);
                Directory.Delete(dir, true);
            }
        }

        // File > Save Tune File As, then Load Tune File, through their dialogs, which give '/' paths under Mono; a broken
        // file's Load is refused.
        [Fact]
        public void SaveAsThenLoadThroughTheFileDialogs()
        {
            // A unique .tun path plus a sibling broken file; both are deleted in finally.
            string mine = Path.Combine(Path.GetTempPath(), "htune-" + Guid.NewGuid().ToString("N") + ".tun"), broken = mine + ".broken.tun";
            try
            {
                using (new SavedState(p))
                {
                    p.TakeBoxes();
                    p.Ui(() => Ui.Menu(p.Main, "Tune"));
                    frmTuneDlg tune = p.Main.dlgTune;
                    // Save As through the real dialog, then Load of the same file; ChooseFile
                    // clicks each menu item on the UI thread and answers its dialog.
                    Ui.ChooseFile(p, () => Ui.Get<ToolStripMenuItem>(tune, "saveTuneFileAsToolStripMenuItem").PerformClick(), mine);
                    Ui.ChooseFile(p, () => Ui.Get<ToolStripMenuItem>(tune, "loadToolStripMenuItem").PerformClick(), mine);
                    // The path the dialog stored must equal the one typed, once trailing NULs are
                    // trimmed.
                    Assert.Equal(mine, GlobalClass.caTunePathName.TrimEnd('\0'));
                    Assert.Contains(mine, p.Ui(() => tune.Text));
                    Assert.Empty(p.TakeBoxes());

                    // A broken file is refused with a message; the tune loaded before stays the current one.
                    File.WriteAllText(broken, "<SelnotorTune><SelnotorElement>");
                    // The written text stops inside unclosed elements, so it cannot be parsed as
                    // XML.
                    Ui.ChooseFile(p, () => Ui.Get<ToolStripMenuItem>(tune, "loadToolStripMenuItem").PerformClick(), broken);
                    // The refusal must show a box containing loadTuneFile() Error, while the path
                    // and title still name mine.
                    Assert.Contains(p.TakeBoxes(), b => b.Contains("loadTuneFile() Error"));
                    Assert.Equal(mine, GlobalClass.caTunePathName.TrimEnd('\0'));
                    Assert.Contains(mine, p.Ui(() => tune.Text));
                }
            }
            finally { File.Delete(mine); File.Delete(broken); }
        }

        // The configuration's Apply saves through its dialog; a second Apply starts from the '/' path the first one gave.
        [Fact]
        public void ConfigApplySavesAgainAfterSavingThroughTheFileDialog()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hcfg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                using (new SavedState(p))
                {
                    p.TakeBoxes();
                    p.Ui(() => Ui.Menu(p.Main, "Configuration"));
                    // Two rounds: each sets the comment to a or b and applies through the dialog
                    // to a.cfg or b.cfg; the second round's dialog starts from the path the first
                    // round stored.
                    foreach (string comment in new[] { "a", "b" })
                    {
                        p.Ui(() => { ((TextBox)Ui.EditCell(ConfigList, "RS232 Parity", 4)).Text = comment; Ui.Enter(ConfigList); });
                        Ui.ChooseFile(p, () => Ui.Get<Button>(p.Main.dlgConfig, "buttonApply").PerformClick(), Path.Combine(dir, comment + ".cfg"));
                    }
                    // Only the last round's comment and path remain in XmlConfigDoc and
                    // caConfigFilePathName, and b.cfg exists on disk.
                    Assert.Equal("b", Ui.Value(GlobalClass.XmlConfigDoc, "1202", "Comment"));
                    Assert.Equal(Path.Combine(dir, "b.cfg"), GlobalClass.caConfigFilePathName.TrimEnd('\0'));
                    Assert.True(File.Exists(Path.Combine(dir, "b.cfg")));
                    Assert.Empty(p.TakeBoxes());
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        // frmEditTuneCfg on Lens 1: Apply writes alias, comment and increment into the tune, Update Config into the
        // configuration with the master state chosen, Restore Defaults reads the configuration back into the form, OK
        // closes it; the configuration's Apply saves it.
        [Fact]
        public void EditTuneConfigAppliesUpdatesConfigAndRestoresDefaults()
        {
            using (new SavedState(p))
            {
                p.TakeBoxes();
                p.Ui(() => Ui.Menu(p.Main, "Tune"));
                TreeListView list = TuneList;
                p.Ui(() =>
                {
                    // Selecting Lens 1 before the menu click makes the edit form open on that
                    // element, whose ID box reads 2101.
                    Ui.Row(list, "Lens 1").Selected = true;
                    Ui.Get<ToolStripMenuItem>(p.Main.dlgTune, "editConfigurationOfThisTuneToolStripMenuItemEdit").PerformClick();
                    frmEditTuneCfg edit = Ui.Get<frmEditTuneCfg>(p.Main.dlgTune, "dlgEditTuneCfg");
                    Assert.True(edit.Visible);
                    Assert.Equal("2101", Ui.Get<TextBox>(edit, "textBoxID").Text);

                    // With auto-move off, Apply must leave Parent at Optics, as checked below.
                    Ui.Get<CheckBox>(edit, "checkBoxAutoMove").Checked = false;
                    Ui.Get<TextBox>(edit, "textBoxAlias").Text = "Lens One";
                    Ui.Get<TextBox>(edit, "textBoxComment").Text = "entry lens";
                    Ui.Get<NumericUpDown>(edit, "numericUpDownInc").Value = 2;
                    // Apply writes alias, comment and increment into the working tune only: the
                    // row is now found as Lens One, still at 10.0, while XmlConfigDoc keeps the
                    // alias Lens 1.
                    Ui.Get<Button>(edit, "buttonApply").PerformClick();
                    Assert.Equal("Lens One", Ui.Value(GlobalClass.XmlWrkTuneDoc, "2101", "Alias"));
                    Assert.Equal("entry lens", Ui.Value(GlobalClass.XmlWrkTuneDoc, "2101", "Comment"));
                    Assert.Equal("2", Ui.Value(GlobalClass.XmlWrkTuneDoc, "2101", "IOType/AnalogOut/Increment"));
                    Assert.Equal("Optics", Ui.Value(GlobalClass.XmlWrkTuneDoc, "2101", "Parent"));
                    Assert.Equal("10.0", Ui.Cell(list, "Lens One", 1));
                    Assert.Equal("Lens 1", Ui.Value(GlobalClass.XmlConfigDoc, "2101", "Alias"));

                    Ui.Get<ComboBox>(edit, "comboBoxMasterState").SelectedIndex = 0;    // from "Optic State" to "None"
                    // Update Config copies the form into the configuration, including master state
                    // None, and the combo keeps showing None.
                    Ui.Get<Button>(edit, "buttonUpdateCfg").PerformClick();
                    Assert.Equal("Lens One", Ui.Value(GlobalClass.XmlConfigDoc, "2101", "Alias"));
                    Assert.Equal("2", Ui.Value(GlobalClass.XmlConfigDoc, "2101", "IOType/AnalogOut/Increment"));
                    Assert.Equal("None", Ui.Value(GlobalClass.XmlConfigDoc, "2101", "IOType/AnalogOut/State/Master"));
                    Assert.Equal("None", Ui.Get<ComboBox>(edit, "comboBoxMasterState").Text);

                    Ui.Get<TextBox>(edit, "textBoxAlias").Text = "Lens X";
                    Ui.Get<TextBox>(edit, "textBoxComment").Text = "x";
                    // Restore Defaults reads the configuration back; it now holds Lens One and
                    // entry lens, so these replace the typed Lens X and x.
                    Ui.Get<Button>(edit, "buttonRestorCfg").PerformClick();
                    Assert.Equal("Lens One", Ui.Get<TextBox>(edit, "textBoxAlias").Text);
                    Assert.Equal("entry lens", Ui.Get<TextBox>(edit, "textBoxComment").Text);

                    // OK hides the form and leaves the applied alias in the tune.
                    Ui.Get<Button>(edit, "buttonOK").PerformClick();
                    Assert.False(edit.Visible);
                    Assert.Equal("Lens One", Ui.Value(GlobalClass.XmlWrkTuneDoc, "2101", "Alias"));
                });
                Assert.Empty(p.TakeBoxes());

                // Update Config marked the configuration changed: the Configuration dialog's Apply saves the new alias.
                string file = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N") + ".cfg");
                try
                {
                    p.Ui(() => Ui.Menu(p.Main, "Configuration"));
                    // Apply is enabled because Update Config marked the configuration changed; its
                    // save dialog is answered with file.
                    Assert.True(p.Ui(() => Ui.Get<Button>(p.Main.dlgConfig, "buttonApply").Enabled));
                    Ui.ChooseFile(p, () => Ui.Get<Button>(p.Main.dlgConfig, "buttonApply").PerformClick(), file);
                    // The saved text must hold the new alias as an Alias element.
                    Assert.Contains("<Alias>Lens One</Alias>", File.ReadAllText(file));
                }
                finally { File.Delete(file); }
            }
        }

        // Hiding an element, then File > Advanced Features with "show invisible": the question to save is answered
        // No, the element shows again, and the unsaved change is still offered for saving on exit.
        [Fact]
        public void AdvancedFeaturesShowInvisibleElementsAndKeepTheChangeUnsaved()
        {
            using (new SavedState(p))
            {
                p.TakeBoxes();
                p.Ui(() => Ui.Menu(p.Main, "Tune"));
                TreeListView list = TuneList;
                p.Ui(() =>
                {
                    // Unchecking Visible on Deflector and pressing OK removes its row from the
                    // tree.
                    Ui.Row(list, "Deflector").Selected = true;
                    Ui.Get<ToolStripMenuItem>(p.Main.dlgTune, "editConfigurationOfThisTuneToolStripMenuItemEdit").PerformClick();
                    frmEditTuneCfg edit = Ui.Get<frmEditTuneCfg>(p.Main.dlgTune, "dlgEditTuneCfg");
                    Ui.Get<CheckBox>(edit, "checkBoxVisible").Checked = false;
                    Ui.Get<Button>(edit, "buttonOK").PerformClick();
                    Assert.DoesNotContain(list.Items.Cast<OLVListItem>(), i => i.SubItems[0].Text == "Deflector");
                });

                // BeginInvoke is used because the Advanced Features click shows modal forms, which
                // would block a p.Ui call until they closed.
                p.Main.BeginInvoke((Action)(() => Ui.Get<ToolStripMenuItem>(p.Main.dlgTune, "advancedFeaturesToolStripMenuItem").PerformClick()));
                Assert.True(p.WaitFor(() => Application.OpenForms.OfType<frmTuneAdvanced>().Any(f => f.Visible), 10000));
                p.Ui(() =>
                {
                    frmTuneAdvanced adv = Application.OpenForms.OfType<frmTuneAdvanced>().First();
                    Assert.False(adv.ShowInvisible);
                    Ui.Get<CheckBox>(adv, "checkBoxShowInvisible").Checked = true;
                    Ui.Get<Button>(adv, "buttonOK").PerformClick();
                });
                // Deflector returns only after the modal form is closed on the UI thread, so the
                // test waits for it.
                Assert.True(p.WaitFor(() => list.Items.Cast<OLVListItem>().Any(i => i.SubItems[0].Text == "Deflector"), 10000));
                // Exactly one box was shown on the way: the question about saving the last tune.
                Assert.Equal(new[] { "Selnotor: The last Tune has changed. Do you want to save the changes?" }, p.TakeBoxes());

                // The hide is still unsaved, so CheckForTuneSave asks again.
                p.Ui(() => p.Main.dlgTune.CheckForTuneSave());
                Assert.Equal(new[] { "Selnotor: The Tune file has changed. Would you like to save it?" }, p.TakeBoxes());
            }
        }

        // Readbacks > Periodically update... on an analog in asks for the period (frmGetSeconds), starts its timer
        // and shows the readback plot; the same entry stops it again.
        [Fact]
        public void PeriodicUpdateAsksForSecondsStartsTheReadbacksAndStops()
        {
            using (new SavedState(p))
            {
                p.TakeBoxes();
                p.Ui(() => Ui.Menu(p.Main, "Tune"));
                TreeListView list = TuneList;
                // The menu item is fetched once and clicked twice: first to start the readback,
                // then to stop it.
                ToolStripMenuItem periodic = Ui.Get<ToolStripMenuItem>(p.Main.dlgTune, "periodicallyUpdateToolStripMenuItem");
                p.Ui(() => Ui.Row(list, "RS232 Readback 1").Selected = true);
                // Clicked through BeginInvoke because it opens frmGetSeconds modally.
                p.Main.BeginInvoke((Action)(() => periodic.PerformClick()));
                Assert.True(p.WaitFor(() => Application.OpenForms.OfType<frmGetSeconds>().Any(f => f.Visible), 10000));
                p.Ui(() =>
                {
                    frmGetSeconds ask = Application.OpenForms.OfType<frmGetSeconds>().First();
                    Ui.Get<NumericUpDown>(ask, "numericUpDownSeconds").Value = 60;
                    Ui.Get<Button>(ask, "buttonOK").PerformClick();
                });
                // Waits until the dialog's analogInUpdates list holds the one readback started.
                Assert.True(p.WaitFor(() => Ui.Get<IList>(p.Main.dlgTune, "analogInUpdates").Count == 1, 10000));
                p.Ui(() =>
                {
                    Assert.True(Ui.Get<frmAnalogIns>(p.Main.dlgTune, "dlgAnaloIns").Visible);
                    Assert.True(Ui.Get<ToolStripMenuItem>(p.Main.dlgTune, "readbacksToolStripMenuItem").Visible);
                    // A second click on the same entry, with the row still selected, empties the
                    // list.
                    periodic.PerformClick();
                    Assert.Empty(Ui.Get<IList>(p.Main.dlgTune, "analogInUpdates"));
                    // The readback plot is hidden here, so the next test does not find it open.
                    Ui.Get<frmAnalogIns>(p.Main.dlgTune, "dlgAnaloIns").Visible = false;
                });
                Assert.Empty(p.TakeBoxes());
            }
        }

        // With frmEditTuneCfg open, selecting another element loads it into the form; OK must leave that element
        // under its own parent (auto-move acts on the user's master-state choice, not on loading).
        [Fact]
        public void RetargetingTheTuneConfigFormDoesNotMoveTheElement()
        {
            using (new SavedState(p))
            {
                p.TakeBoxes();
                p.Ui(() => Ui.Menu(p.Main, "Tune"));
                TreeListView list = TuneList;
                frmEditTuneCfg edit = null;
                p.Ui(() =>
                {
                    Ui.Row(list, "Lens 1").Selected = true;
                    Ui.Get<ToolStripMenuItem>(p.Main.dlgTune, "editConfigurationOfThisTuneToolStripMenuItemEdit").PerformClick();
                    edit = Ui.Get<frmEditTuneCfg>(p.Main.dlgTune, "dlgEditTuneCfg");
                    // Auto-move starts checked, so the test shows that loading another element
                    // does not set it off.
                    Assert.True(Ui.Get<CheckBox>(edit, "checkBoxAutoMove").Checked);
                    // Lens 1 is deselected before RS232 Lens 1 is selected, leaving a single
                    // selected element for the form to load.
                    Ui.Row(list, "Lens 1").Selected = false;
                    Ui.Row(list, "RS232 Lens 1").Selected = true;
                });
                // The form takes up the new selection later, so the test waits for the ID box to
                // read 2601.
                Assert.True(p.WaitFor(() => Ui.Get<TextBox>(edit, "textBoxID").Text == "2601", 10000));
                p.Ui(() =>
                {
                    // TreeParent is the loaded element's own parent, and after OK the document
                    // must still place 2601 under RS232 Optics.
                    Assert.Equal("RS232 Optics", edit.TreeParent);
                    Ui.Get<Button>(edit, "buttonOK").PerformClick();
                    Assert.Equal("RS232 Optics", Ui.Value(GlobalClass.XmlWrkTuneDoc, "2601", "Parent"));
                });
                Assert.Empty(p.TakeBoxes());
            }
        }
    }
}
