/*
 * Wraps a serial port that always runs at 8 data bits, no parity and one stop bit, with the port
 * name and baud rate chosen by the caller. Open creates and opens the port and returns false with
 * ErrorString set instead of throwing. Incoming bytes are passed on through OnReceiveData, and
 * SendData writes byte arrays out. Dispose and the finalizer both go through Close, which unhooks
 * the handler and drops the port.
 */
using System;
using System.IO.Ports;

using Common.Logging;

namespace BrimstoneCore.Messaging
{
    internal class NiosLinkSerial : IDisposable
    {
        public delegate void ReceiveData(object sender, byte[] data, int length);
        private SerialPort m_SerialPort;

        private string m_CommPort = "COM1";
        private int m_BaudRate = 115200;
        private Parity m_Parity = Parity.None;
        private StopBits m_StopBits = StopBits.One;
        private int m_DataBits = 8;
        /// <summary>
        /// Holds text only after Open fails, and Open clears it at the start of each attempt.
        /// </summary>
        private string m_stErrorString = "";

        public event ReceiveData OnReceiveData;

        public string ErrorString
        {
            get { return m_stErrorString; }
        }

        /// <summary>
        /// Parity, stop bits and data bits keep their field defaults.
        /// </summary>
        public NiosLinkSerial(string commport, int baudrate)
        {
            m_CommPort = commport;
            m_BaudRate = baudrate;
        }

        ~NiosLinkSerial()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            Close();
        }

        public bool Open()
        {
            bool blRet = false;

            try
            {
                m_stErrorString = "";
                m_SerialPort = new SerialPort(m_CommPort, m_BaudRate, m_Parity, m_DataBits, m_StopBits);
                // 4096 * 8 gives a 32768-byte receive buffer.
                m_SerialPort.ReadBufferSize = 4096 * 8;
                m_SerialPort.Open();
                if (m_SerialPort.IsOpen)
                {
                    // Bytes that were buffered before opening are dropped, so the first event
                    // carries only new data.
                    m_SerialPort.DiscardInBuffer();
                    m_SerialPort.Handshake = Handshake.None;
                    // On any caught failure m_SerialPort is left null, so IsOpen and SendData
                    // treat the link as closed.
                    m_SerialPort.DataReceived += new SerialDataReceivedEventHandler(DataReceived);
                    blRet = true;
                }
            }
            catch (ArgumentException e)
            {
                m_SerialPort = null;
                m_stErrorString = e.ToString();
            }
            catch (System.IO.IOException e)
            {
                m_SerialPort = null;
                m_stErrorString = e.Message;
            }
            catch (UnauthorizedAccessException uaex)
            {
                m_SerialPort = null;
                m_stErrorString = uaex.Message;
            }
            return blRet;
        }

        public void Close()
        {
            if (m_SerialPort != null)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method.
                m_SerialPort.DataReceived -= new SerialDataReceivedEventHandler(DataReceived);
                m_SerialPort.Close();
                m_SerialPort = null;
            }
        }

        private void DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Copying the field to a local keeps a Close that runs at the same time from nulling
            // the port between the check and the read.
            SerialPort port = m_SerialPort;
            if (port == null)
            {
                return;
            }
            int byteCount = port.BytesToRead;
            byte[] data = new byte[byteCount];

            // Read can return fewer bytes than requested, so its return value is passed on as the
            // length. For example, if 10 bytes are reported and 7 are read, the length is 7 and
            // the array ends with 3 unused bytes.
            byteCount = port.Read(data, /* offset */ 0, byteCount);
            if (byteCount > 0 && OnReceiveData != null)
            {
                OnReceiveData(this, data, byteCount);
            }
        }

        /// <summary>
        /// Does nothing when the port is closed or data is null, and write errors are logged
        /// instead of thrown.
        /// </summary>
        public void SendData(byte[] data)
        {
            if (m_SerialPort != null && data != null)
            {
                try
                {
                    m_SerialPort.Write(data, 0, data.Length);
                }
                catch (ArgumentException e)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, e.Message);
                }
                catch (InvalidOperationException e)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, e.Message);
                }
                catch (TimeoutException e)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, e.Message);
                }
            }
        }

        public bool IsOpen
        {
            get { return m_SerialPort != null && m_SerialPort.IsOpen; }
        }
    }
}
