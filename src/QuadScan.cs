/*
 * Runs quadrupole scans on a DAQmx device. It builds four output voltage waveforms from the scan
 * and calibration XML documents, writes them to four analog outputs started by the analog input's
 * trigger, and reads one input record per scan through an asynchronous callback. Each record is
 * reduced to a spectrum of averaged mass bins, kept in a sliding list, shown on the scope and
 * optionally handed to a saving thread. Most run methods back up the documents, narrow the scan,
 * set a mode flag and restart. MassCMDScan picks the callback from those flags, and the callbacks
 * re-arm their read or stop, adjust settings and restart. Restarts run on new threads and
 * callbacks arrive from DAQmx, so the flags, counters and list are shared across threads.
 */
using System; 
using System.Collections.Generic; 
using System.IO; 
using System.Linq; 
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using NationalInstruments.DAQmx;
using System.Xml; 


namespace Selnotor
{
    /// <summary>
    /// Keeps all scan state in public fields and flags that the forms and the run methods read and
    /// write; one pair of DAQmx tasks is live at a time.
    /// </summary>
    public class QuadScan
    {
        // private members -----------------------------------------------------

        #region Private members
        
        private NationalInstruments.DAQmx.Task massTask = new NationalInstruments.DAQmx.Task();
        /// <summary>
        /// The input task is also passed as the state object of every read, which lets
        /// QuadInputRead tell a read of the current task from a read of a task that a restart has
        /// replaced.
        /// </summary>
        private NationalInstruments.DAQmx.Task inputTask = new NationalInstruments.DAQmx.Task();

        /// <summary>
        /// Set by StartFetchingData to ask for a new save. The first saving thread that sees it
        /// opens the writer and the trend window and then clears it, so the set-up happens once per
        /// save.
        /// </summary>
        private bool saveRequest = false;
        /// <summary>
        /// Chooses the stop rule in SavingSpectratoTrend: Time stops after saveModeNum minutes and
        /// Count after saveModeNum scans. None matches no case there, so saving goes on until it is
        /// stopped from outside.
        /// </summary>
        private SaveModeType saveMode = SaveModeType.None;
        /// <summary>
        /// Minutes in Time mode and a scan count in Count mode; it is compared as a double in the
        /// first and cast to int in the second.
        /// </summary>
        private double saveModeNum = 0;
        private Dictionary<int, Color> lineColors;

        /// <summary>
        /// Private copy of the caller's mass ranges, taken by Clone in StartFetchingData, so later
        /// changes to the caller's array do not reach the writer or the trend window.
        /// </summary>
        private double[,] massRanges;

        #endregion
        // public properties -----------------------------------------------------

        #region Public properties


        public double[,] dmassArray;
        /// <summary>
        /// Samples per scan, equal to SampleRate times ScanTime. It is used both as the waveform
        /// length and as the size of each read. It must come out whole: a rate of 10000 and a
        /// ScanTime of 0.5 give 5000, while a fractional product makes the int.Parse in
        /// InitializeMassArrays throw.
        /// </summary>
        public double numSamples;
        /// <summary>
        /// Sample clock rate given to both tasks, so for the same numSamples the output waveform
        /// and each input record span the same time.
        /// </summary>
        public double rate;

        /// <summary>
        /// Reader over the current input task. MassCMDScan replaces it, and every callback ends its
        /// read on it and re-arms through it.
        /// </summary>
        public NationalInstruments.DAQmx.AnalogSingleChannelReader reader;
        /// <summary>
        /// Callback chosen by MassCMDScan from the mode flags when a scan starts. Callbacks re-arm
        /// with it, so a flag changed mid-scan takes effect only after the next restart.
        /// </summary>
        public AsyncCallback inputCallback;
        public bool IsSaving { get; set; }                        // flag to indicate for saving to file
        public bool IsConnected { get; set; }                     // flag to indicate if scope is opened or not
        public bool IsScanning { get; set; }                      // flag to indicate if start scan button is pressed
        /// <summary>
        /// Reset to 0 by QuadScanLoop on every start and raised by one per record before
        /// ReduceToSpectrum, so the first spectrum of a scan sees a count of 1.
        /// </summary>
        public int SpecCount { get; set; }                        // running count of the intensity array
        /// <summary>
        /// Length of the sliding window of spectra in QuadSpecList. For the run modes it is also
        /// the number of scans gathered before each decision. The run methods save it in
        /// oldSpecNumAve, and their end branches put it back.
        /// </summary>
        public uint SpecNumAve { get; set; } 
        public bool ScopeBusy { get; set; }                        // scope is busy reading the data from reducespectrum
        /// <summary>
        /// Checked first among the mode flags in MassCMDScan, so while it is set OptInputRead
        /// handles every record whatever the other flags say.
        /// </summary>
        public bool Optimize = false;
        /// <summary>
        /// Value of the swept element before an optimization, written back when AutoSet is false.
        /// PrecursorRun reuses it for the resolution to restore when its run ends.
        /// </summary>
        private double oldOptValue;
        /// <summary>
        /// Best averaged maximum seen so far in a sweep. It starts at 0, so if no average rises
        /// above 0, maxvoltage stays at the start voltage.
        /// </summary>
        public double maxintensity;
        public double maxvoltage;
        /// <summary>
        /// Voltage currently applied to the swept element; it steps up from the start voltage by
        /// increment until it equals endV.
        /// </summary>
        public double voltage;
        
        
        public bool HasNewData { get; set; }                      // flag to indicate if there is new spectrum data in the queue
        public bool HasNewPara { get; set; }                      // flag to indicate if there is new parameter set 
        public string DataFileName { get; set; }                  // cm.fileName obtained from the main program
       
        public List<Spectrum> QuadSpecList { get; set; }
        public int Start { get; set; }                             // index in QuadSpecList of the spectrum the scope's stats show

        
        /// <summary>
        /// Tune element and its display name for the optimization sweep, both set by
        /// RunOptimization.
        /// </summary>
        public string elementID;
        public string Alias;
        private double endV;
        /// <summary>
        /// Step size shared by every run mode: volts in the optimization sweep, and resolution
        /// steps in the RT, optimization and precursor runs.
        /// </summary>
        private double increment;
        /// <summary>
        /// When true, the end of an optimization leaves the element at the best voltage; otherwise
        /// the value saved in oldOptValue is written back.
        /// </summary>
        public bool AutoSet;
        /// <summary>
        /// Sum of the newest spectrum's MaxIntensity over PlotMaxAveCount scans at the current
        /// voltage. When the count reaches PlotMaxAveNum the sum is divided by it, and both sum and
        /// count are reset for the next voltage.
        /// </summary>
        private double PlotMaxAve;
        private int PlotMaxAveNum;
        private int PlotMaxAveCount;
        /// <summary>
        /// Whether scope averaging was already on before a run started. The end of a run switches
        /// averaging and the Average series off only when this is false, that is, when the run
        /// turned averaging on.
        /// </summary>
        public bool wasAveraging;
        public bool RTRun = false;
        public double CalMass;
        public double resolution;
        public double endR;
        /// <summary>
        /// Peak height recorded the first time the peak width drops to 7 or less in an RT run; 0
        /// means it is not yet recorded. The run ends once the height falls below 1% of it.
        /// </summary>
        public double RT7;
        public double calibration;
        /// <summary>
        /// Set by the baseline stage. An RT run ends when the peak height is at most 20 times this
        /// value or when this value is NaN.
        /// </summary>
        public double NoiseSigma;
        /// <summary>
        /// Settings saved by RunRTCurve so the end of the run can restore them; oldPreamp stays
        /// null until a detector type of 1 or 2 is seen.
        /// </summary>
        string oldPreamp = null;
        string oldMult = null;
        string oldMaster;
        string oldResValue;
        string MultID;
        public bool DecadeRun = false;
        public double[] MassList;
        public int MassIndex;
        /// <summary>
        /// Width of the mass window in a decade run, centred on each mass in MassList.
        /// </summary>
        double WindowWidth;
        public bool ResRun = false;
        public bool OptRun = false;
        /// <summary>
        /// Target peak width and the two switches of OptimizeResCal: ResOpt steers resolution
        /// toward the target width, and CalOpt steers calibration toward CalMass.
        /// </summary>
        private double desiredPeakWidth;
        private bool CalOpt;
        private bool ResOpt;
        public bool PreRun = false;
        public bool BLRun = false;
        frmScope dlgScope;
        frmScope dlgScopeOpt;
        frmMain dlgMain;

        /// <summary>
        /// Table of (mass, value) rows read by ModifyValue. InitializeMassArrays replaces it with a
        /// fresh 32-row array for each calibration table, so rows of a longer earlier table never
        /// carry into a shorter one. A table with more rows than fit throws, which stops the array
        /// build.
        /// </summary>
        public double[,] calArray = new double[32, 2];
        private bool writeDataToFile { get; set; }
        MsdFileIO QuadWriter;
        /// <summary>
        /// Copies of the scan and calibration documents taken as a run starts. The end of a run
        /// restores a document by assigning its copy back to GlobalClass.
        /// </summary>
        public XmlDocument xmlBackupScanDoc = new XmlDocument();
        public XmlDocument xmlBackupCalDoc = new XmlDocument();
        public uint oldSpecNumAve = 1;

        /// <summary>
        /// When true, saving ignores saveMode, and the trend display is told the save is not
        /// bounded.
        /// </summary>
        private bool writeForever {get; set;}
        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the forms and sets the starting counts; no device work happens until
        /// StartQuadScan. SpecNumAve starts at 1, so by default QuadSpecList holds just the newest
        /// spectrum.
        /// </summary>
        public QuadScan(frmScope dlgScopeIn, frmScope dlgScopeIn2, frmMain dlgMainIn)
        {
            try
            {
                dlgScope = dlgScopeIn;
                dlgScopeOpt = dlgScopeIn2;
                dlgMain = dlgMainIn;

                SpecCount = 0;
                SpecNumAve = 1;
                DataFileName = null;
                QuadWriter = new MsdFileIO();

                QuadSpecList = new System.Collections.Generic.List<Spectrum>();

            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: QuadScan() -  " + "\n" + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }

        #endregion
        // public methods -----------------------------------------------------


        #region Mass Array Generation

        private void QuadScanLoop() 
        {

            try
            {
                // The start time is stamped here as well as in StartQuadScan. A Time-mode save
                // measures its minutes from this stamp, so every restart resets that clock.
                NIClass.StartTimeinTicks = System.DateTime.Now.Ticks;

                // Clearing the count and the list on each start keeps QuadSpecList[SpecCount − 1]
                // pointing at the newest spectrum in the run handlers.
                SpecCount = 0;
                QuadSpecList.Clear();
                
                // StopQuadScan clears IsScanning, so after a stop this branch rebuilds the
                // waveform and the tasks. If a scan is still running, only the count and the list
                // are reset.
                if (!IsScanning) //this will be false when we first start scanning i.e. acquiring the data 
                {

                    // Must run before MassCMDScan, which writes dmassArray and uses the rate and
                    // numSamples set here. If the build throws, its own catch handles it, and
                    // MassCMDScan still runs with the previous waveform.
                    InitializeMassArrays();     //this is one of the two main functions

                    MassCMDScan();              //this is one of the two main functions

                    IsScanning = true;          //set flag to say we are scanning
                }
            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error : QuadScanLoop() - " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }

        }  
        private void InitializeMassArrays() 
        {
            try
            {
                // Holds the lock on the calibration node for the whole build and takes the scan
                // node's lock inside it; any code that takes both locks needs the same order to
                // avoid a deadlock.
                XmlNode CalQ = (XmlNode)Selnotor.GlobalClass.XmlCalQuadDoc.SelectSingleNode("Q_Cal");
                lock (CalQ)
                {
                    double startmass, endmass, flightdelay, prescan, oversample, ptspermz;
                    XmlNode scanNode = (XmlNode)GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");
                    
                    lock (scanNode)
                    {
                        startmass = double.Parse(scanNode.SelectSingleNode("StartMass").InnerText);
                        endmass = double.Parse(scanNode.SelectSingleNode("EndMass").InnerText);
                        flightdelay = double.Parse(scanNode.SelectSingleNode("FlightDelay").InnerText);
                        prescan = double.Parse(scanNode.SelectSingleNode("PreScan").InnerText);
                        oversample = double.Parse(scanNode.SelectSingleNode("Oversample").InnerText);
                        ptspermz = double.Parse(scanNode.SelectSingleNode("PointsMz").InnerText);

                        rate = double.Parse(scanNode.SelectSingleNode("SampleRate").InnerText);
                        // For example, a SampleRate of 10000 and a ScanTime of 0.5 give 5000
                        // samples per scan.
                        numSamples = rate * double.Parse(scanNode.SelectSingleNode("ScanTime").InnerText);
                    }
                    // The count is turned into an int through its text, so a fractional numSamples
                    // such as 5000.5 throws FormatException here and the build stops at the catch.
                    double[,] massArray = new double[4, int.Parse(string.Format("{0}", numSamples))];

                    XmlNode QCal_ConfigNode = CalQ.SelectSingleNode("Qcal_Config");
                    double min_mass = double.Parse(QCal_ConfigNode.SelectSingleNode("Q_System_Min_Mass").InnerText);
                    double min_mass_offset = double.Parse(QCal_ConfigNode.SelectSingleNode("Q_System_Min_Mass_Offset").InnerText);
                    double max_mass = double.Parse(QCal_ConfigNode.SelectSingleNode("Q_System_Max_Mass").InnerText);
                    double slope = double.Parse(QCal_ConfigNode.SelectSingleNode("Q_Mass_Cal_Slope").InnerText);  
                    // Scales row 0 so that max_mass with zero correction lands at 10 V when slope
                    // is 1. With an offset of 0.5 and a max_mass of 100, calslope is 0.095, and
                    // 0.095 × 100 + 0.5 = 10.
                    double calslope = slope * ((10 - min_mass_offset) / max_mass);

                    // Mass step per output sample. With Oversample 10 and PointsMz 20 it is 0.005
                    // m/z, so 10 samples cover one 0.05 m/z bin, which matches the bin masses
                    // ReduceToSpectrum assigns.
                    double ovsmplInterval = 1 / (oversample * ptspermz);
                    // Starts FlightDelay + PreScan samples below StartMass, so the sample at index
                    // FlightDelay + PreScan, where ReduceToSpectrum starts binning, is at
                    // StartMass. With 20 + 30 samples at 0.005 m/z each, the ramp starts 0.25
                    // below StartMass.
                    double tmpMass = startmass - ovsmplInterval * (flightdelay + prescan);
                    double calcMass = 0;

                    double actualMass = tmpMass;
                    XmlNode thisCal;
                    XmlNodeList calList = null;
                    string[] thisCalValue = new string[2];
                    thisCal = CalQ.SelectSingleNode("QMass_Cal");
                    // Each Cal_Mass entry is text of the form mass,value, and an entry without a
                    // comma throws at index 1. ModifyValue expects the rows in ascending mass.
                    calList = thisCal.SelectNodes("Cal_Mass");
                    calArray = new double[32, 2];
                    if (calList.Count > 0) 
                    {
                        for (int i = 0; i < calList.Count; i++) 
                        {
                            thisCalValue = calList.Item(i).InnerText.Split(',');
                            calArray[i, 0] = double.Parse(thisCalValue[0]);
                            calArray[i, 1] = double.Parse(thisCalValue[1]);
                        }
                    }

                    // Every row of the waveform walks the same mass ramp from the same starting
                    // tmpMass, so column k of all four rows refers to the same mass.
                    for (int scanNum = 0; scanNum < numSamples; scanNum++) 
                    {
                        // Row 0 passes endmass as the end of the scan, while the other three rows
                        // pass max_mass.
                        actualMass = CheckMass(tmpMass, min_mass, startmass, endmass, scanNum);
                        // The previous calcMass is passed in so that ModifyValue can hand it back
                        // if it fails. As in rows 1–3, an empty table leaves calcMass at 0.
                        if (calList.Count > 0)
                        {
                            calcMass = ModifyValue(actualMass, calcMass, calList.Count);
                        }
                        calcMass *= 1; //this line allows a manual quadrapole voltage adjustment
                        // Example: calslope 0.095, offset 0.5, actualMass 50 and a correction of
                        // 0.2 give 0.095 × 50.2 + 0.5 = 5.269 V. The result is then held between 0
                        // and 10 × slope.
                        massArray[0, scanNum] = calslope * (actualMass + calcMass) + min_mass_offset;
                        if (massArray[0, scanNum] < 0)
                        {
                            massArray[0, scanNum] = 0;
                        }
                        if (massArray[0, scanNum] > 10 * slope)
                        {
                            massArray[0, scanNum] = 10 * slope;
                        }
                        tmpMass = tmpMass + ovsmplInterval;
                    }

                    thisCal = CalQ.SelectSingleNode("QRes_Cal");
                    calList = thisCal.SelectNodes("Cal_Res");

                    calArray = new double[32, 2];
                    // Reset so that an empty resolution table gives 0 V on every sample.
                    calcMass = 0;

                    if (calList.Count > 0) 
                    {
                        for (int i = 0; i < calList.Count; i++)
                        {
                            thisCalValue = calList.Item(i).InnerText.Split(',');
                            calArray[i, 0] = double.Parse(thisCalValue[0]);
                            calArray[i, 1] = double.Parse(thisCalValue[1]);
                        }
                    }
                    tmpMass = startmass - ovsmplInterval * (flightdelay + prescan);

                    for (int scanNum = 0; scanNum < numSamples; scanNum++) 
                    {
                        actualMass = CheckMass(tmpMass, min_mass, startmass, max_mass, scanNum);
                        if (calList.Count > 0)
                        {
                            calcMass = ModifyValue(actualMass, calcMass, calList.Count);
                        }
                        // The table value is divided by 100 to give volts: a value of 500 becomes
                        // 5 V, and the result is then clamped to ±10 V.
                        calcMass /= 100;
                        massArray[1, scanNum] = calcMass;
                        if (massArray[1, scanNum] < -10)
                        {
                            massArray[1, scanNum] = -10;
                        }
                        if (massArray[1, scanNum] > 10)
                        {
                            massArray[1, scanNum] = 10;
                        }
                        tmpMass = tmpMass + ovsmplInterval;
                        //blrun transmission 100 allows for the baseline to be found
                        if (BLRun) 
                        {
                            // Set after the clamp, so during a baseline scan every sample of this
                            // row is 10 V regardless of the table.
                            massArray[1, scanNum] = 10;
                        }
                    }

                    thisCal = CalQ.SelectSingleNode("QPole_Cal");
                    calList = thisCal.SelectNodes("Cal_Pole");
                    calArray = new double[32, 2];
                    calcMass = 0;

                    if (calList.Count > 0) 
                    {
                        // The first pole entry's value is stored twice, in row 0 at mass 0 and in
                        // row 1, so it holds below the first pole mass (at the same mass the slope
                        // would be 0/0 = NaN on ao2) and the table occupies rows 0..Count. That is
                        // why ModifyValue below is given Count + 1, and why calcMass is seeded with
                        // the first entry's y value.
                        thisCalValue = calList.Item(0).InnerText.Split(',');
                        calArray[0, 0] = 0;
                        calArray[0, 1] = double.Parse(thisCalValue[1]);
                        calcMass = calArray[0, 1];

                        for (int i = 0; i < calList.Count; i++)
                        {
                            thisCalValue = calList.Item(i).InnerText.Split(',');
                            calArray[i + 1, 0] = double.Parse(thisCalValue[0]);
                            calArray[i + 1, 1] = double.Parse(thisCalValue[1]);
                        }
                    }
                    tmpMass = startmass - ovsmplInterval * (flightdelay + prescan);

                    for (int scanNum = 0; scanNum < numSamples; scanNum++) 
                    {
                        actualMass = CheckMass(tmpMass, min_mass, startmass, max_mass, scanNum);
                        // Interpolation runs only with two or more pole entries. With exactly one,
                        // its value is used for every sample.
                        if (calList.Count > 1)
                        {
                            calcMass = ModifyValue(actualMass, calcMass, calList.Count + 1);
                        }
                        else
                        {
                            // With one entry this is that entry's value; with an empty table the
                            // fresh array leaves it at 0.
                            calcMass = calArray[0, 1];
                        }
                        //this line allows a manual quadrapole voltage adjustment
                        calcMass /= 5;
                        // The pole value is divided by 5 and its sign flipped: an entry of 25
                        // gives −5 V on this row, clamped to ±10 V.
                        massArray[2, scanNum] = calcMass * -1;
                        if (massArray[2, scanNum] < -10)
                        {
                            massArray[2, scanNum] = -10;
                        }
                        if (massArray[2, scanNum] > 10)
                        {
                            massArray[2, scanNum] = 10;
                        }
                        tmpMass = tmpMass + ovsmplInterval;
                    }
                    thisCal = CalQ.SelectSingleNode("QMass_Prog_Cal");
                    // The mass program table is used without scaling: an interpolated value of 3.2
                    // is written as 3.2 V, within ±10 V.
                    calList = thisCal.SelectNodes("Cal_MProg");
                    calArray = new double[32, 2];
                    calcMass = 0;
                    
                    if (calList.Count > 0) 
                    {
                        for (int i = 0; i < calList.Count; i++)
                        {
                            thisCalValue = calList.Item(i).InnerText.Split(',');
                            calArray[i, 0] = double.Parse(thisCalValue[0]);
                            calArray[i, 1] = double.Parse(thisCalValue[1]);
                        }
                    }
                    
                    tmpMass = startmass - ovsmplInterval * (flightdelay + prescan);
                    
                    for (int scanNum = 0; scanNum < numSamples; scanNum++) 
                    {
                        actualMass = CheckMass(tmpMass, min_mass, startmass, max_mass, scanNum);
                        if (calList.Count > 0) 
                        {
                            calcMass = ModifyValue(actualMass, calcMass, calList.Count);
                        }
                        massArray[3, scanNum] = calcMass;
                        if (massArray[3, scanNum] < -10)
                        {
                            massArray[3, scanNum] = -10;
                        }
                        if (massArray[3, scanNum] > 10)
                        {
                            massArray[3, scanNum] = 10;
                        }
                        tmpMass = tmpMass + ovsmplInterval;
                    }
                    // Assigned only after all four rows are built, so a failure part-way through
                    // leaves the previous scan's waveform in place.
                    dmassArray = massArray;
                }
            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error Quad Array Initialization: " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        
        }
        /// <summary>
        /// clamps the mass to the system minimum and ramps it back toward the start mass past the end of the scan
        /// </summary>
        public double CheckMass(double mass, double minmass, double start, double end, int presentscan) 
        {
            double actualMass = mass;
            // Masses more than 0.25 below the system minimum are raised to it. For example, with a
            // minimum of 1, a mass of 0.7 becomes 1, while 0.8 passes unchanged.
            if (mass < minmass - 0.25)
            {
                actualMass = minmass;
            }
            else if (mass > end + 1) 
            {
                // Past end + 1, the mass ramps from twice (start − 0.25) back toward start − 0.25
                // over the last 100 samples. With start 10.25, 100 or more samples left give 20,
                // 50 left give 15, and the final sample gives 10.1. It reads numSamples, so
                // InitializeMassArrays must set that first.
                double endstuff = numSamples - presentscan;
                if (endstuff > 100)
                {
                    endstuff = 100;
                }
                actualMass = (start - 0.25) + (start - 0.25) / 100 * endstuff;
            }
            return actualMass;
        }
        /// <summary>
        /// Uses ModifyValue's search for the first row whose mass is at least Value, but returns
        /// m·(Value − row mass) + row mass + Value. For rows (10, 1) and (20, 3) and a Value of 15,
        /// that is 0.2 × −5 + 20 + 15 = 34. Past the last row it uses the last two rows of the
        /// table.
        /// </summary>
        public double RandyModifyValue(double Value, double modified, int numcount)
        {
            try
            {
                if (numcount == 1)
                {
                    modified = calArray[0, 1];
                }
                else
                {
                    for (int i = 1; i < numcount; i++)
                    {
                        if (Value <= calArray[i, 0])
                        {
                            double m = (calArray[i, 1] - calArray[i - 1, 1]) / (calArray[i, 0] - calArray[i - 1, 0]);

                            modified = (m * (Value - calArray[i, 0])) + calArray[i, 0] + Value;
                            return modified;
                        }
                    }

                    double k = (calArray[numcount - 1, 1] - calArray[numcount - 2, 1]) / (calArray[numcount - 1, 0] - calArray[numcount - 2, 0]);

                    modified = (k * (Value - calArray[numcount - 1, 0])) + calArray[numcount - 1, 0] + Value;
                }

                return modified;
            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: RandyModifyValue() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
                return modified;
            }
        }
        /// <summary>
        /// Piecewise-linear lookup in calArray over rows 0 to numcount − 1, which must be sorted by
        /// ascending mass. It finds the first row i ≥ 1 whose mass is at least Value and returns
        /// the line through rows i − 1 and i at Value, so a Value below row 1 extends the first
        /// segment. Callers call it only with a non-empty table.
        /// </summary>
        public double ModifyValue(double Value, double modified, int numcount)
        {
            try
            {
                // A one-row table gives that row's value for every mass.
                if (numcount == 1)
                {
                    modified = calArray[0, 1];
                }
                else
                {
                    for (int i = 1; i < numcount; i++)
                    {
                        if (Value <= calArray[i, 0])
                        {
                            // Example: rows (10, 1) and (20, 3) with a Value of 15 give m = 0.2, b
                            // = 3 − 4 = −1 and a result of 2. Two rows with equal mass make m
                            // infinite or NaN rather than throwing, since these are doubles.
                            double m = (calArray[i, 1] - calArray[i - 1, 1]) / (calArray[i, 0] - calArray[i - 1, 0]);
                            double b = calArray[i, 1] - calArray[i, 0] * m;
                            modified = m * Value + b;
                            return modified;
                        }
                    }
                    double k = (calArray[numcount, 1] - calArray[numcount-1, 1]) / (calArray[numcount, 0] - calArray[numcount-1, 0]);
                    double j = calArray[numcount, 1] - calArray[numcount, 0] * k;
                    modified = k * Value + j;
                }

                return modified;
            }
            catch (Exception exceptionMethodInfo)
            {
                // Any exception, such as an index past the table, is shown, and the caller's
                // previous value is handed back.
                MessageBox.Show("Error: ModifyValue() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
                return modified;
            }
        }
        #endregion
        #region NI controls

        /// <summary>
        /// Builds the two tasks for one scan, loads the waveform, starts output and input together,
        /// and arms the first asynchronous read with the callback for the current mode. Only
        /// DaqException is caught here; anything else propagates to the caller.
        /// </summary>
        public void MassCMDScan()
        {
            // The output task waits for a falling edge of the analog input's start trigger.
            DigitalEdgeStartTriggerEdge aioStartTriggerEdge = DigitalEdgeStartTriggerEdge.Falling;
            try
            {
                // Fresh tasks are made for every scan; the previous pair is stopped and disposed
                // by StopQuadScan.
                inputTask = new NationalInstruments.DAQmx.Task("InputTask");
               
                
                massTask = new NationalInstruments.DAQmx.Task("OutputMultiTask");

                string thisElement = "//SelnotorElement[ElementID =\"3100\"]/Value";//use this to retrieve the whole document element by the given ElementID
                // The detector type read from element 3100 picks both the input line and the
                // element that holds its terminal mode. Type 1 reads ai0 with its mode in element
                // 3102, and type 2 reads ai1 with element 3105. A value of RSE selects referenced
                // single-ended input; anything else selects differential.
                int detType = Int32.Parse(GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText);
                int detElementID = 3099 + (detType * 3);
                thisElement = "//SelnotorElement[ElementID =\"" + detElementID.ToString() + "\"]/Value";
                string inputType = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText;
                AITerminalConfiguration inputTerminalConfig;
                inputTerminalConfig = AITerminalConfiguration.Rse;
                if (inputType != "RSE")
                {
                    inputTerminalConfig = AITerminalConfiguration.Differential;

                }
                //analog input
                inputTask.AIChannels.CreateVoltageChannel("Dev1/ai" + (detType - 1), "InputTask", inputTerminalConfig, -10, 10, AIVoltageUnits.Volts);
                //analog outputs
                massTask.AOChannels.CreateVoltageChannel("Dev1/ao0", "ao0", -10D, 10D, AOVoltageUnits.Volts);
                // The four outputs are added in order ao0 to ao3, which is the row order of
                // dmassArray when it is written below.
                massTask.AOChannels.CreateVoltageChannel("Dev1/ao1", "ao1", -10D, 10D, AOVoltageUnits.Volts);
                massTask.AOChannels.CreateVoltageChannel("Dev1/ao2", "ao2", -10D, 10D, AOVoltageUnits.Volts);
                massTask.AOChannels.CreateVoltageChannel("Dev1/ao3", "ao3", -10D, 10D, AOVoltageUnits.Volts);

                // Both tasks run continuously at the same rate. The input task's own start trigger
                // starts the output, so the two begin together.
                inputTask.Timing.ConfigureSampleClock("", rate,SampleClockActiveEdge.Rising, SampleQuantityMode.ContinuousSamples);
                massTask.Timing.ConfigureSampleClock("", rate, SampleClockActiveEdge.Rising, SampleQuantityMode.ContinuousSamples);
                
                massTask.Triggers.StartTrigger.ConfigureDigitalEdgeTrigger("/Dev1/ai/StartTrigger", aioStartTriggerEdge);
                // Verifying both tasks before writing raises configuration errors as DaqException
                // before anything is output.
                inputTask.Control(TaskAction.Verify);
                massTask.Control(TaskAction.Verify);

                AnalogMultiChannelWriter writer = new AnalogMultiChannelWriter(massTask.Stream);
                // The whole scan waveform is written once before Start. No callback rewrites it,
                // so each scan repeats the same buffer until the tasks are stopped.
                writer.WriteMultiSample(false, dmassArray);


                // Output is started first, so it is armed and waiting on the trigger that the
                // input task produces when it starts.
                massTask.Start();
                inputTask.Start();

                // Mode flags are checked in this order, so when several are set the first one
                // wins. RunRTCurve sets both RTRun and BLRun, and RTInputRead handles the baseline
                // stage itself.
                if (Optimize == true) 
                {
                    inputCallback = new AsyncCallback(OptInputRead);
                }
                else if (RTRun == true)
                {
                    inputCallback = new AsyncCallback(RTInputRead);
                }
                else if (DecadeRun == true)
                {
                    inputCallback = new AsyncCallback(DecadeInputRead);
                }
                else if (OptRun)
                {
                    inputCallback = new AsyncCallback(ORCInputRead);
                }
                else if (PreRun)
                {
                    inputCallback = new AsyncCallback(PrecursorInputRead);
                }
                else if (BLRun)
                {
                    inputCallback = new AsyncCallback(BaselineInputRead);
                }
                else
                {
                    inputCallback = new AsyncCallback(QuadInputRead);
                }
                reader = new AnalogSingleChannelReader(inputTask.Stream);
                // Each read asks for exactly one scan's samples and carries inputTask as its
                // state.
                reader.BeginReadMultiSample(Convert.ToInt32(numSamples), inputCallback, inputTask);
                
            }
            catch (NationalInstruments.DAQmx.DaqException e)
            {
                // On a device error, the half-built tasks are stopped and disposed before the
                // message is shown.
                StopQuadScan();
                MessageBox.Show("Error: MassCMDScan() -  " + e.Message + "\n" + e.StackTrace);
            }
            
        }

        /// <summary>
        /// Normal-mode callback. It reduces one scan, then either re-arms the next read or, when
        /// new parameters are flagged, restarts the scan so the waveform is rebuilt from them.
        /// </summary>
        public void QuadInputRead(IAsyncResult ar) 
        {
            try
            {
                // After StopQuadScan this returns without re-arming, which is what ends the read
                // chain.
                if (!IsScanning) return;//if we are not scanning anymore, exit
                
                double[] RecordArray = reader.EndReadMultiSample(ar);
                SpecCount++;

                ReduceToSpectrum(RecordArray);//our main function to this whole thing
                // A scan stopped and restarted from the UI thread meanwhile reads on its own task.
                if (!IsScanning || ar.AsyncState != inputTask) return;

                //we have drawn the queue so we return true so wait if check has to come before this for while loop.
                if (Optimize) return;

                // The restart runs on a new thread through StartQuadScan, so this callback returns
                // while the new scan is being set up. HasNewPara is cleared only after
                // StartQuadScan returns.
                if (HasNewPara)
                {
                    SpecCount = 0;
                    StopQuadScan();
                    StartQuadScan();
                    HasNewPara = false;
                }
                else
                {
                    reader.BeginReadMultiSample(Convert.ToInt32(numSamples), inputCallback, inputTask);
                }
            }
            catch (Exception exceptionMethodInfo)
            {
                StopQuadScan();
                MessageBox.Show("Error: QuadInputRead() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }

        }
        #endregion


        /// <summary>
        /// Checks the device before use. The serial number must be in NIClass.SerialList, and then
        /// three digital input lines must all read high; they are tested in order, so the first low
        /// line gives the message. It does not set IsConnected to true. On any failure it clears
        /// IsConnected and IsScanning, sends the message to the screen and returns false.
        /// </summary>
        public bool QuadOpen()
        {
            try
            {
                //determine controller is connected properly
                Device dev = DaqSystem.Local.LoadDevice("Dev1");
                Int64 SNUM = dev.SerialNumber;
                // The serial number is written as plain digits to match the entries in SerialList.
                string serialnumber = string.Format("{0:0}", SNUM);
                if (!NIClass.SerialList.Contains(serialnumber))
                {
                    ApplicationException e = new ApplicationException("Serial number on Quadrupole card not recognized");
                    throw e;
                }

                bool[] line_states;
                using (NationalInstruments.DAQmx.Task diTask = new NationalInstruments.DAQmx.Task()) 
                {
                    diTask.DIChannels.CreateChannel("dev1/Port0/line16:18", "QConnectivityCheck", ChannelLineGrouping.OneChannelForAllLines);

                    DigitalSingleChannelReader reader = new DigitalSingleChannelReader(diTask.Stream);
                    line_states = reader.ReadSingleSampleMultiLine();
                }

                if (!line_states[0])
                {

                    ApplicationException e = new ApplicationException("Selnotor Control Unit not connected properly to the quad card.");
                    throw e;
                }
                else if (!line_states[1])
                {
                    ApplicationException e = new ApplicationException("Selnotor Control Unit is not powered.");
                    throw e;
                }
                else if (!line_states[2])
                {
                    ApplicationException e = new ApplicationException("Vacuum OK relay not enabled or overridden.");
                    throw e;
                }

                return true;               
            }
            catch (Exception ex)
            {
                IsConnected = false;
                IsScanning = false;

                GlobalClass.SendMessagetoScreen(ex.Source + ": " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Clears the state flags and zeroes the analog outputs through GlobalClass; it does not
        /// stop the DAQmx tasks itself.
        /// </summary>
        public bool QuadClose()
        {
            try
            {
                IsConnected = false;
                IsScanning = false;
                IsSaving = false;
                saveRequest = false;

                GlobalClass.ZeroQuadAO();
                
                return true;
            }
            catch(Exception exceptionMethodInfo)
            {
                frmMain.ExceptionFromSomeWithNoMsgBox(exceptionMethodInfo);
                return false;
            }
        }
        /// <summary>
        /// The set-up runs on a new thread, so callers, including the callbacks that restart a
        /// scan, return at once.
        /// </summary>
        public void StartQuadScan()
        {
            
            try
            {
                NIClass.StartTimeinTicks = System.DateTime.Now.Ticks;
                Thread workThread = new Thread(QuadScanLoop);
                workThread.Start();
            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: StartQuadScan() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }            
        }
        /// <summary>
        /// IsScanning is cleared before the tasks stop, so a callback that is still pending returns
        /// at its first check instead of re-arming a read. Disposed tasks cannot be reused, so
        /// MassCMDScan creates new ones.
        /// </summary>
        public void StopQuadScan()
        {
            try
            {
                IsScanning = false;
                massTask.Stop();
                inputTask.Stop();

                massTask.Dispose();
                inputTask.Dispose();
            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: StopQuadScan() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        }
        private void ReduceToSpectrum(double[] record)
        {
            //kZero is the offset that will make preScan the time that Split or Mass is zero
            //kStart is the beginning of the pole during which data is generated

            try
            {
                // IntensitySums holds one running total, the sum of all bin averages of this
                // spectrum.
                SpectrumQ rQuadScanSpectrum = new SpectrumQ();
                rQuadScanSpectrum.IntensitySums = new double[1];
                double startmass, numreadings;
                double compositeInt = 0, numptsmz = 1;
                int kStart = 0, kStop = 0;
                bool invert = false;
                double baseline;
                XmlNode sNode = (XmlNode)GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");

                #region Assign Parameter Values

                lock (sNode)
                {
                    // FlightDelay, PreScan, PostScan and PointsMz are parsed as integers here,
                    // although InitializeMassArrays parses them as doubles, so they must hold
                    // whole numbers or the reduction throws.
                    startmass = double.Parse((sNode.SelectSingleNode("StartMass")).InnerText);
                    numreadings = double.Parse((sNode.SelectSingleNode("Oversample")).InnerText);
                    numptsmz = int.Parse(sNode.SelectSingleNode("PointsMz").InnerText);
                    double kZero = int.Parse((sNode.SelectSingleNode("FlightDelay")).InnerText) + int.Parse((sNode.SelectSingleNode("PreScan")).InnerText);
                    double kStop0 = numSamples - int.Parse((sNode.SelectSingleNode("PostScan")).InnerText);
                    // kStop is numSamples − PostScan, rounded to an int through its text.
                    kStop = int.Parse(kStop0.ToString("0"));
                    kStart = (int)kZero;
                    if ((sNode.SelectSingleNode("Invert")).InnerText == "true")
                    {
                        invert = true;
                    }
                    // The baseline is stored in millivolts and converted to volts here, since the
                    // raw samples are in volts.
                    baseline = double.Parse((sNode.SelectSingleNode("Baseline")).InnerText) / 1000;
                }

                #endregion
                // Bins cover samples FlightDelay + PreScan up to numSamples − PostScan, in groups
                // of Oversample. For example, 1000 samples with flight delay 20, pre-scan 30,
                // post-scan 50 and oversample 10 give (950 − 50) / 10 = 90 bins. The count is
                // rounded, not truncated, unless a rounded-up last bin would run past the record.
                double numIntegrations = (kStop - kStart) / numreadings;
                int NumMassBins = int.Parse(numIntegrations.ToString("0"));
                if (kStart + NumMassBins * numreadings > record.Length)
                    NumMassBins--;
                double[][] ReducedSpectrum = new double[NumMassBins][];
                int invertValue = +1; if (invert == true) invertValue = -1;
                // Max and Min start from the very first raw sample, scaled the same way as the
                // bins. Example: a first sample of 0.012 V with a 0.002 V baseline gives 10 mV.
                rQuadScanSpectrum.MaxIntensity = rQuadScanSpectrum.MinIntensity = ((record[0] - baseline) * invertValue * 1000);
                for (int i = 0; i < NumMassBins; ++i)
                {
                    compositeInt = 0;
                    // kStart advances through the record, so after each inner loop it points at
                    // the first sample of the next bin.
                    for (int j = 0; j < numreadings; ++j)
                    {
                        // Each sample becomes millivolts above the baseline, negated when Invert
                        // is set: 0.05 V with a 0.01 V baseline gives 40 mV, or −40 mV when
                        // inverted.
                        compositeInt += ((record[kStart] - baseline) * invertValue * 1000);
                        kStart ++;
                    }
                    compositeInt = compositeInt / numreadings;
                    ReducedSpectrum[i] = new double[3];
                    // Column 0 holds 1e9 times the sample index just past this bin.
                    ReducedSpectrum[i][0] = 1e9 * kStart;
                    ReducedSpectrum[i][1] = compositeInt;
                    // Bin i sits at StartMass + i / PointsMz. With StartMass 50 and PointsMz 20,
                    // bin 3 is at 50.15.
                    ReducedSpectrum[i][2] = startmass + i / numptsmz;//because this is the one that the graph uses

                    if (compositeInt >= rQuadScanSpectrum.MaxIntensity)//find max Mass and intensity value and time
                    {
                        // The comparisons use >= and <=, so on ties the later bin wins.
                        rQuadScanSpectrum.MaxIntensity = compositeInt;
                        rQuadScanSpectrum.Maxmz = startmass + i / numptsmz;
                        rQuadScanSpectrum.MaxTime = kStart;
                    }
                    if (compositeInt <= rQuadScanSpectrum.MinIntensity)//find min intensity value
                    {
                        rQuadScanSpectrum.MinIntensity = compositeInt;
                    }

                    rQuadScanSpectrum.IntensitySums[0] += compositeInt;
                }
                rQuadScanSpectrum.Data = ReducedSpectrum;
                rQuadScanSpectrum.NumPoints = NumMassBins;

                QuadSpecList.Add(rQuadScanSpectrum);
                // The list is a sliding window of the last SpecNumAve spectra. Handlers that index
                // QuadSpecList[SpecCount − 1] rely on SpecCount never exceeding SpecNumAve.
                while (QuadSpecList.Count > SpecNumAve)
                {
                    QuadSpecList.RemoveAt(0);
                }

                SpecCount = int.Parse(Convert.ToString(SpecCount));

                HasNewData = true;

                // While saving, each spectrum is handed on. Once saving is switched off, a writer
                // that is still open is closed here and the trend display is stopped on the UI
                // thread through Invoke, which blocks this callback until the UI runs it.
                if (IsSaving)
                {
                    StartDataSaving(rQuadScanSpectrum);
                }
                else if (QuadWriter.WriteInProgress)
                {
                    QuadWriter.EndWriting();
                    dlgMain.Invoke((MethodInvoker)(() => dlgMain.dlgTrend.StopRealTmDisplay()));
                }

                // The full plot is drawn only when the scope is visible and not busy. Otherwise
                // only the meter is updated, with the mean bin intensity IntensitySums[0] /
                // NumPoints.
                if (dlgScope != null)
                {
                    if (dlgScope.Visible && !ScopeBusy)
                    {
                        dlgScope.PlotQuadReducedData();
                    }
                    else
                    {
                        dlgScope.UpdateMeter(rQuadScanSpectrum.IntensitySums[0] / rQuadScanSpectrum.NumPoints);
                    }
                }
                
            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: ReduceToSpectrum() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        }

       /// <summary>
       /// Returns the mass of the highest bin in the newest spectrum, using the same StartMass + i
       /// / PointsMz spacing as ReduceToSpectrum. A bin must exceed 0 to count, so a spectrum with
       /// no positive bin gives 0. An empty QuadSpecList throws, since nothing here catches it.
       /// </summary>
       public double FindMaxMass() 
       {
           double maxMass = 0;
           double maxIntensity = 0;
           XmlNode sNode = (XmlNode)GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");
           double startmass;
           double ovsmplInterval;
           
           lock (sNode)
           {
               startmass = double.Parse(sNode.SelectSingleNode("StartMass").InnerText);
               // Holds PointsMz, so i / ovsmplInterval is the bin's mass offset from StartMass.
               ovsmplInterval = double.Parse((sNode.SelectSingleNode("PointsMz")).InnerText);
           }
           for (int i = 0; i < QuadSpecList[QuadSpecList.Count - 1].NumPoints; i++) 
           {
               if (QuadSpecList[QuadSpecList.Count - 1].Data[i][1] > maxIntensity) 
               {
                   maxIntensity = QuadSpecList[QuadSpecList.Count - 1].Data[i][1];
                   maxMass = startmass + i / ovsmplInterval;
               }
           }
           return maxMass;
       }

        /// <summary>
        /// Starts a voltage sweep of one tune element from startVS to endVS. It records the
        /// element's present value, backs up the scan document, narrows the scan to
        /// startMass..endMass, sets Optimize and restarts, so OptInputRead takes each record. The
        /// string arguments go through double.Parse, and bad text throws into the catch below.
        /// </summary>
        public void RunOptimization(string ID, string alias, string startVS, string endVS, string incrementS, double startMass, double endMass, int aveOpt) 
       {
          try 
           {
               elementID = ID;
               Alias = alias;
               double startV = double.Parse(startVS);
               endV = double.Parse(endVS);
               increment = double.Parse(incrementS);
               int totalPoints = Convert.ToInt32((Math.Abs(endV-startV)/increment) + 1.499999);
               voltage = startV;
               maxvoltage = startV;
               maxintensity = 0;
               PlotMaxAve = 0;
               PlotMaxAveNum = aveOpt;
               PlotMaxAveCount = 0;
               dlgScopeOpt.ShowMessage("Optimizing " + alias + " from " + startV + " to " + endV);

               string thisElement = "//SelnotorElement[ElementID =\"" + elementID + "\"]";//use this to retrieve the whole document element by the given ElementID
               XmlNode nd1 = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement);
               oldOptValue = Convert.ToDouble(nd1.SelectSingleNode("./Value").InnerText);
               // The backup is taken before StartMass and EndMass change, so restoring it brings
               // back the user's range.
               xmlBackupScanDoc = (XmlDocument)GlobalClass.XmlScanQuadDoc.Clone();
               XmlNode XmlScanQuadDoc = (XmlNode)GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");
               lock (XmlScanQuadDoc)
               {
                   XmlScanQuadDoc.SelectSingleNode("StartMass").InnerText = startMass.ToString();
                   XmlScanQuadDoc.SelectSingleNode("EndMass").InnerText = endMass.ToString();
               }
               GlobalClass.ValidateQScanParameters();
               // Stop, set the flag, then start: MassCMDScan reads Optimize when the new scan
               // begins, so the flag has to be in place before StartQuadScan.
               StopQuadScan();
               Optimize = true;
               // The first voltage is applied before the scan starts, so the first averaged point
               // belongs to startV.
               GlobalClass.UpdateVoltage(ID, voltage.ToString(), true);
               dlgMain.UpdateTuneDialog(elementID);
               StartQuadScan();
           } 
           catch (Exception exceptionMethodInfo) 
           {
               MessageBox.Show("Error: RunOptimization() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
           }

        }
        /// <summary>
        /// After every PlotMaxAveNum scans it plots the average of the scans' maxima at the current
        /// voltage and keeps the best. It then either steps the voltage and keeps reading on the
        /// same tasks, or, at endV, restores the scan document, applies the best or the old value
        /// and restarts in normal mode.
        /// </summary>
        public void OptInputRead(IAsyncResult ar)
        {
            //The process function called when a background collection completes 
            try
            {
                if (!IsScanning) return;//if we are not scanning anymore, exit
                double[] RecordArray = reader.EndReadMultiSample(ar);
                SpecCount++;
                PlotMaxAveCount++;
                ReduceToSpectrum(RecordArray);//our main function to this whole thing
                PlotMaxAve += QuadSpecList[QuadSpecList.Count - 1].MaxIntensity;
                // Example: with aveOpt 3 and maxima of 90, 100 and 110, the point plotted at this
                // voltage is 100.
                if (PlotMaxAveCount == PlotMaxAveNum) 
                {
                    dlgScopeOpt.PlotMaxData(voltage, PlotMaxAve / PlotMaxAveNum, Alias);
                    // Strictly greater, so among equal averages the first voltage reached is kept.
                    if (PlotMaxAve / PlotMaxAveNum > maxintensity)
                    {
                        maxvoltage = voltage;
                        maxintensity = PlotMaxAve / PlotMaxAveNum;
                    }
                    // Exact equality is reached because each step is clamped to endV. With start
                    // 0, end 10 and increment 4, the points are 0, 4, 8 and 10. With a positive
                    // increment the voltage only steps upward, so a start above endV jumps
                    // straight to endV.
                    if (voltage == endV)
                    {
                        SpecCount = 0;
                        StopQuadScan();
                        Optimize = false;
                        dlgScopeOpt.AddEmptyPoint(endV, PlotMaxAve / PlotMaxAveNum, Alias);
                        // Restores the scan range by swapping in the backup taken at the start of
                        // the sweep.
                        GlobalClass.XmlScanQuadDoc = xmlBackupScanDoc;
                        dlgScopeOpt.ShowMessage("The " + Alias + " has a maximum intensity with a value of " + maxvoltage + ".");
                        if (AutoSet)
                        {
                            GlobalClass.UpdateVoltage(elementID, maxvoltage.ToString(), true);
                            dlgMain.UpdateTuneDialog(elementID);
                        }
                        else
                        {
                            GlobalClass.UpdateVoltage(elementID, oldOptValue.ToString(), true);
                        }
                        dlgMain.UpdateTuneDialog(elementID);
                        // Optimize is already false, so this restart picks a callback from the
                        // remaining flags, or QuadInputRead when none are set.
                        StartQuadScan();
                        // BeginInvoke posts the completion to the UI thread without waiting for
                        // it.
                        dlgMain.BeginInvoke(new Action(() => dlgMain.dlgOptimizeTune.OnOptFinished()));
                    }
                    else
                    {
                        voltage += increment;
                        if (voltage > endV)
                        {
                            voltage = endV;
                        }
                        // The new voltage is applied while the tasks keep running; only the
                        // averaging counters are reset before the next read is armed.
                        GlobalClass.UpdateVoltage(elementID, voltage.ToString(), true);
                        dlgMain.UpdateTuneDialog(elementID);
                        PlotMaxAveCount = 0;
                        PlotMaxAve = 0;
                        reader.BeginReadMultiSample(Convert.ToInt32(numSamples), inputCallback, inputTask);
                    }
                }
                else
                {
                    reader.BeginReadMultiSample(Convert.ToInt32(numSamples), inputCallback, inputTask);
                }

            }
            catch (Exception exceptionMethodInfo)
            {
                StopQuadScan();
                MessageBox.Show("Error: OptInputRead() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }

        }
        #region DataSaving

        /// <summary>
        /// Only stores the save settings for later callbacks; saving itself starts from
        /// ReduceToSpectrum when IsSaving is set. A null massRangesIn throws here, and nothing here
        /// catches it.
        /// </summary>
        public void StartFetchingData( string flName, double[,] massRangesIn,
        SaveModeType saveModeIn, double saveModeNumIn, Dictionary<int, Color> lineColorsIn, 
        bool saveReqIn, bool isSavingIn, bool hasNewPara, bool writeToFile, bool writeForeverIn)
        {
            DataFileName = flName; // used only when saving data
            
            massRanges = (double[,])massRangesIn.Clone();

            //global save params
            saveMode = saveModeIn;
            saveModeNum = saveModeNumIn;
            lineColors = lineColorsIn;
            saveRequest = saveReqIn;
            IsSaving = isSavingIn;
            HasNewPara = hasNewPara;
            writeDataToFile = writeToFile;
            writeForever = writeForeverIn;
            

        }
        /// <summary>
        /// Stops saving at once and closes an open writer. Unlike ReduceToSpectrum, it calls the
        /// trend form directly rather than through Invoke, so the call runs on the calling thread.
        /// </summary>
        public void StopSavingData() 
        {
            saveRequest = false;
            IsSaving = false;
            if (QuadWriter.WriteInProgress)
            {
                QuadWriter.EndWriting();
                dlgMain.dlgTrend.StopRealTmDisplay();
            }
        }

        // HELPERS ========================================

        private void StartDataSaving(SpectrumQ spectrum)
        {

            // We want to check to save data first thing after a fresh trigger because
            // the saving of time is sort of time sensitive, we must catch it happen 
            // right at inputread function. Once save is already started, the delay 
            // introduced by starting a seperate thread shouldn't be a big problem
            // (a save asked for with new parameters starts on the first scan after the restart)
            if (!(saveRequest && (SpecCount != 1 || HasNewPara)))
            {
                // One thread per spectrum. Each thread captures its own spectrum object, so a
                // later change to the list does not alter what it saves.
                Thread procDataThread = new Thread(() => SavingSpectratoTrend(spectrum));
                procDataThread.Start();
            }
        }

        /// <summary>
        /// Runs on its own thread for each spectrum and saves the spectrum it was started for, not
        /// the newest entry of the shared list, which a restart (HasNewPara) empties meanwhile.
        /// </summary>
        private void SavingSpectratoTrend(SpectrumQ spectrum)
        {
            // IsSaving can be cleared between this thread's creation and its start, in which case
            // the spectrum is dropped.
            if (!IsSaving)
                return;
            try
            {
                // First spectrum of a save: open the writer when a file is wanted, then start and
                // show the trend window.
                if (saveRequest)
                {
                    if (writeDataToFile)
                    {
                        QuadWriter.InitializeWriting(DataFileName, InstrumentType.Quad, massRanges,
                            GlobalClass.caConfigFilePathName.TrimEnd('\0'), GlobalClass.caTunePathName.TrimEnd('\0'), 
                            GlobalClass.caCalQuadPathName.TrimEnd('\0'), GlobalClass.caScanQuadSetupPathName.TrimEnd('\0'));
                    }


                    double peakIntensity = spectrum.MaxIntensity;
                    double peakMass = spectrum.MinIntensity;


                    #region Trend Real Time Deploy


                    // The trend window is started and shown on the UI thread.
                    dlgMain.Invoke((MethodInvoker)delegate
                    {
                    // The mass ranges are cloned again so the trend window gets its own copy.
                    dlgMain.dlgTrend.StartRealTmDisplay(DataFileName,
                        (double[,])massRanges.Clone(), lineColors, InstrumentType.Quad, GlobalClass.caScanQuadSetupPathName.TrimEnd('\0'));

                    if (!dlgMain.dlgTrend.Visible)
                        dlgMain.dlgTrend.Visible = true;

                    if (dlgMain.dlgTrend.WindowState == FormWindowState.Minimized)
                        dlgMain.dlgTrend.WindowState = FormWindowState.Normal;
                    });

                    #endregion

                    // Cleared after set-up, so later spectra of the same save go straight to
                    // writing.
                    saveRequest = false;
                }

                if (writeDataToFile)
                {
                    QuadWriter.Write(spectrum);
                    // The writer gets a reference to the live QuadSpecList, not a copy.
                    QuadWriter.ListSpectrum = QuadSpecList;
                }


                if (dlgMain.dlgTrend != null)
                {
                    // The UI receives a clone, so the spectrum it displays is separate from the
                    // one just written.
                    SpectrumQ spec = (SpectrumQ)spectrum.Clone();
                    dlgMain.Invoke((MethodInvoker)(() => dlgMain.dlgTrend.UpdateDisplayRealTm(spec, lineColors, !writeForever)));
                }


                // The stop checks run only for bounded saves. With writeForever set, saving runs
                // until StopSavingData is called or IsSaving is cleared.
                if (!writeForever)
                {
                    switch (saveMode)
                    {
                        case SaveModeType.Time:
                            // Minutes count from NIClass.StartTimeinTicks, which every scan start
                            // resets. Example: a saveModeNum of 2 is 1.2e9 ticks, that is 2 × 60 ×
                            // 10 million.
                            if (DateTime.Now.Ticks >= NIClass.StartTimeinTicks + TimeSpan.FromMinutes(saveModeNum).Ticks)
                            {
                                IsSaving = false;
                                saveRequest = false;
                                //for msd saving
                                if (writeDataToFile)
                                {
                                    QuadWriter.EndWriting();
                                }
                                dlgMain.Invoke((MethodInvoker)(() => dlgMain.dlgTrend.StopRealTmDisplay()));
                                dlgScope.DoneSaving(saveModeNum.ToString() + " minutes of data have been saved.");
                            }
                            break;
                        case SaveModeType.Count:
                            // SpecCount is read when this thread runs, and it is reset on every
                            // scan start, so a restart during a Count save starts the count again.
                            if (this.SpecCount >= (int)saveModeNum)
                            {
                                IsSaving = false;
                                saveRequest = false;
                                //for msd saving
                                if (writeDataToFile)
                                {
                                    QuadWriter.EndWriting();
                                }
                                dlgMain.Invoke((MethodInvoker)(() => dlgMain.dlgTrend.StopRealTmDisplay()));
                                dlgScope.DoneSaving(saveModeNum.ToString() + " scans of data have been saved.");
                            }
                            break;
                    }
                }

            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: SavingSpectratoTrend() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        }
        #endregion
        /// <summary>
        /// Starts a resolution-transmission run at RTmass. It raises the active preamp gain, saves
        /// the settings to restore, seeds the peak values, backs up both documents, narrows the
        /// scan, turns averaging on and restarts with RTRun and BLRun set. The first aveRTCurve
        /// scans then measure the baseline before any resolution step.
        /// </summary>
        public void RunRTCurve(double RTmass, double startRvalue, double endRvalue, double incrementR, double startMass, double endMass, uint aveRTCurve, string ppmz, string scantime, string oldRes)
        {
            try
            {
                string thisElement = "//SelnotorElement[ElementID =\"" + 3100 + "\"]/Value";//use this to retrieve the whole document element by the given ElementID
                string detectorType = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText;
                // Detector type 1 sets the preamp in element 3101 and type 2 in element 3104. For
                // any other type nothing changes, and oldPreamp keeps its earlier value.
                switch (detectorType)
                {
                    case "1":
                        thisElement = "//SelnotorElement[ElementID =\"" + 3101 + "\"]/Value";//use this to retrieve the whole document element by the given ElementID
                        this.oldPreamp = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText;
                        GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText = "10-9";
                        GlobalClass.SetPreAmp1and2("3101");
                        dlgScope.ShowMessage("Preamp1 set to 10^9 gain.");
                        break;
                    case "2":
                        thisElement = "//SelnotorElement[ElementID =\"" + 3104 + "\"]/Value";//use this to retrieve the whole document element by the given ElementID
                        this.oldPreamp = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText;
                        GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText = "10-9";
                        GlobalClass.SetPreAmp1and2("3104");
                        dlgScope.ShowMessage("Preamp2 set to 10^9 gain.");
                        break;
                }
                // The multiplier element is 2303 when OptUSBexist[0] is set and 2103 otherwise;
                // RTInputRead adjusts the voltage stored there.
                if (GlobalClass.OptUSBexist[0])
                {
                    MultID = "2303";
                }
                else
                {
                    MultID = "2103";
                }
                thisElement = "//SelnotorElement[ElementID =\"" + MultID + "\"]/Value";
                this.oldMult = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText;
                oldMaster = dlgScope.MasterSeries;
                oldResValue = oldRes;
                BLRun = true;
                CalMass = RTmass;
                increment = incrementR;
                int totalPoints = Convert.ToInt32((Math.Abs(endRvalue - startRvalue) / increment) + 1.499999);
                resolution = startRvalue;
                endR = endRvalue;
                // Seeding a wide, tall peak keeps the multiplier adjustment in RTInputRead active
                // until new peak values arrive.
                GlobalClass.PeakHeight = 10000;
                GlobalClass.PeakWidth = 20;
                RT7 = 0;
                // Clearing the saved scope image lets the print capture happen once, at the first
                // pass with a peak width of 0.7 or less.
                dlgScope.scopeImage = null;

                xmlBackupScanDoc = (XmlDocument)GlobalClass.XmlScanQuadDoc.Clone();
                XmlNode XmlScanQuadDoc = (XmlNode)GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");
                lock (XmlScanQuadDoc)
                {
                    XmlScanQuadDoc.SelectSingleNode("StartMass").InnerText = startMass.ToString();
                    XmlScanQuadDoc.SelectSingleNode("EndMass").InnerText = endMass.ToString();
                    XmlScanQuadDoc.SelectSingleNode("PointsMz").InnerText = ppmz;
                    XmlScanQuadDoc.SelectSingleNode("ScanTime").InnerText = scantime;
                }
                GlobalClass.ValidateQScanParameters();
                StopQuadScan();
                RTRun = true;
                xmlBackupCalDoc = (XmlDocument)GlobalClass.XmlCalQuadDoc.Clone();
                if (dlgScope.Averaging) 
                {
                    wasAveraging = true;
                }
                else
                {
                    dlgScope.Averaging = true;
                    wasAveraging = false;
                }
                oldSpecNumAve = SpecNumAve;
                // The baseline stage gathers this many scans but sums the first five list entries,
                // so aveRTCurve must be at least 5 or that stage throws.
                SpecNumAve = aveRTCurve;
                dlgScope.SeriesEnable[1] = true;
                dlgScope.ShowMessage("Performing RT run.");
                StartQuadScan();

            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: RunRTCurve() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }

        }
        /// <summary>
        /// RT-run callback with two stages. While BLRun is set, it gathers SpecNumAve scans and
        /// sets the baseline and NoiseSigma. After that, each group of SpecNumAve scans yields a
        /// peak width and height, from which the next resolution step and scan count are chosen
        /// until an end condition holds.
        /// </summary>
        public void RTInputRead(IAsyncResult ar) 
        {
            try 
            {
                if (!IsScanning) return;//if we are not scanning anymore, exit
                double[] RecordArray = reader.EndReadMultiSample(ar);
                SpecCount++;
                ReduceToSpectrum(RecordArray);
                if (BLRun == false)
                {
                    // While the peak is wider than 7, the multiplier is moved to keep the newest
                    // maximum between 6000 and 9000, in the direction of the voltage's sign. At
                    // −1500 V, a maximum of 9500 gives −1400 V and a maximum of 5000 gives −1550
                    // V. The two tests exclude each other, so at most one change is made per scan.
                    if (GlobalClass.PeakWidth > 7)//changes multiplier voltage and returns the right value without changing the miniscope baseline too. 
                    {
                        string thisElement = "//SelnotorElement[ElementID =\"" + MultID + "\"]/Value";//use this to retrieve the whole document element by the given ElementID
                        double multVoltage = double.Parse(GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText);
                        int pos_neg = 1;
                        if (multVoltage <= 0) 
                        {
                            pos_neg = -1;
                        }
                        if (QuadSpecList[SpecCount - 1].MaxIntensity > 9000)
                        {
                            multVoltage -= 100 * pos_neg;
                            GlobalClass.UpdateVoltage(MultID, multVoltage.ToString(), true);
                            dlgMain.UpdateTuneDialog(MultID); 
                            dlgScope.ShowMessage("Multiplier voltage set to " + multVoltage + " V.");
                        }
                        if (QuadSpecList[SpecCount - 1].MaxIntensity < 6000)
                        {
                            multVoltage += 50 * pos_neg;
                            GlobalClass.UpdateVoltage(MultID, multVoltage.ToString(), true);
                            dlgMain.UpdateTuneDialog(MultID); 
                            dlgScope.ShowMessage("Multiplier voltage set to " + multVoltage + " V.");
                        }
                    }
                    //we have drawn the queue so we return true so wait if check has to come before this for while loop.
                    if (SpecCount == SpecNumAve)
                    {
                        // The decisions below use GlobalClass.PeakWidth and PeakHeight as they
                        // stand after GetRTData and the transmission plot.
                        dlgScope.MasterSeries = "Average";
                        dlgScope.GetRTData();
                        dlgMain.dlgQuadTransCurve.PlotRTData();
                        StopQuadScan();
                        // Step and scan count narrow with the peak. A width of 16 or more gives
                        // step 100 with 1 scan; under 16 gives 10; under 10 gives 2; 2.5 or less
                        // gives 2 with 4 scans; 1.5 or less gives 1 with 10 scans. Example: a
                        // width of 2 gives step 2 and 4 scans.
                        increment = 100;

                        SpecNumAve = 1;
                        if (GlobalClass.PeakWidth < 16)
                        {
                            increment = 10;
                            SpecNumAve = 1;
                            if (GlobalClass.PeakWidth < 10) 
                            {
                                increment = 2;
                                SpecNumAve = 1;
                                if (GlobalClass.PeakWidth <= 7 && RT7 == 0)
                                {
                                    RT7 = GlobalClass.PeakHeight;
                                }
                                if (GlobalClass.PeakWidth <= 2.5)
                                {
                                    increment = 2;
                                    SpecNumAve = 4;
                                    if (GlobalClass.PeakWidth <= 1.5)
                                    {
                                        increment = 1;
                                        SpecNumAve = 10;
                                        if (GlobalClass.PeakWidth <= 0.7 && dlgScope.scopeImage == null) 
                                        {
                                            // Runs the scope capture on the scope's UI thread and
                                            // waits for it.
                                            dlgScope.Invoke((MethodInvoker)dlgScope.GetScopeForPrint);
                                        }
                                    }
                                }
                            }
                            
                        }
                        // Ends the run when resolution has reached endR, the height is under 1% of
                        // RT7, the height is within 20 noise sigmas, NoiseSigma is NaN, or the
                        // width is under 0.2. Example: an RT7 of 8000 ends the run once the height
                        // is below 80. While RT7 is still 0, that test needs a negative height.
                        if (resolution == endR || GlobalClass.PeakHeight < (RT7 * 0.01) || GlobalClass.PeakHeight <= (NoiseSigma * 20) || Double.IsNaN(NoiseSigma) || GlobalClass.PeakWidth < 0.2 )
                        {
                            RTRun = false;
                            dlgMain.dlgQuadTest.UpdateResolution(oldResValue);
                            dlgMain.dlgQuadTest.resetButtons();
                            GlobalClass.XmlScanQuadDoc = xmlBackupScanDoc;
                            dlgMain.dlgQuadTransCurve.GetRelTrans();
                            dlgMain.dlgQuadDecadeRun.chartDecadeRun(QuadSpecList, 0, CalMass);
                            dlgMain.dlgQuadDecadeRun.ChangeHeader("Ultimate resolution at m/z " + CalMass + ": Resolution = " + GlobalClass.PeakResolution.ToString("####") + " (" + (GlobalClass.PeakResolution / CalMass).ToString("#.###") + "M)  Peak Width = " + GlobalClass.PeakWidth.ToString("#.##"));
                            dlgScope.ShowMessage("RT run has completed.");
                            GlobalClass.XmlCalQuadDoc = xmlBackupCalDoc;
                            // The preamp is put back only when its saved value differed from the
                            // run's setting; the detector type is read again to find which element
                            // to restore.
                            if (oldPreamp != "10-9")
                            {
                                string thisElement = "//SelnotorElement[ElementID =\"" + 3100 + "\"]/Value";//use this to retrieve the whole document element by the given ElementID
                                string detectorType = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText;
                                switch (detectorType)
                                {
                                    case "1":
                                        thisElement = "//SelnotorElement[ElementID =\"" + 3101 + "\"]/Value";//use this to retrieve the whole document element by the given ElementID
                                        GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText = this.oldPreamp;
                                        GlobalClass.SetPreAmp1and2("3101");
                                        break;
                                    case "2":
                                        thisElement = "//SelnotorElement[ElementID =\"" + 3104 + "\"]/Value";//use this to retrieve the whole document element by the given ElementID
                                        GlobalClass.XmlWrkTuneDoc.SelectSingleNode(thisElement).InnerText = this.oldPreamp;
                                        GlobalClass.SetPreAmp1and2("3104");
                                        break;
                                }
                            }
                            // Averaging is switched off only if the run switched it on.
                            if (wasAveraging == false)
                            {
                                dlgScope.Averaging = false;
                                dlgScope.SeriesEnable[1] = false;
                                dlgScope.chartScope.Series["Average"].Enabled = false;
                            }
                            SpecNumAve = oldSpecNumAve;
                            dlgScope.MasterSeries = oldMaster;
                            StartQuadScan();
                        }
                        else
                        {
                            // StopQuadScan already ran when the group completed, so this only
                            // steps the resolution, clamps it at endR and restarts.
                            resolution += increment;
                            if (resolution > endR)
                            {
                                resolution = endR;
                            }
                            dlgMain.dlgQuadTest.UpdateResolution(resolution.ToString());
                            dlgScope.ShowMessage("Resolution set to " + resolution + ".");
                            StartQuadScan();
                        }

                    }
                    else
                    {
                        reader.BeginReadMultiSample(Convert.ToInt32(numSamples), inputCallback, inputTask);
                    }
                }

                else
                {
                    if (SpecCount == SpecNumAve)
                    {
                        StopQuadScan();
                        BLRun = false;
                        // Mean of the bin averages over five spectra, added to the old baseline.
                        // Example: an old baseline of 2.000 mV and a mean of 0.300 mV give 2.300
                        // mV, stored with three decimals.
                        double compositesum = 0;
                        for (int i = 0; i < 5; i++) 
                        {
                            compositesum += QuadSpecList[i].IntensitySums[0] / QuadSpecList[i].NumPoints;
                        }
                        compositesum = compositesum / 5;
                        XmlElement BLElement = GlobalClass.XmlScanQuadDoc.DocumentElement;
                        XmlNode BLNode = BLElement.SelectSingleNode("//QScan/Baseline");
                        double residual = compositesum;   // the spectra are relative to the old baseline
                        compositesum += double.Parse(BLNode.InnerText);
                        BLNode.InnerText = String.Format("{0:0.000}", compositesum);
                        // The new baseline is written into the backup too, so it survives when the
                        // backup (the scan range from before the run) is restored at the end of the run.
                        xmlBackupScanDoc.SelectSingleNode("//QScan/Baseline").InnerText = BLNode.InnerText;
                        // NoiseSigma is the square root of the summed absolute deviations of every
                        // bin from that mean, divided by one less than the bin count. Example:
                        // five spectra of 90 bins give 450 bins, and deviations summing to 449
                        // give 1.
                        double ssum = 0;
                        int cquarter = 0;
                        for (int i = 0; i < 5; i++)
                        {
                            cquarter += QuadSpecList[i].NumPoints;

                            for (int ctr = 0; ctr < QuadSpecList[i].NumPoints; ctr++)
                            {
                                ssum += Math.Abs((QuadSpecList[i].Data[ctr][1]) - residual);
                            }
                        }
                        NoiseSigma = Math.Sqrt((double)(ssum / (cquarter - 1)));
                        dlgScope.ShowMessage("The Baseline was set to be " + BLNode.InnerText + " mV and the noise sigma is " + String.Format("{0:0.000}", NoiseSigma) + "mV.");
                        dlgMain.UpdateBaseline(BLNode.InnerText);
                        // The first resolution pass uses one scan. The restart runs with BLRun
                        // cleared, so the resolution row of the waveform comes from its table
                        // again, while RTRun keeps RTInputRead in charge.
                        SpecNumAve = 1;
                        dlgMain.dlgQuadTest.UpdateResolution(resolution.ToString());
                        StartQuadScan();
                    }
                    else
                    {
                        reader.BeginReadMultiSample(Convert.ToInt32(numSamples), inputCallback, inputTask);
                    }   
                }
            }
            catch (Exception exceptionMethodInfo)
            {
                StopQuadScan();
                MessageBox.Show("Error: RTInputRead() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        }
        /// <summary>
        /// Starts a run over MassList in which each mass gets a window of width range centred on
        /// it; for example, mass 100 with range 2 scans 99 to 101. An empty array throws at the
        /// first index, which the catch below handles after the backup has been taken.
        /// </summary>
        public void RunDecadeRun(double[] masses, double range, int aveDecadeRun, string ppmz, string scantime) 
        {
            try
            {
                MassList = masses;
                MassIndex = 0;
                WindowWidth = range;

                xmlBackupScanDoc = (XmlDocument)GlobalClass.XmlScanQuadDoc.Clone();
                XmlNode XmlScanQuadDoc = (XmlNode)GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");
                lock (XmlScanQuadDoc)
                {
                    XmlScanQuadDoc.SelectSingleNode("StartMass").InnerText = (MassList[MassIndex] - WindowWidth / 2).ToString();
                    XmlScanQuadDoc.SelectSingleNode("EndMass").InnerText = (MassList[MassIndex] + WindowWidth / 2).ToString();
                    XmlScanQuadDoc.SelectSingleNode("PointsMz").InnerText = ppmz;
                    XmlScanQuadDoc.SelectSingleNode("ScanTime").InnerText = scantime;
                }
                GlobalClass.ValidateQScanParameters();
                StopQuadScan();
                DecadeRun = true;
                xmlBackupCalDoc = (XmlDocument)GlobalClass.XmlCalQuadDoc.Clone();
                oldSpecNumAve = SpecNumAve;
                SpecNumAve = (uint)aveDecadeRun;
                if (dlgScope.Averaging !=true)
                {
                    wasAveraging = false;
                    dlgScope.Averaging = true;
                }
                else
                {
                    wasAveraging = true;
                }
                dlgScope.SeriesEnable[1] = true;
                oldMaster = dlgScope.MasterSeries;
                // A single mass is labelled a resolution run, and DecadeInputRead then also reads
                // its resolution.
                if (MassList.Count() == 1)
                {
                    dlgScope.ShowMessage("Performing Resolution Run.");
                }
                else 
                {
                    dlgScope.ShowMessage("Performing Decade Run.");
                }
                StartQuadScan();

            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: RunDecadeRun() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        }
        /// <summary>
        /// After SpecNumAve scans at one mass it charts the averaged spectra. It then either moves
        /// the window to the next mass and restarts, or, after the last mass, restores the
        /// documents, the scope settings and SpecNumAve and restarts in normal mode.
        /// </summary>
        public void DecadeInputRead(IAsyncResult ar)
        {
            try
            {
                if (!IsScanning) return;//if we are not scanning anymore, exit
                double[] RecordArray = reader.EndReadMultiSample(ar);
                SpecCount++;
                ReduceToSpectrum(RecordArray);
                if (SpecCount == SpecNumAve)
                {
                    dlgScope.MasterSeries = "Average";
                    dlgMain.dlgQuadDecadeRun.ShowMessage("Mass " + (MassIndex + 1) + " of " + MassList.Length);
                    dlgMain.dlgQuadDecadeRun.chartDecadeRun(QuadSpecList, MassIndex, MassList[MassIndex]);
                    if (MassList.Count() == 1) 
                    {
                        dlgScope.GetRTData();
                        dlgMain.dlgQuadDecadeRun.ChangeHeader("Resolution Run at m/z " + MassList[MassIndex] + ": Resolution = " + GlobalClass.PeakResolution.ToString("####") + " (" + (GlobalClass.PeakResolution / MassList[MassIndex]).ToString("#.###") + "M)");
                    }
                    if (MassIndex == MassList.Length - 1)
                    {
                        StopQuadScan();
                        SpecCount = 0;
                        DecadeRun = false;
                        dlgMain.dlgQuadTest.resetButtons();
                        GlobalClass.XmlScanQuadDoc = xmlBackupScanDoc;
                        if (MassList.Count() == 1)
                        {
                            dlgScope.ShowMessage("Resolution Run has completed.");
                        }
                        else 
                        {
                            dlgScope.ShowMessage("Decade Run has completed.");
                        }
                        GlobalClass.XmlCalQuadDoc = xmlBackupCalDoc;
                        if (wasAveraging == false)
                        {
                            dlgScope.Averaging = false;
                            dlgScope.SeriesEnable[1] = false;
                            dlgScope.chartScope.Series["Average"].Enabled = false;
                        }
                        SpecNumAve = oldSpecNumAve;
                        dlgScope.MasterSeries = oldMaster;
                        StartQuadScan();
                    }
                    else
                    {
                        MassIndex++;
                        // Only StartMass and EndMass change between masses; PointsMz and ScanTime
                        // stay as RunDecadeRun set them.
                        XmlNode XmlScanQuadDoc = (XmlNode)GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");
                        lock (XmlScanQuadDoc)
                        {
                            XmlScanQuadDoc.SelectSingleNode("StartMass").InnerText = (MassList[MassIndex] - WindowWidth / 2).ToString();
                            XmlScanQuadDoc.SelectSingleNode("EndMass").InnerText = (MassList[MassIndex] + WindowWidth / 2).ToString();
                        }
                        GlobalClass.ValidateQScanParameters();
                        // The restart rebuilds the waveform for the new window. QuadScanLoop
                        // resets SpecCount and the list, so the next mass starts its count at 1.
                        StopQuadScan();
                        StartQuadScan();
                    }
                }
                else
                {
                    reader.BeginReadMultiSample(Convert.ToInt32(numSamples), inputCallback, inputTask);
                }
            }
            catch (Exception exceptionMethodInfo)
            {
                StopQuadScan();
                MessageBox.Show("Error: DecadeInputRead() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }

        }
        /// <summary>
        /// Runs a five-scan baseline measurement under the current scan range and restores
        /// SpecNumAve afterwards. BaselineInputRead takes the records only if no flag ahead of
        /// BLRun is set.
        /// </summary>
        public void FindBaseline(double startmass, double endmass, string ppmz, string scantime)
        {
            //used for finding the baseline
            try
            {
                oldSpecNumAve = SpecNumAve;
                SpecNumAve = 5;
                StopQuadScan();
                BLRun = true;
                StartQuadScan();
            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: FindBaseline() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }

        }
        public void BaselineInputRead(IAsyncResult ar) 
        {
            try
            {
                if (!IsScanning) return;//if we are not scanning anymore, exit
                double[] RecordArray = reader.EndReadMultiSample(ar);
                SpecCount++;
                ReduceToSpectrum(RecordArray);
                // The five scans match the window of five set by FindBaseline, so the list holds
                // exactly these spectra.
                if (SpecCount == 5)
                {
                    StopQuadScan();
                    // BLRun is cleared before the restart, so the next waveform's resolution row
                    // comes from its table instead of being held at 10 V.
                    BLRun = false;
                    double compositesum = 0;
                    for (int i = 0; i < 5; i++) 
                    {
                        compositesum += QuadSpecList[i].IntensitySums[0] / QuadSpecList[i].NumPoints;
                    }
                    compositesum = compositesum / 5;
                    XmlElement BLElement = GlobalClass.XmlScanQuadDoc.DocumentElement;
                    XmlNode BLNode = BLElement.SelectSingleNode("//QScan/Baseline");
                    double residual = compositesum;   // the spectra are relative to the old baseline
                    compositesum += double.Parse(BLNode.InnerText);
                    BLNode.InnerText = String.Format("{0:0.000}", compositesum);
                    double ssum = 0;
                    int cquarter = 0;
                    for (int i = 0; i < 5; i++)
                    {
                        cquarter += QuadSpecList[i].NumPoints;

                        for (int ctr = 0; ctr < QuadSpecList[i].NumPoints; ctr++)
                        {
                            ssum += Math.Abs((QuadSpecList[i].Data[ctr][1]) - residual);
                        }
                    }
                    NoiseSigma = Math.Sqrt((double)(ssum / (cquarter - 1)));
                    dlgScope.ShowMessage("The Baseline was set to be " + BLNode.InnerText + " mV and the noise sigma is " + String.Format("{0:0.000}", NoiseSigma) + "mV.");
                    dlgMain.UpdateBaseline(BLNode.InnerText);
                    // Unlike the RT baseline stage, the result is not written into a backup
                    // document, and SpecNumAve returns to its saved value.
                    SpecNumAve = oldSpecNumAve;

                    StartQuadScan();
                }
                else
                {
                    reader.BeginReadMultiSample(Convert.ToInt32(numSamples), inputCallback, inputTask);
                }
            }
            catch (Exception exceptionMethodInfo)
            {
                StopQuadScan();
                MessageBox.Show("Error: BLInputRead() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        }

        /// <summary>
        /// Starts a loop that moves resolution toward desiredwidth and calibration toward calmass,
        /// beginning from resValue and calValue, over a narrowed scan range with one scan per pass.
        /// </summary>
        public void OptimizeResCal(double calmass, bool Res, bool Cal, double desiredwidth, double resValue, double calValue, double startMass, double endMass, string ppmz, string scantime)
        { 
            try
            {
                CalMass = calmass;
                desiredPeakWidth = desiredwidth;
                ResOpt = Res;
                CalOpt = Cal;
                increment = 1;
                GlobalClass.PeakHeight = 10000;
                GlobalClass.PeakWidth = 20;
                resolution = resValue;
                calibration = calValue;
                xmlBackupScanDoc = (XmlDocument)GlobalClass.XmlScanQuadDoc.Clone();
                XmlNode XmlScanQuadDoc = (XmlNode)GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");
                lock (XmlScanQuadDoc)
                {
                    XmlScanQuadDoc.SelectSingleNode("StartMass").InnerText = startMass.ToString();
                    XmlScanQuadDoc.SelectSingleNode("EndMass").InnerText = endMass.ToString();
                    XmlScanQuadDoc.SelectSingleNode("PointsMz").InnerText = ppmz;
                    XmlScanQuadDoc.SelectSingleNode("ScanTime").InnerText = scantime;
                }
                GlobalClass.ValidateQScanParameters();
                StopQuadScan();
                OptRun = true;
                xmlBackupCalDoc = (XmlDocument)GlobalClass.XmlCalQuadDoc.Clone();
                if (dlgScope.Averaging) 
                {
                    wasAveraging = true;
                }
                else
                {
                    wasAveraging = false;
                    dlgScope.Averaging = true;
                }

                oldSpecNumAve = SpecNumAve;
                SpecNumAve = 1;
                dlgScope.SeriesEnable[1] = true;
                oldMaster = dlgScope.MasterSeries;
                dlgScope.ShowMessage("Optimizing m/z " + CalMass);
                StartQuadScan();
            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: OptimizingResCal() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        }

        /// <summary>
        /// Each pass reads the peak and sets look to false when a change is needed. The run ends
        /// when nothing needed changing, when resolution reaches 1000 or drops below −1000, or when
        /// OptRun has been cleared.
        /// </summary>
        public void ORCInputRead(IAsyncResult ar)
        {
            try 
            {
                if (!IsScanning) return;//if we are not scanning anymore, exit
                double[] RecordArray = reader.EndReadMultiSample(ar);
                SpecCount++;
                ReduceToSpectrum(RecordArray);
                //we have drawn the queue so we return true so wait if check has to come before this for while loop.
                if (SpecCount == SpecNumAve)
                {
                    dlgScope.MasterSeries = "Average";
                    dlgScope.GetRTData();
                    bool look = true;
                    if (ResOpt) 
                    {
                        // Too wide: resolution rises by a step chosen from the width, capped at
                        // 1000. The step is 100 at a width of 10 or more, 5 below 10, 2 with 2
                        // scans at 2.5 or less, and 1 with 5 scans at 1.5 or less.
                        if (GlobalClass.PeakWidth > desiredPeakWidth) 
                        {
                            look = false;
                            increment = 100;

                            SpecNumAve = 1;
                            if (GlobalClass.PeakWidth < 10)
                            {
                                increment = 5;
                                SpecNumAve = 1;
                                if (GlobalClass.PeakWidth <= 2.5)
                                {
                                    increment = 2;
                                    SpecNumAve = 2;
                                    if (GlobalClass.PeakWidth <= 1.5)
                                    {
                                        increment = 1;
                                        SpecNumAve = 5;
                                    }
                                }
                            }
                            resolution += increment;
                            if (resolution > 1000)
                            {
                                resolution = 1000;
                            }
                        }
                        else if (GlobalClass.PeakWidth < desiredPeakWidth - .05)
                        {
                            // Narrower than the target by more than 0.05: resolution drops by 0.5
                            // with 5 scans. For a target of 0.7, widths from 0.65 to 0.7 count as
                            // on target.
                            look = false;
                            resolution += -0.5;
                            SpecNumAve = 5;
                        }
                    }
                    if (CalOpt) 
                    {
                        // Calibration moves by half the mass error when the peak is off by more
                        // than 0.04: a peak at 100.1 for a CalMass of 100 adds 0.05.
                        if (GlobalClass.PeakMass < CalMass - 0.04 || GlobalClass.PeakMass > CalMass + 0.04) 
                        {
                            look = false;
                            calibration += (GlobalClass.PeakMass - CalMass) / 2;
                        }
                    }
                    if ( resolution == 1000 || OptRun != true || look == true || resolution < -1000)
                    {
                        SpecCount = 0;
                        StopQuadScan();
                        OptRun = false;
                        dlgMain.dlgQuadTest.resetButtons();
                        GlobalClass.XmlScanQuadDoc = xmlBackupScanDoc;
                        dlgScope.ShowMessage("Optimization run has completed.");
                        if (wasAveraging == false)
                        {
                            dlgScope.Averaging = false;
                            dlgScope.SeriesEnable[1] = false;
                            dlgScope.chartScope.Series["Average"].Enabled = false;
                        }
                        SpecNumAve = oldSpecNumAve;
                        dlgScope.MasterSeries = oldMaster;
                        StartQuadScan();
                    }
                    else
                    {
                        // Pushes the new values through the test dialog and restarts so the next
                        // pass scans with them.
                        StopQuadScan();
                        dlgMain.dlgQuadTest.UpdateCalibration(calibration.ToString());
                        dlgMain.dlgQuadTest.UpdateResolution(resolution.ToString());
                        StartQuadScan();
                    }
                }
                else
                {
                    reader.BeginReadMultiSample(Convert.ToInt32(numSamples), inputCallback, inputTask);
                }
            }
            catch (Exception exceptionMethodInfo)
            {
                StopQuadScan();
                MessageBox.Show("Error: ORCInputRead() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        }

        /// <summary>
        /// Starts a precursor run at calmass from resVal. PointsMz is forced to 50, resVal is kept
        /// in oldOptValue for the end of the run, and the scan restarts with PreRun set.
        /// </summary>
        public void PrecursorRun(double calmass, double resVal, double startMass, double endMass, string ppmz, string scantime)
        {
            try
            {
                this.CalMass = calmass;
                increment = 1;
                GlobalClass.PeakHeight = 10000;
                GlobalClass.PeakWidth = 20;
                oldOptValue = resVal;
                resolution = oldOptValue;
                xmlBackupScanDoc = (XmlDocument)GlobalClass.XmlScanQuadDoc.Clone();
                XmlNode XmlScanQuadDoc = (XmlNode)GlobalClass.XmlScanQuadDoc.SelectSingleNode("QScan");
                lock (XmlScanQuadDoc)
                {
                    XmlScanQuadDoc.SelectSingleNode("StartMass").InnerText = startMass.ToString();
                    XmlScanQuadDoc.SelectSingleNode("EndMass").InnerText = endMass.ToString();
                    XmlScanQuadDoc.SelectSingleNode("PointsMz").InnerText = "50";
                    XmlScanQuadDoc.SelectSingleNode("ScanTime").InnerText = scantime;
                }
                GlobalClass.ValidateQScanParameters();
                StopQuadScan();
                PreRun = true;
                xmlBackupCalDoc = (XmlDocument)GlobalClass.XmlCalQuadDoc.Clone();
                if (dlgScope.Averaging != true)
                {
                    wasAveraging = false;
                    dlgScope.Averaging = true;
                }
                else
                {
                    wasAveraging = true;
                }
                oldSpecNumAve = SpecNumAve;
                SpecNumAve = 1;
                dlgScope.SeriesEnable[1] = true;
                oldMaster = dlgScope.MasterSeries;
                dlgScope.ShowMessage("Looking for precursors of m/z " + CalMass);
                StartQuadScan();
            }
            catch (Exception exceptionMethodInfo)
            {
                MessageBox.Show("Error: PrecursorRun() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        }

        public void PrecursorInputRead(IAsyncResult ar)
        {
            try 
            {
                if (!IsScanning) return;//if we are not scanning anymore, exit
                    double[] RecordArray = reader.EndReadMultiSample(ar);
                    SpecCount++;
                    ReduceToSpectrum(RecordArray);
                    //we have drawn the queue so we return true so wait if check has to come before this for while loop.
                    if (SpecCount == SpecNumAve)
                    {
                        dlgScope.MasterSeries = "Average";
                        dlgScope.GetRTData();
                        // Step table: a width of 10 or more gives 100, under 10 gives 2, 2.5 or
                        // less gives 2 with 4 scans, and 1.5 or less gives 1 with 10 scans.
                        increment = 100;

                        SpecNumAve = 1;
                        if (GlobalClass.PeakWidth < 10)
                        {
                            increment = 2;
                            SpecNumAve = 1;
                            if (GlobalClass.PeakWidth <= 2.5)
                            {
                                increment = 2;
                                SpecNumAve = 4;
                                if (GlobalClass.PeakWidth <= 1.5)
                                {
                                    increment = 1;
                                    SpecNumAve = 10;
                                }
                            }
                        }
                        // Resolution is clamped at 1000 when it is stepped, so a run that reaches
                        // it ends on the following pass: 995 plus 100 becomes 1000, and the next
                        // check stops the run.
                        if (PreRun == false || GlobalClass.PeakWidth < 0.2 || resolution >= 1000)
                        {
                            dlgScope.GetRTData();
                            dlgMain.dlgQuadDecadeRun.ChangeHeader("Precursor Run at m/z " + CalMass + ": Resolution = " + GlobalClass.PeakResolution.ToString("####") + " (" + (GlobalClass.PeakResolution / CalMass).ToString("#.###") + "M)");
                            dlgMain.dlgQuadDecadeRun.chartDecadeRun(QuadSpecList, 0, CalMass);
                            SpecCount = 0;
                            StopQuadScan();
                            PreRun = false;
                            // The resolution saved at the start is written back before the
                            // documents are restored.
                            dlgMain.UpdateResolution(CalMass.ToString(), oldOptValue.ToString());
                            dlgMain.dlgQuadTest.resetButtons();
                            GlobalClass.XmlScanQuadDoc = xmlBackupScanDoc;
                            dlgScope.ShowMessage("Precursor run has completed.");
                            GlobalClass.XmlCalQuadDoc = xmlBackupCalDoc;
                            if (wasAveraging == false)
                            {
                                dlgScope.Averaging = false;
                                dlgScope.SeriesEnable[1] = false;
                                dlgScope.chartScope.Series["Average"].Enabled = false;
                            }
                            SpecNumAve = oldSpecNumAve;
                            dlgScope.MasterSeries = oldMaster;
                            StartQuadScan();
                        }
                        else
                        {
                            resolution += increment;
                            if (resolution > 1000)
                            {
                                resolution = 1000;
                            }
                            StopQuadScan();
                            dlgMain.UpdateResolution(CalMass.ToString(), resolution.ToString());
                            dlgScope.ShowMessage("Resolution set to " + resolution + ".");                           
                            StartQuadScan();
                        }
                    }
                    else
                    {
                        reader.BeginReadMultiSample(Convert.ToInt32(numSamples), inputCallback, inputTask);
                    }
                }
            catch (Exception exceptionMethodInfo)
            {
                StopQuadScan();
                MessageBox.Show("Error: PrecursorInputRead() -  " + exceptionMethodInfo.Message + "\n" + exceptionMethodInfo.StackTrace);
            }
        }
        /// <summary>
        /// Stop rule of a save; Time and Count read saveModeNum as minutes and as scans
        /// respectively.
        /// </summary>
        public enum SaveModeType
        { 
            None=0, // save button not clicked
            Time=1,
            Count=2
        }
    }
}
