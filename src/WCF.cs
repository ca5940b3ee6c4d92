/*
 * Lets outside clients read and set values held in the program's XML documents, and set the quad
 * scan start and end mass. Setters that touch dialogs run on the main dialog's thread through
 * Invoke. A background thread opens a WCF ServiceHost and keeps it open until Stop clears its
 * running flag. The Spectrum classes write scan headers and point data to binary and text streams
 * and read them back. Each subclass writes its own fields after the base header and reads them in
 * the same order, so reads must mirror writes exactly.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Selnotor
{
    #region WCF

    /// <summary>
    /// Service implementation of ISelnotor. Each operation hands the work to
    /// GlobalClass.FromOutsideWorld and turns any exception into its message, so a client always
    /// gets a string back instead of a fault.
    /// </summary>
    public class SelnotorWCF : ISelnotor
    {
      /// <summary>
      /// Builds a greeting with the local machine's DNS host name. For example, name "client" on
      /// host "LAB1" gives "Hi client from LAB1!".
      /// </summary>
      public string GetHostName(string name)
      {
          string hostName = "Hi " + name + " from " + Dns.GetHostName() + "!";
          return hostName;
      }

      /// <summary>
      /// Invoke blocks the service thread until the delegate has run on the dialog's thread. An
      /// exception thrown there comes back out of Invoke and is caught below.
      /// </summary>
      public string Set(int elmId, string value)
      {
          try
          {
              // A set refreshes the tune or configuration window, so it runs on the UI thread.
              return (string)GlobalClass.DlgMain.Invoke(new Func<string>(() => GlobalClass.FromOutsideWorld.Set(elmId, value)));
          }
          catch (Exception e)
          {
              // The client receives the exception text in place of "Success" or a validation
              // message.
              return e.Message;
          }
      }

      /// <summary>
      /// Unlike Set, this reads the document directly on the service thread, with no Invoke.
      /// </summary>
      public string Get(int elmId)
      {
          try
          {
              // Failures inside Get are already caught there and come back as a message string.
              return GlobalClass.FromOutsideWorld.Get(elmId);
          }
          catch (Exception e)
          {
              return e.Message;
          }
      }
      /// <summary>
      /// Runs on the dialog thread because the setter writes the new mass into the scan setup
      /// dialog as well as into the scan document.
      /// </summary>
      public string SetQuadScanStartMass(int mass)
      {
          try
          {
              return (string)GlobalClass.DlgMain.Invoke(new Func<string>(() => GlobalClass.FromOutsideWorld.SetQuadScanStartMass(mass)));
          }
          catch (Exception e)
          {
              return e.Message;
          }
      }
      /// <summary>
      /// Mirror of SetQuadScanStartMass for the end mass, also marshalled onto the dialog thread.
      /// </summary>
      public string SetQuadScanEndMass(int mass)
      {
          try
          {
              return (string)GlobalClass.DlgMain.Invoke(new Func<string>(() => GlobalClass.FromOutsideWorld.SetQuadScanEndMass(mass)));
          }
          catch (Exception e)
          {
              return e.Message;
          }
      }
    }

    /// <summary>
    /// Creating an instance starts hosting at once. There is no separate start call, and Stop only
    /// ends the polling loop.
    /// </summary>
    internal class SelnotorWCFThreadHost
    {
      //
      // Constants
      //
      private const int SleepTime = 100;

      //
      // Member variables
      //
      bool m_running = false;
      /// <summary>
      /// Worker thread that owns the ServiceHost for its whole life.
      /// </summary>
      Thread m_thread = null;
      /// <summary>
      /// Created and opened on the worker thread. It is also closed there, both after a normal stop
      /// and after an error.
      /// </summary>
      ServiceHost m_serviceHost = null;

      //
      // Performing work (in this case, non-stop)
      //
      public SelnotorWCFThreadHost()
      {
        m_thread = new Thread(new ThreadStart(ThreadMethod));
        // A background thread does not keep the process alive, so closing the application ends
        // hosting even if Stop was never called.
        m_thread.IsBackground = true;
        m_thread.Start();
      }

      //
      // Thread method
      //
      void ThreadMethod()
      {
        try
        {
          // The loop below runs while this flag is true, and Stop is the only code that clears it.
          m_running = true;
          // No base addresses are passed in code, so WCF takes the endpoints and addresses for
          // SelnotorWCF from the application configuration.
          m_serviceHost = new ServiceHost(typeof(SelnotorWCF), // service class
          new Uri[0]
          );
          // If Open fails, for example because an endpoint address is already in use, control goes
          // to the catch block and hosting ends.
          m_serviceHost.Open();

          // Polls every SleepTime (100 ms), so the host closes within about 100 ms after Stop is
          // called.
          while (m_running)
          {
            Thread.Sleep(SelnotorWCFThreadHost.SleepTime);
          }

          // Closing here lets calls already in progress finish before the host shuts down.
          m_serviceHost.Close();
        }
        catch (Exception e)
        {
          // The error box is shown from the worker thread, not the UI thread, and the thread waits
          // until OK is pressed.
          System.Windows.Forms.MessageBox.Show(e.Message, "Selnotor Service",
            System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Hand);
          // The host may be null if the constructor itself threw, so it is checked before Close.
          if (m_serviceHost != null)
            m_serviceHost.Close();
        }
      }

      //
      // Stop the worker thread
      //
      public void Stop()
      {
        // Stop only clears the flag and returns at once. It does not wait for the host to close.
        lock (this)
        {
          m_running = false;
        }
      }
    }
    #endregion

    #region OutsideWorldToSelnotor
    /// <summary>
    /// Carries out the requests that the service forwards. It validates input against the XML
    /// documents in GlobalClass, writes accepted values and refreshes the matching dialog.
    /// </summary>
    internal class OutsideWorldToSelnotor
    {
        public OutsideWorldToSelnotor()
        {
        }
        /// <summary>
        /// Returns "Success" or a message; it never throws to the service caller. Lookup uses
        /// SelnotorIdToDomRefs to find which document holds the ID, then finds the element by
        /// ElementID inside it. An element found in the map but missing from the document gives a
        /// null reference that is caught and reported.
        /// </summary>
        public string Set(int elmId, string value)
        {
            try
            {
                // TryGetValue leaves refDom null when the ID is not in the map, and the check
                // below turns that into a message.
                XmlDocument refDom = null;
                GlobalClass.SelnotorIdToDomRefs.TryGetValue(elmId, out refDom);
                if (refDom == null)
                {
                    return "Nonexistance Selnotor element ID";
                }

                // For elmId 42 this gives //SelnotorElement[ElementID="42"]. SelectSingleNode
                // returns the first match in document order.
                string selnotorElementPath = "//SelnotorElement[ElementID=\"" + elmId.ToString() + "\"]";
                XmlNode tdNode = refDom.SelectSingleNode(selnotorElementPath);

                // Only the exact spellings "root" and "Root" are refused. A missing Parent node
                // throws and is reported by the catch block.
                string rootLevel = tdNode.SelectSingleNode("Parent").InnerText;
                if (rootLevel == "root" || rootLevel == "Root")
                {
                    return "Cannot set a root level placeholder";
                }

                XmlNode tdIOType = tdNode.SelectSingleNode("./IOType");
                // Any IOType whose text begins with "Not IO" is refused, whatever follows it.
                if( tdIOType.InnerText.StartsWith("Not IO") )
                {
                    return "Cannot set an IO type of Not IO";
                }

                // The IOType is decided by which child element it holds. DigitalIn is read-only.
                if (tdIOType.SelectSingleNode("DigitalIn") != null)
                {
                    return "Cannot set a digital in.";
                }
                else if (tdIOType.SelectSingleNode("AnalogOut") != null)// if analog out, set the value in element ID after being compared with the valid range
                {
                    // Both limits are read as text from the element's AnalogOut definition.
                    string validLow = tdNode.SelectSingleNode("./IOType/AnalogOut/ValidLow").InnerText;
                    string validHigh = tdNode.SelectSingleNode("./IOType/AnalogOut/ValidHigh").InnerText;
                    // Bounds are inclusive; a value that is not a number throws FormatException,
                    // which is caught and its message returned.
                    double iLow = Convert.ToDouble(validLow);
                    double iHigh = Convert.ToDouble(validHigh);
                    double iValue = Convert.ToDouble(value);
                    if (iValue > iHigh)
                    {
                        return "Value is outside the upper limit of " + validHigh;
                    }
                    else if (iValue < iLow)
                    {
                        return "Value is outside the lower limit of " + validLow;
                    }
                    // The caller's original string is stored, not the parsed number, so its
                    // formatting is kept as given.
                    tdNode.SelectSingleNode("./Value").InnerText = value;
                }
                else if (tdIOType.SelectSingleNode("./DigitalOut") != null || tdIOType.InnerText == "Internal")// if digital out, set the value in element ID after being compared with the valid values from definition file
                {
                    // ValidValues is a ';'-separated list. For example, "On;Off" gives ["On",
                    // "Off"], and an empty text gives a single empty entry.
                    string[] validValues = tdNode.SelectSingleNode("./ValidValues").InnerText.Split(';');
                    
                    // The instrument type decides whether the first valid value is a marker that
                    // needs special handling.
                    string instType = tdNode.SelectSingleNode("./InstType").InnerText;
                    if (instType == "QGA" || instType == "Optics")
                    {
                        if (validValues[0] == "COM")
                        {
                            // A leading "COM" replaces the whole list with the serial ports
                            // present right now. The value is then checked against live port
                            // names.
                            validValues = System.IO.Ports.SerialPort.GetPortNames();//overwrite the valid values if port names are valid too. This feature is used for CEM devices.
                        }
                    }
                    else if (instType == "TOF" || instType == "Quad")
                    {
                        if (validValues[0] == "NI-DEV")
                        {
                            // For these instrument types, a list starting with "NI-DEV" refuses
                            // every value.
                            return "'NI-DEV' is the only valid value";
                        }
                    }

                    bool isValidValue = false;
                    // The match is exact and case-sensitive. "on" does not match "On".
                    foreach (string ival in validValues)
                    {
                        if (ival == value)
                        {
                            isValidValue = true;
                            break;
                        }
                    }
                    if(!isValidValue)
                    {
                        // Lists every allowed value, separated by ", ". For example, value "X"
                        // against ["On", "Off"] gives: Value "X" is not in the set of valid
                        // values: On, Off.
                        string result = "Value \"" + value + "\" is not in the set of valid values: ";//output message
                        for (int k = 0; k < validValues.Count(); k++)
                        {
                            result += validValues[k];
                            if (k < validValues.Count() - 1)
                            {
                               result += ", ";
                            }
                        }
                        return result;
                    }
                    // Reached only after the value matched an entry, and the string is stored
                    // unchanged.
                    tdNode.SelectSingleNode("./Value").InnerText = value;
                }
                else
                {
                    // Names the IOType's first child element if it has one, otherwise its text,
                    // for example "Cannot set an IO type of AnalogIn".
                    return "Cannot set an IO type of " + (tdIOType.FirstChild is XmlElement ? tdIOType.FirstChild.Name : tdIOType.InnerText);
                }

                // refresh the GUI in case of anyone changes the global tune ( the tune panel)
                if (refDom == GlobalClass.XmlWrkTuneDoc)
                {
                    // The tune dialog gets the changed ID, while the config dialog is simply told
                    // that something changed. Documents other than these two trigger no refresh.
                    GlobalClass.DlgMain.dlgTune.OnSomeOneChangedGlobalTune(elmId.ToString());
                }
                else if (refDom == GlobalClass.XmlWrkCfgOnlyDoc)
                {
                    GlobalClass.DlgMain.dlgConfig.OnSomeOneChangedGlobalCfg();
                }

                return "Success";
            }
            catch (Exception e)
            {
                // Shows a blocking error box and also returns the message. When called through the
                // service, this box appears on the dialog thread.
                MessageBox.Show("Error: Set() -  " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return e.Message;
            }
        }
        /// <summary>
        /// Uses the same ID-to-document lookup as Set, but selects the Value child directly.
        /// </summary>
        public string Get(int elmId)
        {
            try
            {
                XmlDocument refDom = null;
                GlobalClass.SelnotorIdToDomRefs.TryGetValue(elmId, out refDom);
                if (refDom == null)
                {
                    return "Nonexistance Selnotor element ID";
                }

                // For elmId 7 this gives //SelnotorElement[ElementID="7"]/Value. If no such node
                // exists, tdName is null and the next line throws into the catch block.
                string selnotorElementPath = "//SelnotorElement[ElementID=\"" + elmId.ToString() + "\"]/Value";
                XmlNode tdName = refDom.SelectSingleNode(selnotorElementPath);
                // String.Clone returns the same instance, so this returns the element's text as it
                // is.
                return (string)tdName.InnerText.Clone();
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: Get() -  " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return e.Message;
            }
        }
        /// <summary>
        /// Checks run in this order: quad enabled, then system minimum, then system maximum, then
        /// the current end mass. Example: min 1, max 300, end mass 100. Mass 0 is refused as too
        /// low, 350 as too high, 150 as above the end mass, and 50 is accepted. A start mass equal
        /// to the end mass is allowed.
        /// </summary>
        public string SetQuadScanStartMass(int mass)
        {
            try
            {
                if (!GlobalClass.Devices.Quad_enabled)
                {
                    return "Quad is not enabled.";
                }
                // limit check
                XmlElement qcal = GlobalClass.XmlCalQuadDoc.DocumentElement; 
                // These paths are relative to the calibration document's root element. Text that
                // is not an integer, such as "300.5", makes ToInt32 throw, and the message is
                // returned.
                string dataMaxMass = qcal.SelectSingleNode("Qcal_Config/Q_System_Max_Mass").InnerText;
                string dataMinMass = qcal.SelectSingleNode("Qcal_Config/Q_System_Min_Mass").InnerText;
                int iMaxMass = Convert.ToInt32(dataMaxMass);
                int iMinMass = Convert.ToInt32(dataMinMass);
                // Set start mass
                XmlElement qscan = GlobalClass.XmlScanQuadDoc.DocumentElement;
                // The leading "//" searches the whole scan document, not just below qscan.
                string dataEndMass = qscan.SelectSingleNode("//QScan/EndMass").InnerText;
                double iEndMass = Convert.ToDouble(dataEndMass);
                // The int mass is compared with an int limit here, and with the double end mass in
                // the last check.
                if (mass < iMinMass)
                {
                    return "Mass cannot be less than " + dataMinMass.Trim();
                }
                else if(mass > iMaxMass)
                {
                    return "Mass cannot be greater than " + dataMaxMass.Trim();
                }
                else if(mass > iEndMass)
                {
                    return "Start mass cannot be greater than end mass " + dataEndMass.Trim();
                }

                // The chained assignment sets the dialog's StartMass and also keeps the same text
                // in s for the XML write below.
                string s = GlobalClass.DlgMain.dlgScanQuadSetup.StartMass = mass.ToString();
                qscan.SelectSingleNode("//QScan/StartMass").InnerText = s;
                // Validation runs after both the dialog and the document hold the new value.
                GlobalClass.ValidateQScanParameters();
                if (GlobalClass.QuadScan != null)
                {
                    // QuadScan may be null when no scan object exists. In that case the flag is
                    // skipped and the value stays only in the document and dialog.
                    GlobalClass.QuadScan.HasNewPara = true;//flags change occurs on the setting by others like this -- change has been propagated to devices.
                }

                return "Success";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// Mirror of SetQuadScanStartMass. Here the last check refuses a mass below the current
        /// start mass, and a value equal to it is allowed.
        /// </summary>
        public string SetQuadScanEndMass(int mass)
        {
            try
            {
                if (!GlobalClass.Devices.Quad_enabled)
                {
                    return "Quad is not enabled.";
                }
                // limit check
                XmlElement qcal = GlobalClass.XmlCalQuadDoc.DocumentElement;
                string dataMaxMass = qcal.SelectSingleNode("Qcal_Config/Q_System_Max_Mass").InnerText;
                string dataMinMass = qcal.SelectSingleNode("Qcal_Config/Q_System_Min_Mass").InnerText;
                int iMaxMass = Convert.ToInt32(dataMaxMass);
                int iMinMass = Convert.ToInt32(dataMinMass);
                // Set end mass
                XmlElement qscan = GlobalClass.XmlScanQuadDoc.DocumentElement;
                string dataStartMass = qscan.SelectSingleNode("//QScan/StartMass").InnerText;
                // The start mass is parsed as a double, so a stored value such as "12.5" still
                // works in the comparison.
                double iStartMass = Convert.ToDouble(dataStartMass);
                if (mass < iMinMass)
                {
                    return "Mass cannot be less than " + dataMinMass.Trim();
                }
                else if(mass > iMaxMass)
                {
                    return "Mass cannot be greater than " + dataMaxMass.Trim();
                }
                else if(mass < iStartMass)
                {
                    return "End mass cannot be less than start mass " + dataStartMass.Trim();
                }

                // The dialog and the scan document get the same text, just as in
                // SetQuadScanStartMass.
                string s = GlobalClass.DlgMain.dlgScanQuadSetup.EndMass = mass.ToString();
                qscan.SelectSingleNode("//QScan/EndMass").InnerText = s;
                GlobalClass.ValidateQScanParameters();
                if (GlobalClass.QuadScan != null)
                {
                    GlobalClass.QuadScan.HasNewPara = true;//flags change occurs on the setting by others like this -- change has been propagated to devices.
                }

                return "Success";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
    #endregion

    #region Spectrum
    /// <summary>
    /// Base scan record. The binary header is Int32 ScanNum, Int64 timestamp, Int32 count, that
    /// many doubles, then MaxIntensity, MinIntensity and Increment as doubles, then Int32
    /// NumPoints. That is 44 + 8n bytes for n sums, so 60 bytes for two sums.
    /// </summary>
    public class Spectrum: ICloneable
    {
        /// <summary>
        /// Each row has three values: [0] time, [1] intensity, [2] mass. ReadSpecData always builds
        /// rows of exactly three.
        /// </summary>
        public double[][] Data; // Data is the array of time, intensity and mass axis per point
        public int ScanNum {get;set;}
        /// <summary>
        /// Stored as an Int64 with ToBinary and restored with FromBinary, which keeps the
        /// DateTime's kind.
        /// </summary>
        public DateTime RelativeTimeStamp { get; set; }

        /// <summary>
        /// One sum per mass range given to CalcIntensitySums. It must be set before any header
        /// write, because the write reads its length.
        /// </summary>
        public double[] IntensitySums { get; set; }
        public double MaxIntensity { get; set; }
        public double MinIntensity { get; set; }
        public double Increment { get; set; }
        public int NumPoints { get; set; }

        // DataPosition is the stream position of the data block; it's set when writing and read back when reading
        public double DataPosition { get; set; }
        public double Maxmz { get; set; } // the max m/z in the last scan-line 
        public double MaxTime { get; set; } // the max time in the last scan-line 
       
        public Spectrum()
        {
            ScanNum = 0;
            IntensitySums = null;
            MaxIntensity = Increment = 0;
            // Starts at Double.MaxValue so that the first intensity compared, as in
            // SpectrumOldMFC.ReadSpecData, always becomes the minimum.
            MinIntensity = Double.MaxValue;
            NumPoints = 0;
            DataPosition = 0;
            Data = null;
            Maxmz = 0;
            MaxTime = 0;
        }

        /// <summary>
        /// Each row of massRanges is a low/high pair, and the result has one sum per row. Example:
        /// ranges {{0,0},{18,20}} and points with masses 17, 19, 28 and intensities 5, 7, 2 give
        /// sums [14, 7].
        /// </summary>
        public void CalcIntensitySums(double[][] data, double[,] massRanges)
        {
            try
            {
            int rangeCount = massRanges.GetUpperBound(0) + 1;//for .NET, the upper bound of the array is one element less than the length, therefore length = upper bound + 1
            IntensitySums = new double[rangeCount];//dynamically define the array size
            for (int i = 0; i < rangeCount; i++)
            {
                double rangeLow = massRanges[i, 0];
                double rangeHigh = massRanges[i, 1];
                for (int j = 0; j < data.Length; j++)
                {
                    double mv = data[j][2];// 0 time-axis, 1 intensity-axis, and 2 mass(x)-axis
                        // A (0,0) row sums every point, giving the total. Otherwise both bounds
                        // are inclusive, so a point at exactly 18 or 20 is counted.
                        if ((rangeLow == 0 && rangeHigh == 0) || (mv >= rangeLow && mv <= rangeHigh))
                    {
                        IntensitySums[i] += data[j][1];
                    }
                }
            }
        }
            catch (Exception e)
            {
                // Errors are shown, not rethrown, so IntensitySums may be left only partly filled.
                MessageBox.Show("Error: Spectrum.CalcIntensitySums() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        public virtual void WriteSpecHeader(BinaryWriter writer)
        {
            try
            {
            //Stream
            writer.Write(ScanNum);
            writer.Write(RelativeTimeStamp.ToBinary());
            // The count is written as an Int32 so that ReadSpecHeader can size the array before
            // reading the doubles.
            writer.Write((int)(IntensitySums.LongLength));
            for (int i = 0; i < IntensitySums.LongLength; i++)
            {
                writer.Write(IntensitySums[i]);
            }
            writer.Write(MaxIntensity);
            writer.Write(MinIntensity);
            writer.Write(Increment);
            // NumPoints is what ReadSpecData uses to decide how many points to read. It must match
            // the row count passed to WriteSpecData.
            writer.Write(NumPoints);
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: Spectrum.WriteSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Human-readable version of the same fields, one per line with tab separators. Subclasses
        /// add their own lines after these.
        /// </summary>
        public virtual void WriteSpecHeaderToTxtFile(StreamWriter writer)
        {
            try
            {
                //Stream
                writer.WriteLine("ScanNum:{0}{1}{2}", "\t", "\t", ScanNum);
                writer.WriteLine("RelativeTimeStamp:{0}{1}", "\t", RelativeTimeStamp.ToString());
                writer.WriteLine("Size of IntensitySums{0}{1}", "\t", IntensitySums.LongLength);
                writer.WriteLine("IntensitySums - TIC values:");
                for (int i = 0; i < IntensitySums.LongLength; i++)
                {
                    writer.WriteLine("{0}{1}{2}{3}", "\t", "\t", "\t", IntensitySums[i]);
                }
                writer.WriteLine("MaxIntensity:{0}{1}{2}", "\t", "\t", MaxIntensity);
                writer.WriteLine("MinIntensity:{0}{1}{2}", "\t", "\t", MinIntensity);
                writer.WriteLine("Increment:{0}{1}{2}", "\t", "\t", Increment);
                writer.WriteLine("NumPoints:{0}{1}{2}", "\t", "\t", NumPoints);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: Spectrum.WriteSpecHeaderToTxtFile() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        
        public void WriteSpecData(BinaryWriter writer, double[][] data)
        {
            try
            {
            // Seek(0, Current) returns the current offset without moving the stream. The offset is
            // written as a double just before the points.
            DataPosition = writer.Seek(0, SeekOrigin.Current);//get location of DataPosition
            writer.Write(DataPosition);
            // Writes the rows passed in, not the Data field. Each value is a double, so two
            // 3-value points take 8 + 48 bytes.
            for (int i = 0; i < data.Length; i++)
            {
                for (int j = 0; j < data[i].Length; j++)
                {
                    writer.Write(data[i][j]);
                }
            }
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: Spectrum.WriteSpecData() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Dumps the Data field. Nothing at all is written when Data is null.
        /// </summary>
        public void WriteSpecDataToTxtFile( StreamWriter writer)
        {
            try
            {
            if (Data == null)
            {
                return;
            }
            writer.WriteLine("DataPosition:{0}{1}{2}", "\t", "\t", DataPosition);
            writer.WriteLine("Number of Points:{0}{1}", "\t", Data.Length);
            writer.WriteLine();
            writer.WriteLine("\tTime\t\t\t\tMass\t\t\t\t\t\tIntensity");
            writer.WriteLine();
            //one line per point: time, mass and intensity
            if (Data.Length > 0)
            {
                for (int i = 0; i < Data.Length; i++)
                {
                    writer.Write("{0}{1}", "\t", Data[i][0]);

                    // The mass is padded to 20 characters so the intensity column lines up.
                    string s = Data[i][2].ToString().PadRight(20,' ');
                    writer.Write("{0}{1}", "\t\t\t\t", s);
                    // Intensities from SpectrumOldMFC come from integer counts and use four
                    // decimals. Others use exponent format, for example 1234.5 becomes
                    // "1.234500e+003".
                    if (this is SpectrumOldMFC)
                    {
                        writer.Write("{0}{1}", "\t\t\t\t", string.Format("{0:0.0000}", Data[i][1]));
                    }
                    else
                    {
                        writer.Write("{0}{1}", "\t\t\t\t", string.Format("{0,8:e}", Data[i][1]));
                    }
                    writer.WriteLine();
                }
            }
            writer.WriteLine();
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: Spectrum.WriteSpecDataToTxtFile() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Reads in exactly the order WriteSpecHeader writes. It must run before ReadSpecData,
        /// which uses NumPoints to size Data.
        /// </summary>
        public virtual void ReadSpecHeader(BinaryReader reader)
        {
            try
            {
            ScanNum = reader.ReadInt32();
            RelativeTimeStamp = DateTime.FromBinary(reader.ReadInt64());
            int k = reader.ReadInt32();
            IntensitySums = new double[k];
            for (int i = 0; i < k; i++)
            {
                IntensitySums[i] = reader.ReadDouble();
            }
            MaxIntensity = reader.ReadDouble();
            MinIntensity = reader.ReadDouble();
            Increment = reader.ReadDouble();
            NumPoints = reader.ReadInt32();
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: Spectrum.ReadSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Reads back the stored offset as a double, without comparing it with the reader's real
        /// position, then reads NumPoints rows of three doubles.
        /// </summary>
        public virtual void ReadSpecData(BinaryReader reader)
        {
            try
            {
            DataPosition = reader.ReadDouble();
            Data = new double[NumPoints][] ;
            for (int i = 0; i < NumPoints; i++)
            {
                double[] tmp = new double[3];
                for (int k = 0; k < 3; k++)
                {
                    tmp[k] = reader.ReadDouble();
                }
                Data[i]=tmp;
            }
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: Spectrum.ReadSpecData() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// MemberwiseClone copies all fields, and Data gets a new outer array. The inner rows and
        /// IntensitySums are still shared, so changing a point's value in the clone also changes
        /// the original, but replacing a whole row does not.
        /// </summary>
        public object Clone()
        {
            Spectrum newobj = (Spectrum) this.MemberwiseClone();
            newobj.Data = this.Data == null ? null : (double[][])this.Data.Clone();
            return newobj;
        }
  }

    /// <summary>
    /// The header adds StartMass and EndMass as doubles, SamplesPerLine as an Int32 and ScanSpeed
    /// as a double, which is 28 bytes after the base header.
    /// </summary>
    public class SpectrumQGA : Spectrum
    {
        public double StartMass {get;set;}
        public double EndMass {get;set;}
        public int SamplesPerLine {get;set;}
        public double ScanSpeed {get;set;}

        public SpectrumQGA()
        {
            // Both masses start at 1, not 0.
            StartMass = EndMass = 1;
            SamplesPerLine = 0;
            ScanSpeed = 0;

        }
        public override void WriteSpecHeader(BinaryWriter writer)
        {
            try
            {
            // The base fields come first so that ReadSpecHeader can read them with the base reader
            // before its own.
            base.WriteSpecHeader(writer);
            writer.Write(StartMass);
            writer.Write(EndMass);
            writer.Write(SamplesPerLine);
            writer.Write(ScanSpeed);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumHeaderQGAInfo.WriteSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        public override void WriteSpecHeaderToTxtFile(StreamWriter writer)
        {
            try
            {
                base.WriteSpecHeaderToTxtFile(writer);
                writer.WriteLine("StartMass:{0}{1}{2}", "\t", "\t", StartMass);
                writer.WriteLine("EndMass:{0}{1}{2}", "\t", "\t", EndMass);
                writer.WriteLine("SamplesPerLine:{0}{1}{2}", "\t", "\t", SamplesPerLine);
                writer.WriteLine("ScanSpeed:{0}{1}{2}", "\t", "\t", ScanSpeed);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumQGA.WriteSpecHeaderToTxtFile() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Reads the four added fields in the same order and types that WriteSpecHeader writes
        /// them.
        /// </summary>
        public override void ReadSpecHeader(BinaryReader reader)
        {
            try
            {
            base.ReadSpecHeader(reader);
            StartMass = reader.ReadDouble();
            EndMass = reader.ReadDouble();
            SamplesPerLine = reader.ReadInt32();
            ScanSpeed = reader.ReadDouble();
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumQGA.ReadSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
  }

    /// <summary>
    /// The header adds StartMass and EndMass, an Int32 OverSample, then ScanTime, PreScan, PostScan
    /// and FlightDelay as doubles, which is 52 bytes after the base header.
    /// </summary>
    public class SpectrumQ : Spectrum
    {
        public double StartMass {get;set;}//Stream
        public double EndMass { get; set; }//Stream	
        public int OverSample { get; set; }//Stream
        public double ScanTime { get; set; }//Stream
        public double PreScan {get;set;}//Stream
        public double PostScan { get; set; }//Stream
        public double FlightDelay { get; set; }//Stream
        public SpectrumQ()
        {
            StartMass = EndMass = ScanTime = PreScan = PostScan = FlightDelay = 0;
            OverSample = 0;

        }
        public override void WriteSpecHeader(BinaryWriter writer)
        {
            try
            {
            // The field order here must match ReadSpecHeader exactly, or every later field is read
            // from the wrong offset.
            base.WriteSpecHeader(writer);
            writer.Write(StartMass);
            writer.Write(EndMass);
            writer.Write(OverSample);
            writer.Write(ScanTime);
            writer.Write(PreScan);
            writer.Write(PostScan);
            writer.Write(FlightDelay);
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumQ.WriteSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        public override void WriteSpecHeaderToTxtFile(StreamWriter writer)
        {
            try
            {
                base.WriteSpecHeaderToTxtFile(writer);
                writer.WriteLine("StartMass:{0}{1}{2}", "\t", "\t", StartMass);
                writer.WriteLine("EndMass:{0}{1}{2}", "\t", "\t", EndMass);
                writer.WriteLine("OverSample:{0}{1}{2}", "\t", "\t", OverSample);
                writer.WriteLine("ScanTime:{0}{1}{2}", "\t", "\t", ScanTime);
                writer.WriteLine("PreScan:{0}{1}{2}", "\t", "\t", PreScan);
                writer.WriteLine("PostScan:{0}{1}{2}", "\t", "\t", PostScan);
                writer.WriteLine("FlightDelay:{0}{1}{2}", "\t", "\t", FlightDelay);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumQ.WriteSpecHeaderToTxtFile() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        public override void ReadSpecHeader(BinaryReader reader)
        {
            try
            {
            base.ReadSpecHeader(reader);
            StartMass = reader.ReadDouble();
            EndMass = reader.ReadDouble();
            OverSample = reader.ReadInt32();
            ScanTime = reader.ReadDouble();
            PreScan = reader.ReadDouble();
            PostScan = reader.ReadDouble();
            FlightDelay = reader.ReadDouble();
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumQ.ReadSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }

    /// <summary>
    /// Reads a fixed binary layout of its own rather than the base header format, and fills the
    /// SpectrumQ mass fields from the data it reads.
    /// </summary>
    public class SpectrumOldMFC : SpectrumQ
    {
        public double StartTime { get; set; }
        public double EndTime { get; set; }
        /// <summary>
        /// The values match the Data column indexes, so casting to int picks the time column (0) or
        /// the mass column (2).
        /// </summary>
        public enum DataIndx { Time, Mass=2 };
        
        private string configFileName;
        private string tuneFileName;
        private string scanFileName;
        /// <summary>
        /// Returns the text before the first '\0'. For example, "a.cfg" padded to 260 characters
        /// gives back "a.cfg". A string with no '\0' makes IndexOf return -1, and Substring then
        /// throws.
        /// </summary>
        private string getRvalueWithNoPad(string stringWithPad) // to solve the problem that the file names will be expanded to 260 bytes by padding.
        {
            int indx = stringWithPad.IndexOf('\0');
            return stringWithPad.Substring(0, indx);
        }
        /// <summary>
        /// The getter removes the padding that the setter adds. A value of 260 or more characters
        /// gets no '\0', so reading it back throws.
        /// </summary>
        public string ConfigFileName { get { return this.getRvalueWithNoPad(this.configFileName); } set { this.configFileName = value.PadRight(260, '\0'); } }//.PadRight(260,'\0') sizes the string like a fixed 260 character buffer.
        public string TuneFileName { get { return this.getRvalueWithNoPad(this.tuneFileName); } set { this.tuneFileName = value.PadRight(260, '\0'); } }
        public string ScanFileName { get { return this.getRvalueWithNoPad(this.scanFileName); } set { this.scanFileName = value.PadRight(260, '\0'); } }
       
        public SpectrumOldMFC()
        {
            StartTime = EndTime = 0;
            // A single slot that ReadSpecData adds every intensity into.
            IntensitySums = new double[] { 0 };
        }
        /// <summary>
        /// Writes nothing to the stream and shows only an information box.
        /// </summary>
        public override void WriteSpecHeader(BinaryWriter writer)
        {
            try
            {
            MessageBox.Show("SpectrumOldMFC.WriteSpecHeader() - Not done. There has been no write of spectral header", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumOldMFC.WriteSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Stores the offset, then every time or mass value, then every intensity, as separate
        /// blocks instead of per-point rows. Three points take 8 + 24 + 24 bytes.
        /// </summary>
        public void WriteSpecData(BinaryWriter writer, double[][] data, DataIndx indxTmOrMass) // only save time or mass (m/z), and intensity
        {
            try
            {
            DataPosition = writer.Seek(0, SeekOrigin.Current);//get location of DataPosition
            writer.Write(DataPosition);

            for (int i = 0; i < data.Length; i++)
            {

                writer.Write(data[i][(int)indxTmOrMass]);// time or mass
            }
            for (int i = 0; i < data.Length; i++)
            {

                writer.Write(data[i][1]);// intensity
                }
                }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumOldMFC.WriteSpecData() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Uses 20 bytes: it skips 8, reads an unsigned scan time and an Int32 point count, then
        /// skips 4. The base header is never read. Unlike the other readers, errors here are not
        /// caught.
        /// </summary>
        public override void ReadSpecHeader(BinaryReader reader)
        {
            reader.BaseStream.Seek(8, SeekOrigin.Current); //StartScan and EndScan 
            ScanTime = (double)reader.ReadUInt32();
            NumPoints = reader.ReadInt32();
            reader.BaseStream.Seek(4, SeekOrigin.Current);
        }
        /// <summary>
        /// Reads NumPoints single-precision masses first, then NumPoints Int32 intensities. The
        /// time column stays 0. Example: masses 1.0 and 2.0 with intensities 5 and 3 give StartMass
        /// 1, EndMass 2, MinIntensity 3, MaxIntensity 5 and a sum of 8.
        /// </summary>
        public override void ReadSpecData(BinaryReader reader)
        {
            try
            {
                // With no points, Data and the mass range are left as they were.
                if (NumPoints < 1)
                    return;
               Data = new double[NumPoints][];
                for (int i = 0; i < NumPoints; i++)
                {
                    double[] tmp = new double[3];
                    tmp[0] = 0;
                    tmp[2] = reader.ReadSingle();
                    Data[i] = tmp;

                }
                // The mass range comes from the first and last points read, in file order.
                StartMass = (double)Data[0][2];
                EndMass = (double)Data[NumPoints - 1][2];
                for (int i = 0; i < NumPoints; i++)
                {
                    Data[i][1] = (double)reader.ReadInt32();
                    if (Data[i][1] < MinIntensity) MinIntensity = Data[i][1];
                    if (Data[i][1] > MaxIntensity) MaxIntensity = Data[i][1];
                    // Adds to the existing slot rather than resetting it first.
                    IntensitySums[0] += Data[i][1];
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumOldMFC.ReadSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }

    /// <summary>
    /// The header adds ScanTime and FlightDelay as doubles, 16 bytes after the base header.
    /// </summary>
    public class SpectrumTOF : Spectrum
    {
        //scanTime is ScanPeriod in TOF front end
        public double ScanTime {get;set;}
        public double FlightDelay { get; set; }
        public SpectrumTOF()
        {
            ScanTime = FlightDelay = 0;
        }
        public override void WriteSpecHeader(BinaryWriter writer)
        {
            try
            {
            base.WriteSpecHeader(writer);
            writer.Write(ScanTime);
            writer.Write(FlightDelay);
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumTOF.WriteSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }   
        public override void WriteSpecHeaderToTxtFile(StreamWriter writer)
        {
            try
            {
                base.WriteSpecHeaderToTxtFile(writer);
                writer.WriteLine("ScanTime:{0}{1}{2}", "\t", "\t", ScanTime);
                writer.WriteLine("FlightDelay:{0}{1}{2}", "\t", "\t", FlightDelay);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumTOF.WriteSpecHeaderToTxtFile() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Reads back the two added doubles in the same order that WriteSpecHeader writes them.
        /// </summary>
        public override void ReadSpecHeader(BinaryReader reader)
        {
            try
            {
            base.ReadSpecHeader(reader);
            ScanTime = reader.ReadDouble();
            FlightDelay = reader.ReadDouble();
        }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumTOF.ReadSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
        
    /// <summary>
    /// The header adds StartTime and EndTime after the SpectrumTOF fields. The full order is base,
    /// then ScanTime and FlightDelay, then these two.
    /// </summary>
    public class SpectrumTOF_T : SpectrumTOF
    {
        public double StartTime {get;set;}
        public double EndTime {get;set;}
        public SpectrumTOF_T()
        {
            StartTime = EndTime = 0;
        }
        public override void WriteSpecHeader(BinaryWriter writer)
        {
            try
            {
            // Calling the base first writes the base and SpectrumTOF fields, keeping the same
            // order that ReadSpecHeader reads.
            base.WriteSpecHeader(writer);
            writer.Write(StartTime);
            writer.Write(EndTime);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumTOF_T.WriteSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
    }
        public override void WriteSpecHeaderToTxtFile(StreamWriter writer)
        {
            try
            {
                base.WriteSpecHeaderToTxtFile(writer);
         
                writer.WriteLine("StartTime:{0}{1}{2}", "\t", "\t", StartTime);
                writer.WriteLine("EndTime:{0}{1}{2}", "\t", "\t", EndTime);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumTOF_T.WriteSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Reads the SpectrumTOF header through the base call, then the two times.
        /// </summary>
        public override void ReadSpecHeader(BinaryReader reader)
        {
            try
            {
            base.ReadSpecHeader(reader);
            StartTime = reader.ReadDouble();
            EndTime = reader.ReadDouble();
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: SpectrumTOF_T.ReadSpecHeader() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

    }
    #endregion
}
