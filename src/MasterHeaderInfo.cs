using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Selnotor
{
    /// <summary>
    /// Class that describes a binary file containing a set of spectra (mass or mass-time or time)
    /// </summary>
    public class MasterHeaderInfo
    {
        //This value of fileType represents Trending filetype (if some file has filetype >= 5, then it's a Trending file)
        public const int TrendFileType = 5;
        #region Class properties
        //Filetype  (0-3 for binary or 5 for trending or others, see their definitions somewhere,
        //  this file should be binary!!!)
        public int FileType { get; set; }

        //Instrument type (see enum .. defined for this library
        public InstrumentType InstType { get; set; }

        //The name of this binary file
        string fileName;
        //Version number
        public float Version { get; set; }
        //File's timestamp
        public DateTime AbsoluteTimeStamp;
        //Number of spectra in this file
        public int NumScans { get; set; }
        //Minimum intensity in the scan
        public double MinIntensity { get; set; }
        //Maximim intensity in the scan
        public double MaxIntensity { get; set; }
        //Start mass of a scan
        public double MinStartMass { get; set; }
        //End mass of a scan
        public double MaxEndMass { get; set; }
        //Start time of a scan
        public double MinStartTime { get; set; }
        //End time of a scan
        public double MaxEndTime { get; set; }
        //Baseline
        public double BaseLine { get; set; }
        //Sample rate
        public double SampleRate { get; set; }
        //Array of mass ranges
        public double[,] MassRanges { get; set; }
        //File with instrument configutation
        string configFileName;
        //File with instrument tunning parameters
        string tuneFileName;
        //File with calibraiton parameters
        string calFileName;
        //File with scan parameters
        string scanFileName;
        #endregion

        #region class methods
        /// <summary>
        /// The minimum fields start high (1000000.0) and the maximum fields start at zero, so the
        /// first real value replaces each one when minima and maxima are updated.
        /// </summary>
        public MasterHeaderInfo ()
        {
            FileType = 0;
            // Version defaults to 4.0.
            InstType = InstrumentType.OldMFC;
            FileName ="";
            Version = 4.0f;
            AbsoluteTimeStamp = DateTime.Now;
            NumScans  = 0;
            MinIntensity = 1000000.0;
            MaxIntensity = 0.0;
            MinStartMass = 1000000.0;
            MaxEndMass = 0.0;
            MinStartTime = 0.0;
            MaxEndTime = 0.0;
            BaseLine = 0.0;
            SampleRate = 100000.0;
            // MassRanges starts as null. CalcHeaderFlSz, WriteHeader and WriteHeaderToTxtFile all
            // dereference it, so it must be assigned before any of them is called.
            MassRanges = null;
            // Each setter pads its string to 260 characters, so the backing fields are never null
            // after construction.
            ConfigFileName = TuneFileName = CalFileName = ScanFileName =  "";
        }
        /// <summary>
        /// Returns the string without its trailing zero padding
        /// </summary>
        /// <param name="stringWithPad">String padded with zero characters</param>
        /// <returns>String up to the first zero character</returns>
        private string getRvalueWithNoPad(string stringWithPad)
        {
            // A string read from a file is 260 bytes with zero padding. Everything from the first
            // zero character onward is dropped, so "a.dat" plus 255 zeros becomes "a.dat".
            int buf;
            buf = stringWithPad.IndexOf('\x0');
            if (buf >= 0)
                return stringWithPad.Substring(0, buf);
            else
                return stringWithPad;
        }
        /// <summary>
        /// A name of the data file
        /// </summary>
        public string FileName
        {
            get
            {
                return getRvalueWithNoPad(fileName);
            }

            set
            {
                // PadRight never shortens a string. A value longer than 260 characters would be
                // written at full length and shift every field after it, so names must be at most
                // 260 characters. A null value throws here.
                fileName = value.PadRight(260, '\x0');
            }
        }

        /// <summary>
        /// ConfigFileName
        /// </summary>
        public string ConfigFileName
        {
            get
            {
                return getRvalueWithNoPad(configFileName);
            }

            set
            {
                configFileName = value.PadRight(260, '\x0');
            }
        }
        /// <summary>
        /// TuneFileName
        /// </summary>
        public string TuneFileName
        {
            get
            {
                return getRvalueWithNoPad(tuneFileName);
            }

            set
            {
                tuneFileName = value.PadRight(260, '\x0');
            }
        }
        /// <summary>
        /// CalFileName
        /// </summary>
        public string CalFileName
        {
            get
            {
                return getRvalueWithNoPad(calFileName);
            }

            set
            {
                calFileName = value.PadRight(260, '\x0');
            }
        }
        /// <summary>
        /// ScanFileName
        /// </summary>
        public string ScanFileName
        {
            get
            {
                return getRvalueWithNoPad(scanFileName);
            }

            set
            {
                scanFileName = value.PadRight(260, '\x0');
            }
        }
        /// <summary>
        /// Calculates the file size of master header
        /// </summary>
        /// <returns>File size of a header</returns>
        public virtual long CalcHeaderFlSz()
        {
            try
            {
                // This total must match the byte layout produced by WriteHeader. For example, with
                // one mass range (a 1x2 array) it is 8 + 260 + 16 + 64 + 1040 + 20 = 1408 bytes.
                return 4 + 4 /* File type & instrument type */
                    + 260 /* FileName string is 260 bytes */
                    + 4 + 8 + 4 /* Version number, time stamp, number of scans */
                    + 8 * 8 /* min/max intensity, min start mass, max end mass, min start time, max end time, baseline, sample rate */
                    + 260 * 4 /* four strings - ConfigFileName, TuneFileName, CalFileName, ScanFilename*/
                    + (this.MassRanges.LongLength * 8 + 4); /* all elements of massranges array * 8 bytes + size of this array itself */

            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: MasterHeader.CalcHeaderFlSz() - "
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // A return value of -1 means the size could not be computed; for example,
                // MassRanges was still null.
                return -1;
            }
        }
        /// <summary>
        /// Writes header into a file
        /// </summary>
        /// <param name="writer">A writer of a binary file</param>
        public virtual void WriteHeader(BinaryWriter writer)
        {
            try
            {
                ASCIIEncoding enc = new ASCIIEncoding();
                byte[] strbytes;

                // The header always starts at offset 0, so it overwrites the start of the file no
                // matter where the stream is positioned.
                writer.Seek(0, SeekOrigin.Begin);
                writer.Write(FileType);
                writer.Write( Convert.ToInt32(InstType ));
                // The raw padded field is written, not the trimmed FileName, so that exactly 260
                // ASCII bytes go out. Characters outside ASCII are written as '?'.
                strbytes = enc.GetBytes(fileName);
                writer.Write(strbytes);
                writer.Write(Version);
                // ToBinary keeps the DateTimeKind, and ReadHeader restores it with FromBinary.
                writer.Write(AbsoluteTimeStamp.ToBinary());
                writer.Write(NumScans);
                writer.Write(MinIntensity);
                writer.Write(MaxIntensity);
                writer.Write(MinStartMass);
                writer.Write(MaxEndMass);
                writer.Write(MinStartTime);
                writer.Write(MaxEndTime);
                writer.Write(BaseLine);
                writer.Write(SampleRate);

                // Only the row count is stored. ReadHeader assumes two columns per row.
                writer.Write(this.MassRanges.GetUpperBound(0) + 1);
                for (int i = 0; i <= this.MassRanges.GetUpperBound(0); i++)
                    for (int j = 0; j <= this.MassRanges.GetUpperBound(1); j++)
                        writer.Write(this.MassRanges[i, j]);
               
                // In the file, the four file names come after the mass ranges and in this order.
                // ReadHeader depends on both facts.
                strbytes = enc.GetBytes(configFileName);
                writer.Write(strbytes);


                strbytes = enc.GetBytes(tuneFileName);
                writer.Write(strbytes);
              
                strbytes = enc.GetBytes(calFileName);
                
                writer.Write(strbytes);
                strbytes = enc.GetBytes(scanFileName);
                
                writer.Write(strbytes);


            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: MasterHeader.WriteHeader() - " 
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes header into text file for diagnostic purposes
        /// </summary>
        /// <param name="writer">StreamWriter</param>
        public virtual void WriteHeaderToTxtFile(StreamWriter writer)
        {
            try
            {
                writer.WriteLine("FileType:\t\t{0}", FileType);
                string instr = "";
                // An InstType value not listed below is printed as an empty name.
                switch (InstType)
                {
                    case InstrumentType.OldMFC:
                        instr = "OldMFC";
                        break;
                    case InstrumentType.Q:
                        instr = "Q";
                        break;
                    case InstrumentType.QGA:
                        instr = "QGA";
                        break;
                    case InstrumentType.TOF_M:
                        instr = "TOF_M";
                        break;
                    case InstrumentType.TOF_MT:
                        instr = "TOF_MT";
                        break;
                    case InstrumentType.TOF_T:
                        instr = "TOF_T";
                        break;

                }
                writer.WriteLine("InstType:\t\t{0}", instr);
                // The trimmed getters are used here so that the zero padding is not dumped into
                // the text file.
                writer.WriteLine("FileName\t\t{0}", FileName);
                writer.WriteLine("Version:\t\t{0}", Version);
                writer.WriteLine("AbsoluteTimeStamp:\t{0}", AbsoluteTimeStamp.ToString());
                writer.WriteLine("NumScans:\t\t{0}", NumScans);
                writer.WriteLine("MinIntensity:\t\t{0}", MinIntensity);
                writer.WriteLine("MaxIntensity:\t\t{0}", MaxIntensity);
                writer.WriteLine("MinStartMass:\t\t{0}", MinStartMass);
                writer.WriteLine("MaxEndMass:\t\t{0}", MaxEndMass);
                writer.WriteLine("MinStartTime:\t\t{0}", MinStartTime);
                writer.WriteLine("MaxEndTime:\t\t{0}", MaxEndTime);
                writer.WriteLine("BaseLine:\t\t{0}", BaseLine);
                writer.WriteLine("SampleRate:\t\t{0}", SampleRate);

                writer.WriteLine("Size of MassRanges:\t{0}",this.MassRanges.GetUpperBound(0) + 1);
                writer.WriteLine("MassRanges values:");
                for (int i = 0; i <= this.MassRanges.GetUpperBound(0); i++)
                {
                    writer.Write("\t\t\t");
                    for (int j = 0; j <= this.MassRanges.GetUpperBound(1); j++)
                        writer.Write("{0}\t", this.MassRanges[i, j]);
                    writer.WriteLine();
                }
                writer.WriteLine("ConfigFileName\t\t{0}", ConfigFileName);
                writer.WriteLine("TuneFileName\t\t{0}", TuneFileName);
                writer.WriteLine("CalFileName\t\t{0}", CalFileName);
                writer.WriteLine("ScanFileName\t\t{0}", ScanFileName);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: MasterHeader.WriteHeaderToTxtFile() - "
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Reads deprecated master header info
        /// </summary>
        /// <param name="rd"></param>
        public void ReadDeprecatedMFCMasterHeader(BinaryReader rd)
        {
            try
            {
                // The skips and reads below follow the fixed older layout, starting from the
                // beginning of the file. Their sizes must stay as they are for old files to be
                // read correctly.
                rd.BaseStream.Seek(48, SeekOrigin.Current);
                byte[] fn = rd.ReadBytes(260);
                // The raw 260-byte field is stored. The getter trims it at the first zero.
                scanFileName = System.Text.Encoding.ASCII.GetString(fn);
                
                rd.BaseStream.Seek(52, SeekOrigin.Current);
               
                fn = rd.ReadBytes(260);
                tuneFileName = System.Text.Encoding.ASCII.GetString(fn);
                
                fn = rd.ReadBytes(260);
                configFileName = System.Text.Encoding.ASCII.GetString(fn);
                
                rd.BaseStream.Seek(944, SeekOrigin.Current);
                //number of mass modes
                this.MassRanges = new double[1, 2];
                this.MassRanges[0, 0] = this.MassRanges[0, 1] = 0.0;
                
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: MasterHeader.ReadDeprecatedMFCMasterHeader() - "
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        /// <summary> 
        /// Reads master header info for non-TOF component of Mass Spectrometers (useful for old data files)
        /// </summary>
        /// <param name="rd">A reader for a binary file</param>
        public virtual void ReadHeader(BinaryReader rd)
        {
            try
            {
                // Files whose type is below TrendFileType (5) use the older layout and are parsed
                // by ReadDeprecatedMFCMasterHeader. All other files use the current layout.
                FileType = rd.ReadInt32();
                if (FileType < MasterHeaderInfo.TrendFileType)
                { //for older versions of datafiles (file types < 5)
                    // The deprecated reader expects to start at offset 0, so the type field just
                    // read is consumed again.
                    rd.BaseStream.Seek(0, SeekOrigin.Begin);
                    ReadDeprecatedMFCMasterHeader(rd);
                    // No other fields are set on this path: instrument type, version, statistics
                    // and file name keep their constructor defaults.
                    return;
                }
                InstType = (InstrumentType)rd.ReadInt32();
                byte[] fn = rd.ReadBytes(260);
                fileName = System.Text.Encoding.ASCII.GetString(fn);
                Version = rd.ReadSingle();
                
                AbsoluteTimeStamp = DateTime.FromBinary(rd.ReadInt64());
                NumScans = rd.ReadInt32();
                MinIntensity = rd.ReadDouble();
                MaxIntensity = rd.ReadDouble();
                MinStartMass = rd.ReadDouble();
                MaxEndMass = rd.ReadDouble();
                MinStartTime = rd.ReadDouble();
                MaxEndTime = rd.ReadDouble();
                BaseLine = rd.ReadDouble();
                SampleRate = rd.ReadDouble();
                // The count is not validated. A negative value makes the allocation throw, and the
                // error is only shown in a message box.
                int mrs = rd.ReadInt32();
                
                // Each range has exactly two columns, written row by row (start, end), matching
                // WriteHeader.
                MassRanges = new double[mrs, 2];
                for (int i = 0; i < mrs; i++)
                {
                    MassRanges[i, 0] = rd.ReadDouble();
                    MassRanges[i, 1] = rd.ReadDouble();
                }
                
                fn = rd.ReadBytes(260);
                configFileName = System.Text.Encoding.ASCII.GetString(fn);
               
                fn = rd.ReadBytes(260);
                tuneFileName = System.Text.Encoding.ASCII.GetString(fn);
                
                fn = rd.ReadBytes(260);
                calFileName = System.Text.Encoding.ASCII.GetString(fn);
              
                fn = rd.ReadBytes(260);
                scanFileName = System.Text.Encoding.ASCII.GetString(fn);
              
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: MasterHeader.ReadHeader() - " 
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        #endregion
    }
    /// <summary>
    /// Class describing header of binary file with set of TOF spectra
    /// </summary>
    public class MasterHeaderTOFInfo : MasterHeaderInfo
    {
        #region Class properties
        /// <summary>
        /// These eight doubles follow the base header in this order, in both the binary layout and
        /// the text dump.
        /// </summary>
        public double TOFCalMass1 { get; set; }
        public double TOFCalMass2 { get; set; }
        public double TOFCalMass3 { get; set; }
        public double TOFCalPoint1 { get; set; }
        public double TOFCalPoint2 { get; set; }
        public double TOFCalPoint3 { get; set; }
        public double TOFFlightDistance { get; set; }
        public double TOFAccelV { get; set; }
        #endregion


        #region class methods
        public MasterHeaderTOFInfo()
        {
            TOFCalMass1 = TOFCalMass2 = TOFCalMass3 = TOFCalPoint1 = TOFCalPoint2 = TOFCalPoint3 = TOFFlightDistance = TOFAccelV = 0.0;
        }  
        /// <summary>
     /// Calclates file size of this header class, uses Mastereader class calculations!
     /// </summary>
     /// <returns></returns>
        public override long CalcHeaderFlSz()
        {
            // The extra 64 bytes are eight 8-byte calibration doubles. With one mass range, the
            // total is 1408 + 64 = 1472 bytes.
            return base.CalcHeaderFlSz() + 4 * 16;
        }
        /// <summary>
        /// Writes header into binary file
        /// </summary>
        /// <param name="writer">Binary Writer</param>
        public override void WriteHeader(BinaryWriter writer)
        {
            try
            {
                // The base header seeks to offset 0 and writes everything up to the file names, so
                // the calibration values come straight after it.
                base.WriteHeader(writer);
                writer.Write(TOFCalMass1);
                writer.Write(TOFCalMass2);
                writer.Write(TOFCalMass3);
                writer.Write(TOFCalPoint1);
                writer.Write(TOFCalPoint2);
                writer.Write(TOFCalPoint3);
                writer.Write(TOFFlightDistance);
                writer.Write(TOFAccelV);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: MasterHeaderInfoTOF.WriteHeader() - "
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
            MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes header into text file - for diagnostis purposes
        /// </summary>
        /// <param name="writer">StreamWriter</param>
        public override void WriteHeaderToTxtFile(StreamWriter writer)
        {
            try
            {
                base.WriteHeaderToTxtFile(writer);
                writer.WriteLine("TOFCalMass1:\t\t{0}", TOFCalMass1);
                writer.WriteLine("TOFCalMass2:\t\t{0}", TOFCalMass2);
                writer.WriteLine("TOFCalMass3:\t\t{0}", TOFCalMass3);
                writer.WriteLine("TOFCalPoint1:\t\t{0}", TOFCalPoint1);
                writer.WriteLine("TOFCalPoint2:\t\t{0}", TOFCalPoint2);
                writer.WriteLine("TOFCalPoint3:\t\t{0}", TOFCalPoint3);
                writer.WriteLine("TOFFlightDistance:\t{0}", TOFFlightDistance);
                writer.WriteLine("TOFAccelV:\t\t{0}", TOFAccelV);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: MasterHeaderInfoTOF.WriteHeaderToTxtFiel() - "
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Reads header info from a binary file
        /// </summary>
        /// <param name="rd">Reader of a binary file with set of spectra</param>
        public override void ReadHeader(BinaryReader rd)
        {
            try
            {
                // If the base reader took the older-layout path, the stream is not positioned at
                // the end of a current-format header. The eight values below are then read from
                // wherever the stream was left.
                base.ReadHeader(rd);
                // A base read failure is swallowed inside the base method, so these reads still
                // run afterwards.
                TOFCalMass1 = rd.ReadDouble();
                TOFCalMass2 = rd.ReadDouble();
                TOFCalMass3 = rd.ReadDouble();
                TOFCalPoint1 = rd.ReadDouble();
                TOFCalPoint2 = rd.ReadDouble();
                TOFCalPoint3 = rd.ReadDouble();
                TOFFlightDistance = rd.ReadDouble();
                TOFAccelV = rd.ReadDouble();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error: MasterHeaderInfoTOF.ReadHeader() - "
                    + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
