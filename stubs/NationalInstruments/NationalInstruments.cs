// Stands in for the National Instruments common types (waveforms, time spans) that the simulated NI cards hand back.
using System;

namespace NationalInstruments
{
    public struct PrecisionTimeSpan
    {
        internal readonly double Seconds;
        PrecisionTimeSpan(double seconds) { Seconds = seconds; }
        public static PrecisionTimeSpan FromSeconds(double seconds) { return new PrecisionTimeSpan(seconds); }
    }

    /// <summary>A record of samples taken every sampleInterval seconds from the time stamp of sample 0.</summary>
    public class AnalogWaveform<T>
    {
        readonly T[] data;
        readonly DateTime start;
        readonly double interval;

        internal AnalogWaveform(T[] data, DateTime start, double sampleInterval) { this.data = data; this.start = start; interval = sampleInterval; }

        public int SampleCount { get { return data.Length; } }
        public AnalogWaveformSampleCollection<T> Samples { get { return new AnalogWaveformSampleCollection<T>(data); } }
        public T[] GetRawData() { return (T[])data.Clone(); }

        public DateTime[] GetTimeStamps(int startIndex, int count)
        {
            DateTime[] t = new DateTime[count];
            for (int i = 0; i < count; i++) t[i] = start.AddTicks((long)Math.Round((startIndex + i) * interval * TimeSpan.TicksPerSecond));
            return t;
        }
    }

    public sealed class AnalogWaveformSampleCollection<T>
    {
        readonly T[] data;
        internal AnalogWaveformSampleCollection(T[] data) { this.data = data; }
        public AnalogWaveformSample<T> this[int index] { get { return new AnalogWaveformSample<T>(data[index]); } }
    }

    public struct AnalogWaveformSample<T>
    {
        internal AnalogWaveformSample(T value) { Value = value; }
        public T Value { get; }
    }
}
