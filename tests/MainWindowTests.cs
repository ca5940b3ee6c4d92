using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Selnotor.Tests.ProgramFixture;

namespace Selnotor.Tests
{
    [Collection("Program")]
    public class MainWindowTests
    {
        readonly ProgramFixture p;
        public MainWindowTests(ProgramFixture p) { this.p = p; }

        // Start-up loads the sample files, and every window entry of the menu opens its window without an error box.
        [Fact]
        public void StartsOnTheSampleFilesAndEachWindowEntryOpensItsWindow()
        {
            Assert.Empty(p.TakeBoxes());
            Assert.NotNull(GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/StartMass"));
            Assert.NotNull(GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef1"));
            Assert.True(GlobalClass.Devices.Quad_enabled);

            string[] windows = { "Configuration", "Tune", "Quad Scan Setup", "TOF Scan Setup", "QGA Scan Setup", "Quad Calibration",
                "TOF Calibration", "Quad Test", "Trend Review", "Lua", "Python" };
            foreach (string w in windows)
            {
                int before = p.Ui(() => Application.OpenForms.Cast<Form>().Count(f => f.Visible));
                p.Ui(() => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "").StartsWith(w)).PerformClick());
                Assert.True(p.WaitFor(() => Application.OpenForms.Cast<Form>().Count(f => f.Visible) > before, 5000), w);
                Assert.Empty(p.TakeBoxes());
            }
        }
    }
}
