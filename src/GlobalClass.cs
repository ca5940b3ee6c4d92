/*
 * Holds the application's shared state: XML configuration, tune and scan documents, output voltage
 * and digital-state tables, and scan window references. It also provides helpers that push values
 * to National Instruments DAQmx analog and digital outputs or to serial-port controllers. Tune
 * elements are found in XmlWrkTuneDoc by ElementID, and the ID's digits select device, card, port,
 * line or table row. UserToNative and NativeToUser convert between user units and device units
 * using each element's scale ranges. UpdateGlobalOutArray caches values into the shared arrays,
 * which UpdateAllOptics, UpdateAllUSBNIOptics and UpdateDigitalOpt later write out in bulk. TOF
 * mass/time conversions use the coefficients in XmlCalTOFDoc, so the tune, calibration and scan
 * documents must be loaded before these helpers run.
 */
using NationalInstruments.DAQmx;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml;


namespace Selnotor
{
    static class GlobalClass
    {
        /// <summary>
        /// Built once at type initialization, appending the executing assembly's four-part version
        /// number to the fixed prefix.
        /// </summary>
        public static string VersionString = string.Format("Selnotor Data System V.3.3-{0}",System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
        public static frmMain DlgMain;


        /// <summary>
        /// Opaque white: alpha, red, green and blue are all 255.
        /// </summary>
        public static Color normColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        public static Color editColor = System.Drawing.Color.LightYellow;
        public static Color errColor = System.Drawing.Color.LightPink;

        /// <summary>
        /// These window references stay null until the corresponding window is assigned;
        /// UpdateGlobalOutArray checks QuadScan for null and IsConnected before driving quad
        /// digital lines.
        /// </summary>
        public static QuadScan QuadScan = null;
        public static RgaWindow QGAScan = null;
        public static frmScanTOF TOFScan = null;
        /// <summary>
        /// Every serial path below uses RS232Interface for COM lookup, opening, sending, reading
        /// and closing without a null check, so it must be assigned before those run.
        /// </summary>
        public static RS232Interface RS232Interface = null;

        /// <summary>
        /// The working documents start empty and must be loaded before the lookups below.
        /// XmlWrkTuneDoc is the source of every SelnotorElement queried by ElementID, and
        /// XmlWrkCfgOnlyDoc supplies the COM entries counted in UpdateAllRS232Optics.
        /// </summary>
        public static XmlDocument XmlConfigDoc = new XmlDocument();
        public static XmlDocument XmlWrkCfgOnlyDoc = new XmlDocument();
        public static XmlDocument XmlWrkTuneDoc = new XmlDocument();
        public static XmlDocument XmlWrkScanDoc = new XmlDocument();
        public static XmlDocument XmlWrkQScanDoc = new XmlDocument();
        public static XmlDocument XmlWrkScopeDoc = new XmlDocument();
        /// <summary>
        /// These stay null until loaded. TimetoMass and MasstoTime lock on XmlCalTOFDoc, which
        /// throws while it is null, and the TOF and QScan helpers dereference their scan documents
        /// directly.
        /// </summary>
        public static XmlDocument XmlCalQuadDoc = null;
        public static XmlDocument XmlCalTOFDoc = null;
        public static XmlDocument XmlScanTOFDoc = null;
        public static XmlDocument XmlScanQuadDoc = null;
        public static XmlDocument XmlScanQGADoc = null;

        public static List<double[]> TimeIntensityMass = new List<double[]>();
        public static double PeakMass = 0D;
        public static double PeakHeight = 0D;
        public static double PeakWidth = 0D;
        public static double PeakResolution = 0D;

        /// <summary>
        /// Sets how many 32-channel blocks UpdateAllOptics writes and how many 8-row blocks
        /// UpdateDigitalOpt walks.
        /// </summary>
        public static int OptCardNum = 0;
        public static int OptUSBNum = 0;
        /// <summary>
        /// One flag per USB device; UpdateAllUSBNIOptics writes 16-row block k only when flag k is
        /// set.
        /// </summary>
        public static bool[] OptUSBexist = new bool[4];
        public static bool OptRS232exist = false;
        /// <summary>
        /// Each 64-row table holds a physical channel name in column 0 and a voltage as text in
        /// column 1. UpdateAllOptics reads them 32 rows per card and UpdateAllUSBNIOptics 16 rows
        /// per device; UpdateGlobalOutArray fills column 1 of OptVArray and OptUSBVArray.
        /// </summary>
        public static string[,] OptZeroVArray = new string[64, 2];
        public static string[,] OptVArray = new string[64, 2];
        public static string[,] OptUSBZeroVArray = new string[64, 2];
        public static string[,] OptUSBVArray = new string[64, 2];
        /// <summary>
        /// Column 0 marks a row as used and column 1 holds the wanted line state.
        /// UpdateGlobalOutArray places quad lines at the two-digit line number, plus 32 or 40 for
        /// the second and third card digits. It places optics lines at the line number, or the line
        /// number plus 8.
        /// </summary>
        public static bool[,] DigitalQuad = new bool[48, 2];
        public static bool[,] DigitalOpt = new bool[16, 2];

        private static String m_caConfigFilePathName;
        private static String m_caTunePathName;
        private static String m_caScanTOFSetupPathName;
        private static String m_caScanQuadSetupPathName;
        private static String m_caScanQGASetupPathName;

        public static bool ConfigChanged { get; set; }

        /// <summary>
        /// Backed by m_globalVar, which starts as an empty string.
        /// </summary>
        public static string GlobalVar
        {
            get { return m_globalVar; }
            set { m_globalVar = value; }
        }


        /// <summary>
        /// The setter pads the value with NUL characters to 260, the Windows MAX_PATH length.
        /// Longer values are kept whole, a null value throws, and the getter returns the padded
        /// text with its NULs.
        /// </summary>
        public static String caConfigFilePathName
        {
            get { return m_caConfigFilePathName; }
            set { m_caConfigFilePathName = value.PadRight(260, '\0'); }
        }

        public static String caTunePathName
        {
            get { return m_caTunePathName; }
            set { m_caTunePathName = value.PadRight(260, '\0'); }
        }

        /// <summary>
        /// Padded to 260 characters in the same way as caConfigFilePathName.
        /// </summary>
        public static String caScanTOFSetupPathName
        {
            get { return m_caScanTOFSetupPathName; }
            set { m_caScanTOFSetupPathName = value.PadRight(260, '\0'); }
        }

        public static String caScanQuadSetupPathName
        {
            get { return m_caScanQuadSetupPathName; }
            set { m_caScanQuadSetupPathName = value.PadRight(260, '\0'); }
        }
        public static String caScanQGASetupPathName
        {
            get { return m_caScanQGASetupPathName; }
            set { m_caScanQGASetupPathName = value.PadRight(260, '\0'); }
        }
        /// <summary>
        /// Unlike the path properties above, these two store the value as given, without padding.
        /// </summary>
        public static String caCalQuadPathName { get; set; }
        public static String caCalTOFPathName { get; set; }

        public static String DataDir { get; set; }

        private static bool niInstalled = false;
        public static bool NiInstalled 
        {
            get{ return niInstalled; }
            set{ niInstalled = value; }
        }

        /// <summary>
        /// Parses with the current culture. On failure TryParse leaves dbl at 0, and the method
        /// beeps, moves focus back to the box and returns false. The same beep-and-focus pattern
        /// repeats in the validators below.
        /// </summary>
        public static bool ValidateTxtBoxForDouble(TextBox txtbox, out double dbl)
        {
            dbl = 0D;
            bool result = double.TryParse(txtbox.Text, out dbl);
            if (!result)
            {
                Console.Beep();
                txtbox.Focus();
            }

            return result;
        }
        /// <summary>
        /// Also fails for zero or negative values, so "0" or "-2.5" parse but are rejected. A
        /// failed parse leaves dbl at 0, so the dbl &lt;= 0 test covers that case too.
        /// </summary>
        public static bool ValidateTxtBoxForDoubleGrZero(TextBox txtbox, out double dbl)
        {
            dbl = 0D;
            bool result = double.TryParse(txtbox.Text, out dbl);
            if (dbl <= 0)
            {
                result = false;
            }
            if (!result)
            {
                Console.Beep();
                txtbox.Focus();
            }

            return result;
        }

        /// <summary>
        /// Out-of-range text such as "3000000000" fails TryParse and is reported like non-numeric
        /// input.
        /// </summary>
        public static bool ValidateTxtBoxForInt(TextBox txtbox, out int num)
        {
            num = 0;
            bool result = int.TryParse(txtbox.Text, out num);
            if (!result)
            {
                Console.Beep();
                txtbox.Focus();
            }

            return result;
        }

        /// <summary>
        /// Negative text such as "-1" fails unsigned parsing and is rejected the same way.
        /// </summary>
        public static bool ValidateTxtBoxForUint(TextBox txtbox, out uint num)
        {
            num = 0;
            bool result = uint.TryParse(txtbox.Text, out num);
            if (!result)
            {
                Console.Beep();
                txtbox.Focus();
            }

            return result;
        }

        /// <summary>
        /// For an unsigned value num &lt;= 0 holds only at 0, so this rejects "0" as well as
        /// unparsable or negative text.
        /// </summary>
        public static bool ValidateTxtBoxForUintGrZero(TextBox txtbox, out uint num)
        {
            num = 0;
            bool result = uint.TryParse(txtbox.Text, out num);
            if (num <= 0)
            {
                result = false;
            }
            if (!result)
            {
                Console.Beep();
                txtbox.Focus();
            }

            return result;
        }
        /// <summary>
        /// Same rule as ValidateTxtBoxForUintGrZero, for the ulong range.
        /// </summary>
        public static bool ValidateTxtBoxForULongGrZero(TextBox txtbox, out ulong num)
        {
            num = 0;
            bool result = ulong.TryParse(txtbox.Text, out num);
            if (num <= 0)
            {
                result = false;
            }
            if (!result)
            {
                Console.Beep();
                txtbox.Focus();
            }

            return result;
        }

        /// <summary>
        /// Returns one '0' per character after the last '.', giving a format mask with that many
        /// decimals: "12.345" gives "000". Without a '.', the whole input is the last segment, so
        /// "42" gives "00"; input ending in '.' gives "".
        /// </summary>
        public static String GetDecimalPlaces (String input)
        {
            String[] decPlaces = input.Split('.');
            String output = "";
            String myString = decPlaces[decPlaces.Length - 1];
            for (int i = 0; i < myString.Length; i++)
            {
                char myChar = myString[i];
                output = output + '0' ;

            }
            
            return output;
        }

        private static String m_globalVar = "";
        public static void SendMessagetoTextbox(string message)
        {
        }
        /// <summary>
        /// Shows a modal box with the error icon and blocks until the user dismisses it.
        /// </summary>
        public static void SendMessagetoScreen(string message)
        {
            MessageBox.Show(message, "Selnotor Data System", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #region Quad Scan Setup Dialog - helper functions

        /// <summary>
        /// Derives Oversample and PostScan, and when needed PreScan and EndMass, from the QScan
        /// settings and writes them back into XmlScanQuadDoc. Example: SampleRate 1000, ScanTime 2,
        /// FlightDelay 100 and PreScan 50 leave 1850 samples. StartMass 10, EndMass 50 and PointsMz
        /// 10 give 401 points, so 1850/401 = 4 oversamples, a 1604-sample mass scan and PostScan
        /// 246.
        /// </summary>
        public static void ValidateQScanParameters()
        {
          try
          {
            XmlElement root = GlobalClass.XmlScanQuadDoc.DocumentElement;

            int preScan = Int32.Parse(root.SelectSingleNode("//QScan/PreScan").InnerText);
            int flightDelay = Int32.Parse(root.SelectSingleNode("//QScan/FlightDelay").InnerText);
            int sampleRate = Int32.Parse(root.SelectSingleNode("//QScan/SampleRate").InnerText);
            double scanTime = Double.Parse(root.SelectSingleNode("//QScan/ScanTime").InnerText);
            // The product goes through text and an int parse, so only whole numbers pass: 1000 ×
            // 2.5 gives 2500, but 1000 × 0.0015 gives 1.5, which throws into the catch.
            int totalSamples = Int32.Parse((sampleRate * scanTime).ToString());
            int preScanNew;
            // Samples left after removing the flight delay and the pre-scan.
            int totalScanTime = totalSamples - flightDelay - preScan;
            double startMass = Double.Parse(root.SelectSingleNode("//QScan/StartMass").InnerText);
            double endMass = Double.Parse(root.SelectSingleNode("//QScan/EndMass").InnerText);
            double totalMass = endMass - startMass;
            int pointsAmuscans = Int32.Parse(root.SelectSingleNode("//QScan/PointsMz").InnerText);

            // One point per 1/PointsMz amu plus the end point: 40 amu at 10 points per amu gives
            // 401.
            double totalPoints = totalMass * pointsAmuscans + 1;
            // totalPoints is rounded to an integer first; int by int division then truncates, so
            // 1850/401 gives 4. The ToString/Parse round trip leaves that value unchanged.
            int oversamples = Int32.Parse((totalScanTime / Int32.Parse(totalPoints.ToString("0"))).ToString("0"));
            // When there are fewer usable samples than mass points, the pre-scan samples are given
            // back to the scan before anything else is cut.
            if (oversamples <= 0) 
            {
              totalScanTime += preScan;
              oversamples = Int32.Parse((totalScanTime / Int32.Parse(totalPoints.ToString("0"))).ToString("0"));
              if (oversamples <= 0) 
              {  // mass scan is too long

                // Even with the pre-scan returned there is less than one sample per point, so the
                // mass range shrinks to one sample per point. With 350 samples, StartMass 10 and
                // PointsMz 10, EndMass becomes 350/10 + 10 = 45.0.
                oversamples = 1;
                totalPoints = totalScanTime;
                endMass = totalPoints / pointsAmuscans + startMass;
                // write out new endMass
                root.SelectSingleNode("//QScan/EndMass").InnerText = endMass.ToString("0.0");
              }
              // The remainder that does not fill a whole block of points becomes the new PreScan.
              // After the shrink above, totalPoints equals totalScanTime, so this is 0.
              preScanNew = totalScanTime % Int32.Parse(totalPoints.ToString("0"));
              root.SelectSingleNode("//QScan/PreScan").InnerText = preScanNew.ToString("0");
              totalScanTime -= preScanNew;
            }
            // enough time for massScan and remainder
            int massScanTime = Int32.Parse(totalPoints.ToString("0")) * oversamples;
            // Whatever is left after the mass scan becomes PostScan; the variable preScan is
            // reused to hold it.
            preScan = totalScanTime - massScanTime;
            // write out remainder as postScan
            root.SelectSingleNode("//QScan/PostScan").InnerText = preScan.ToString("0");
            root.SelectSingleNode("//QScan/Oversample").InnerText = oversamples.ToString("0");
            
          }
          catch (Exception ex)
          {
            // Any missing node or unparsable value ends here, and nothing after the failing step
            // is written back.
            MessageBox.Show("Error : ValidateQScanParameters() - " + ex.Message + "\n" + ex.StackTrace);
          }

        }

        #endregion

        #region DAQmx Helpers (Optics), Quad Scan - IO and COM port 

        /// <summary>
        /// Looks for an exact, case-sensitive match among SerialPort.GetPortNames. A miss throws an
        /// ApplicationException that is caught right here, so the caller gets false after the user
        /// has seen a message box. Callers that probe several ports can therefore show one box per
        /// missing port.
        /// </summary>
        public static bool CheckComPort(string comport)
        {
            try
            {
                string[] ports = SerialPort.GetPortNames();
                string port = "";
                bool found = false;

                for (int i = 0; i < ports.GetLength(0); i++)
                {
                    port = ports[i];
                    if (port == comport)
                    {
                        found = true;
                    }
                }

                if (found == false)
                {
                    ApplicationException ae;
                    ae = new ApplicationException(
                    "Communication Port not found. Please set a valid port in the configuration editor.");

                    throw ae;
                }

                return found;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Selnotor", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Writes to Dev1/ao0 through ao3 in one task; zeroArray has 8 elements in rows of 2, so
        /// Length / 2 is 4 rows.
        /// </summary>
        public static void ZeroQuadAO()
        {
            try
            {
                // For WriteMultiSample, rows map to channels and columns to samples: channel j
                // gets sample j, then 0, so the last sample on every channel is 0.
                double[,] zeroArray = new double[4, 2];
                for (int j = 0; j < zeroArray.Length / 2; j++)
                {
                    zeroArray[j, 0] = j;
                    zeroArray[j, 1] = 0;
                }

                // The task and its channels are released when the using block ends, after the
                // autoStart write.
                using (NationalInstruments.DAQmx.Task writeTask = new NationalInstruments.DAQmx.Task())
                {
                    int i;
                    for (i = 0; i < zeroArray.Length / 2; i++)
                    {
                        writeTask.AOChannels.CreateVoltageChannel("Dev1/ao" + i, "ao" + i, -10.0, 10.0,
                            AOVoltageUnits.Volts);
                    }
          
                    NationalInstruments.DAQmx.AnalogMultiChannelWriter analogWriter =
                        new NationalInstruments.DAQmx.AnalogMultiChannelWriter(writeTask.Stream);
                    analogWriter.WriteMultiSample(true, (double[,])zeroArray);
                   }
                }
            catch (NationalInstruments.DAQmx.DaqException e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// For each of OptCardNum cards, reads 32 consecutive rows starting at card × 32 and parses
        /// column 1 as volts. It then writes them in one sample to the channels named in column 0.
        /// A parse or DAQmx error stops the remaining cards and shows a message box.
        /// </summary>
        public static void UpdateAllOptics(string[,] vStringArray)
        {
            try
            {
                // v2 is reused across cards; every element is overwritten before each write.
                double[] v2 = new double[32];
                for (int k = 0; k < OptCardNum; k++)
                {
                    for (int j = 0; j < v2.Length; j++)
                    {
                        v2[j] = double.Parse(vStringArray[j + k * 32, 1]);
                    }

                    using (NationalInstruments.DAQmx.Task writeTask = new NationalInstruments.DAQmx.Task())
                    {
                        int i;
                        for (i = 0; i < v2.Length; i++)
                        {
                            // The local channel name drops the first five characters of the
                            // physical name, so "Dev1/ao5" becomes "ao5"; every channel gets the
                            // ±10 V range.
                            writeTask.AOChannels.CreateVoltageChannel(vStringArray[i + k * 32, 0],
                                vStringArray[i + k * 32, 0].Substring(5), -10.0, 10.0, AOVoltageUnits.Volts);
                        }

                        NationalInstruments.DAQmx.AnalogMultiChannelWriter analogWriter =
                            new NationalInstruments.DAQmx.AnalogMultiChannelWriter(writeTask.Stream);
                        analogWriter.WriteSingleSample(true, v2);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Works like UpdateAllOptics for up to four USB devices of 16 channels, block k being rows
        /// k × 16 to k × 16 + 15. Devices whose OptUSBexist flag is false are skipped.
        /// </summary>
        public static void UpdateAllUSBNIOptics(string[,] vStringArray)
        {
            try
            {
                double[] v2 = new double[16];
                for (int k = 0; k < 4; k++)
                {
                    if (OptUSBexist[k])
                    {
                        for (int j = 0; j < v2.Length; j++)
                        {
                            v2[j] = double.Parse(vStringArray[j + k * 16, 1]);
                        }

                        using (NationalInstruments.DAQmx.Task writeTask = new NationalInstruments.DAQmx.Task())
                        {
                            int i;
                            for (i = 0; i < v2.Length; i++)
                            {
                                // Dropping seven characters suits a six-character device name plus
                                // '/', so "TDSAO1/ao3" becomes "ao3".
                                writeTask.AOChannels.CreateVoltageChannel(vStringArray[i + k * 16, 0],
                                    vStringArray[i + k * 16, 0].Substring(7), -10.0, 10.0, AOVoltageUnits.Volts);
                            }

                            NationalInstruments.DAQmx.AnalogMultiChannelWriter analogWriter =
                                new NationalInstruments.DAQmx.AnalogMultiChannelWriter(writeTask.Stream);
                            analogWriter.WriteSingleSample(true, v2);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Sends one "set" command per RS232 analog-output element in the tune document: its value
        /// plus any master value when turnOn is true, or 0 when false. Nothing is sent when there
        /// are no RS232 elements or none of the configured COM ports exist.
        /// </summary>
        public static void UpdateAllRS232Optics(bool turnOn)
        {
            try
            {
                // optic name, node
                XmlNodeList optNodelist = GlobalClass.XmlWrkTuneDoc.SelectNodes("//SelnotorElement[InstType = \"RS232\"]");
                if (optNodelist.Count == 0) { return; }

                // The number of COM entries in the configuration-only document sets how many COM
                // indices (0, 1, …) are probed.
                XmlNodeList comNodelist = GlobalClass.XmlWrkCfgOnlyDoc.SelectNodes("//SelnotorElement[ValidValues = \"COM\"]");
                int maxCom = comNodelist.Count;
                bool comExist = false; 

                for (int i = 0; i < maxCom; i++)
                {
                    string comPort = RS232Interface.GetCOMPort(i.ToString());
                    if (GlobalClass.CheckComPort(comPort)) 
                    { 
                        comExist = true;
                    }
                }
                
                // One existing port is enough to continue. Each element below still opens its own
                // port, and a failure to open ends the method for the remaining elements.
                if (!comExist) {return; }

                for (int i = 0; i < optNodelist.Count; i++)
                {
                    if (optNodelist.Item(i).SelectSingleNode("./IOType/AnalogOut") != null)
                    {
                        string setvalue = "0";
                        string optName = optNodelist.Item(i).SelectSingleNode("./ElementID").InnerText;

                        if (turnOn)
                        {

                            // Set only when turning on; turning off leaves the flag as it was.
                            OptRS232exist = true;
                            setvalue = optNodelist.Item(i).SelectSingleNode("./Value").InnerText;
                            XmlNode nodeMaster = optNodelist.Item(i).SelectSingleNode("./IOType/AnalogOut/MasterCmd");

                            // With a master command, the element's value is an offset on the
                            // master element's Value, found by ElementName: 2.5 on a master of 100
                            // sends 102.5 before scaling.
                            if (nodeMaster.InnerText != "None")
                            {
                                string xPathQuery = "//SelnotorElement[ElementName=\"" + nodeMaster.InnerText + "\"]/Value";
                                XmlNode masterNode = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPathQuery);

                                setvalue = (Convert.ToDouble(setvalue) + Convert.ToDouble(masterNode.InnerText)).ToString();
                            }
                            
                        }
                        // more detail RS232 see UpdateVoltageRS232
                        int numCard = int.Parse(optName.Substring(2, 1))/2;
                        // The third ID digit halved picks the COM index, and channels above 19 are
                        // renumbered within that port. ID "5234" gives COM index 1 and channel 34
                        // − 20 = 14, while "5215" gives COM index 0 and channel 15.
                        string comport = numCard.ToString();
                        int optNum = int.Parse(optName.Substring(2, 2));
                        if (optNum > 19)
                        {
                            optNum = optNum - numCard * 20;
                        }

                        string optnum = optNum.ToString();
                        double val = GlobalClass.UserToNative(optName, Convert.ToDouble(setvalue));
                        // The native value is truncated toward zero: 1234.9 becomes 1234 and −3.7
                        // becomes −3.
                        int iVal = (int)val;

                        // The command text is "set <channel> <native integer> Z", for example "set
                        // 14 1234 Z".
                        string sendCommand = "set " + optnum + " " + iVal.ToString() + " Z";
                                                
                        // The port is opened, written, read back through doReadLoop and closed
                        // again for each element in turn.
                        if (RS232Interface.ToggleSerialPort(RS232Interface.GetCOMPort(comport), RS232Interface.GetCOMSpeed(comport),
                         RS232Interface.GetDataBits(comport), RS232Interface.GetStopBits(comport), RS232Interface.GetParity(comport), "Open"))
                        {
                            RS232Interface.sendToRS232(sendCommand);
                            RS232Interface.doReadLoop(comport);
                            RS232Interface.serial.Close(); 
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions go to frmMain.ExceptionFromSomeWithNoMsgBox rather than to a message
                // box here.
                frmMain.ExceptionFromSomeWithNoMsgBox( e);
            }
        }

        /// <summary>
        /// Refreshes the cached output tables from one tune element node. Analog outputs get their
        /// native value in OptVArray or OptUSBVArray. Digital outputs get their used flag and state
        /// in DigitalQuad or DigitalOpt and may be written to hardware, and some internal elements
        /// drive filament display lines. IDs below 2100, and those from 3000 to 4999, are ignored.
        /// </summary>
        public static void UpdateGlobalOutArray(XmlNode elementnode)
        {
            try
            {
                String elementID = elementnode.SelectSingleNode("./ElementID").InnerText;
                // ElementID must be numeric; non-numeric text throws and is passed to frmMain.
                if ((int.Parse(elementID) >= 2100 && int.Parse(elementID) <= 2999) || (int.Parse(elementID) >= 5000 ))
                {
                }
                else
                {
                    return;
                }

                String elementValue = elementnode.SelectSingleNode("./Value").InnerText;

                int arrIndex = 0;
                double nativeVal = 0;
                if (elementnode.SelectSingleNode("./IOType/AnalogOut") != null)
                // for optics 
                {
                    // set sum voltage
                    XmlNode nodeMaster = elementnode.SelectSingleNode("./IOType/AnalogOut/MasterCmd");
                    // Same master-offset rule as UpdateAllRS232Optics; a master that cannot be
                    // found throws into the catch.
                    if (nodeMaster.InnerText != "None")
                    {
                        string xPathQuery = "//SelnotorElement[ElementName=\"" + nodeMaster.InnerText + "\"]";
                        XmlNode masterNode = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPathQuery);
                        string masterValue = masterNode.SelectSingleNode("./Value").InnerText;
                        elementValue = (Convert.ToDouble(masterValue) + Convert.ToDouble(elementValue)).ToString();
                    }
                    

                    // The second digit picks a 32-channel card: "2105" goes to row (1 − 1) × 32 +
                    // 5 = 5, and "2215" to row 32 + 15 = 47.
                    if (int.Parse(elementID) < 2300)  //  2100 -2 230   
                    {
                        arrIndex = (int.Parse(elementID.Substring(1, 1)) - 1) * 32 +
                                   int.Parse(elementID.Substring(2, 2));
                        nativeVal = GlobalClass.UserToNative(elementID, Convert.ToDouble(elementValue));
                        GlobalClass.OptVArray[arrIndex, 1] = nativeVal.ToString();
                    }
                    else if (int.Parse(elementID) < 2600)
                    {
                        // The second digit picks a 16-channel USB device counting from 3: "2312"
                        // goes to row 12, and "2507" to row 2 × 16 + 7 = 39. Analog-output IDs of
                        // 2600 and above pass both tests and store nothing.
                        arrIndex = (int.Parse(elementID.Substring(1, 1)) - 3) * 16 +
                                   int.Parse(elementID.Substring(2, 2));
                        nativeVal = GlobalClass.UserToNative(elementID, Convert.ToDouble(elementValue));
                        GlobalClass.OptUSBVArray[arrIndex, 1] = nativeVal.ToString();
                    }
                }
                else if (elementnode.SelectSingleNode("./IOType/DigitalOut") != null) 
                // for digital out -2000 series and digital pins/relays
                {
                    // A digital output is on when the element's Value text equals its UserHigh
                    // text exactly; any other text means off.
                    string userHigh = elementnode.SelectSingleNode("./IOType/DigitalOut/UserHigh").InnerText;
                    bool enableDOout = false;
                    if (userHigh == elementValue)
                    {
                        enableDOout = true;
                    }
                    // The second digit picks the table and row offset: "5012" sets DigitalQuad row
                    // 12, "5203" row 43, and "5401" DigitalOpt row 9. Quad lines reach hardware
                    // only while the QuadScan window exists and reports IsConnected; the other
                    // cases call SetDigitalOut at once.
                    switch (elementID.Substring(1, 1))   
                    {
                        case "0":     // primary cards
                            GlobalClass.DigitalQuad[int.Parse(elementID.Substring(2, 2)), 0] = true;
                            GlobalClass.DigitalQuad[int.Parse(elementID.Substring(2, 2)), 1] = enableDOout;
                            if (GlobalClass.QuadScan != null)
                            if (GlobalClass.QuadScan.IsConnected) SetDigitalOut(elementID);
                            break;
                        case "1":     // secondary cards
                            GlobalClass.DigitalQuad[int.Parse(elementID.Substring(2, 2))+32, 0] = true;
                            GlobalClass.DigitalQuad[int.Parse(elementID.Substring(2, 2))+32, 1] = enableDOout;
                            if (GlobalClass.QuadScan != null)
                            if (GlobalClass.QuadScan.IsConnected) SetDigitalOut(elementID); 
                            break;
                        case "2":     // secondary cards
                            GlobalClass.DigitalQuad[int.Parse(elementID.Substring(2, 2))+40, 0] = true;
                            GlobalClass.DigitalQuad[int.Parse(elementID.Substring(2, 2))+40, 1] = enableDOout;
                            if (GlobalClass.QuadScan!= null)
                            if (GlobalClass.QuadScan.IsConnected) SetDigitalOut(elementID);
                            break;
                        case "3":     //  USB devices
                            GlobalClass.DigitalOpt[int.Parse(elementID.Substring(2, 2)), 0] = true;
                            GlobalClass.DigitalOpt[int.Parse(elementID.Substring(2, 2)), 1] = enableDOout;
                            SetDigitalOut(elementID);
                            break;
                        case "4":     //  USB devices
                            GlobalClass.DigitalOpt[int.Parse(elementID.Substring(2, 2)) + 8, 0] = true;
                            GlobalClass.DigitalOpt[int.Parse(elementID.Substring(2, 2)) + 8, 1] = enableDOout;
                            SetDigitalOut(elementID);
                            break; 
                        default:
                            SetDigitalOut(elementID);
                            break; 
                    }
                    

                }
                else if (elementnode.SelectSingleNode("./IOType").InnerText.Trim() == "Internal")
                {
                    if (elementID == "3101" || elementID == "3104")
                    {
                        SetPreAmp1and2(elementID);
                    }
                    if (elementID == "5303")
                    {
                        SetFilamentMeter(elementValue, "dev3/Port0/line3:6");
                    }
                    if (elementID == "5020")
                    {
                        SetFilamentMeter(elementValue, "dev1/Port0/line20:23");
                    }
                }
            }
            catch (Exception e)
            {
                frmMain.ExceptionFromSomeWithNoMsgBox(e);
            }
        }

        /// <summary>
        /// Writes one analog output directly, then refreshes the cached tables. The first two ID
        /// digits added give the device, so "2105" is Dev3 and "2312" sums to 5, which is TDSAO1.
        /// The last two digits are the ao channel, so "2312" writes TDSAO1/ao12.
        /// </summary>
        public static void UpdateVoltage(string elementID, string voltage, bool updateGlbXml)
        {
            try
            {

                int numCard = int.Parse(elementID.Substring(0, 1)) + int.Parse(elementID.Substring(1, 1));
                string devName = "Dev" + numCard.ToString();
                if (numCard == 5)
                {
                    devName = "TDSAO1";
                }
                if (numCard == 6)
                {
                    devName = "TDSAO2";
                }

                if (numCard == 7)
                {
                    devName = "TDSAO3";
                }

                if (numCard == 8)
                {
                    devName = "TDSAO4";
                }

                if (numCard == 9)
                {
                    devName = "TDSAO5";
                }
                int optNum = int.Parse(elementID.Substring(2, 2));
                string opttnum = "ao" + optNum.ToString();

                // The hardware write uses the voltage alone through UserToNative; any MasterCmd
                // offset is added only when UpdateGlobalOutArray fills the tables.
                double val = GlobalClass.UserToNative(elementID, Convert.ToDouble(voltage));

                // When the optics hardware is not connected, only the XML and table update below
                // runs.
                if (NIClass.IsOptConnected)
                {
                    using (NationalInstruments.DAQmx.Task writeTask = new NationalInstruments.DAQmx.Task())
                    {
                        string writeName = devName + "/" + opttnum;
                        writeTask.AOChannels.CreateVoltageChannel(writeName, "aoChannel", -10.0, 10.0,
                            AOVoltageUnits.Volts);

                        NationalInstruments.DAQmx.AnalogSingleChannelWriter analogWriter =
                            new NationalInstruments.DAQmx.AnalogSingleChannelWriter(writeTask.Stream);
                        analogWriter.WriteSingleSample(true, val);
                    }
                }

                {
                  string xPathQuery = "//SelnotorElement[ElementID =\"" + elementID + "\"]";
                  XmlNode sourceNode = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPathQuery);

                  // With updateGlbXml true, the new voltage is stored in the tune document before
                  // the tables are refreshed. Otherwise a detached clone is refreshed, so the
                  // document stays as it is and the clone carries the stored Value rather than the
                  // voltage argument.
                  if (updateGlbXml == true)
                  {
                    sourceNode.SelectSingleNode("./Value").InnerText = voltage;
                    UpdateGlobalOutArray(sourceNode);
                  }
                  else
                  {
                    XmlNode sourceClone = sourceNode.Clone();
                    UpdateGlobalOutArray(sourceClone);
                  }
                }
            }
            catch (Exception error)
            {
                // A missing element node leaves sourceNode null, which throws into this catch and
                // its message box.
                MessageBox.Show("Error : GlobalClass UpdateVoltage() - " + error.Message + "\n" + error.StackTrace);
            }
        }

        /// <summary>
        /// Sends one "set" command to the serial controller, using the same COM-index and channel
        /// mapping as UpdateAllRS232Optics. It requires NIClass.IsOptConnected and an existing
        /// port, and unlike UpdateVoltage it leaves the tune document and tables untouched.
        /// </summary>
        public static void UpdateVoltageRS232(string elementID, string voltage)
        {
            try
            {
                int numCard = int.Parse(elementID.Substring(2, 1)) / 2;
                string comport = numCard.ToString();
                int optNum = int.Parse(elementID.Substring(2, 2));
                if (optNum > 19)
                {
                    optNum = optNum - numCard * 20;
                }
     

                string optnum = optNum.ToString();

                double val = GlobalClass.UserToNative(elementID, Convert.ToDouble(voltage));
                int iVal = (int)val;
                if (NIClass.IsOptConnected)
                {
                  if (GlobalClass.CheckComPort(RS232Interface.GetCOMPort(comport))) {
                    string sendCommand = "set " + optnum + " " + iVal.ToString() + " Z";
                    if (RS232Interface.ToggleSerialPort(RS232Interface.GetCOMPort(comport), RS232Interface.GetCOMSpeed(comport),
                    RS232Interface.GetDataBits(comport), RS232Interface.GetStopBits(comport), RS232Interface.GetParity(comport), "Open"))
                    {
                        RS232Interface.sendToRS232(sendCommand);
                        RS232Interface.doReadLoop(comport);
                        RS232Interface.serial.Close(); 
                    }
                    else
                    {
                        return;
                    }
                  }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("Error : GlobalClass UpdateVoltageRS232() - " + error.Message + "\n" + error.StackTrace);
            }
        }

        /// <summary>
        /// Maps a user value linearly from the element's AnalogOut ScaleLow..ScaleHigh onto
        /// NativeLow..NativeHigh, then clamps it. With scale 0..100 and native −10..10, user 25
        /// gives 25 × 20/100 − 10 = −5, and user 150 gives 20, which is clamped to 10.
        /// </summary>
        public static double UserToNative(string elementID, double userV)
        {
            try
            {
                double nativeValue = 0;
                // find element node 
                string xPathQuery = "//SelnotorElement[ElementID =\"" + elementID + "\"]";
                XmlNode sourceNode = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPathQuery);
                // get scale parameters
                double nativeLow = Convert.ToDouble(sourceNode.SelectSingleNode("./IOType/AnalogOut/NativeLow").InnerText);
                double nativeHigh = Convert.ToDouble(sourceNode.SelectSingleNode("./IOType/AnalogOut/NativeHigh").InnerText);
                double scaleLow = Convert.ToDouble(sourceNode.SelectSingleNode("./IOType/AnalogOut/ScaleLow").InnerText);
                double scaleHigh = Convert.ToDouble(sourceNode.SelectSingleNode("./IOType/AnalogOut/ScaleHigh").InnerText);

                nativeValue = (userV - scaleLow) * ((nativeHigh - nativeLow) / (scaleHigh - scaleLow)) + nativeLow;

                if (nativeValue > nativeHigh) nativeValue = nativeHigh;
                if (nativeValue < nativeLow) nativeValue = nativeLow;

                return nativeValue;
            }
            catch (Exception error)
            {
                // On any failure, including a missing element or scale node, the user sees a
                // message box and the caller receives 0.
                MessageBox.Show("Error : Global Class UserToNative() - " + error.Message + "\n" + error.StackTrace);
                return 0D;
            }
        }
        
        /// <summary>
        /// Inverse mapping from NativeLow..NativeHigh onto ScaleLow..ScaleHigh using the AnalogIn
        /// parameters, followed by clamping and rounding to DisplayDecimals. With native 0..10 and
        /// scale 0..1000, 2.5 gives 250.
        /// </summary>
        public static double NativeToUser(string elementID, double nativeV)
        {
            try
            {
                // Despite its name, this variable holds the user-scale result.
                double nativeValue = 0;
                // find element node 
                string xPathQuery = "//SelnotorElement[ElementID =\"" + elementID + "\"]";
                XmlNode sourceNode = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPathQuery);
                // get scale parameters
                double nativeLow = Convert.ToDouble(sourceNode.SelectSingleNode("./IOType/AnalogIn/NativeLow").InnerText);
                double nativeHigh = Convert.ToDouble(sourceNode.SelectSingleNode("./IOType/AnalogIn/NativeHigh").InnerText);
                double scaleLow = Convert.ToDouble(sourceNode.SelectSingleNode("./IOType/AnalogIn/ScaleLow").InnerText);
                double scaleHigh = Convert.ToDouble(sourceNode.SelectSingleNode("./IOType/AnalogIn/ScaleHigh").InnerText);
                int decimalplaces = Convert.ToInt16(sourceNode.SelectSingleNode("./IOType/AnalogIn/DisplayDecimals").InnerText);

                nativeValue = (nativeV - nativeLow) * ((scaleHigh - scaleLow) / (nativeHigh - nativeLow)) + scaleLow;

                // A reversed scale is allowed: with ScaleLow 1000 and ScaleHigh 0, native 2.5
                // gives 750, and results are held between 0 and 1000 in either orientation.
                if (scaleHigh < scaleLow)
                {
                    if (nativeValue < scaleHigh) nativeValue = scaleHigh;
                    if (nativeValue > scaleLow) nativeValue = scaleLow;
                }
                else
                {
                    if (nativeValue > scaleHigh) nativeValue = scaleHigh;
                    if (nativeValue < scaleLow) nativeValue = scaleLow;
                }


                // Math.Round accepts 0 to 15 decimals; any other DisplayDecimals value throws, and
                // the catch returns 0.
                return Math.Round(nativeValue, decimalplaces);
            }
            catch (Exception error)
            {
                MessageBox.Show("Error : Global Class NativeToUser() - " + error.Message + "\n" + error.StackTrace);
                return 0D;
            }
        }

        /// <summary>
        /// Asks the serial controller for a readback. The channel is mapped as in
        /// UpdateVoltageRS232 and then offset by 16, so "5205" sends "get 21 &lt;NumAve&gt; Z". The
        /// reply is handled inside doReadLoop; this returns "Success" once the command is sent, "_"
        /// when the port is missing or will not open, and "error" on an exception.
        /// </summary>
        public static string RS232Read(string elementID, int NumAve)
        {
            try
            {
                int numCard = int.Parse(elementID.Substring(2, 1)) / 2;
              string comport = numCard.ToString();
              int optNum = int.Parse(elementID.Substring(2, 2));
              if (optNum > 19)
              {
                  optNum = optNum - numCard * 20;
              }
               // get mass control
                optNum = optNum + 16;

              String val = "_";
              if (GlobalClass.CheckComPort(RS232Interface.GetCOMPort(comport)) && 
                RS232Interface.ToggleSerialPort(RS232Interface.GetCOMPort(comport), RS232Interface.GetCOMSpeed(comport),
                RS232Interface.GetDataBits(comport), RS232Interface.GetStopBits(comport), RS232Interface.GetParity(comport), "Open"))
              {
                RS232Interface.sendToRS232("get " + optNum.ToString() + " " + NumAve +" Z");
                RS232Interface.doReadLoop(comport);
                RS232Interface.serial.Close();
                val = "Success";
              }
              return val; 
            }
            catch (Exception error)
            {
                frmMain.ExceptionFromSomeWithNoMsgBox(error);
                return "error";
            }
        }

        /// <summary>
        /// Writes the element's current Value from the tune document to one digital line, high when
        /// it equals UserHigh. For second digits 0–2 the line is dev1, port equal to that digit,
        /// line equal to the last two digits, so "5012" is dev1/Port0/line12. For 3 or 4 it is dev3
        /// or dev4 with port and line from the third and fourth digits, so "5312" is
        /// dev3/Port1/line2.
        /// </summary>
        public static void SetDigitalOut(string elementID)
        {
            try
            {
                string xPathQuery = "//SelnotorElement[ElementID =\"" + elementID + "\"]";
                XmlNode sourceNode = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPathQuery);

                string value = sourceNode.SelectSingleNode("./Value").InnerText;
                string userHigh = sourceNode.SelectSingleNode("./IOType/DigitalOut/UserHigh").InnerText;
                bool isHigh = false;
                if (userHigh == value)
                {
                    isHigh = true;
                }

                int card = 1;
                int port = int.Parse(elementID.Substring(1, 1));
                int line = 0;


                int iElementID = int.Parse(elementID);
                // IDs from 5300 up are skipped while NIClass.IsOptConnected is false; lower IDs
                // are written regardless.
                if (iElementID >= 5300)
                {
                    if (!NIClass.IsOptConnected)
                    {
                        return;
                    }
                }

                switch (elementID.Substring(1, 1))
                {
                    case "0":
                    case "1":
                    case "2":
                        line = int.Parse(elementID.Substring(2, 2));
                        break;
                    case "3":
                        card = 3;
                        port = int.Parse(elementID.Substring(2, 1));
                        line = int.Parse(elementID.Substring(3, 1));
                        break;
                    case "4":
                        card = 4;
                        port = int.Parse(elementID.Substring(2, 1));
                        line = int.Parse(elementID.Substring(3, 1));
                        break;
                    default:
                        break;
                }
                using (NationalInstruments.DAQmx.Task writeTask = new Task())
                {
                    // The element ID serves as the channel's local name.
                    writeTask.DOChannels.CreateChannel("dev" + card + "/Port" + port + "/line" + line, elementID, ChannelLineGrouping.OneChannelForAllLines);
                    NationalInstruments.DAQmx.DigitalSingleChannelWriter writer =
                        new NationalInstruments.DAQmx.DigitalSingleChannelWriter(writeTask.Stream);
                    writer.WriteSingleSampleSingleLine(true, isHigh);
                }
            }   
            catch (Exception error)
            {
                frmMain.ExceptionFromSomeWithNoMsgBox(error);
            }
        }

        public static void UpdateDigitalOpt(bool statusOn)
        {
            try
            {
                bool enableOpt;
                int numOpts = 8 * GlobalClass.OptCardNum;
                int card = 3;

                for (int i = 0; i < numOpts; ++i)
                {
                    enableOpt = false;

                    int j = i;

                    // Once i passes 7, the card stays 4 for every later row.
                    if (i > 7)
                    {
                        card = 4;
                        j = i - 8;
                    }
                    if (GlobalClass.DigitalOpt[i, 0]) // if OutputID used 
                    {
                        if (statusOn)
                        {
                            // Turning on restores each line's cached state from column 1.
                            enableOpt = GlobalClass.DigitalOpt[i, 1];
                        }
                        else // turning off - only the third line stays on
                        {
                            if (i == 2) { enableOpt = true; }

                        }
                        using (NationalInstruments.DAQmx.Task writeTask = new NationalInstruments.DAQmx.Task())
                        {                  
                            // Every line's channel gets the local name "PreAmp2"; the physical
                            // channel string alone selects the line.
                            writeTask.DOChannels.CreateChannel("dev" + card + "/Port0/line" + j, "PreAmp2", ChannelLineGrouping.OneChannelForAllLines);

                            NationalInstruments.DAQmx.DigitalSingleChannelWriter writer =
                                new NationalInstruments.DAQmx.DigitalSingleChannelWriter(writeTask.Stream);
                            // The write completes before the using block disposes the task.
                            writer.WriteSingleSampleSingleLine(true, enableOpt);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                frmMain.ExceptionFromSomeWithNoMsgBox(error);
            }
        }

        
        public static void SetPreAmp1and2(string elementID)
        {
            try
            {
                using (NationalInstruments.DAQmx.Task writeTask = new Task())
                {
                    bool[] zeroArray = new bool[3];
                    zeroArray[0] = false;
                    zeroArray[1] = false;
                    zeroArray[2] = false;
                    string xPathQuery = "//SelnotorElement[ElementID =\"" + elementID + "\"]/Value";
                    if (xPathQuery == null)
                    {
                        return;
                    }
                    XmlNode sourceNode = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(xPathQuery);
                    string PreAmp = sourceNode.InnerText;
                    switch (PreAmp)
                    {
                        case "10-7":
                            zeroArray[0] = true;
                            break;
                        case "10-8":
                            zeroArray[1] = true;
                            break;
                        case "10-9":
                            zeroArray[0] = true;
                            zeroArray[1] = true;
                            break;
                        case "10-10":
                            zeroArray[2] = true;
                            break;
                        case "10-11":
                            zeroArray[0] = true;
                            zeroArray[2] = true;
                            break;
                        case "10-12":
                            zeroArray[1] = true;
                            zeroArray[2] = true;
                            break;
                        default:
                            break;
                    }
                    // will only set preAmp if device is connected
                    string[] deviceList;
                        // Nothing is written unless DaqSystem.Local.Devices lists a device named
                        // exactly "Dev1".
                        deviceList = DaqSystem.Local.Devices;

                    bool devFound = false;
                    foreach (string dname in deviceList)
                    {
                        if (dname == "Dev1")
                        {
                            devFound = true;
                            break;
                        }
                    }
                    if (!devFound)
                    {
                        return;
                    }

                    if (elementID == "3101")
                    {
                        writeTask.DOChannels.CreateChannel("dev1/Port0/line2:4", "PreAmp1", ChannelLineGrouping.OneChannelForAllLines);
                    }
                    else
                    {
                        writeTask.DOChannels.CreateChannel("dev1/Port0/line5:7", "PreAmp2", ChannelLineGrouping.OneChannelForAllLines);
                    }

                    NationalInstruments.DAQmx.DigitalSingleChannelWriter writer =
                        new NationalInstruments.DAQmx.DigitalSingleChannelWriter(writeTask.Stream);
                    writer.WriteSingleSampleMultiLine(true, zeroArray);
                }
            
            }
            catch (Exception error)
            {
                frmMain.ExceptionFromSomeWithNoMsgBox(error);
            }
        }

        /// <summary>
        /// Sets a four-line display selector and mirrors it into DigitalOpt rows 3–6, marking them
        /// used, so a later UpdateDigitalOpt replays the same pattern on dev3/Port0/line3–6.
        /// "Electron Energy" raises the first line, "Emission" the second, and "Ion Region" or any
        /// other text leaves all four low. devicename should span four lines, as both ranges used
        /// in UpdateGlobalOutArray do.
        /// </summary>
        public static void SetFilamentMeter(string displayvoltage, string devicename)
        {
            try
            {
                using (NationalInstruments.DAQmx.Task writeTask = new Task())
                {
                    int j;
                    for (j = 3; j < 7; j++)
                    {
                        GlobalClass.DigitalOpt[j, 0] = true;
                    }
                    bool[] zeroArray = new bool[4];
                    GlobalClass.DigitalOpt[3, 1] = zeroArray[0] = false;
                    GlobalClass.DigitalOpt[4, 1] = zeroArray[1] = false;
                    GlobalClass.DigitalOpt[5, 1] = zeroArray[2] = false;
                    GlobalClass.DigitalOpt[6, 1] = zeroArray[3] = false;
                    switch (displayvoltage)
                    {
                        case "Ion Region":
                            break;
                        case "Electron Energy":
                            GlobalClass.DigitalOpt[3, 1] = zeroArray[0] = true;
                            break;
                        case "Emission":
                            GlobalClass.DigitalOpt[4, 1] = zeroArray[1] = true;
                            break;
                        default:
                            break;
                    }

                    writeTask.DOChannels.CreateChannel(devicename, "Filament", ChannelLineGrouping.OneChannelForAllLines);
                    NationalInstruments.DAQmx.DigitalSingleChannelWriter writer =
                        new NationalInstruments.DAQmx.DigitalSingleChannelWriter(writeTask.Stream);
                    writer.WriteSingleSampleMultiLine(true, zeroArray);
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("Error: SetFilamentMeter() - " + error.Message + "\n" + error.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        // needed for QScan and TOFScanDlg setup and TOF Cal, last time I checked
        #region Point get and set Setup

        public static Point getPoint(String Pos)
        {
            // Parses "x, y" text: Convert.ToInt16 tolerates the space after the comma, so "120,
            // 45" gives (120, 45). Text without a comma, or values outside the Int16 range, throw
            // to the caller, since there is no catch here.
            String[] subStr = Pos.Split(',');
            Point pt = new Point( (int)Convert.ToInt16(subStr.GetValue(0) ), (int)Convert.ToInt16(subStr.GetValue(1)) );
            return pt;
        }

        public static String SetPointtoString(Point pt)
        {
            int val = pt.X;
            // Produces "X, Y" with a space after the comma, the form getPoint reads back.
            return val.ToString() + ", " + pt.Y.ToString();
        }

        #endregion
        #region Mass and Time conversion
        /// <summary>
        /// Recomputes StartMass and EndMass in XmlScanTOFDoc from the acquisition window: it starts
        /// at DataCollectDelay and ends after MinSpecLen samples at MinSampRate. A delay of 1000
        /// plus 10000 samples at rate 1000 adds 10000 / 1e9 × 1e9 = 10000, so EndMass is
        /// TimetoMass(11000). Errors are not caught here.
        /// </summary>
        public static void SetMassfromTimeinScan()
        {
            string dataCollectDelay = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/DataCollectDelay").InnerText;
            string minSpecLen = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/MinSpecLen").InnerText;
            string minSampRate = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/MinSampRate").InnerText;

            string nodeName = "//TOFScan/StartMass";
            GlobalClass.XmlScanTOFDoc.SelectSingleNode(nodeName).InnerText = GlobalClass.TimetoMass(Convert.ToDouble(dataCollectDelay)).ToString("0.000");
            nodeName = "//TOFScan/EndMass";
            GlobalClass.XmlScanTOFDoc.SelectSingleNode(nodeName).InnerText = GlobalClass.TimetoMass(Convert.ToDouble(dataCollectDelay) 
                + Convert.ToDouble(minSpecLen) / (Convert.ToDouble(minSampRate) * 1e6) * 1e9).ToString("0.000"); 
           
          
    }
        /// <summary>
        /// Inverse of the EndMass calculation: the samples needed from DataCollectDelay to the
        /// mass's flight time, capped at 100000. A time of 11000, delay 1000 and rate 1000 give
        /// 10000 samples. The delay comes from the first DataCollectDelay element anywhere in the
        /// document.
        /// </summary>
        public static ulong SetMinSpecLenfromMassinScan(double mass)
        {
            string minSampRate = GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/MinSampRate").InnerText;
            double iSampRate = Convert.ToDouble(minSampRate) * 1e6;
            double time = (GlobalClass.MasstoTime(mass));
            // The cast drops the fractional part of the sample count.
            ulong lenval = (ulong)((time - Convert.ToDouble(GlobalClass.XmlScanTOFDoc.SelectSingleNode("//DataCollectDelay").InnerText)) / 1e9 * iSampRate);
            if (lenval <= 100000)
            {
                return lenval;
            }
            return 100000;
        }

      
 

    #endregion
        #region Update Timeint and calibration


        /// <summary>
        /// Converts a flight time to mass with the TOF calibration: mass = (CalCoef1 × t/1000 +
        /// CalCoef2)² + CalCoef3. With coefficients 2, 0.5 and 0, t = 3000 gives (6 + 0.5)² =
        /// 42.25.
        /// </summary>
        public static double TimetoMass(double dblTimePoint)
        {
            double[] dblCalCoef = new double[3];

            XmlNode tnode;

                    // The coefficients are read under a lock on the calibration document, so
                    // readers never interleave with other code locking the same object. The lock
                    // throws if XmlCalTOFDoc is still null.
                    lock (XmlCalTOFDoc)
                    {
                            // calibrate the new time point information 
                            tnode = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef1");
                            dblCalCoef[0] = double.Parse(tnode.InnerText);
                            tnode = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef2");
                            dblCalCoef[1] = double.Parse(tnode.InnerText);
                            tnode = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef3");
                            dblCalCoef[2] = double.Parse(tnode.InnerText);
                        }
                    return ((dblTimePoint / 1000 * dblCalCoef[0] + dblCalCoef[1]) * (dblTimePoint / 1000 * dblCalCoef[0] + dblCalCoef[1]) + dblCalCoef[2]);

        }

        /// <summary>
        /// Inverse of TimetoMass on the positive root: t = 1000 × (√(mass − CalCoef3) − CalCoef2) /
        /// CalCoef1. With 2, 0.5 and 0, mass 42.25 gives 1000 × (6.5 − 0.5) / 2 = 3000. A mass
        /// below CalCoef3 makes Math.Sqrt return NaN.
        /// </summary>
        public static double MasstoTime(double mass)
        {
            double[] dblCalCoef = new double[3];

            XmlNode tnode;
                    lock (XmlCalTOFDoc)
                    {
                        // calibrate the new time point information 
                        tnode = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef1");
                        dblCalCoef[0] = double.Parse(tnode.InnerText);
                        tnode = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef2");
                        dblCalCoef[1] = double.Parse(tnode.InnerText);
                        tnode = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef3");
                        dblCalCoef[2] = double.Parse(tnode.InnerText);
                    }
                    return 1000 * (Math.Sqrt(mass - dblCalCoef[2]) - dblCalCoef[1]) / dblCalCoef[0];

        }

        #endregion
        #region Outside world references

        public static Dictionary<int, System.Xml.XmlDocument> SelnotorIdToDomRefs = null; // lifetime is same as main form, no issue
        public static OutsideWorldToSelnotor FromOutsideWorld = null;
        public static SelnotorDevices Devices = default(SelnotorDevices);

        #endregion

    }
}
