/*
 * Decodes messages coming from the NIOS device, hands each one to subscribers, and sends it ping
 * requests. ProcessingIncomingMessage, the override of the base processing step, drains
 * m_IncomingMsgQueue under a lock and counts messages per pack key. It then switches on each key
 * and raises the matching public event, sometimes wrapping the message in a decoder first.
 * Handlers run synchronously on the draining thread, so a slow handler delays every message queued
 * behind it, and passes lasting a second or more are logged with per-pack counts. NegotiateState
 * is a plain integer property meant to hold one of the Negotiate constants, starting
 * uninitialized.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

using Common.Logging;
using BrimstoneCore.Decoders;


namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// This class contains flags and methods associated with messages
    /// exchanged between IPC and NIOS MCU
    /// </summary>
    public class NiosCommunication : BaseDeviceCommunication
    {
        #region NegotiateState Enum
        /// <summary>
        /// Negotiation states kept as int constants rather than an enum, so the int NegotiateState
        /// property will accept any value, not only these six.
        /// </summary>
        public const int NegotiateUninitialized = 0;
        public const int NegotiateRunning = 1;
        public const int NegotiateComplete = 2;
        public const int NegotiateCompleteMismatch = 3;
        public const int NegotiateCompleteMatch = 4;
        public const int NegotiateCompleteCommError = 5;
        #endregion

        /// <summary>
        /// Counts EVB serial buffer messages that reached a subscriber; it is only incremented when
        /// OnEVBSerialData has a handler attached at the time the message is drained.
        /// </summary>
        private int m_evbRecieveCount;

        #region R/W properties
        /// <summary>
        /// Gets or sets the value of NegotiateState
        /// </summary>
        /// <value>A NegotiateState status value</value>
        public int NegotiateState { get; set; }
        #endregion


        #region Constructor
        /// <summary>
        /// Serial port settings and both the primary and alternate IP endpoints are passed through
        /// to the base class unchanged.
        /// </summary>
        public NiosCommunication(string port, int baudrate,
            string IpAddr, int IpPort, string AlternateIpAddr, int AlternateIpPort) :
            base(port, baudrate, IpAddr, IpPort, AlternateIpAddr, AlternateIpPort)
        {
            // Label the base class puts on its log text for this device.
            m_DeviceLogText = "NIOS";
            // Starts at NegotiateUninitialized (0); nothing else in this class changes it, so any
            // later state has to come from callers through the setter.
            NegotiateState = NegotiateUninitialized;
        }
        #endregion

        #region Send KLV Messages From IPC To NIOS

        /// <summary>
        /// Send ping message to NIOS
        /// </summary>
        protected override void SendPingCommand()
        {
            // Create a ping message with pack 0
            KlvMessage pingMsg = new KlvMessage();
            // A ping is a Get on the ping pack with key 0 set to the int 0; the device's reply is
            // handled in the PACK_NIOS_PING case of ProcessingIncomingMessage, which reports the
            // size of property 0.
            pingMsg.ObjectKey = (int)NiosMessages.PACK_NIOS_PING;
            pingMsg.Command = KlvMessageCommandId.Get;
            pingMsg.SetInt32(0, 0);

            // Send the ping message
            SendMsg(pingMsg);
        }
        #endregion

        #region Receive KLV Messages From NIOS
        /// <summary>
        /// Decode received data and distribute messages
        /// </summary>
        protected override void ProcessingIncomingMessage()
        {
            // Maps pack key to the number of messages seen during this call, and is only read by
            // the slow-loop log at the end; for example three ballast data messages and one ping
            // give two entries, with counts 3 and 1.
            IDictionary<int, int> summaryList = new Dictionary<int, int>();
            // msg is reset on every pass, so garbageCnt counts the passes where the locked dequeue
            // found the queue already empty.
            KlvMessage msg = null;
            // Start of the whole drain, compared against the clock once the queue is empty.
            DateTime startTime = DateTime.Now;
            DateTime startTimeMessage;
            int garbageCnt = 0;
            bool anyAck = true;
            // Snapshot taken on entry; messages enqueued while draining are processed in the same
            // call, so the per-pack counts in the summary can add up to more than this number.
            int totalMessageCount = m_IncomingMsgQueue.Count;

            // The count read outside the lock is only a hint; the loop keeps going until it sees
            // the queue empty.
            while (m_IncomingMsgQueue.Count > 0)
            {
                // The per-message timer starts before the lock is taken, so time spent waiting for
                // the lock counts toward the one-second threshold.
                startTimeMessage = DateTime.Now;
                // Every pass clears the base class's ping counter, so incoming traffic of any pack
                // type, or even an empty pass, counts as activity.
                m_ConnectionPingCount = 0;
                msg = null;
                lock (m_IncomingMsgQueue)
                {
                    // The recheck under the lock keeps Dequeue from running on a queue that
                    // another thread emptied after the outer check.
                    if (m_IncomingMsgQueue.Count > 0)
                        msg = m_IncomingMsgQueue.Dequeue();
                }
                if (msg != null)
                {
                    //
                    // summarize how many of each pack for reporting later
                    //
                    if (summaryList.ContainsKey((int)msg.ObjectKey))
                    {
                        // Counting happens before the switch, so keys with no case and the
                        // inactive packs still appear in the summary.
                        int cnt = summaryList[(int)msg.ObjectKey];
                        cnt++;
                        summaryList[(int)msg.ObjectKey] = cnt;
                    }
                    else
                        summaryList.Add((int)msg.ObjectKey, 1);

                    anyAck = true;
                    // Each case raises its event only when something is subscribed; with no
                    // subscribers the message is dropped after being counted, and keys that match
                    // no case fall out of the switch silently.
                    switch ((NiosMessages)msg.ObjectKey)
                    {
                        case NiosMessages.PACK_NIOS_DIAGNOSTIC:
                            // NIOS diagnostic result
                            if (OnNiosDiagnostic != null)
                                OnNiosDiagnostic(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_BALLAST_DATA:
                            // This is the ballast control read status
                            if (OnBallastData != null)
                                OnBallastData(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_BALLAST_CONTROL:
                            // This is the ballast control write status
                            if (OnNiosBallastControl != null)
                                OnNiosBallastControl(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_ROUTER_DATA:
                            // This is the router data
                            if (OnRouterData != null)
                                OnRouterData(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_3D_PORT_DATA:
                            // This is the 3D port data
                            if (OnThreeDPortData != null)
                                OnThreeDPortData(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_FACEPLATE_SERIAL_BUFFER:
                            // This is the faceplate serial port data
                            if (OnFaceplateSerialData != null)
                                OnFaceplateSerialData(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_TI_SERIAL_BUFFER:
                            // This is the TI serial port data
                            if (OnTISerialData != null)
                                OnTISerialData(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_EVB_SERIAL_BUFFER:
                            // This is the EVB serial port data
                            if (OnEVBSerialData != null)
                            {
                                // Incremented only alongside a delivery, so messages arriving with
                                // no subscriber are not counted.
                                m_evbRecieveCount++;
                                OnEVBSerialData(this, msg);
                            }   
                            break;

                        case NiosMessages.PACK_NIOS_VERSION_STRING:
                            // This is the SVN version string
                            if (OnVersionData != null)
                                OnVersionData(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_REGISTER_VALUE:
                            // Only Get and Update replies on the register pack are used; a message
                            // with any other command id is counted but raises nothing.
                            if ((msg.Command == KlvMessageCommandId.Get) || (msg.Command == KlvMessageCommandId.Update))
                            {                                
                                // Only the first key is used, as the register identifier, with its
                                // value read as UInt32; for keys {5, 9} the event gets key 5 and
                                // the value stored under 5, key 9 is ignored, and a message with
                                // no keys raises nothing.
                                int[] messageKeys = msg.GetMessageKeys();
                                if (messageKeys.Length > 0)
                                {
                                    UInt32 register = msg.GetUInt32(messageKeys[0]);
                                    if (OnRegisterData != null)
                                        OnRegisterData(this, (int)messageKeys[0], register);
                                }
                            }
                            break;

                        case NiosMessages.PACK_NIOS_POWER_CONTROL:
                            // Power control forwards the raw message, filtered by the same
                            // Get/Update rule as the register pack.
                            if ((msg.Command == KlvMessageCommandId.Get) || (msg.Command == KlvMessageCommandId.Update))
                            {                                
                                if (OnPowerData != null)
                                    OnPowerData(this, msg);
                            }
                            break;

                        case NiosMessages.PACK_NIOS_TI_CONTROL:
                            // OID 123
                            if ((msg.Command == KlvMessageCommandId.Get) || (msg.Command == KlvMessageCommandId.Update))
                            {
                                // Decode the response 
                                NiosTIControlDecoder tiControlDecoder = new NiosTIControlDecoder(msg);

                                // The decoder is built before the subscriber check, so decoding
                                // runs even when no handler is attached; the same order holds for
                                // the status, skin LED and faceplate LED cases below.
                                if (OnTIData != null)
                                    OnTIData(this, tiControlDecoder);
                            }
                            break;

                        case NiosMessages.PACK_NIOS_STATUS_CONTROL:
                            // OID 122
                            if ((msg.Command == KlvMessageCommandId.Get) || (msg.Command == KlvMessageCommandId.Update))
                            {
                                // Decode the response 
                                NiosStatusControlDecoder statusControlDecoder = new NiosStatusControlDecoder(msg);
                          
                                if (OnStatusData != null)
                                    OnStatusData(this, statusControlDecoder);
                            }
                            break;

                        case NiosMessages.PACK_NIOS_SKIN_LED_CONTROL:
                            // OID 126
                            if ((msg.Command == KlvMessageCommandId.Get) || (msg.Command == KlvMessageCommandId.Update))
                            {
                                // Decode the response 
                                NiosSkinLEDControlDecoder skinLEDControlDecoder = new NiosSkinLEDControlDecoder(msg);
                                if (OnSkinLEDData != null)
                                    OnSkinLEDData(this, skinLEDControlDecoder);
                            }
                            break;

                        case NiosMessages.PACK_NIOS_FACEPLATE_LED_CONTROL:
                            // OID 125
                            if ((msg.Command == KlvMessageCommandId.Get) || (msg.Command == KlvMessageCommandId.Update))
                            {
                                // Decode the response 
                                NiosFaceplateLEDControlDecoder faceplateLEDControlDecoder = new NiosFaceplateLEDControlDecoder(msg);
                                   
                                if (OnFaceplateLEDData != null)
                                    OnFaceplateLEDData(this, faceplateLEDControlDecoder);
                            }
                            break;

                        case NiosMessages.PACK_NIOS_SCCI_CONTROL:
                            // OID 124
                            if ((msg.Command == KlvMessageCommandId.Get) || (msg.Command == KlvMessageCommandId.Update))
                            {
                                // As with the other decoded packs, the SCCI decoder is created
                                // before checking for subscribers.
                                NiosSCCIControlDecoder sCCIControlDecoder = new NiosSCCIControlDecoder(msg);

                                // Tag the thread data with the message origin while the handlers run
                                if (OnSCCIData != null)
                                {
                                    // Stores "SCCI" in the named slot c_threadOrigin of the
                                    // current thread; because handlers run synchronously here,
                                    // they and anything they call can read the slot with
                                    // Thread.GetData to learn where the call came from.
                                    System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot(c_threadOrigin), "SCCI");

                                    OnSCCIData(this, sCCIControlDecoder);
                                    // Resets the slot to empty once the handlers return, so later
                                    // work on this thread does not see a stale origin.
                                    System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot(c_threadOrigin), string.Empty);
                                }
                            }
                            break;

                        case NiosMessages.PACK_NIOS_MANAGE_DATASTORE:
                            // OID 152 manage datastore
                            if (OnFlashData != null)
                                OnFlashData(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_MANAGE_EEPROM:
                            // OID 151 EEPROM 
                            if (OnEEPROMData != null)
                                OnEEPROMData(this, msg);
                            break;

                        //
                        // Upgrade backup request
                        //
                        case NiosMessages.PACK_NIOS_UPGRADE_BACKUP:
                            if (OnDatastoreBackup != null)
                                OnDatastoreBackup(this, msg);
                            break;

                        //
                        // Upgrade LVDS Control
                        //
                        case NiosMessages.PACK_NIOS_LVDS_UPGRADE_CONTROL:
                            if (OnLVDSControl != null)
                                OnLVDSControl(this, msg);
                            break;

                        //
                        // VI Control
                        //
                        case NiosMessages.PACK_NIOS_VI_CONTROL:
                            if (OnVIControl != null)
                                OnVIControl(this, msg);
                            break;

                        //
                        // I2C Control
                        //
                        case NiosMessages.PACK_NIOS_I2C_CONTROL:
                            if (OnI2CControl != null)
                                OnI2CControl(this, msg);
                            break;

                        //
                        // Memory Control
                        //
                        case NiosMessages.PACK_NIOS_MEM_CONTROL:
                            if (OnMemControl != null)
                                OnMemControl(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_CONFIG:
                            // OID 131 Nios configuration file
                            if (OnNiosConfig != null)
                                OnNiosConfig(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_UPGRADE_FILE:
                            // OID 155 upgrade file
                            if (OnNiosLogFile != null)
                                OnNiosLogFile(this, new NiosLogFileDecoder(msg));
                            break;

                        case NiosMessages.PACK_NIOS_UPGRADE_IPC_DATA:
                            // This is the ipc upgrade receive buffer
                            OnUpgradeData(msg);
                            break;

                        case NiosMessages.PACK_NIOS_UPGRADE_ROUTER_DATA:
                            // This is the router upgrade progress receive buffer
                            if (OnRouterUpgradeData != null)
                                OnRouterUpgradeData(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_PING:
                            // A ping reply goes to the console, not the engineering log, reporting
                            // only the length of property 0.
                            System.Console.WriteLine("Ping received: " +
                                msg.GetProperty(0).Length + " bytes");
                            break;

                        //
                        // Remote Logging
                        //
                        case NiosMessages.PACK_NIOS_REMOTE_LOG:
                            if (OnRemoteLog != null)
                                OnRemoteLog(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_GPIO_CONTROL:
                            // OID 127 GPIO Control
                            if (OnReceiveGpioData != null)
                            {
                                // The GPIO tag is set before the decoder is constructed, so
                                // decoding also runs with "GPIO" in the thread slot, which is
                                // cleared again after the handlers return.
                                System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot(c_threadOrigin), "GPIO");
                                NiosGPIOControlDecoder GpioControlDecoder = new NiosGPIOControlDecoder(msg);
                                
                                OnReceiveGpioData(this, GpioControlDecoder);
                                System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot(c_threadOrigin), string.Empty);
                            }
                            break;

                        case NiosMessages.PACK_NIOS_PROJECTOR_IMAGE_CONTROL:
                            // OID 128 Projector Image Control
                            if (OnProjectorImageData != null)
                                OnProjectorImageData(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_HARDWARE_INFO:
                            // OID 120 Hardware info
                            if (OnHardwareInfoData != null)
                                OnHardwareInfoData(this, msg);
                            break;

                        case NiosMessages.PACK_NIOS_OPTION_CARD:
                            // OID 135 Option card
                            if (OnOptionCardData != null)
                                OnOptionCardData(this, msg);
                            break;
                        #region Inactive
                        // Known packs with no handling: they are dequeued and counted in the
                        // summary but otherwise dropped; handling one means adding an event and
                        // raising it here.
                        case NiosMessages.PACK_NIOS_TYPE_SETTINGS:
                            break;
                        case NiosMessages.PACK_NIOS_CODE_COVERAGE:
                            break;
                        case NiosMessages.PACK_NIOS_SET_SN:
                            break;
                        case NiosMessages.PACK_NIOS_CONTRAST:
                            break;
                        case NiosMessages.PACK_NIOS_ALIGNMENT:
                            break;
                        case NiosMessages.PACK_NIOS_CONTRAST_RESULTS:
                            break;
                        case NiosMessages.PACK_NIOS_ALIGNMENT_RESULTS:
                            break;
                        case NiosMessages.PACK_NIOS_ALIGNMENT_ACTION:
                            break;
                        case NiosMessages.PACK_NIOS_FAILURE_CLEAR:
                            break;
                        case NiosMessages.PACK_BALLAST_INIT_CHECK:
                            break;
                        case NiosMessages.PACK_SMPTE_COUNT:
                            break;
                        case NiosMessages.PACK_FAN_PWM:
                            break;
                        case NiosMessages.PACK_FAN_TIME:
                            break;
                        case NiosMessages.PACK_NIOS_2D_3D:
                            break;
                        case NiosMessages.PACK_NIOS_3D_RC:
                            break;
                        case NiosMessages.PACK_NIOS_3D_OC:
                            break;
                        case NiosMessages.PACK_NIOS_3D_IDENT_VER:
                            break;
                        case NiosMessages.PACK_NIOS_3D_RESET:
                            break;
                        case NiosMessages.PACK_NIOS_KEY_MISMATCH:
                            break;
                        case NiosMessages.PACK_NIOS_3D_OFS:
                            break;
                            #endregion
                    }


                    //
                    // Check to see if we need to log the execution time of this message
                    //
                    if (anyAck)
                    {
                        // Measures the whole pass for this message, including lock wait, decoding
                        // and every synchronous handler.
                        TimeSpan ts = DateTime.Now - startTimeMessage;
                        // Messages that took a second or more are reported.
                        if (ts.TotalSeconds >= 1)
                            EngineeringLog.LogEvent(LogManager.Severity.Event, "ProcessingIncomingMessage NIOS msg Time" + ts.Seconds + " " + msg.ToString());
                    }
                }
                else
                    garbageCnt++;
            }
            //
            // Check to see if we need to log the execution time of this full loop
            //
            if (anyAck)
            {
                TimeSpan ts = DateTime.Now - startTime;
                // The same rule applies to the whole loop. For example, 2.4 s spent draining the
                // queue logs "Total Time2", followed by one "OIDkey, Count: n" line for each pack
                // seen.
                if (ts.TotalSeconds >= 1)
                {
                    StringBuilder builder = new StringBuilder();
                    // Line format is "Total Time<s> <entry snapshot> Garbage: <n> <remaining>";
                    // the queue count is read again after the loop ended, so messages that arrived
                    // after the last empty check show up as a nonzero remainder.
                    builder.Append("ProcessingIncomingMessage NIOS Total Time" + ts.Seconds + " " + totalMessageCount +
                        " Garbage: " + garbageCnt + " " + m_IncomingMsgQueue.Count + "\n");
                    // One line per pack key in dictionary enumeration order, each with the count
                    // gathered before the switch.
                    foreach (KeyValuePair<int, int> pair in summaryList)
                    {
                        builder.Append("OID" + pair.Key + ", Count: " + pair.Value + "\n");
                    }
                    EngineeringLog.LogEvent(LogManager.Severity.Event, builder.ToString());
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Every event below is raised synchronously on the draining thread from
        /// ProcessingIncomingMessage, and there is no try/catch there, so an exception from a
        /// handler leaves the drain loop and skips the messages still queued.
        /// </summary>
        public delegate void NiosDiagnostic(Object sender, KlvMessage msg);
        public event NiosDiagnostic OnNiosDiagnostic;

        public delegate void BallastData(Object sender, KlvMessage msg);
        public event BallastData OnBallastData;

        public delegate void NiosBallastControl(Object sender, KlvMessage msg);
        public event NiosBallastControl OnNiosBallastControl;

        public delegate void RouterData(Object sender, KlvMessage msg);
        public event RouterData OnRouterData;

        /// <summary>
        /// Carries the router upgrade progress buffer as the raw KlvMessage.
        /// </summary>
        public delegate void RouterUpgradeData(object sender, KlvMessage msg);
        public event RouterUpgradeData OnRouterUpgradeData;

        public delegate void ThreeDPortData(Object sender, KlvMessage msg);
        public event ThreeDPortData OnThreeDPortData;

        public delegate void VersionData(Object sender, KlvMessage msg);
        public event VersionData OnVersionData;

        public delegate void FaceplateSerialData(Object sender, KlvMessage msg);
        public event FaceplateSerialData OnFaceplateSerialData;

        public delegate void TISerialData(Object sender, KlvMessage msg);
        public event TISerialData OnTISerialData;

        public delegate void EVBSerialData(Object sender, KlvMessage msg);
        public event EVBSerialData OnEVBSerialData;

        /// <summary>
        /// Unlike the other events, register data arrives already extracted: the first message key
        /// and its UInt32 value rather than the message itself.
        /// </summary>
        public delegate void RegisterData(Object sender, int key, UInt32 value);
        public event RegisterData OnRegisterData;

        public delegate void FlashData(Object sender, KlvMessage msg);
        public event FlashData OnFlashData;

        public delegate void EEPROMData(Object sender, KlvMessage msg);
        public event EEPROMData OnEEPROMData;

        public delegate void DatastoreBackup(Object sender, KlvMessage msg);
        public event DatastoreBackup OnDatastoreBackup;

        public delegate void LVDSControl(Object sender, KlvMessage msg);
        public event LVDSControl OnLVDSControl;

        public delegate void VIControl(Object sender, KlvMessage msg);
        public event VIControl OnVIControl;

        public delegate void I2CControl(Object sender, KlvMessage msg);
        public event I2CControl OnI2CControl;

        public delegate void MemControl(Object sender, KlvMessage msg);
        public event MemControl OnMemControl;

        public delegate void NiosConfig(Object sender, KlvMessage msg);
        public event NiosConfig OnNiosConfig;

        /// <summary>
        /// Receives the upgrade file pack wrapped in a NiosLogFileDecoder, created only when this
        /// event has a handler.
        /// </summary>
        public delegate void NiosLogFile(Object sender, NiosLogFileDecoder msg);
        public event NiosLogFile OnNiosLogFile;

        public delegate void NIOSPowerControlData(Object sender, KlvMessage msg);
        public event NIOSPowerControlData OnPowerData;

        /// <summary>
        /// The TI, faceplate LED, skin LED, status and SCCI events receive decoders that are only
        /// built from Get or Update messages.
        /// </summary>
        public delegate void NIOSTIControlData(Object sender, NiosTIControlDecoder msg);
        public event NIOSTIControlData OnTIData;

        public delegate void NIOSFaceplateLEDControlData(Object sender, NiosFaceplateLEDControlDecoder msg);
        public event NIOSFaceplateLEDControlData OnFaceplateLEDData;

        public delegate void NIOSSkinLEDControlData(Object sender, NiosSkinLEDControlDecoder msg);
        public event NIOSSkinLEDControlData OnSkinLEDData;

        public delegate void NIOSStatusControlData(Object sender, NiosStatusControlDecoder msg);
        public event NIOSStatusControlData OnStatusData;

        /// <summary>
        /// While these handlers run, the c_threadOrigin slot of the calling thread holds "SCCI".
        /// </summary>
        public delegate void NIOSSCCIControlData(Object sender, NiosSCCIControlDecoder msg);
        public event NIOSSCCIControlData OnSCCIData;

        public delegate void RemoteLogDelegate(Object sender, KlvMessage msg);
        public event RemoteLogDelegate OnRemoteLog;

        /// <summary>
        /// While these handlers run, including the decoder's construction, the c_threadOrigin slot
        /// holds "GPIO".
        /// </summary>
        public delegate void ReceiveGpioData(Object sender, NiosGPIOControlDecoder msg);
        public event ReceiveGpioData OnReceiveGpioData;

        /// <summary>
        /// The projector image, hardware info and option card events pass the raw KlvMessage
        /// through with no command filter.
        /// </summary>
        public delegate void ReceiveProjectorImageData(Object sender, KlvMessage msg);
        public event ReceiveProjectorImageData OnProjectorImageData;

        public delegate void ReceiveHardwareInfoData(Object sender, KlvMessage msg);
        public event ReceiveHardwareInfoData OnHardwareInfoData;

        public delegate void ReceiveOptionCardData(Object sender, KlvMessage msg);
        public event ReceiveOptionCardData OnOptionCardData;
        #endregion
    }
}
