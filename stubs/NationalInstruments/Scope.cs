// Stands in for the National Instruments NI-SCOPE card (Dev2) as a simulated device: a TOF detector with ions of fixed flight times.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using NationalInstruments.DAQmx;

namespace NationalInstruments.ModularInstruments.Scope
{
    public enum ScopeChannelCoupling { AC, DC, Gnd }
    public enum ScopeReferenceTriggerType { Immediate, AnalogEdge, DigitalEdge, Software }
    public enum ScopeTriggerCoupling { AC, DC }
    public enum ScopeTriggerSlope { Negative, Positive }

    public sealed class ScopeSession
    {
        public string ResourceDescriptor { get; set; }
        public bool IsOpen { get; private set; }
        /// <summary>
        /// A fixed value in this stub, whereas a real card reports its own serial number.
        /// </summary>
        public string SerialNumber { get { return "0"; } }
        public ScopeChannelCollection Channels { get; } = new ScopeChannelCollection();
        public ScopeTiming Timing { get; } = new ScopeTiming();
        public ScopeTriggers Triggers { get; } = new ScopeTriggers();
        public ScopeAcquisition Acquisition { get; } = new ScopeAcquisition();

        public void Open()
        {
            if (ResourceDescriptor == null || !SimulatedDevices.ScopeCards.Contains(ResourceDescriptor, StringComparer.OrdinalIgnoreCase))
                throw new ModularInstrumentsException("Device not found: " + ResourceDescriptor);
            IsOpen = true;
        }

        public void Close() { IsOpen = false; }
    }

    public sealed class ScopeChannel
    {
        public ScopeChannel(string name) { Name = name; }
        internal string Name { get; }
        public double Range { get; set; } = 10;
        public double Offset { get; set; }
        public ScopeChannelCoupling Coupling { get; set; } = ScopeChannelCoupling.DC;
        public double ProbeAttenuation { get; set; } = 1;
        public bool Enabled { get; set; }
    }

    public sealed class ScopeChannelCollection
    {
        readonly List<ScopeChannel> list = new List<ScopeChannel>();
        public void AddRange(ScopeChannel[] channels) { list.AddRange(channels); }

        public ScopeChannel this[string name]
        {
            get { return list.FirstOrDefault(c => c.Name == name) ?? throw new ArgumentException("Invalid channel name: " + name); }
        }
    }

    public sealed class ScopeTiming
    {
        public long OnboardMemorySize { get { return 256L << 20; } }
        public double MinimumSampleRate { get; set; } = 1e9;
        public long MinimumRecordLength { get; set; } = 1000;
        public long NumberOfRecordsToAcquire { get; set; } = 1;
        public bool EnforceRealtime { get; set; }
        /// <summary>
        /// This returns the requested minimum unchanged, whereas the real driver can coerce the
        /// record length to a value the card supports.
        /// </summary>
        public long ActualRecordLength { get { return MinimumRecordLength; } }
    }

    public sealed class ScopeTriggers
    {
        public ScopeReferenceTrigger Reference { get; } = new ScopeReferenceTrigger();
    }

    public sealed class ScopeReferenceTrigger
    {
        public ScopeReferenceTriggerType Type { get; set; }
        public double ReferencePosition { get; set; }
        public string Source { get; set; }
        public PrecisionTimeSpan Delay { get; set; }
        public PrecisionTimeSpan Holdoff { get; set; }
        public ScopeAnalogEdgeTrigger AnalogEdge { get; } = new ScopeAnalogEdgeTrigger();
        public ScopeDigitalEdgeTrigger DigitalEdge { get; } = new ScopeDigitalEdgeTrigger();
    }

    public sealed class ScopeAnalogEdgeTrigger
    {
        public double Level { get; set; }
        public ScopeTriggerCoupling Coupling { get; set; }
        public ScopeTriggerSlope Slope { get; set; }
    }

    public sealed class ScopeDigitalEdgeTrigger
    {
        public ScopeTriggerSlope Slope { get; set; }
    }

    public sealed class ScopeAcquisition
    {
        /// <summary>
        /// This does nothing here, whereas a real session starts an acquisition; the fetch below
        /// produces records whether or not this was called.
        /// </summary>
        public void Initiate() { }
    }

    public class ScopeMultipleRecordReader : Component
    {
        // Ions reach the detector sqrt(m) * 1.6098 us after the trigger (1 m drift at 2 kV); heights in volts.
        const double FlightTimePerRootMass = 1.6098e-6, PeakSigma = 3e-9;
        static readonly double[,] Ions = { { 18, 0.020 }, { 28, 0.040 }, { 32, 0.012 }, { 40, 0.005 }, { 44, 0.008 } };

        public ScopeMultipleRecordReader(IContainer container) { container?.Add(this); }
        public ScopeMultipleRecordReader(ScopeSession session) { ScopeSession = session; }

        public ScopeSession ScopeSession { get; set; }

        public delegate void FetchFromSingleChannelCompletedEventHandler(object sender, FetchFromSingleChannelCompletedEventArgs e);
        public event FetchFromSingleChannelCompletedEventHandler FetchFromSingleChannelCompleted;

        public class FetchFromSingleChannelCompletedEventArgs : AsyncCompletedEventArgs
        {
            internal FetchFromSingleChannelCompletedEventArgs(AnalogWaveform<double>[] result, Exception error, object userState)
                : base(error, false, userState) { Result = result; }
            public AnalogWaveform<double>[] Result { get; }
        }

        /// <summary>Raises FetchFromSingleChannelCompleted later on a worker thread, never from within this call.</summary>
        public void FetchFromSingleChannelAsync(string channelName, long recordNumber, long numberOfRecords, long numberOfPoints, PrecisionTimeSpan timeout, object userState)
        {
            ScopeSession s = ScopeSession;
            if (s == null || !s.IsOpen) throw new ModularInstrumentsException("The session is not open.");
            _ = s.Channels[channelName]; // an unknown channel throws ArgumentException
            // The timeout, recordNumber and every trigger setting except Delay are ignored, and
            // the records are computed rather than measured.
            double rate = s.Timing.MinimumSampleRate, delay = s.Triggers.Reference.Delay.Seconds;
            new Thread(() =>
            {
                Thread.Sleep(20 + (int)numberOfRecords);
                if (!s.IsOpen) return;
                var records = new AnalogWaveform<double>[numberOfRecords];
                for (long r = 0; r < numberOfRecords; r++) records[r] = Record(numberOfPoints, rate, delay);
                FetchFromSingleChannelCompleted?.Invoke(this, new FetchFromSingleChannelCompletedEventArgs(records, null, userState));
            }) { IsBackground = true }.Start();
        }

        static AnalogWaveform<double> Record(long points, double rate, double delay)
        {
            double[] v = new double[points];
            for (long i = 0; i < points; i++)
            {
                double t = delay + i / rate, y = SimulatedDevices.Noise(0.0002);
                for (int j = 0; j < Ions.GetLength(0); j++)
                {
                    // Mass 18 peaks at 1.6098 us times sqrt(18), about 6.83 us, so with zero delay
                    // at the default 1e9 samples per second it lands near sample 6830; points more
                    // than 8 sigma (24 ns) from a peak take nothing from it.
                    double d = (t - FlightTimePerRootMass * Math.Sqrt(Ions[j, 0])) / PeakSigma;
                    if (Math.Abs(d) < 8) y += Ions[j, 1] * Math.Exp(-0.5 * d * d);
                }
                v[i] = y;
            }
            return new AnalogWaveform<double>(v, DateTime.Now, 1 / rate);
        }
    }
}
