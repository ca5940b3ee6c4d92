// Stands in for the QGA box (the residual gas analyser's controller on a serial line). It answers on the
// device end of a socat pty pair, one ASCII line per command and one line per answer:
//   SET <name> <value>                 -> OK          (a tune element; Emission/Mult/Gain scale the signal, Filament off zeroes it)
//   GET                                -> <name>=<value>;...   (the settings held)
//   SCAN <start> <end> <perMz> <speed> -> n intensities in pA for masses start + i/perMz, n = (end-start)*perMz+1
//   MASS <m> <dwell ms>                -> the intensity in pA at m, averaged over the dwell
//   anything else                      -> ERR <text>
// Usage: mono QgaBox.exe <device end of the pty pair>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace QgaBox
{
    class Program
    {
        // Residual gas peaks: mass and height relative to water (H2, N+, O+, OH, H2O, N2/CO, O2, Ar, CO2).
        static readonly double[,] Peaks = { { 2, 0.25 }, { 14, 0.04 }, { 16, 0.06 }, { 17, 0.22 }, { 18, 1.0 }, { 28, 0.55 }, { 32, 0.1 }, { 40, 0.02 }, { 44, 0.07 } };
        static readonly Dictionary<string, string> Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static readonly Random Rnd = new Random();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static int Main(string[] args)
        {
            if (args.Length != 1) { Console.Error.WriteLine("usage: QgaBox <pty path>"); return 1; }
            var port = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            var reader = new StreamReader(port);
            var writer = new StreamWriter(port) { AutoFlush = true, NewLine = "\n" };
            Console.WriteLine("QGA box listening on " + args[0]);
            while (true)
            {
                string line = reader.ReadLine();
                if (line == null) { Thread.Sleep(200); continue; }   // no program on the other end yet
                if (line.Trim().Length == 0) continue;
                string answer;
                try { answer = Answer(line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries)); }
                catch (Exception e) { answer = "ERR " + e.Message; }
                writer.WriteLine(answer);
            }
        }

        static string Answer(string[] w)
        {
            switch (w[0].ToUpperInvariant())
            {
                case "SET":
                    Settings[w[1]] = w.Length > 2 ? string.Join(" ", w.Skip(2)) : "";
                    return "OK";
                case "GET":
                    return string.Join(";", Settings.Select(s => s.Key + "=" + s.Value));
                case "SCAN":
                    double start = Num(w[1]), end = Num(w[2]), perMz = Num(w[3]), speed = w.Length > 4 ? Num(w[4]) : 1;
                    int n = (int)Math.Round((end - start) * perMz) + 1;
                    if (n < 1 || perMz <= 0 || speed <= 0) return "ERR bad scan";
                    Thread.Sleep((int)(n / speed));                     // 1 ms a sample at speed 1
                    return string.Join(" ", Enumerable.Range(0, n).Select(i => Intensity(start + i / perMz, 1).ToString("G5", Inv)));
                case "MASS":
                    double dwell = Math.Max(1, Num(w[2]));
                    Thread.Sleep((int)dwell);
                    return Intensity(Num(w[1]), Math.Sqrt(10 / dwell)).ToString("G5", Inv);   // noise falls with the dwell
                default:
                    return "ERR unknown command " + w[0];
            }
        }

        // Ion current in pA: Gaussian peaks (sigma 0.2 u) of 1000 pA water, times emission and multiplier gain, plus noise.
        static double Intensity(double mass, double noiseScale)
        {
            double y = 0;
            for (int i = 0; i < Peaks.GetLength(0); i++)
                y += Peaks[i, 1] * Math.Exp(-0.5 * Math.Pow((mass - Peaks[i, 0]) / 0.2, 2));
            y *= 1000 * Factor("Emission") * Factor("Mult") * Factor("Gain");
            if (Settings.Any(s => s.Key.IndexOf("Filament", StringComparison.OrdinalIgnoreCase) >= 0 && s.Value.Equals("off", StringComparison.OrdinalIgnoreCase)))
                y = 0;
            double gauss = Math.Sqrt(-2 * Math.Log(1 - Rnd.NextDouble())) * Math.Cos(2 * Math.PI * Rnd.NextDouble());
            return y + 0.5 + gauss * (0.3 + 0.02 * y) * noiseScale;
        }

        // The value of the first setting whose name holds the word, or 1 when none is numeric.
        static double Factor(string word)
        {
            foreach (var s in Settings)
                if (s.Key.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0 && double.TryParse(s.Value, NumberStyles.Float, Inv, out double v))
                    return v;
            return 1;
        }

        static double Num(string s) { return double.Parse(s, NumberStyles.Float, Inv); }
    }
}
