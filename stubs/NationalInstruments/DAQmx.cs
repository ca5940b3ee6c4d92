// Stands in for the National Instruments DAQmx cards (NationalInstruments.DAQmx) as a simulated device: Dev1 (quad), Dev2 (scope), Dev3/Dev4 (optics), TDSAO1-4.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace NationalInstruments.DAQmx
{
    public enum AITerminalConfiguration { Rse = 10083, Differential = 10106 }
    public enum AIVoltageUnits { Volts }
    public enum AOVoltageUnits { Volts }
    public enum ChannelLineGrouping { OneChannelForEachLine, OneChannelForAllLines }
    public enum SampleClockActiveEdge { Rising, Falling }
    public enum SampleQuantityMode { FiniteSamples, ContinuousSamples }
    public enum DigitalEdgeStartTriggerEdge { Rising, Falling }
    public enum TaskAction { Start, Stop, Verify, Commit, Reserve, Unreserve, Abort }
    public enum StartTriggerType { None, DigitalEdge, AnalogEdge }
    public enum COPulseFrequencyUnits { Hertz }
    public enum COPulseIdleState { Low, High }

    public class DaqException : Exception
    {
        public DaqException(string message) : base(message) { }
    }

    /// <summary>The simulated cards: what was last written on each physical line, and what the inputs read.</summary>
    public static class SimulatedDevices
    {
        internal static readonly string[] Names = { "Dev1", "Dev2", "Dev3", "Dev4", "TDSAO1", "TDSAO2", "TDSAO3", "TDSAO4" };
        internal static readonly string[] ScopeCards = { "Dev2" };
        // Quad: ao0 = 10 V * m / 650; peaks (m/z, volts at full transmission) of a sample gas and a calibration gas.
        const double VoltsPerMass = 10.0 / 650;
        static readonly double[,] QuadPeaks = { { 18, 5 }, { 28, 8 }, { 32, 3 }, { 44, 2 }, { 69, 8 }, { 131, 6 }, { 219, 7 }, { 414, 4 }, { 502, 3 }, { 614, 2.5 } };
        static readonly Dictionary<string, double[]> lines = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase);
        static readonly Random rnd = new Random();

        // The control unit drives its status lines high: 14/15 optics units, 16-18 connected, powered, vacuum OK.
        static SimulatedDevices() { for (int i = 14; i <= 18; i++) lines["dev1/port0/line" + i] = new[] { 1.0 }; }

        /// <summary>Last value written on a physical channel ("Dev3/ao5", "dev1/Port0/line3"); NaN if never written.</summary>
        public static double LastValue(string physicalChannel)
        {
            double[] w = Wave(physicalChannel);
            return w == null || w.Length == 0 ? double.NaN : w[w.Length - 1];
        }

        internal static double[] Wave(string channel) { lock (lines) { lines.TryGetValue(channel.TrimStart('/'), out double[] w); return w; } }
        internal static void Write(string channel, params double[] samples) { lock (lines) lines[channel.TrimStart('/')] = samples; }
        internal static bool IsDevice(string name) { return Names.Contains(name, StringComparer.OrdinalIgnoreCase); }

        internal static double Noise(double sigma)
        {
            lock (rnd) return sigma * Math.Sqrt(-2 * Math.Log(1 - rnd.NextDouble())) * Math.Cos(2 * Math.PI * rnd.NextDouble());
        }

        /// <summary>"dev1/Port0/line16:18" gives dev1/Port0/line16 .. line18; several may be joined with commas.</summary>
        internal static string[] Expand(string physicalChannel)
        {
            var all = new List<string>();
            foreach (string part in physicalChannel.Split(','))
            {
                Match m = Regex.Match(part.Trim(), @"^(.*?)(\d+):(\d+)$");
                if (!m.Success) { all.Add(part.Trim()); continue; }
                int a = int.Parse(m.Groups[2].Value), b = int.Parse(m.Groups[3].Value);
                for (int i = a; ; i += Math.Sign(b - a)) { all.Add(m.Groups[1].Value + i); if (i == b) break; }
            }
            return all.ToArray();
        }

        /// <summary>Quad detector (Dev1/aiN) with the mass filter at ao0 and resolution at ao1: FWHM and transmission fall as ao1 rises.</summary>
        internal static double QuadSignal(double ao0, double ao1)
        {
            double fwhm = 0.1 + 20 * Math.Exp(-0.3 * (ao1 + 10)), sigma = fwhm / 2.3548, m = ao0 / VoltsPerMass, v = 0;
            for (int j = 0; j < QuadPeaks.GetLength(0); j++)
            {
                double d = (m - QuadPeaks[j, 0]) / sigma;
                if (Math.Abs(d) < 8) v += QuadPeaks[j, 1] * fwhm / (fwhm + 1) * Math.Exp(-0.5 * d * d);
            }
            return Math.Max(-10, Math.Min(10, v + Noise(0.001)));
        }

        /// <summary>n samples of an analog input, sample k at output sample (start + k) of the waveform last written.</summary>
        internal static double[] ReadAnalog(string channel, long start, int n)
        {
            double[] r = new double[n];
            bool quad = channel.TrimStart('/').StartsWith("Dev1/ai", StringComparison.OrdinalIgnoreCase);
            double[] ao0 = Wave("Dev1/ao0"), ao1 = Wave("Dev1/ao1");
            for (int k = 0; k < n; k++)
                r[k] = !quad ? Noise(0.001) : QuadSignal(At(ao0, start + k), At(ao1, start + k));
            return r;
        }

        static double At(double[] w, long i) { return w == null || w.Length == 0 ? 0 : w[i % w.Length]; }
    }

    public sealed class DaqSystem
    {
        public static DaqSystem Local { get; } = new DaqSystem();
        public string[] Devices { get { return (string[])SimulatedDevices.Names.Clone(); } }

        public Device LoadDevice(string deviceName)
        {
            if (!SimulatedDevices.IsDevice(deviceName)) throw new DaqException("Device identifier is invalid: " + deviceName);
            return new Device();
        }
    }

    public sealed class Device
    {
        internal Device() { }
        // Simulated cards report serial number 0.
        public long SerialNumber { get { return 0; } }
    }

    public class Task : IDisposable
    {
        internal readonly List<string[]> Channels = new List<string[]>();
        internal bool Running, Disposed;
        internal int Generation;

        public Task() : this("") { }
        /// <summary>
        /// The task name is ignored, and there is no Name property. DAQmx's Task keeps its name.
        /// </summary>
        public Task(string taskName)
        {
            AIChannels = new AIChannelCollection(this); AOChannels = new AOChannelCollection(this);
            DIChannels = new DIChannelCollection(this); DOChannels = new DOChannelCollection(this);
            COChannels = new COChannelCollection(this); Stream = new DaqStream(this);
        }

        public AIChannelCollection AIChannels { get; }
        public AOChannelCollection AOChannels { get; }
        public DIChannelCollection DIChannels { get; }
        public DOChannelCollection DOChannels { get; }
        public COChannelCollection COChannels { get; }
        public DaqStream Stream { get; }
        public Timing Timing { get; } = new Timing();
        public Triggers Triggers { get; } = new Triggers();

        internal void Add(string physicalChannel) { Check(); Channels.Add(SimulatedDevices.Expand(physicalChannel)); }
        internal void Check() { if (Disposed) throw new ObjectDisposedException("Task"); }

        /// <summary>
        /// This only checks that the task is not disposed. DAQmx's Control verifies, reserves,
        /// commits, starts, stops or aborts the task and reports configuration errors.
        /// </summary>
        public void Control(TaskAction action) { Check(); }
        /// <summary>
        /// This only sets a flag. The writers here store samples and the readers compute samples on
        /// each call, whether the task runs or not. BeginReadMultiSample sets the flag itself.
        /// </summary>
        public void Start() { Check(); lock (this) Running = true; }
        public void Stop() { lock (this) { Running = false; Generation++; } }
        public void Dispose() { Stop(); Disposed = true; }
    }

    public abstract class DaqChannelCollection
    {
        protected readonly Task task;
        internal DaqChannelCollection(Task task) { this.task = task; }
    }

    public sealed class AIChannelCollection : DaqChannelCollection
    {
        internal AIChannelCollection(Task t) : base(t) { }
        /// <summary>
        /// The channel name, terminal configuration, voltage range and units are ignored. The
        /// physical channel is stored without being checked against the device list, whereas DAQmx
        /// reports an unknown physical channel as an error.
        /// </summary>
        public void CreateVoltageChannel(string physicalChannelName, string nameToAssignChannel, AITerminalConfiguration terminalConfiguration, double minimumValue, double maximumValue, AIVoltageUnits units) { task.Add(physicalChannelName); }
    }

    public sealed class AOChannelCollection : DaqChannelCollection
    {
        internal AOChannelCollection(Task t) : base(t) { }
        public void CreateVoltageChannel(string physicalChannelName, string nameToAssignChannel, double minimumValue, double maximumValue, AOVoltageUnits units) { task.Add(physicalChannelName); }
    }

    public sealed class DIChannelCollection : DaqChannelCollection
    {
        internal DIChannelCollection(Task t) : base(t) { }
        public void CreateChannel(string lines, string nameToAssignChannel, ChannelLineGrouping grouping) { task.Add(lines); }
    }

    public sealed class DOChannelCollection : DaqChannelCollection
    {
        internal DOChannelCollection(Task t) : base(t) { }
        public void CreateChannel(string lines, string nameToAssignChannel, ChannelLineGrouping grouping) { task.Add(lines); }
    }

    public sealed class COChannelCollection : DaqChannelCollection
    {
        internal COChannelCollection(Task t) : base(t) { }
        public void CreatePulseChannelFrequency(string counter, string nameToAssignChannel, COPulseFrequencyUnits units, COPulseIdleState idleState, double initialDelay, double frequency, double dutyCycle) { task.Add(counter); }
    }

    public sealed class Timing
    {
        internal double Rate = 1000;
        /// <summary>
        /// Only the rate is kept: it defaults to 1000 per second and sets how long
        /// BeginReadMultiSample waits. The clock source, edge and sample mode are ignored, and
        /// ConfigureImplicit does nothing.
        /// </summary>
        public void ConfigureSampleClock(string signalSource, double rate, SampleClockActiveEdge activeEdge, SampleQuantityMode sampleMode) { Rate = rate; }
        public void ConfigureImplicit(SampleQuantityMode sampleMode) { }
    }

    public sealed class Triggers
    {
        public StartTrigger StartTrigger { get; } = new StartTrigger();
    }

    public sealed class StartTrigger
    {
        public StartTriggerType Type { get; set; }
        public DigitalEdgeStartTrigger DigitalEdge { get; } = new DigitalEdgeStartTrigger();
        /// <summary>
        /// The trigger is only recorded. No read or write here waits for it, whereas a DAQmx task
        /// configured this way does not begin until the edge arrives.
        /// </summary>
        public void ConfigureDigitalEdgeTrigger(string source, DigitalEdgeStartTriggerEdge edge) { Type = StartTriggerType.DigitalEdge; DigitalEdge.Source = source; DigitalEdge.Edge = edge; }
    }

    public sealed class DigitalEdgeStartTrigger
    {
        public DigitalEdgeStartTriggerEdge Edge { get; set; }
        public string Source { get; set; }
    }

    public sealed class DaqStream
    {
        internal readonly Task Task;
        internal DaqStream(Task task) { Task = task; }
        internal string[] Lines(int channel) { Task.Check(); if (channel >= Task.Channels.Count) throw new DaqException("Task has too few channels."); return Task.Channels[channel]; }
    }

    sealed class DaqAsyncResult : IAsyncResult
    {
        readonly ManualResetEvent done = new ManualResetEvent(false);
        internal double[] Data;
        internal DaqAsyncResult(object state) { AsyncState = state; }
        internal void Complete(double[] data) { Data = data; done.Set(); }
        public object AsyncState { get; }
        public WaitHandle AsyncWaitHandle { get { return done; } }
        public bool CompletedSynchronously { get { return false; } }
        public bool IsCompleted { get { return done.WaitOne(0); } }
    }

    public sealed class AnalogMultiChannelWriter
    {
        readonly DaqStream s;
        public AnalogMultiChannelWriter(DaqStream stream) { s = stream; }

        /// <summary>
        /// autoStart is ignored, and each channel's samples replace that line's stored waveform at
        /// once, whether or not the task is started. Only the first physical line of each channel
        /// gets them.
        /// </summary>
        public void WriteMultiSample(bool autoStart, double[,] data)
        {
            for (int c = 0; c < data.GetLength(0); c++)
            {
                double[] w = new double[data.GetLength(1)];
                for (int k = 0; k < w.Length; k++) w[k] = data[c, k];
                SimulatedDevices.Write(s.Lines(c)[0], w);
            }
        }

        public void WriteSingleSample(bool autoStart, double[] data) { for (int c = 0; c < data.Length; c++) SimulatedDevices.Write(s.Lines(c)[0], data[c]); }
    }

    public sealed class AnalogSingleChannelWriter
    {
        readonly DaqStream s;
        public AnalogSingleChannelWriter(DaqStream stream) { s = stream; }
        public void WriteSingleSample(bool autoStart, double data) { SimulatedDevices.Write(s.Lines(0)[0], data); }
    }

    public sealed class DigitalSingleChannelWriter
    {
        readonly DaqStream s;
        public DigitalSingleChannelWriter(DaqStream stream) { s = stream; }
        public void WriteSingleSampleSingleLine(bool autoStart, bool data) { SimulatedDevices.Write(s.Lines(0)[0], data ? 1 : 0); }
        public void WriteSingleSampleMultiLine(bool autoStart, bool[] data)
        {
            string[] l = s.Lines(0);
            for (int i = 0; i < data.Length && i < l.Length; i++) SimulatedDevices.Write(l[i], data[i] ? 1 : 0);
        }
    }

    public sealed class AnalogMultiChannelReader
    {
        readonly DaqStream s;
        public AnalogMultiChannelReader(DaqStream stream) { s = stream; }

        public double[] ReadSingleSample()
        {
            double[] r = new double[s.Task.Channels.Count];
            for (int c = 0; c < r.Length; c++)
                r[c] = s.Lines(c)[0].TrimStart('/').StartsWith("Dev1/ai", StringComparison.OrdinalIgnoreCase)
                    ? SimulatedDevices.QuadSignal(Last("Dev1/ao0"), Last("Dev1/ao1")) : SimulatedDevices.Noise(0.001);
            return r;
        }

        static double Last(string ch) { double v = SimulatedDevices.LastValue(ch); return double.IsNaN(v) ? 0 : v; }
    }

    public sealed class AnalogSingleChannelReader
    {
        readonly DaqStream s;
        long position;
        public AnalogSingleChannelReader(DaqStream stream) { s = stream; }

        /// <summary>Calls back on a worker thread after n samples at the task's sample clock; never after Stop or Dispose.</summary>
        public IAsyncResult BeginReadMultiSample(int samplesPerChannel, AsyncCallback callback, object stateObject)
        {
            Task t = s.Task;
            string channel = s.Lines(0)[0];
            int generation;
            lock (t) { t.Running = true; generation = t.Generation; }
            long start = position;
            position += samplesPerChannel;
            var ar = new DaqAsyncResult(stateObject);
            new Thread(() =>
            {
                Thread.Sleep(Math.Max(1, (int)(1000.0 * samplesPerChannel / t.Timing.Rate)));
                ar.Complete(SimulatedDevices.ReadAnalog(channel, start, samplesPerChannel));
                lock (t) if (!t.Running || t.Generation != generation) return;
                callback?.Invoke(ar);
            }) { IsBackground = true }.Start();
            return ar;
        }

        public double[] EndReadMultiSample(IAsyncResult asyncResult)
        {
            var ar = (DaqAsyncResult)asyncResult;
            ar.AsyncWaitHandle.WaitOne();
            return ar.Data;
        }
    }

    public sealed class DigitalSingleChannelReader
    {
        readonly DaqStream s;
        public DigitalSingleChannelReader(DaqStream stream) { s = stream; }

        public bool[] ReadSingleSampleMultiLine()
        {
            string[] l = s.Lines(0);
            return l.Select(x => SimulatedDevices.LastValue(x) > 0.5).ToArray();
        }
    }
}
