using NationalInstruments.DAQmx;
using Selnotor;
using Xunit;

namespace Selnotor.Tests
{
    public class NIClassTests
    {
        // The optics and quad checks format the card's serial with "{0:0}" and look it up in NIClass.SerialList.
        [Fact]
        public void SerialListAcceptsTheSimulatedCardAndRefusesAnotherSerial()
        {
            NIClass.AddtoSerialNumCollection();

            string simulated = string.Format("{0:0}", DaqSystem.Local.LoadDevice("Dev3").SerialNumber);
            string other = string.Format("{0:0}", 21597274L);

            Assert.Equal("0", simulated);
            Assert.Contains(simulated, NIClass.SerialList);
            Assert.DoesNotContain(other, NIClass.SerialList);
        }
    }
}
