// Stands in for the RS232 optics controller (the serial box behind the RS232 optics and readbacks). It answers
// on the device end of a socat pty pair; each command is a few words ended by the word "Z" (no line end):
//   set <ch> <native> Z  -> OK                          (holds the native value on output channel ch)
//   get <ch> <n> Z       -> SR <ch> <value>, then OK    (readback channel ch reads output channel ch - 16)
//   anything else        -> error
// Usage: mono OpticsController.exe <device end of the pty pair>
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace OpticsController
{
    class Program
    {
        static readonly Dictionary<int, int> Outputs = new Dictionary<int, int>();

        static int Main(string[] args)
        {
            if (args.Length != 1) { Console.Error.WriteLine("usage: OpticsController <pty path>"); return 1; }
            // Separate streams: Mono's FileStream writes its read-ahead back out when one stream both reads and writes a pty.
            var port = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            var output = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            var words = new List<string>();
            var word = new StringBuilder();
            Console.WriteLine("Optics controller listening on " + args[0]);
            while (true)
            {
                int b = port.ReadByte();
                if (b < 0) { Thread.Sleep(200); continue; }   // no program on the other end yet
                if (!char.IsWhiteSpace((char)b) && b != 'Z') { word.Append((char)b); continue; }
                if (word.Length > 0) words.Add(word.ToString());
                word.Clear();
                if (b != 'Z') continue;
                words.Add("Z");
                byte[] answer = Encoding.ASCII.GetBytes(Answer(words));
                output.Write(answer, 0, answer.Length);
                output.Flush();
                Console.WriteLine(string.Join(" ", words));
                words.Clear();
            }
        }

        static string Answer(List<string> w)
        {
            int ch, v;
            if (w.Count == 4 && w[0] == "set" && int.TryParse(w[1], out ch) && int.TryParse(w[2], out v))
            {
                Outputs[ch] = v;
                return "OK\n";
            }
            if (w.Count == 4 && w[0] == "get" && int.TryParse(w[1], out ch) && int.TryParse(w[2], out v))
            {
                Outputs.TryGetValue(ch >= 16 ? ch - 16 : ch, out int value);
                return "SR " + ch + " " + value + "\nOK\n";
            }
            return "error\n";
        }
    }
}
