// Stands in for the National Instruments modular-instrument services as a simulated device: the NI-SCOPE card list (Dev2) and its exception.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using NationalInstruments.DAQmx;

namespace NationalInstruments.ModularInstruments
{
    public class ModularInstrumentsException : Exception
    {
        public ModularInstrumentsException(string message) : base(message) { }
    }
}

namespace NationalInstruments.ModularInstruments.SystemServices.DeviceServices
{
    public sealed class DeviceInfo
    {
        internal DeviceInfo(string name) { Name = name; }
        public string Name { get; }
    }

    public sealed class ModularInstrumentsSystem
    {
        public ModularInstrumentsSystem(string driver)
        {
            string[] cards = driver == "NI-SCOPE" ? SimulatedDevices.ScopeCards : new string[0];
            DeviceCollection = new ReadOnlyCollection<DeviceInfo>(cards.Select(n => new DeviceInfo(n)).ToList());
        }

        public ReadOnlyCollection<DeviceInfo> DeviceCollection { get; }
    }
}
