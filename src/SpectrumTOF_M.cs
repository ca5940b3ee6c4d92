using System.IO;
using System.Windows.Forms;
namespace Selnotor
{
    /// <summary>
    /// Class that describes the spectrum in the Mass domain
    /// </summary>
    public class SpectrumTOF_M : SpectrumTOF
    {
        #region class properties
        //start mass of th espectrum
        public double StartMass { get; set; }
        //End mass of th espectrum
        public double EndMass { get; set; }
        #endregion

        #region class methods
        /// <summary>
        /// Both mass limits start at zero until ReadSpecHeader or a caller sets them.
        /// </summary>
        public SpectrumTOF_M () 
        {
            StartMass = EndMass = 0.0;
        }
        /// <summary>
        /// Writes data for this spectrum into a binary file
        /// </summary>
        /// <param name="writer"></param>
        public override void WriteSpecHeader(BinaryWriter writer)
        {
            // Any exception, including one from the base writer, is reported in a message box and
            // not rethrown, so the caller cannot tell that the record is incomplete.
            try
            {
                // The base fields must come first. ReadSpecHeader reads them back in the same
                // order before the two masses.
                base.WriteSpecHeader(writer);
                
                // Each mass is written as an 8-byte double, so this record is 16 bytes longer than
                // the base record.
                writer.Write(StartMass);
                writer.Write(EndMass);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: SpectrumTOF_M.WriteSpecHeader() - "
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
                // The text dump follows the binary field order: base fields first, then the
                // masses.
                base.WriteSpecHeaderToTxtFile(writer);

                writer.WriteLine("StartMass:\t\t{0}", StartMass);
                writer.WriteLine("EndMass:\t\t{0}", EndMass);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: SpectrumTOF_M.WriteSpecHeaderTotxtFile() - "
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
                // This must mirror WriteSpecHeader exactly. Reading the masses before the base
                // fields would misplace every value.
                base.ReadSpecHeader(reader);

                // If the stream ends early, the exception is shown and any mass not yet read keeps
                // its earlier value.
                StartMass = reader.ReadDouble();
                EndMass = reader.ReadDouble();                     
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: SpectrumTOF_M.ReadSpecHeader() - "
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
