using System;
using System.Text;
using Common.Logging;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// Real serial port class that is derived from the serial port driver
    /// </summary>
    public class NiosSerialPortReal : NiosSerialPortBase
    {
        #region Data Members

        /// <summary>
        /// The driver for the real RS232 serial port
        /// </summary>
        private System.IO.Ports.SerialPort m_SerialPort = null;

        #endregion // Data Members

        #region C'tors & D'tors

        /// <summary>
        /// Default constructor for the real serial port class.
        /// </summary>
        /// <param name="serialPort">The serial port driver to use</param>
        public NiosSerialPortReal(System.IO.Ports.SerialPort serialPort, bool synchronous)
            : base(synchronous)
        {
            // A null driver is allowed; no data is then received and every send returns false.
            m_SerialPort = serialPort;
            if (m_SerialPort != null)
            {
                // System.IO.Ports raises DataReceived on one of its own threads, not on the thread
                // that created this object.
                m_SerialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(ReceiveSerialData);
            } // if
        } // NiosSerialPortReal()


        /// <summary>
        /// Destructor
        /// </summary>
        ~NiosSerialPortReal()
        {
            Dispose(false);
        } // ~NiosSerialPortReal()

        #endregion // C'tors & D'tors

        #region Private Methods
        /// <summary>
        /// Function is called when the serial port has data.
        /// </summary>
        /// <param name="sender">The serial port class that has received the data</param>
        /// <param name="e">The arguments reporting what happened on the serial port</param>
        private void ReceiveSerialData(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            if (m_SerialPort != null)
            {
                // get bytes off serial port
                int bytes = m_SerialPort.BytesToRead;
                // Read may return fewer bytes than BytesToRead reported, so only nBytesRead bytes
                // are passed on.
                byte[] serialData = new byte[bytes];
                int nBytesRead = m_SerialPort.Read(serialData, 0, bytes);

                ReceiveData(serialData, nBytesRead);
            } // if (m_SerialPort != null)
        } // ReceiveSerialData()
        #endregion

        #region Public Methods

        #region Methods which override base class

        /// <summary>
        /// Sends bytes to the device.  Retries when the network is reconnected.
        /// </summary>
        /// <param name="data">The bytes that will be sent to the device.</param>
        /// <returns></returns>
        public override bool SendBytes(byte[] data)
        {
            bool result = false;

            // The payload is logged as ASCII before the port is checked, so sends that are refused
            // get logged too; null data logs as empty.
            string strData = "Sent: " + (data != null ? System.Text.Encoding.ASCII.GetString(data) : string.Empty);
            EngineeringLog.LogEvent(Common.Logging.LogManager.Severity.Debug, strData);

            if ((m_SerialPort != null) && (data != null) && m_SerialPort.IsOpen)
            {
                // A Write failure from bad arguments, a closed port or a write timeout is logged
                // and becomes a false return instead of an exception.
                try
                {
                    m_SerialPort.Write(data, 0, data.Length);
                    result = true;
                }
                catch (ArgumentException e)
                {
                    EngineeringLog.LogEvent(Common.Logging.LogManager.Severity.Error, e.Message);
                }
                catch (InvalidOperationException e)
                {
                    EngineeringLog.LogEvent(Common.Logging.LogManager.Severity.Error, e.Message);
                }
                catch (TimeoutException e)
                {
                    EngineeringLog.LogEvent(Common.Logging.LogManager.Severity.Error, e.Message);
                }
            } // if
            
            else
            {    
                EngineeringLog.logd("not sending bytes, port closed, null, or null data");
            }
          
            return result;
        } // SendBytes()
        
        #endregion
        
        /// <summary>
        /// Sends bytes to the device.  Retries when the network is reconnected.
        /// </summary>
        /// <param name="data">The bytes that will be sent to the device.</param>
        /// <returns></returns>
        public override bool SendBytes(byte[] data, bool retry)
        {
            return SendBytes(data); // retry doesn't matter for this serial port class, it never drops a message
        } // SendBytes()

        /// <summary>
        /// Frees memory that NiosSerialPortReal occupies.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The handler is removed before Close so no receive callback reaches a nulled port.
            // The null check makes a second Dispose do nothing.
            if (m_SerialPort != null)
            {
                m_SerialPort.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(ReceiveSerialData);
                m_SerialPort.Close();
                m_SerialPort = null;
            } // if

            base.Dispose(disposing);
        }

        public override int FlushReceiveBuffer()
        {
            // ReadExisting takes what is buffered and DiscardInBuffer drops anything left in the
            // driver. The count is in characters of the port's Encoding, not bytes. Bytes already
            // moved to the synchronous receive buffer are dropped as well.
            lock (m_ReceiveLock)
            {
                ReceiveBufferAvailable = 0;
            }
            if ((m_SerialPort == null) || !m_SerialPort.IsOpen)
            {
                return 0;
            } // if
            string flushed = m_SerialPort.ReadExisting();
            m_SerialPort.DiscardInBuffer();
            return flushed.Length;
        }// FlushReceiveBuffer()

        #endregion // Public Methods
    } // class NiosSerialPortReal
}
