using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
namespace Selnotor
{
    /// <summary>
    /// Class that describes the spectrum in the Mass-Time domain
    /// </summary>
    public class SpectrumTOF_MT : Spectrum
    {
        #region class properties
        /// <summary>
        /// StartTime, EndTime, StartMass and EndMass are stored in this order. The binary writer,
        /// binary reader and text dump all rely on it.
        /// </summary>
        public double StartTime { get; set; }
        public double EndTime { get; set; }
        public double StartMass { get; set; }
        public double EndMass { get; set; }

        // Read by the scope plot only; not written to .msd files.
        public double YTrimMin { get { return MinIntensity; } }
        public DateTime AcqTime { get { return RelativeTimeStamp; } }
        /// <summary>
        /// Fixed m/z axis limits for the mass plot (Max/Min switch YMaxAxis/YMinAxis on); off by default.
        /// </summary>
        public TOFAxisParam TOFParam { get; set; }
        /// <summary>
        /// Raw records (mV per point of Data) behind this spectrum; more than one is drawn as a stack.
        /// </summary>
        public List<double[]> TOFRawSpecs { get; set; }
        public struct TOFAxisParam
        {
            public bool Max, Min;
            public double YMaxAxis, YMinAxis;
        }
        #endregion

        #region class methods
        /// <summary>
        /// All four limits start at zero until they are read or set.
        /// </summary>
        public SpectrumTOF_MT ()
        {
            StartTime = EndTime = StartMass = EndMass = 0.0;
            TOFRawSpecs = new List<double[]>();
        }

        /// <summary>
        /// Writes data for this spectrum into a binary file
        /// </summary>
        /// <param name="writer"></param>
        public override void WriteSpecHeader(BinaryWriter writer)
        {
            // Failures are shown to the user and swallowed, so a partly written record gives no
            // error to the caller.
            try
            {
                // Unlike SpectrumTOF_M, this class derives directly from Spectrum, so only the
                // Spectrum fields come before the four doubles.
                base.WriteSpecHeader(writer);
                // Four 8-byte doubles add 32 bytes after the base record.
                writer.Write(StartTime);
                writer.Write(EndTime);
                writer.Write(StartMass);
                writer.Write(EndMass);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: SpectrumTOF_MT.WriteSpecHeader() - "
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes data into txt file
        /// </summary>
        /// <param name="writer"></param>
        public override void WriteSpecHeaderToTxtFile(StreamWriter writer)
        {
            try
            {
                // The text dump uses the same field order as the binary layout.
                base.WriteSpecHeaderToTxtFile(writer);
                writer.WriteLine("StartTime:\t\t{0}", StartTime);
                writer.WriteLine("EndTime:\t\t{0}", EndTime);
                writer.WriteLine("StartMass:\t\t{0}", StartMass);
                writer.WriteLine("EndMass:\t\t{0}", EndMass);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: SpectrumTOF_MT.WriteSpecHeaderToTxtFile() - "
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Reads spectrum data from a data file
        /// </summary>
        /// <param name="reader">A reader for binary file with data</param>
        public override void ReadSpecHeader(BinaryReader reader)
        {
            try
            {
                // The read order must match WriteSpecHeader: base fields, then times, then masses.
                base.ReadSpecHeader(reader);
                // On a short stream, the exception is shown and any field not yet read keeps its
                // previous value.
                StartTime = reader.ReadDouble();
                EndTime = reader.ReadDouble();
                StartMass = reader.ReadDouble();
                EndMass = reader.ReadDouble();
                
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: SpectrumTOF_MT.ReadSpecHeader() - "
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        #endregion
    }

}
