using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Selnotor{
    public class MsdFileIO{

        private const int calibrationSize = 3;
        private const int vTuneSize = 80;                                       // change the size whenever the corresponding structs in Tuning.cs change
        private const int tTuneSize = 50;
        private const int samplePosSize = 32;
		private BinaryReader reader;
        private BinaryWriter writer;
        private bool writeInitialized;
        private bool userInformedNoInit;
        private bool firstWriteToFile;
        private int scanCounter;                                                // counter because all of the TOF data doesn't come with a scan number
        private bool writeInProgress;
        public List<Spectrum> ListSpectrum = new List<Spectrum>();

        // Pass along the read-only isWritingToFile property to the MSD control panel: see ControlPanelMSD.cs
        public bool WriteInProgress { get { return writeInProgress; } }

        
        public MasterHeaderInfo MasterHeader { get; set; }
        
        // Constructor
        public MsdFileIO(){
            this.reader = null;
            this.writer = null;
            this.writeInitialized = false;
            this.userInformedNoInit = false;
            this.firstWriteToFile = true;
            this.writeInProgress = false;
            scanCounter = 0;
            MasterHeader = new MasterHeaderInfo();
        }

        // Destructor to be perfectly safe about writing out our file - this destructor will also be run when the program normally terminates
        ~MsdFileIO() {
            if (writeInProgress) {
                MasterHeader.WriteHeader(writer);
            }

            if (writer != null)
                writer.Close();

            if (reader != null)
                reader.Close();
        }

        // find the minimum and max intensity data values for this spectrum and the entire scan and record them in the respective header objects
        private void CalcHeaderIntensityValues(Spectrum specHeader, double[][] data){
            try{
                // calculate the minimum & maximum intensity values for this spectrum
                for (int i = 0; i < data.Length; i++) {
                    if (data[i][1] < specHeader.MinIntensity)
                        specHeader.MinIntensity = data[i][1];
                    if (data[i][1] > specHeader.MaxIntensity)
                        specHeader.MaxIntensity = data[i][1];
                }

                // compare to the whole file max & min intensity values
                if (specHeader.MinIntensity < MasterHeader.MinIntensity)
                    MasterHeader.MinIntensity = specHeader.MinIntensity;

                if (specHeader.MaxIntensity > MasterHeader.MaxIntensity)
                    MasterHeader.MaxIntensity = specHeader.MaxIntensity;
            }catch(Exception e){
                MessageBox.Show("Error: MsdFileIO.calcHeaderIntensityValues() - " + e.Message + "\n" + e.StackTrace,"Selnotor",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        // Initializes the MsdFileIO object for writing instead of reading. An appropriate masterHeader subclass object is initialized, depending on the instrument type.
        public void InitializeWriting(string fileName, InstrumentType InstrTypeToWriteToFl, double[,] MassRanges, string configFl, string tuneFl, string calFl, string scanFl){
            InstrumentType instTypeToSave;

            try {
                // Only one write can be open at a time; EndWriting clears this flag.
                if (writeInitialized) {
                    MessageBox.Show("MsdFileIO.InitializeWriting() - Cannot initialize a write while another write is in progress. Must first end the write with a call to MsdFileIO.EndWrite()", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                instTypeToSave = InstrTypeToWriteToFl;

                // Create the MasterHeaders
                if (instTypeToSave == InstrumentType.TOF_M || instTypeToSave == InstrumentType.TOF_MT || instTypeToSave == InstrumentType.TOF_T){
                    // The header subclass must match the instrument type because its size decides
                    // where the first spectrum is written.
                    MasterHeader = new MasterHeaderTOFInfo(); // initalize for unique tof master header fields that aren't even used yet
                } else{
                    MasterHeader = new MasterHeaderInfo(); // initalize for Q and QGA
                }
                MasterHeader.FileName = fileName;                               // fileName is to the complete file path as a string
                MasterHeader.InstType = InstrTypeToWriteToFl;
                // Set the file type
                MasterHeader.FileType = ((MasterHeader.InstType == InstrumentType.OldMFC) ? 0 : 5); // Note that there is not a MFC Type, so we just used 0 as before.

                // Mass Ranges for intensity sum normalization
                if (MassRanges == null || MassRanges.GetLength(0) == 0) {
                    // no mass ranges specified
                    MasterHeader.MassRanges = new double[1, 2];
                    MasterHeader.MassRanges[0, 0] = MasterHeader.MassRanges[0, 1] = 0.0;
                }else { 
                    // A list whose first row is already 0 - 0 is copied as is, so the 0 - 0 entry
                    // is never duplicated.
                    if (MassRanges[0, 0] == 0.0 && MassRanges[0, 1] == 0.0) {
                        // tuneFile included just the legacy 0 - 0 range line
                        MasterHeader.MassRanges = (double[,])MassRanges.Clone();
                    }else { 
                        // Create spot for normalization formula for user-specified mass ranges
                        MasterHeader.MassRanges = new double[MassRanges.GetUpperBound(0)+2, 2];
                        MasterHeader.MassRanges[0, 0] = MasterHeader.MassRanges[0, 1] = 0.0;
                        for (int j = 0; j <= MassRanges.GetUpperBound(0); j++) {
                            for (int k = 0; k <= MassRanges.GetUpperBound(1); k++) {
                                MasterHeader.MassRanges[j + 1, k] = MassRanges[j, k];
                            }
                        }
                    }
                }
                MasterHeader.ConfigFileName = configFl;
                MasterHeader.TuneFileName = tuneFl;
                MasterHeader.CalFileName = calFl;
                MasterHeader.ScanFileName = scanFl;
                FileInfo f = new FileInfo(fileName);                            // this is the complete file name and path provided by the file save dialog box
                // An existing file is emptied first, so no bytes of a larger old file remain.
                writer = new BinaryWriter(f.Open(FileMode.Create));
                writeInitialized = true;
                writeInProgress = true;
            }catch(Exception e){
                MessageBox.Show("Error: Write() - " + e.Message + "\n" + e.StackTrace,"Selnotor",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
        
        // Writes a Spectrum out to the end of the current file after the header has already been set.
        public void Write(Spectrum spec){
            try {
                // The warning is shown only once until EndWriting resets the flag; later calls
                // return silently.
                if (!writeInitialized && !userInformedNoInit) {
                    MessageBox.Show("MsdFileIO.Write() - must call InitializeWriting() method before calling Write(). No data will be saved to disk.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    userInformedNoInit = true;
                    return;
                }

                // Files of the legacy type are never written; the call returns without touching
                // the file.
                if (MasterHeader.InstType == InstrumentType.OldMFC) {
                    return;
                }

                if (!writeInitialized) {
                    return;
                }

                // The reserve-space seek happens only on the first write after InitializeWriting,
                // so later spectra append where the previous one ended.
                if (firstWriteToFile) {
                    // The file timestamp is the time of the first spectrum, not the time the file
                    // was opened.
                    MasterHeader.AbsoluteTimeStamp = DateTime.Now;
                    // Jump past where the overall header will be written out to the file later after all spectra are written out and we've fully updated our default MasterHeader with file info.
                    if(MasterHeader != null) {
                        // The spectra start right after the space reserved for the master header,
                        // whose size comes from CalcHeaderFlSz; WriteHeader later fills that space
                        // at the start of the file, so the two must agree or the first spectrum is
                        // overwritten or a gap is left.
                        writer.Seek((int)MasterHeader.CalcHeaderFlSz(), System.IO.SeekOrigin.Begin);
                    }else if(MasterHeader is MasterHeaderTOFInfo) {
                        writer.Seek((int)((MasterHeaderTOFInfo)MasterHeader).CalcHeaderFlSz(), System.IO.SeekOrigin.Begin);
                    }
                    firstWriteToFile = false;
                }

                // Start and end mass come from the third column of the first and last points; the
                // master header keeps the widest range seen across the file.
                switch (MasterHeader.InstType) {
                    // QMS SCANNING ******
                    
                    case InstrumentType.OldMFC:
                    ((SpectrumOldMFC)spec).StartMass = spec.Data[0][2];                        // Note data/x-values are 3d array, x position is third, 0 index.
                    ((SpectrumOldMFC)spec).EndMass = spec.Data[spec.Data.Length - 1][2];

                    // update the master header for whole file information
                    if (((SpectrumOldMFC)spec).StartMass < MasterHeader.MinStartMass){
                        MasterHeader.MinStartMass = ((SpectrumOldMFC)spec).StartMass;
                    }
                    if (((SpectrumOldMFC)spec).EndMass > MasterHeader.MaxEndMass){
                        MasterHeader.MaxEndMass = ((SpectrumOldMFC)spec).EndMass;
                    }
                    break;
                    
                    case InstrumentType.Q:
                    ((SpectrumQ)spec).StartMass = spec.Data[0][2];
                    ((SpectrumQ)spec).EndMass = spec.Data[spec.Data.Length - 1][2];

                    // update the master header for whole file information
                    if (((SpectrumQ)spec).StartMass < MasterHeader.MinStartMass)
                        MasterHeader.MinStartMass = ((SpectrumQ)spec).StartMass;
                    if (((SpectrumQ)spec).EndMass > MasterHeader.MaxEndMass)
                        MasterHeader.MaxEndMass = ((SpectrumQ)spec).EndMass;
                    break;

                    case InstrumentType.QGA:
                   
                    ((SpectrumQGA)spec).StartMass = spec.Data[0][2];
                    ((SpectrumQGA)spec).EndMass = spec.Data[spec.Data.Length - 1][2];

                    // update the master header for whole file information
                    if (((SpectrumQGA)spec).StartMass < MasterHeader.MinStartMass)
                        MasterHeader.MinStartMass = ((SpectrumQGA)spec).StartMass;
                    if (((SpectrumQGA)spec).EndMass > MasterHeader.MaxEndMass)
                        MasterHeader.MaxEndMass = ((SpectrumQGA)spec).EndMass;
                    break;

                    // TOF ACQ ******
                    case InstrumentType.TOF_M:
                    ((SpectrumTOF_M)spec).StartMass = spec.Data[0][2];
                    ((SpectrumTOF_M)spec).EndMass = spec.Data[spec.Data.Length - 1][2];

                    // update the master header for whole file information
                    if (((SpectrumTOF_M)spec).StartMass < MasterHeader.MinStartMass)
                        MasterHeader.MinStartMass = ((SpectrumTOF_M)spec).StartMass;
                    if (((SpectrumTOF_M)spec).EndMass > MasterHeader.MaxEndMass)
                        MasterHeader.MaxEndMass = ((SpectrumTOF_M)spec).EndMass;
                    break;

                    case InstrumentType.TOF_MT:

                    ((SpectrumTOF_MT)spec).StartMass = spec.Data[0][2];
                    ((SpectrumTOF_MT)spec).EndMass = spec.Data[spec.Data.Length - 1][2];

                    // update the master header for whole file information
                    if (((SpectrumTOF_MT)spec).StartMass < MasterHeader.MinStartMass)
                        MasterHeader.MinStartMass = ((SpectrumTOF_MT)spec).StartMass;
                    if (((SpectrumTOF_MT)spec).EndMass > MasterHeader.MaxEndMass)
                        MasterHeader.MaxEndMass = ((SpectrumTOF_MT)spec).EndMass;
                    break;
                }

                // Update some spectrum header info:
                long relTimeStamp = spec.RelativeTimeStamp.ToBinary(); // shoehorn this in here, since it was computed in selnotor and passed to file io. It was just created in SelnotorMsd and isn't a data member of MsdFileIO. 
                // NumPoints is overwritten from the data length so the header written below always
                // matches the number of points written after it.
                spec.NumPoints = spec.Data.Length;
                // Scan numbers are assigned here rather than taken from the spectrum, starting at
                // 1 for each file and reset to 0 in EndWriting.
                spec.ScanNum = ++scanCounter;
                // A spectrum of one point (a QGA trend of one mass) has no mass step.
                spec.Increment = spec.Data.Length > 1 ? spec.Data[1][2] - spec.Data[0][2] : 0;
                MasterHeader.NumScans += 1;

                // calc some intensity values for the header
                CalcHeaderIntensityValues(spec, spec.Data);

                // calc intensity sums for classification
                spec.CalcIntensitySums(spec.Data, MasterHeader.MassRanges);

                // ok, the MsdFileIO object (this objet) has been initialized for writing, we have loaded in a spectrum and its created a header detailing that spectra.
                // we've also updated our public MasterHeader which will be written out to file later.
                // now we have to really write out this segement of data.
                spec.WriteSpecHeader(writer);
                // Header first, then data; the reader expects that order for every spectrum.
                spec.WriteSpecData(writer, spec.Data);
                
            }catch(Exception e){
                MessageBox.Show("Error: MsdFileIO.Write() - " + e.Message + "\n" + e.StackTrace,"Selnotor",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        // Do any last minute checks, write headers, flush buffers, close stream, reset flags
        public void EndWriting(){
            // Calling this without an open write does nothing, so it can be called more than once.
            if (!writeInProgress) {
                return;
            }

            // The master header is written last because the scan count and ranges are known only
            // after all spectra; WriteHeader is expected to place it in the space reserved at the
            // start.
            MasterHeader.WriteHeader(writer);
            writer.Close();
            writer = null;
            writeInitialized = false;
            userInformedNoInit = false;
            writeInProgress = false;
            // Resetting these flags lets the same object start a new file with InitializeWriting.
            firstWriteToFile = true;
            scanCounter = 0;
        }

        // Saves a list to a MSD file while maintaining necessary data about each scan/spectrum in a MasterHeader. Writes out the whole spectrum list, then updated headers at once.
        public void WriteToBinaryFile(string fileName, InstrumentType type, string scanFile){
            try{
                // The header values of the current MasterHeader are passed in, so the saved file
                // keeps the instrument type and ranges it was loaded with; the type and scanFile
                // arguments are not used here.
                bool otherWriteOpen = writeInitialized;
                InitializeWriting(fileName, MasterHeader.InstType, MasterHeader.MassRanges, MasterHeader.ConfigFileName, MasterHeader.TuneFileName, MasterHeader.CalFileName, MasterHeader.ScanFileName);
                // InitializeWriting refuses, with a message, while another write is open; that
                // file is left to its own writer.
                if (otherWriteOpen)
                    return;

                foreach(Spectrum spec in ListSpectrum){
                    Write(spec);
                }
                
                EndWriting(); // does last calcs, writes out the overall header (also rewrites the first file block w/info we didn't have until after writing) - resets some flags
            }catch(Exception e){
                MessageBox.Show("Error: MsdFileIo.SaveMsdToFile() - " + e.Message + "\n" + e.StackTrace,"Selnotor",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
        
        // Open an MSD file and read in masterHeader and all spectra
        public List<Spectrum> ReadAndProcessMsdFile(string fileName){
            try{
                // Check if we're in the middle of a write procedure first - we probably don't want to open an MSD file while an open MSD file is being written out to.
                if (writeInProgress) {
                    Console.Beep();
                    MessageBox.Show("MsdFileIO.ReadAndProcessMsdFile() - Cannot read an MSD file while a writing to an MSD is in progress.", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ListSpectrum.Clear();
                    return ListSpectrum;
                }

                MasterHeader.FileName = fileName;
                FileInfo f = new FileInfo(fileName);                            // this is the complete file name and path provided by the file save dialog box
                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                reader = new BinaryReader(f.OpenRead(), ascii);
                // The first four bytes hold the file type; values below 5 mean the legacy layout.
                MasterHeader.FileType = reader.ReadInt32();
                
                // Reverse compatibility with MFC-based Selnotor_QMS:
                if (MasterHeader.FileType < 5) {
                    // Both header readers expect to start at byte 0, so the stream is rewound
                    // after peeking at the type fields.
                    reader.BaseStream.Seek(0, SeekOrigin.Begin);
                    MasterHeader.ReadDeprecatedMFCMasterHeader(reader);
                }
                else {
                    // Take advantage of a few more bytes of the master header to discover which subclass of header we need to create to read in the rest:
                    MasterHeader.InstType = (InstrumentType)reader.ReadInt32();
                    reader.BaseStream.Seek(0, SeekOrigin.Begin);
                    
                    if (MasterHeader.InstType == InstrumentType.TOF_M || MasterHeader.InstType == InstrumentType.TOF_MT || MasterHeader.InstType == InstrumentType.TOF_T){
                        MasterHeader = new MasterHeaderTOFInfo(); // initalize for unique tof master header fields that aren't even used yet
                    }else{
                        MasterHeader = new MasterHeaderInfo(); // initalize for Q and QGA
                    }
                    MasterHeader.ReadHeader(reader);
                    MasterHeader.FileName = fileName;   // the file as opened, not the name it was first written under
                }
                
                int i = 0;
                // Spectra are read until the end of the stream; a truncated last spectrum throws
                // and the whole list is cleared in the handler.
                while(reader.PeekChar() != -1){
                    i++;

                    Spectrum spec = new Spectrum(); // for new tof types, we'll have an additional current spectrum type to initialize and read in.
                    switch (MasterHeader.InstType){
                        case InstrumentType.OldMFC:
                            spec = new SpectrumOldMFC();
                            // Legacy spectra carry no scan number, so the running count is used.
                            spec.ScanNum = i;  // revision: real spectra have scan num, don't need to assign
                            break;
                        case InstrumentType.Q:
                            spec = new SpectrumQ();
                            break;
                        case InstrumentType.QGA:
                            spec = new SpectrumQGA();
                            break;
                        case InstrumentType.TOF_M:
                            spec = new SpectrumTOF_M();
                            break;
                        case InstrumentType.TOF_MT:
                            spec = new SpectrumTOF_MT();
                            break;
                        case InstrumentType.TOF_T:
                            spec = new SpectrumTOF_T();
                            break;
                        default:
                            break;
                    }

                    spec.ReadSpecHeader(reader); // assign some members on this instance of Spectrum
                    spec.ReadSpecData(reader);

                    if (spec.MinIntensity < MasterHeader.MinIntensity) {
                        MasterHeader.MinIntensity = spec.MinIntensity;
                    }
                    if (spec.MaxIntensity > MasterHeader.MaxIntensity) {
                        MasterHeader.MaxIntensity = spec.MaxIntensity;
                    }
                    ListSpectrum.Add(spec);
                }
                reader.Close();

                // Legacy headers hold no scan count, so it is taken from the number of spectra
                // read.
                if(MasterHeader.InstType == InstrumentType.OldMFC) { MasterHeader.NumScans = i; }

                return ListSpectrum;
            }catch(Exception e){
                MessageBox.Show("Error: MsdFileIo.ReadAndProcessMsdFile() - " + e.Message + "\n" + e.StackTrace,"Selnotor",MessageBoxButtons.OK,MessageBoxIcon.Error);
                if (reader != null)
                    reader.Close();
                ListSpectrum.Clear();
                return ListSpectrum;
            }
        }
        
		/// <summary>
		/// Reads the legacy layout directly at fixed offsets: a 4-byte type, then skipped blocks
		/// and three 260-byte ASCII names, 1,820 bytes of header in all.
		/// </summary>
		public List<Spectrum> _ReadAndProcessMsdFile(string fileName){
            try{
                MasterHeader.FileName = fileName;
				FileInfo f = new FileInfo(fileName);                            // this is the complete file name and path provided by the file save dialog box
				System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                using (BinaryReader br = new BinaryReader(f.OpenRead(), ascii)) {
                    MasterHeader.FileType = br.ReadInt32();
                    br.ReadBytes(44);
                    byte[] bytes = br.ReadBytes(260);
                    // The fixed-width name keeps any trailing padding bytes from the file.
                    MasterHeader.ScanFileName = Encoding.ASCII.GetString(bytes);
                    br.ReadBytes(52);
                    bytes = br.ReadBytes(260);
                    MasterHeader.TuneFileName = Encoding.ASCII.GetString(bytes);
                    bytes = br.ReadBytes(260);
                    MasterHeader.ConfigFileName = Encoding.ASCII.GetString(bytes);
                    br.ReadBytes(944);
					int i = 0;
					while(br.PeekChar() != -1){
						SpectrumOldMFC spec = new SpectrumOldMFC();
						spec.OverSample = 1;
						spec.PreScan = 0.0;
						spec.PostScan = 0.0;
						spec.FlightDelay = 0.0;
						spec.StartTime = 0.0;
						spec.EndTime = 0.0;
						spec.ScanNum = ++i;
						// The position of each spectrum is kept so its data can be found again in
						// the file.
						spec.DataPosition = br.BaseStream.Seek(0, SeekOrigin.Current);
						br.ReadInt32();
						br.ReadInt32();
						spec.ScanTime = br.ReadUInt32();
						spec.NumPoints = br.ReadInt32();
						br.ReadUInt32();
						// Legacy files store all masses first, then all intensities, each as one
						// block of NumPoints values.
						double[][] data = new double[spec.NumPoints][];
						for(int j = 0; j < spec.NumPoints; j++){
							data[j] = new double[3];
							data[j][0] = 0.0;
							// Here the mass is kept in column 1 and the intensity in column 2,
							// unlike the column 2 used as mass by Write.
							data[j][1] = br.ReadSingle();
							if(j == 1){
								spec.Increment = data[1][1] - data[0][1];
							}
						}
						// A spectrum with no points skips the intensity block and the master
						// header ranges.
						if(spec.NumPoints > 0){
							spec.StartMass = data[0][1];
							spec.EndMass = data[spec.NumPoints - 1][1];

							for(int j = 0; j < spec.NumPoints; j++){
                                data[j][2] = br.ReadInt32();
								if(data[j][2] < spec.MinIntensity)
									spec.MinIntensity = data[j][2];
								if(data[j][2] > spec.MaxIntensity)
									spec.MaxIntensity = data[j][2];
								// Only one sum is kept, in slot 0, matching the 0 - 0 full range
								// entry.
								spec.IntensitySums[0] += data[j][2];
							}

							if(spec.MinIntensity < MasterHeader.MinIntensity)
                                MasterHeader.MinIntensity = spec.MinIntensity;
							if(spec.MaxIntensity > MasterHeader.MaxIntensity)
                                MasterHeader.MaxIntensity = spec.MaxIntensity;
							if(spec.StartMass < MasterHeader.MinStartMass)
                                MasterHeader.MinStartMass = spec.StartMass;
							if(spec.EndMass > MasterHeader.MaxEndMass)
                                MasterHeader.MaxEndMass = spec.EndMass;
						}else{
							spec.MinIntensity = 0.0;
						}
						ListSpectrum.Add(spec);
					}
                    br.Close();
                    return ListSpectrum;
                }
            }catch(Exception e){
                MessageBox.Show("Error: _ReadAndProcessMsdFile() - " + e.Message + "\n" + e.StackTrace,"Selnotor",MessageBoxButtons.OK,MessageBoxIcon.Error);
                ListSpectrum.Clear();
                return ListSpectrum;
            }
        }

        // Writes the data out as a txt file -- readable without a binary viewer, so good for testing.
        public void WriteToTxtFile(string fileName){
            try{
                using(StreamWriter sw = File.CreateText(fileName)){
                    int i = 0;
                    MasterHeader.WriteHeaderToTxtFile(sw);
                    sw.WriteLine("__________________________________________");
                    sw.WriteLine();
                    foreach (Spectrum spec in ListSpectrum) {
                        i++;
                        // Legacy spectra have no header of their own to print, so only their data
                        // is written.
                        if(!(spec is SpectrumOldMFC)){
                            spec.WriteSpecHeaderToTxtFile(sw);
                        }
                        spec.WriteSpecDataToTxtFile(sw);
                    }
                    sw.Close();
                }
            }catch(Exception e){
                MessageBox.Show("Error: writeDataAsTxtToFile() - " + e.Message + "\n" + e.StackTrace,"Selnotor",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

    }
}
