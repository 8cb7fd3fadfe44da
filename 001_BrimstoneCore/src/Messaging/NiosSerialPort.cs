using System.IO.Ports;
using BrimstoneCore.Encoders;

using Common;
using Common.Logging;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// A serial port to pass messages from the NiosCommunication object
    /// to the associated software object.
    /// </summary>
    public class NiosSerialPort : NiosSerialPortBase
    {
        #region Data Members

        /// <summary>
        /// The valid serial port types on the Merlin.
        /// </summary>
        public enum SerialPortType
        {
             /// <summary>
             /// These values are sent as the one-byte ObjectKey in SendBytes, so each must stay
             /// within 0 to 255.
             /// </summary>
             None            = 0,      // no serial port
             BallastSerial   = 100,    // the ballast pcb serial port
             RouterSerial    = 101,    // the router pcb serial port
             ThreeDPortSerial    = 102,    // the 3dport pcb serial port
             FaceplateSerial = 103,    // the faceplate pcb serial port
             TISerial        = 104,    // the ir transmitter serial port
             EVBSerial       = 105     // the EVB serial port
         }

        /// <summary>
        /// The communication object that handles Ethernet messages.  This class
        /// is a 'message converter' between serial messages and Ethernet
        /// messages.
        /// </summary>
        private NiosCommunication m_NiosCommunication = null;

        /// <summary>
        /// Default to ballast serial port.
        /// </summary>
        private SerialPortType m_SerialPortType = SerialPortType.BallastSerial;

        #endregion // Data Members

        #region C'tors & D'tors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="communication">NiosCommunication object to handle getting and setting KLV bytes.</param>
        /// <param name="portType">SerialPortType</param>
        /// <param name="synchronous">bool</param>
        public NiosSerialPort(NiosCommunication communication,
                              SerialPortType portType,
                              bool synchronous)
            : base(synchronous)
        {
            // A null communication object is accepted. The port then never receives data and
            // SendBytes always returns false.
            m_NiosCommunication = communication;
            m_SerialPortType = portType;
            
            if (m_NiosCommunication != null)
            {
                // Each port type listens to exactly one board event, and None subscribes to
                // nothing. Dispose repeats this switch to unsubscribe, so both lists must change
                // together.
                switch(m_SerialPortType)
                {
                    case SerialPortType.None:
                        break;
                    case SerialPortType.BallastSerial:
                        m_NiosCommunication.OnBallastData += new NiosCommunication.BallastData(ReceiveKlvData);
                        break;
                    case SerialPortType.RouterSerial:
                        m_NiosCommunication.OnRouterData += new NiosCommunication.RouterData(ReceiveKlvData);
                        break;
                    case SerialPortType.ThreeDPortSerial:
                        m_NiosCommunication.OnThreeDPortData += new NiosCommunication.ThreeDPortData(ReceiveKlvData);
                        break;
                    case SerialPortType.FaceplateSerial:
                        m_NiosCommunication.OnFaceplateSerialData += new NiosCommunication.FaceplateSerialData(ReceiveKlvData);
                        break;
                    case SerialPortType.TISerial:
                        m_NiosCommunication.OnTISerialData += new NiosCommunication.TISerialData(ReceiveKlvData);
                        break;
                    case SerialPortType.EVBSerial:
                        m_NiosCommunication.OnEVBSerialData += new NiosCommunication.EVBSerialData(ReceiveKlvData);
                        break;
                }
            }
        }


        /// <summary>
        /// Destructor
        /// </summary>
        ~NiosSerialPort()
        {
            // While the handler is subscribed, the communication object's event references this
            // port, so this finalizer cannot run before that object itself is unreachable.
            Dispose(false);
        }

        #endregion // C'tors & D'tors

        #region Public Methods

        /// <summary>
        /// Event handler for messages coming from the serial port on the NIOS card.
        /// This function receives the serial data, strips the KLV wrapper and passes
        /// the serial bytes on to the ProjectorInterface
        /// </summary>
        /// <param name="msg"></param>
        private void ReceiveKlvData(object sender, KlvMessage msg)
        {
            // Only Update messages carry received serial bytes; any other command from the same
            // board is ignored.
            if (msg.Command == KlvMessageCommandId.Update)
            {
                // Pass the serial bytes to the ReceiveData function
                byte[] bytes = msg.GetProperty(0);
                // Property 0 holds the raw payload, the same slot SendBytes fills on the way out.
                ReceiveData(bytes, bytes.Length);
            }
        }

        /// <summary>
        /// Send bytes to the destination - the POWERLINK PCBs for the base implementation
        /// of this class.  Retries messages sent once the network is reconnected.
        /// </summary>
        /// <param name="data"></param>
        public override bool SendBytes(byte[] data)
        {
            return SendBytes(data, true);
        }

        /// <summary>
        /// Returns false without sending when there is no communication object; otherwise returns
        /// whatever SendMsg reports.
        /// </summary>
        public override bool SendBytes(byte[] data, bool retry)
        {
            bool success = false;
            if (m_NiosCommunication != null)
            {
                KlvMessage txMsg = new KlvMessage();

                // index is being used to pass what serialport we are communicating with.
                txMsg.ObjectKey = (byte)m_SerialPortType;   // object key is serial port for these messages
                txMsg.Command = KlvMessageCommandId.Set;                        // this serial port communication needs a mechanism that delivers the message,
                                                                                // the delivery utilized by the get parameter message works well

                txMsg.SetProperty(0, data);                                     // property 0 is the data

                // send the message to the PCBs (Eventually the 3DPort PCB for D4K)
                
                success = m_NiosCommunication.SendMsg(txMsg, retry);
            }

            // returning success all of the time is generating a LOT of spew when told to retry a PCB command.  Only return sucess if we are sending.
            return success;
        }
        
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // remove event handler
            if (m_NiosCommunication != null)
            {
                // A freshly built delegate removes the original one, because delegates compare
                // equal by target and method.
                switch(m_SerialPortType)
                {
                    case SerialPortType.None:
                        break;
                    case SerialPortType.BallastSerial:
                        m_NiosCommunication.OnBallastData -= new NiosCommunication.BallastData(ReceiveKlvData);
                        break;
                    case SerialPortType.RouterSerial:
                        m_NiosCommunication.OnRouterData -= new NiosCommunication.RouterData(ReceiveKlvData);
                        break;
                    case SerialPortType.ThreeDPortSerial:
                        m_NiosCommunication.OnThreeDPortData -= new NiosCommunication.ThreeDPortData(ReceiveKlvData);
                        break;
                    case SerialPortType.FaceplateSerial:
                        m_NiosCommunication.OnFaceplateSerialData -= new NiosCommunication.FaceplateSerialData(ReceiveKlvData);
                        break;
                    case SerialPortType.TISerial:
                        m_NiosCommunication.OnTISerialData -= new NiosCommunication.TISerialData(ReceiveKlvData);
                        break;
                    case SerialPortType.EVBSerial:
                        m_NiosCommunication.OnEVBSerialData -= new NiosCommunication.EVBSerialData(ReceiveKlvData);
                        break;
                }
            }
        }


        /// <summary>
        /// Discards the data received by the serial port.
        /// </summary>
        public override int FlushReceiveBuffer()
        {
            // Returns the count that Discard reports for this port type, or 0 when there is no
            // communication object. Bytes already moved to the synchronous receive buffer are
            // dropped as well.
            lock (m_ReceiveLock)
            {
                ReceiveBufferAvailable = 0;
            }
            if (m_NiosCommunication == null)
            {
                return 0;
            }
            return m_NiosCommunication.Discard(m_SerialPortType);
        }
        #endregion // Public Methods
    }
}
