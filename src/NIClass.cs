/*
 * Brings the optics hardware up and down and records what it found in static state shared through
 * GlobalClass. OpticsOpen may first probe the local DAQmx devices: it checks the serial numbers of
 * Dev3 and Dev4 against SerialList, reads two digital input lines to confirm each control unit is
 * wired, and counts TDSAO1 to TDSAO4 USB units. It then has GlobalClass look for RS232 optics. It
 * stops with an error when no card, USB unit or RS232 optics exist, and otherwise writes the
 * stored voltage arrays to what was found. OpticsClose writes the zero arrays and clears the
 * counts and IsOptConnected. AddtoSerialNumCollection must run before OpticsOpen, because with an
 * empty list any card present fails the serial check.
 */
using System;
using NationalInstruments.DAQmx;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Selnotor
{
    static class NIClass
    {
        /// <summary>
        /// Accepted card serial numbers as strings, matched with Contains against the formatted
        /// DAQmx serial number in OpticsNICheck.
        /// </summary>
        private static List<String> m_SerialList = new List<String>();
        public static List<String> SerialList { get { return m_SerialList; } }
        private static bool m_IsSaving = false;
        public static bool IsSaving { get { return m_IsSaving; } set { m_IsSaving = value; } }
        private static bool m_SaveRequest = false;
        public static bool SaveRequest { get { return m_SaveRequest; } set { m_SaveRequest = value; } }
        private static bool m_IsOptConnected = false;
        public static bool IsOptConnected { get { return m_IsOptConnected; } set { m_IsOptConnected = value; } }
        private static Int64 m_StartTimeinTicks = 1;
        public static Int64 StartTimeinTicks { get { return m_StartTimeinTicks; } set { m_StartTimeinTicks = value; } }


        /// <summary>
        /// Appends the accepted numbers each time it is called. A second call duplicates every
        /// entry, which leaves the result of Contains unchanged.
        /// </summary>
        public static void AddtoSerialNumCollection()
        {
            SerialList.Add("0");
            SerialList.Add("EB53A9");
            SerialList.Add("EB53AE");
            SerialList.Add("EB53AC");
            SerialList.Add("F090AA");
            SerialList.Add("F30447");
            SerialList.Add("21597273");
            SerialList.Add("21597378");
            SerialList.Add("20952664");
            SerialList.Add("21597312");
            SerialList.Add("21659638");
            SerialList.Add("21597310");
            SerialList.Add("22066454");
            SerialList.Add("23020526");
            SerialList.Add("24145600");
            SerialList.Add("24145597");
            SerialList.Add("24402852");
            SerialList.Add("22122664");
            SerialList.Add("25397992");
            SerialList.Add("25785357");
            SerialList.Add("20148802");
            SerialList.Add("25970150");
            SerialList.Add("21585184");
            SerialList.Add("21585181");
            SerialList.Add("21585175");
            SerialList.Add("21585183");
            SerialList.Add("21585177");
            SerialList.Add("21585174");
            SerialList.Add("22527182");

        }
        public static bool OpticsOpen()
        {
            try
            {
                //OpticsNICheck only apply to a scbox
                XmlNodeList opticslist = GlobalClass.XmlWrkTuneDoc.SelectNodes("//SelnotorElement[InstType = \"Optics\"]");
                // The hardware probe runs only when the working tune document has more than five
                // Optics elements. With five or fewer, OptCardNum and OptUSBNum keep their current
                // values.
                if (opticslist.Count > 5)
                {
                    OpticsNICheck();
                }
                // Sets OptRS232exist when RS232 optics and their port are there, and writes them.
                GlobalClass.UpdateAllRS232Optics(true);

                // The throw lands in the catch below, so the caller gets false and the message on
                // screen rather than an exception, and IsOptConnected is not set.
                if (GlobalClass.OptCardNum == 0 && GlobalClass.OptUSBNum == 0 && GlobalClass.OptRS232exist == false )   //Currently no optics board connected.
                {
                    ApplicationException noOptics = new ApplicationException("No Selnotor optics control units are present.");
                    throw noOptics;
                }

                // The flag is set before the writes below, so a write that throws still leaves it
                // true while the method returns false.
                IsOptConnected = true;
                if (GlobalClass.OptCardNum != 0)
                {
                    // Card optics get their stored voltages first, and then the digital outputs
                    // are switched on.
                    GlobalClass.UpdateAllOptics(GlobalClass.OptVArray);
                    GlobalClass.UpdateDigitalOpt(true);
                }

                if (GlobalClass.OptUSBNum != 0)
                {
                    GlobalClass.UpdateAllUSBNIOptics(GlobalClass.OptUSBVArray);
                }

                return true;
            }
            catch (Exception ex)
            {
                // This also reports every check that fails in OpticsNICheck, shown as the
                // exception source followed by its message.
                GlobalClass.SendMessagetoScreen(ex.Source + ": " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Test if the appropreate optics boards are atteched to the optics control board and make sure that they
        /// are right one.
        /// </summary>
        private static void OpticsNICheck()
        {
            
            // The names of all DAQmx devices on the local system. Each check below is a membership
            // test on this array.
            string[] allDevice = DaqSystem.Local.Devices;
            if (allDevice != null)
            {
                if (allDevice.Contains("Dev3"))
                {
                    NationalInstruments.DAQmx.Device scope1 = DaqSystem.Local.LoadDevice("Dev3");
                    Int64 number = scope1.SerialNumber;
                    // The "{0:0}" format gives plain decimal digits with no separators. For
                    // example, a serial number of 12345 becomes "12345".
                    String s = String.Format("{0:0}", number);
                    if (!SerialList.Contains(s))
                    {
                        ApplicationException serilnumberError = new ApplicationException("Serial number on optics 1 card not recognized");
                        throw serilnumberError;
                    }

                    bool[] status;
                    // The task is disposed right after its single read. Only the status array is
                    // kept.
                    using (Task digitalInTask = new Task())
                    {
                        digitalInTask.DIChannels.CreateChannel(

                            "dev1/Port0/line14:15",
                            "OConnectivityCheck",
                            ChannelLineGrouping.OneChannelForAllLines);
                        DigitalSingleChannelReader reader = new DigitalSingleChannelReader(digitalInTask.Stream);

                        status = reader.ReadSingleSampleMultiLine();
                    }

                    if (!status[1])
                    {
                        ApplicationException optical1 = new ApplicationException("Selnotor Control Unit for the first optics card not connected properly to the optics card.");
                        throw optical1;
                    }
                    // OptCardNum is raised only after the serial and connectivity checks both
                    // pass. It reaches 2 only when Dev4 passes as well.
                    GlobalClass.OptCardNum = 1;


                    // Dev4 is examined only inside the Dev3 branch, so a second card without a
                    // first one leaves OptCardNum untouched by this method.
                    if (allDevice.Contains("Dev4"))
                    {
                        scope1 = DaqSystem.Local.LoadDevice("Dev4");
                        number = scope1.SerialNumber;
                        s = String.Format("{0:0}", number);
                        if (!SerialList.Contains(s))
                        {
                            ApplicationException serilnumberError = new ApplicationException("Serial number on optics 2 card not recognized");
                            throw serilnumberError;
                        }
                        if (!status[0])
                        {
                            ApplicationException optical1 = new ApplicationException("Selnotor O Control Unit for second optics card not connected properly.");
                            throw optical1;
                        }

                        GlobalClass.OptCardNum = 2;
                    }

                }
                // i runs from 1 to 4, testing TDSAO1 to TDSAO4 and filling OptUSBexist[0] to [3].
                // OptUSBNum is incremented, not reset, so any earlier count is added to.
                for (int i = 1; i < 5; i++ )
                {
                    if (allDevice.Contains("TDSAO" + i))
                    {
                        GlobalClass.OptUSBNum++;
                        GlobalClass.OptUSBexist[i - 1] = true;
                    }
                    else
                        GlobalClass.OptUSBexist[i - 1] = false;
                }
            }
        }

        /// <summary>
        /// Reverses OpticsOpen. Card outputs get the zero voltage array and their digital outputs
        /// are switched off, USB units get the zero array, and RS232 optics are updated with false.
        /// Each step is guarded by its count or flag, so hardware that was not found is not
        /// touched.
        /// </summary>
        public static bool OpticsClose()
        {
            try
            {
                if (GlobalClass.OptCardNum != 0)
                {
                    GlobalClass.UpdateAllOptics(GlobalClass.OptZeroVArray);
                    GlobalClass.UpdateDigitalOpt(false);
                    // The counts are cleared only after their zero writes succeed. A throw leaves
                    // them nonzero, so a later close tries again.
                    GlobalClass.OptCardNum = 0;
                }

                if (GlobalClass.OptUSBNum != 0)
                {
                    GlobalClass.UpdateAllUSBNIOptics(GlobalClass.OptUSBZeroVArray);
                    GlobalClass.OptUSBNum = 0;
                }

                if (GlobalClass.OptRS232exist)
                    GlobalClass.UpdateAllRS232Optics(false);
                IsOptConnected = false;
                return true;
            }
            catch (Exception ex)
            {
                // The error is passed to frmMain without a message box. The method returns false
                // and IsOptConnected keeps its old value.
                frmMain.ExceptionFromSomeWithNoMsgBox(ex);
                return false;
            }
        }
    }
}
