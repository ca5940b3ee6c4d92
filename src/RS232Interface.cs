/*
 * Talks to a device over a serial line, falling back to the raw path as a pseudo-terminal when
 * SerialPort.Open throws an IOException. ToggleSerialPort either opens the port through
 * serialReadThread and openSerial, or sets the stop flag and closes it. sendToRS232 writes a
 * command to whichever channel is live, and doReadLoop reads reply lines until "OK", a timeout or
 * an error, passing each line to processLine. An "SR" reply becomes an element value in the
 * working tune document through UpdateReadbackXML, which then has the tune dialog refresh on its
 * UI thread. The Get* helpers read a device's port settings from the configuration document.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.IO;
using System.Collections.Concurrent;

namespace Selnotor
{
    public class RS232Interface
    {
        /// <summary>
        /// After each readback update this dialog is notified through Invoke, so it must have a
        /// live window handle.
        /// </summary>
        private frmTuneDlg tuneDlg;
        private byte[] inbuf = new Byte[1];
        /// <summary>
        /// serial.IsOpen chooses the channel in doReadLoop and sendToRS232. When openSerial falls
        /// back to openPty, this object stays unopened, and its Encoding is still used for the pty.
        /// </summary>
        public SerialPort serial;
        // A pseudo-terminal, which Mono's SerialPort refuses: its path, the lines read from it and its writing end.
        private string ptyName;
        /// <summary>
        /// Filled by the background reader thread in openPty and drained with a timeout by
        /// doReadLoop.
        /// </summary>
        private BlockingCollection<string> ptyLines;
        private Stream ptyOut;

        //global event and status flags
        private bool readStopRequested = false;
        /// <summary>
        /// Holds the command token of the last line that processLine handled without error.
        /// </summary>
        private string strStatus;

        public RS232Interface( frmTuneDlg tuneDlgIn)
        {
            this.tuneDlg = tuneDlgIn;
        }

        /// <summary>
        /// Serialstate must be exactly "Open" or "Close"; any other value returns false. "Open"
        /// also returns false when the speed is not an integer or the port cannot be opened.
        /// "Close" closes only the SerialPort, and the pty streams stay open.
        /// </summary>
        public bool ToggleSerialPort( string strCommPort, string strCommSpeed, int intDataBits, string strStopBits,  string strParity, string Serialstate)
        {
            try
            {
                if (Serialstate == "Open")
                {
                    if (serialReadThread( strCommPort, strCommSpeed, intDataBits, strStopBits,  strParity))
                    {
                        
                        return true;
                    }
                }
                else if (Serialstate == "Close")
                {
                    // Sets the stop flag for doReadLoop and closes the port.
                    stopSerialReadThread();
                    if (serial != null)
                        serial.Close();
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error : RS232OpenSerial() - " + ex.Message + "\n" + ex.StackTrace);
                return false;
            }


        }

        //Create a new serial port class
        private bool openSerial(string portname, int baudrate, int databits, string stopbits, string parity)
        {
            if( serial != null)
            {
                if (serial.IsOpen)
                {
                    serial.Close();
                }
            }
            
            // A fresh SerialPort replaces the old one on every open. All settings below are
            // applied before Open is called.
            serial = new SerialPort();

            serial.BaudRate = baudrate;
            serial.DataBits = databits;

            // Unrecognised strings take the None branch, and the parity switch below does the
            // same.
            switch (stopbits)
            {
                case "One":
                    serial.StopBits = StopBits.One;
                    break;
                case "OnePointFive":
                    serial.StopBits = StopBits.OnePointFive;
                    break;
                case "Two":
                    serial.StopBits = StopBits.Two;
                    break;
                case "None":
                default:
                    serial.StopBits = StopBits.None;
                    break;
            }

            switch (parity)
            {
                case "Even":
                    serial.Parity = Parity.Even;
                    break;
                case "Odd":
                    serial.Parity = Parity.Odd;
                    break;
                case "Mark":
                    serial.Parity = Parity.Mark;
                    break;
                case "Space":
                    serial.Parity = Parity.Space;
                    break;
                case "None":
                default:
                    serial.Parity = Parity.None;
                    break;
            }


            serial.PortName = portname;
            serial.ReadBufferSize = 0x8000;//Default Buffer size is 0x1000
            // doReadLoop raises this to 500 ms. The 100 ms value applies only until the first read
            // loop runs.
            serial.ReadTimeout = 100; //milliseconds
            // The threshold only affects the DataReceived event, which is never subscribed to
            // here; reading is done by polling in doReadLoop. Mono does not implement it.
            try { serial.ReceivedBytesThreshold = 4096; } catch (NotImplementedException) { }
            // Code page 28591 is ISO-8859-1, which maps each byte from 0 to 255 to the character
            // with the same code, so bytes pass through unchanged in both directions.
            serial.Encoding = Encoding.GetEncoding(28591);//28591 - Western European (ISO) 

            serial.Handshake = Handshake.None;

            // Only an IOException leads to the pty path. Any other failure returns false.
            try
            {
                //open serial port
                serial.Open();
            }
            catch (IOException)
            {
                // A pseudo-terminal has no modem lines, so Mono's SerialPort refuses it: open the path itself.
                return openPty(portname);
            }
            catch (Exception)
            {
                //return false on error
                return false;
            }



            return true;
        }

        // Opened once and kept, as a read blocked on a closed stream would take the next answer. Two
        // streams, since Mono's FileStream writes its read-ahead back out when one stream does both.
        private bool openPty(string portname)
        {
            try
            {
                // Streams already open for the same path are reused. New streams and a new reader
                // thread are made only for a different path, or after the thread has cleared
                // ptyName.
                if (ptyName != portname)
                {
                    Stream input = new FileStream(portname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
                    ptyOut = new FileStream(portname, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
                    // Each pty gets its own collection, and the thread captures it as lines. The
                    // ptyLines == lines test then stops an old thread from clearing the name of a
                    // newer pty.
                    BlockingCollection<string> lines = ptyLines = new BlockingCollection<string>();
                    StreamReader reader = new StreamReader(input, serial.Encoding);
                    ptyName = portname;
                    new Thread(() =>
                    {
                        // ReadLine strips the line ending. The thread ends at end of stream or on
                        // any read error.
                        try { for (string l; (l = reader.ReadLine()) != null; ) lines.Add(l); }
                        catch (Exception) { }
                        if (ptyLines == lines) ptyName = null;   // the pty is gone: open it afresh next time
                    }) { IsBackground = true }.Start();
                }
                string stale;
                // Lines left over from earlier exchanges are drained, so the next read loop sees
                // only answers that come after this point.
                while (ptyLines.TryTake(out stale)) { }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    //process a line received, as delimited by \n
        private void processLine(string fromRS232, string device)
        {
            try
            {
                //remove any trailing \r\n and Z
                char[] charsToTrim = { '\n', '\r', 'Z' };
                // TrimEnd removes any trailing run of these characters. For example, "SR 3
                // 1.25\r\n" becomes "SR 3 1.25" and "OKZ" becomes "OK".
                String line = fromRS232.TrimEnd(charsToTrim);

                //tokenize the command string
                string[] args = line.Split(' ');

                int numArgs = args.Length;
                if (numArgs < 1)
                    return;   //ignore if no arguments

                String cmd = args[0];      //command always 1st
    
                switch (cmd)
                {
                    case "SR":    //SVC command issued
                        // SR needs two more tokens. If one is missing, the
                        // IndexOutOfRangeException is caught below and shown, and strStatus keeps
                        // its old value.
                        UpdateReadbackXML(device, args[1], args[2]);
                        break;
                    case "SM":
                        break;
                    case "DM1":
                        break;
                    case "DM2":
                        break;
                    case "DM3":
                        break;
                    case "DM4":
                        break;
                    case "error":
                    case "timeout":
                    case "OK":
                        break;  //not processed
                    default:
                        break;  //not processed
                }
                // Reached only when the switch completes without throwing.
                strStatus = cmd;
            }
            catch (Exception ex)
            {
                MessageBox.Show("processLine() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Runs on the caller's thread and blocks up to 500 ms for each read. A timeout or any
        /// error produces the line "timeout" or "error", which passes through processLine doing
        /// nothing and ends the loop. The flag is reset on entry, so an earlier Close does not stop
        /// a new loop. A stop set from elsewhere is seen only after the current read returns.
        /// </summary>
        public void doReadLoop(String device)
        {
            string serialBuffer = "";

            serial.ReadTimeout = 500;

            readStopRequested = false;
            while (!readStopRequested)
            {
                try
                {
                    if (serial.IsOpen)
                        serialBuffer = serial.ReadLine();   //strip off \n delimiter     
                    else if (!ptyLines.TryTake(out serialBuffer, serial.ReadTimeout))
                        throw new TimeoutException();
                }
                catch (TimeoutException)
                {
                    serialBuffer = "timeout";
                    readStopRequested = true;
                }
                catch (Exception)
                {
                    serialBuffer = "error";
                    readStopRequested = true;
                }

                // An empty line, such as a bare line ending, is skipped and the loop goes on
                // reading.
                if (serialBuffer != "")
                {
                    processLine(serialBuffer, device);      //this is all we care about

                    //stop read loop when OK received
                    if( serialBuffer.StartsWith("OK"))
                        readStopRequested = true;
                }
            
            }

        }
        //stop the serial thread
        private void stopSerialReadThread()
        {
            readStopRequested = true;
        }

        //Serial Read Thread method
        private bool serialReadThread(string port,  string speed , int dbits , string sbits , string parity )
        {
            // The speed string is parsed and the port opened. No reading starts here, because
            // doReadLoop is called separately.
            int baudrate;

            if (Int32.TryParse(speed, out baudrate) == false)
                return false;

            //attempt to open serial port
            if (openSerial(port, baudrate, dbits, sbits, parity) == false)
                return false;

            return true;
        }

        //convert a hex string to a float
        private static bool hexToFloat(string hexString, out float val)
        {
            val = 0;

            //convert hexstring to number
            int numericVal;
            try
            {
                numericVal = Int32.Parse(hexString, System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                return false;
            }

            //convert the int to a float
            byte[] intBytes = new byte[4];

            for (int i = 0; i < 4; i++)
            {
                intBytes[i] = (byte)(numericVal & 0xff);
                // The shift is arithmetic, so a negative value fills from the top. Only the low
                // byte is kept at each step, so all four bytes are still correct.
                numericVal = numericVal >> 8;
            }

            val = BitConverter.ToSingle(intBytes, 0);
            return true;
        }

        //send commands to the device
        public void sendToRS232(string cmd)
        {
            try
            {
                // On the pty path the command is encoded with the port's encoding and flushed at
                // once, so the device gets it without waiting for a buffer to fill.
                if (serial.IsOpen)
                    serial.Write(cmd);
                else
                {
                    byte[] bytes = serial.Encoding.GetBytes(cmd);
                    ptyOut.Write(bytes, 0, bytes.Length);
                    ptyOut.Flush();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Could not send command to ComPort (sendToRs232) "+ex.Message);
            }

        }

        //update readback vars and xml.
        //args is the command string split
        private void UpdateReadbackXML(string device, string readID, string readback)
        {
            try
            {
                // device must be a decimal integer. The readback index is rebased to readID minus
                // 16 plus device times 20. For example, device 1 with readID 17 gives 21, so the
                // ElementID is "4621". Device 0 with readID 19 gives 3, which is zero-padded to
                // "4603".
                int id = Int32.Parse(device);
                //create ElementID from new radix, assume decimal and 5 left 0 padding.
                readID = (Int32.Parse(readID) - 16 + id * 20).ToString();

                String elementID = "46";
                if (readID.Length == 1)
                    elementID = elementID + "0" + readID;
                else
                    elementID += readID;
                string elementIDPath = "//SelnotorElement[ElementID =\"" + elementID + "\"]";

                // If no element has this ID, elemxml is null, and the next member access throws
                // into the catch below.
                XmlNode elemxml = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(elementIDPath);
                string strValue = readback;
                double dbl;
                //Convert native to user for output.
                if (double.TryParse(readback, out dbl))
                    strValue = GlobalClass.NativeToUser(elementID, dbl).ToString();

                string elIOTypePath = "./IOType/AnalogIn/DisplayDecimals";
                string strDDecimals = elemxml.SelectSingleNode(elIOTypePath).InnerText;

                int iDDecimals = Convert.ToInt16(strDDecimals);
                // The format gets one zero per display decimal. For example, 3 decimals give
                // "{0:0.000}", so 1.23456 is written as "1.235". 0 decimals give "{0:0}".
                string strSigFigFormat = "{0:0";
                for (int i = 1; i <= iDDecimals; i++)
                {
                    strSigFigFormat += (i == 1) ? ".0" : "0";
                }
                strSigFigFormat += "}";

                elemxml.SelectSingleNode("./Value").InnerText = (string.Format(strSigFigFormat, Convert.ToDouble(strValue)));

                // Invoke blocks this thread until the handler has run on the dialog's UI thread.
                // The call is skipped once the dialog is disposed.
                if (!tuneDlg.IsDisposed)
                    //Must call invoke because updategloablesubtune modifies gui controls
                    tuneDlg.Invoke(new MethodInvoker(() => tuneDlg.OnSomeOneChangedGlobalTune(elementID)));
            }
            catch (Exception ex)
            {
                MessageBox.Show("UpdateReadbackXML() Error: " + ex.Message + "\n\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the device string unchanged. The Get* methods below build their ElementIDs from
        /// it.
        /// </summary>
        public string GetComID(string device)
        {
            try
            {
                return device;
            }
            catch
            {
                return "error GetComID";
            }
        }
        /// <summary>
        /// The configuration ElementID is "12" followed by the device and a digit: 0 is the port, 1
        /// the speed, 2 the parity, 3 the data bits and 4 the stop bits. For example, device "3"
        /// gives port ID "1230". A failed lookup returns an error string, or -1 for data bits,
        /// rather than throwing.
        /// </summary>
        public string GetCOMPort(string device)
        {
            try
            {
                String elementID = GetComID(device);
                String elementIDPath = "//SelnotorElement[ElementID =\"" + ("12" + elementID + "0") + "\"]";
                return GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(elementIDPath + "/Value").InnerText;
            }
            catch
            {
                return "error GetComPort";
            }
        }
        public string GetCOMSpeed(string device)
        {
            try
            {
                String elementID = GetComID(device);
                String elementIDPath = "//SelnotorElement[ElementID =\"" + ("12" + elementID + "1") + "\"]";
                return GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(elementIDPath + "/Value").InnerText;
            }
            catch
            {
                return "error GetCOMSpeed";
            }
        }
        public int GetDataBits(string device)
        {
            try
            {
                String elementID = GetComID(device);
                String elementIDPath = "//SelnotorElement[ElementID =\"" + ("12" + elementID + "3") + "\"]";
                return int.Parse(GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(elementIDPath + "/Value").InnerText);
            }
            catch
            {
                return -1;
            }
        }
        public string GetStopBits(string device)
        {
            try
            {
                String elementID = GetComID(device);
                String elementIDPath = "//SelnotorElement[ElementID =\"" + ("12" + elementID + "4") + "\"]";
                return GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(elementIDPath + "/Value").InnerText;
            }
            catch
            {
                return "error getStopBits";
            }
        }
        public string GetParity(string device)
        {
            try
            {
                String elementID = GetComID(device);
                String elementIDPath = "//SelnotorElement[ElementID =\"" + ("12" + elementID + "2") + "\"]";
                return GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode(elementIDPath + "/Value").InnerText;
            }
            catch
            {
                return "error GetParity";
            }
        }
    }
}
