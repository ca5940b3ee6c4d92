using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BrightIdeasSoftware;
using Xunit;

namespace Selnotor.Tests
{
    [Collection("Program")]
    public class ScriptTests
    {
        readonly ProgramFixture p;
        public ScriptTests(ProgramFixture p) { this.p = p; }

        static readonly string data = Path.Combine(Application.StartupPath, "Data");

        TreeListView TuneList { get { return Ui.Get<TreeListView>(p.Main.dlgTune, "treeListViewTune"); } }

        // Typing ends with the Enter key, which runs the command or loads the file.
        static void Type(Form f, string box, string text)
        {
            TextBox t = Ui.Get<TextBox>(f, box);
            t.Text = text;
            Ui.Call(t, "OnKeyUp", new KeyEventArgs(Keys.Enter));
        }

        string Lua(Form lua, string cmd)
        {
            Type(lua, "textBoxLuaCmd", cmd);
            return Ui.Get<TextBox>(lua, "textBoxLuaResult").Text;
        }

        // Lua Execute of Get(id), Set(id, "value") and a plain expression; the tune dialog shows the set value,
        // and the analog out that follows it; a syntax error is reported and the console goes on working.
        [Fact]
        public void LuaExecutesGetSetAndAnExpression()
        {
            using (new SavedState(p))
            {
                p.TakeBoxes();
                p.Ui(() => { Ui.Menu(p.Main, "Tune"); Ui.Menu(p.Main, "Lua"); });
                Form lua = Ui.Get<Form>(p.Main, "dlgLua");
                XmlDocument doc = GlobalClass.XmlWrkTuneDoc;
                p.Ui(() =>
                {
                    Assert.Equal("10.0", Lua(lua, "Get(2101)"));
                    Assert.Equal("Success", Lua(lua, "Set(2101, \"7\")"));
                    Assert.Equal("7", Ui.Value(doc, "2101"));
                    Assert.Equal("7", Ui.Cell(TuneList, "Lens 1", 1));
                    Assert.Equal("7.0", Ui.Cell(TuneList, "Lens 2", 3).Trim());
                    Assert.Equal("Value is outside the upper limit of 100", Lua(lua, "Set(2101, \"500\")"));
                    Assert.Equal("1024, 4, x1", Lua(lua, "2^10, math.sqrt(16), \"x\" .. 1"));
                });
                Assert.Empty(p.TakeBoxes());

                p.Ui(() => Lua(lua, "Get(2101"));
                Assert.Single(p.TakeBoxes(), b => b.Contains("Lua Error") && b.Contains("')' expected"));
                p.Ui(() => Assert.Equal("7", Lua(lua, "Get(2101)")));
                p.Ui(() => lua.Visible = false);
            }
        }

        // Lua Load of a file that sets tune and configuration elements and lists them in SelnotorIDs: the results
        // list shows them, and the tune and configuration dialogs show the new values.
        [Fact]
        public void LuaLoadOfAFileDefiningSelnotorIDsShowsTheNewValues()
        {
            using (new SavedState(p))
            {
                p.TakeBoxes();
                p.Ui(() => { Ui.Menu(p.Main, "Tune"); Ui.Menu(p.Main, "Configuration"); Ui.Menu(p.Main, "Lua"); });
                Form lua = Ui.Get<Form>(p.Main, "dlgLua");
                p.Ui(() =>
                {
                    Type(lua, "textBoxLuaFile", Path.Combine(data, "Sample.lua"));
                    Assert.Equal(new[] { "1250 = 100", "2101 = 5", "11 = off" }.OrderBy(s => s),
                        Ui.Get<ListBox>(lua, "listBoxLuaResults").Items.Cast<string>().OrderBy(s => s));
                    Assert.Equal("5", Ui.Cell(TuneList, "Lens 1", 1));
                    Assert.Equal("100", Ui.Cell(Ui.Get<TreeListView>(p.Main.dlgConfig, "treeListViewConfig"), "Detector Bias", 2));
                    Assert.True(p.Main.dlgConfig.CfgOnlyChanged());
                    lua.Visible = false;
                });
                Assert.Empty(p.TakeBoxes());
            }
        }

        // A Set from a console, with the tune dialog not opened since start, is offered for saving when the program closes.
        [Fact]
        public void ClosingAfterALuaSetAsksToSaveTheTune()
        {
            using (new SavedState(p))
            {
                p.TakeBoxes();
                p.Ui(() =>
                {
                    Ui.Get<HashSet<Form>>(p.Main, "openedDlgs").Remove(p.Main.dlgTune);   // as after a new start
                    Ui.Menu(p.Main, "Lua");
                    Form lua = Ui.Get<Form>(p.Main, "dlgLua");
                    Assert.Equal("Success", Lua(lua, "Set(2101, \"12.5\")"));
                    lua.Visible = false;
                });
                p.Ui(() => Ui.Call(p.Main, "frmMain_FormClosing", p.Main, new FormClosingEventArgs(CloseReason.UserClosing, false)));
                Assert.Contains("Selnotor: The Tune file has changed. Would you like to save it?", p.TakeBoxes());
            }
        }

        // Python Load of a file that calls Get and Set: the values change in the tune dialog and what the script
        // prints is listed; Execute runs a command in the same scope and shows its value; a wrong argument type
        // is reported.
        [Fact]
        public void PythonLoadsAFileCallingGetAndSetAndExecutes()
        {
            using (new SavedState(p))
            {
                p.TakeBoxes();
                p.Ui(() => { Ui.Menu(p.Main, "Tune"); Ui.Menu(p.Main, "Python"); });
                Form py = Ui.Get<Form>(p.Main, "dlgPython");
                p.Ui(() =>
                {
                    Type(py, "textBoxPythonFile", Path.Combine(data, "Sample.py"));
                    Assert.Equal("5", Ui.Value(GlobalClass.XmlWrkTuneDoc, "2101"));
                    Assert.Equal("5", Ui.Cell(TuneList, "Lens 1", 1));
                    Assert.Equal(new[] { "2101: 10.0 -> Success", "11: off -> Success" }, Ui.Get<ListBox>(py, "listBoxPythonResults").Items.Cast<string>());

                    Type(py, "textBoxPythonCmd", "old + ' then ' + Get(2101)");
                    Assert.Equal("10.0 then 5", Ui.Get<TextBox>(py, "textBoxLuaResult").Text);
                    Type(py, "textBoxPythonCmd", "Set(2101, \"8\")");
                    Assert.Equal("Success", Ui.Get<TextBox>(py, "textBoxLuaResult").Text);
                    Assert.Equal("8", Ui.Cell(TuneList, "Lens 1", 1));
                });
                Assert.Empty(p.TakeBoxes());

                p.Ui(() =>
                {
                    Type(py, "textBoxPythonCmd", "Set(2101, 9)");
                });
                Assert.Single(p.TakeBoxes(), b => b.Contains("expected str, got Int32"));
                p.Ui(() => { Assert.Equal("8", Ui.Value(GlobalClass.XmlWrkTuneDoc, "2101")); py.Visible = false; });
            }
        }
    }
}
