/*
 * Reads a received TI control KLV message and turns its raw integers into flags, temperatures and
 * hardware revision strings. Bit-flag methods each mask one bit of a control or status attribute.
 * Board and FPGA temperature methods fetch a reading through GetSafeValue, then classify it
 * through GetStateAndValue. That method writes the instance's current SST and alarm state, plus a
 * per-sensor last state kept in static fields so hysteresis spans successive messages. DMD and
 * prism getters return the unclassified reading. Revision methods unpack three bit fields into a
 * major.revision.minor string.
 */
using System;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    // USED BY NIOS-STK
    // This class is used with the message received from
    // NIOS-PIB NiosTIControlLDS.cs
    public class NiosTIControlDecoder
    {
        // SFB state
        internal enum SfbBoardState
        {
            /// <summary>
            /// SfbUnknownState has value 0, so each static last-state field below starts out in
            /// this state before that sensor's first reading.
            /// </summary>
            SfbUnknownState = 0,
            SfbOkState,
            SfbWarningState,
            SfbCriticalState,
            SfnFailureState,
        }

        /// <summary>
        /// Read-only set of thresholds handed to GetStateAndValue; the values are fixed by the
        /// constructor. GetStateAndValue tests them in a fixed order, so with the values used here
        /// (1, 2, 80, 85, 2) its bands cover every integer without gaps.
        /// </summary>
        internal struct SfbTempBoundaryValues
        {
            private Int32 m_minCritical; 
            private Int32 m_minWarning;
            private Int32 m_maxWarning;  
            private Int32 m_maxCritical; 
            private Int32 m_hysteresis;

            public SfbTempBoundaryValues(Int32 theMinCritical,
                                         Int32 theMinWarning,
                                         Int32 theMaxWarning,
                                         Int32 theMaxCritical,
                                         Int32 theHysteresis)
            {
                m_minCritical = theMinCritical;
                m_minWarning = theMinWarning;
                m_maxWarning = theMaxWarning;
                m_maxCritical = theMaxCritical;
                m_hysteresis = theHysteresis;
            }

            public Int32 MinCritical
            {
                get { return m_minCritical; }
            }

            public Int32 MinWarning
            {
                get { return m_minWarning; }
            }

            public Int32 MaxWarning
            {
                get { return m_maxWarning; }
            }

            public Int32 MaxCritical
            {
                get { return m_maxCritical; }
            }

            public Int32 Hysteresis
            {
                get { return m_hysteresis; }
            }
        }

        /// <summary>
        /// Thresholds are in the same units as the raw sensor readings; the FPGA, board and DMD
        /// sets hold identical numbers.
        /// </summary>
        const Int32 SfbFpgaCriticalLow = 1;
        const Int32 SfbFpgaWarningLow = 2;
        const Int32 SfbFpgaWarningHigh = 80;
        const Int32 SfbFpgaCriticalHigh = 85;
        const Int32 SfbFpgaTempHysteresis = 2;

        const Int32 SfbBoardCriticalLow = 1;
        const Int32 SfbBoardWarningLow = 2;
        const Int32 SfbBoardWarningHigh = 80;
        const Int32 SfbBoardCriticalHigh = 85;
        const Int32 SfbBoardTempHysteresis = 2;

        const Int32 SfbDMDCriticalLow = 1;
        const Int32 SfbDMDWarningLow = 2;
        const Int32 SfbDMDWarningHigh = 80;
        const Int32 SfbDMDCriticalHigh = 85;
        const Int32 SfbDMDTempHysteresis = 2;

        /// <summary>
        /// Each of the six board and FPGA temperature methods passes this instance to
        /// GetStateAndValue.
        /// </summary>
        private SfbTempBoundaryValues m_boardBoundary = new SfbTempBoundaryValues(SfbBoardCriticalLow,
                                                                                  SfbBoardWarningLow,
                                                                                  SfbBoardWarningHigh,
                                                                                  SfbBoardCriticalHigh,
                                                                                  SfbBoardTempHysteresis);

        private SfbTempBoundaryValues m_fpgaBoundary = new SfbTempBoundaryValues(SfbFpgaCriticalLow,
                                                                                 SfbFpgaWarningLow,
                                                                                 SfbFpgaWarningHigh,
                                                                                 SfbFpgaCriticalHigh,
                                                                                 SfbFpgaTempHysteresis);

        private SfbTempBoundaryValues m_DMDBoundary = new SfbTempBoundaryValues(SfbDMDCriticalLow,
                                                                                SfbDMDWarningLow,
                                                                                SfbDMDWarningHigh,
                                                                                SfbDMDCriticalHigh,
                                                                                SfbDMDTempHysteresis);

        /// <summary>
        /// Message copy that every getter reads; only the constructor assigns it.
        /// </summary>
        private KlvMessage m_message;

        /// <summary>
        /// These fields are static, so a sensor's last state is shared by all decoder instances and
        /// carries over from one received message to the next. That memory is what lets the
        /// hysteresis bands in GetStateAndValue hold a Critical or Warning state across readings.
        /// </summary>
        private static SfbBoardState m_redSfbBoardLastState;
        private static SfbBoardState m_redSfbFpgaLastState;

        private static SfbBoardState m_blueSfbBoardLastState;
        private static SfbBoardState m_blueSfbFpgaLastState;

        private static SfbBoardState m_greenSfbBoardLastState;
        private static SfbBoardState m_greenFpgaBoardLastState;

        private static SfbBoardState m_RedDMDLastState;
        private static SfbBoardState m_GreenDMDLastState;
        private static SfbBoardState m_BlueDMDLastState;

        private static SfbBoardState m_PrismLastState;

        /// <summary>
        /// Overwritten by each GetStateAndValue call. It therefore holds the result for whichever
        /// sensor was classified last, or the enum default before any classification.
        /// </summary>
        private SSTEncoder.SSTState m_sstState;
        public SSTEncoder.SSTState SstState
        {
            get { return m_sstState; }
        }

        private AlarmEncoder.AlarmState m_alarmState;
        public AlarmEncoder.AlarmState AlarmState
        {
            get { return m_alarmState; }
        }

        /// <summary>
        /// Set to true once any reading in this decoder equals 131070, whether in a temperature or
        /// a hardware revision. Nothing sets it back to false.
        /// </summary>
        private bool m_isDataUnknown = false;
        public bool IsDataUnknown
        {
            get { return m_isDataUnknown; }
        }

        // Constructor that takes this object's Lds data as an argument
        public NiosTIControlDecoder(KlvMessage msg)
        {
            // copy message just to be safe
            m_message = msg.Copy();
        }

        /// <summary>
        /// Classifies one reading against theBoundary, writing m_sstState, m_alarmState and
        /// theLastState, and returns the reading, or -999 for the two special codes. With the board
        /// thresholds (1, 2, 80, 85, 2) the bands are as follows. A reading of 1 or less, or 85 or
        /// more, is Critical. A reading of 83 or 84 stays Critical only if the last state was
        /// Critical, and is otherwise Warning. From 80 to 82 is Warning. A reading of 78 or 79
        /// stays Warning only if the last state was Warning, and is otherwise OK. From 3 to 77 is
        /// OK, and 2 is Warning.
        /// </summary>
        private Int32 GetStateAndValue(SfbTempBoundaryValues theBoundary,
                                       Int32 theValue,
                                       ref SfbBoardState theLastState)
        {
            Int32 value = theValue;

            // Both special codes return -999 instead of the raw number. Only 131070 also sets
            // m_isDataUnknown.
            if (theValue == 131071)
            {
                value = -999;
                m_sstState = SSTEncoder.SSTState.SensorFail;
                m_alarmState = AlarmEncoder.AlarmState.SensorFail;
                theLastState = SfbBoardState.SfnFailureState;
            }
            else if (theValue == 131070)
            {
                value = -999;
                m_isDataUnknown = true;
                m_sstState = SSTEncoder.SSTState.Unknown;
                m_alarmState = AlarmEncoder.AlarmState.UnknownState;
                theLastState = SfbBoardState.SfbUnknownState;
            }
            else if (theValue <= theBoundary.MinCritical || theValue >= theBoundary.MaxCritical)
            {
                m_sstState = SSTEncoder.SSTState.Critical;
                m_alarmState = AlarmEncoder.AlarmState.Critical;
                theLastState = SfbBoardState.SfbCriticalState;
            }
            else if (theValue >= theBoundary.MaxCritical - theBoundary.Hysteresis &&
                     theValue < theBoundary.MaxCritical)
            {
                if (theLastState == SfbBoardState.SfbCriticalState)
                {
                    m_sstState = SSTEncoder.SSTState.Critical;
                    m_alarmState = AlarmEncoder.AlarmState.Critical;
                }
                else
                {
                    m_sstState = SSTEncoder.SSTState.Warning;
                    m_alarmState = AlarmEncoder.AlarmState.Warning;
                    theLastState = SfbBoardState.SfbWarningState;
                }
            }
            else if (theValue >= theBoundary.MaxWarning &&
                     theValue < theBoundary.MaxCritical - theBoundary.Hysteresis)
            {
                m_sstState = SSTEncoder.SSTState.Warning;
                m_alarmState = AlarmEncoder.AlarmState.Warning;
                theLastState = SfbBoardState.SfbWarningState;
            }
            else if (theValue >= theBoundary.MaxWarning - theBoundary.Hysteresis &&
                      theValue < theBoundary.MaxWarning)
            {
                if (theLastState == SfbBoardState.SfbWarningState)
                {
                    m_sstState = SSTEncoder.SSTState.Warning;
                    m_alarmState = AlarmEncoder.AlarmState.Warning;
                }
                else
                {
                    m_sstState = SSTEncoder.SSTState.OK;
                    m_alarmState = AlarmEncoder.AlarmState.Ok;
                    theLastState = SfbBoardState.SfbOkState;
                }
            }
            else if (theValue > theBoundary.MinWarning &&
                     theValue < theBoundary.MaxWarning - theBoundary.Hysteresis)
            {
                m_sstState = SSTEncoder.SSTState.OK;
                m_alarmState = AlarmEncoder.AlarmState.Ok;
                theLastState = SfbBoardState.SfbOkState;
            }
            else if (theValue > theBoundary.MinCritical &&
                     theValue <= theBoundary.MinWarning)
            {
                m_sstState = SSTEncoder.SSTState.Warning;
                m_alarmState = AlarmEncoder.AlarmState.Warning;
                theLastState = SfbBoardState.SfbWarningState;
            }

            return value;
        }

        /// <summary>
        /// Maps both special codes to 0, so the revision getters format them as "0.0.0". Other
        /// values, including the -1000 missing-key result, pass through unchanged.
        /// </summary>
        private Int32 IsHwRevesionValue(Int32 theValue)
        {
            Int32 value = theValue;

            if (theValue == 131071)
            {
                value = 0;
            }
            else if (theValue == 131070)
            {
                value = 0;
                m_isDataUnknown = true;
            }

            return value;
        }

        /// <summary>
        /// Returns an empty string instead of calling through when no message is held.
        /// </summary>
        public String ToHeaderString()
        {
            String headerStr = "";
            if (m_message != null)
            {
                headerStr = m_message.ToHeaderString();
            }

            return headerStr;
        }

        /// <summary>
        /// Tests bit 0 of ICPStatus. The flag methods that follow each test one bit of a single
        /// attribute: a mask of 1 tests bit 0, 2 tests bit 1, and 4 tests bit 2.
        /// </summary>
        public bool ICPStateChange()
        {

            Int32 theValue = m_message.GetInt32(NiosTIControlEncoder.AttributeName.ICPStatus);
            Int32 theMask = 1;

            return ((theValue & theMask) == 1);
        }

        public bool ICPPowerDown()
        {

            Int32 theValue = m_message.GetInt32(NiosTIControlEncoder.AttributeName.ICPControl);
            Int32 theMask = 1;

            return ((theValue & theMask) == 1);
        }

        public bool ICPLoadBoot()
        {

            Int32 theValue = m_message.GetInt32(NiosTIControlEncoder.AttributeName.ICPControl);
            Int32 theMask = 2;

            return ((theValue & theMask) == theMask);
        }

        /// <summary>
        /// Reads bit 0 of EnigmaControl without first checking for the key, unlike
        /// EnigmaSysPowerGood below.
        /// </summary>
        public bool EnigmaBatPowerCharge()
        {

            Int32 theValue = m_message.GetInt32(NiosTIControlEncoder.AttributeName.EnigmaControl);
            Int32 theMask = 1;

            return ((theValue & theMask) == 1);
        }

        public bool EnigmaSysPowerGood()
        {
            // there could be multiple message that has the same key. 
            // return false if the key didn't exist.
            if (m_message.KeyExists(NiosTIControlEncoder.AttributeName.EnigmaControl))
            {
                // Reached only when the key exists, so a message without EnigmaControl reports
                // false.
                Int32 theValue = m_message.GetInt32(NiosTIControlEncoder.AttributeName.EnigmaControl);
                Int32 theMask = 1;

                return ((theValue & theMask) == 1);
            }
            return false;
        }

        public bool EnigmaStateChange()
        {

            Int32 theValue = m_message.GetInt32(NiosTIControlEncoder.AttributeName.EnigmaStatus);
            Int32 theMask = 1;

            return ((theValue & theMask) == 1);
        }

        public bool EnigmaDone()
        {

            Int32 theValue = m_message.GetInt32(NiosTIControlEncoder.AttributeName.EnigmaStatus);
            Int32 theMask = 2;

            // Tests bit 1 of EnigmaStatus; for example, a status of 3 gives true for both
            // EnigmaStateChange and EnigmaDone.
            return ((theValue & theMask) == theMask);
        }

        public bool EnigmaBatteryLow()
        {

            Int32 theValue = m_message.GetInt32(NiosTIControlEncoder.AttributeName.EnigmaStatus);
            Int32 theMask = 4;

            return ((theValue & theMask) == theMask);
        }

        public bool IMBPowerDown()
        {

            Int32 theValue = m_message.GetInt32(NiosTIControlEncoder.AttributeName.IMBControl);
            Int32 theMask = 1;

            return ((theValue & theMask) == 1);
        }


        // Test for existence of a key
        public bool KeyExists(Int32 key)
        {
            return m_message.KeyExists(key);
        }

        /// <summary>
        /// The DMD and prism getters return this value directly. The board and FPGA getters instead
        /// feed it to GetStateAndValue, where -1000 falls into the Critical band.
        /// </summary>
        private Int32 GetSafeValue(NiosTIControlEncoder.AttributeName inKey)
        {
            Int32 theValue = -1000; // returned when the key is missing

            if (m_message.KeyExists((Int32)inKey))
            {
                theValue = m_message.GetInt32(inKey);
            }
            return theValue;
        }

        // rather than modify UDP interface to expose these member variables, utilize
        // the patteren of like function calls that provide values
        public void SfbGetValues(NiosTIControlEncoder.AttributeName SensorID,
                                 out SSTEncoder.SSTState sstState,
                                 out AlarmEncoder.AlarmState alarmState,
                                 out Int32 temp)
        {
            // These defaults remain for any SensorID without a case below, such as the DMD and
            // prism attributes, which carry no classification.
            sstState = SSTEncoder.SSTState.Unknown;
            alarmState = AlarmEncoder.AlarmState.UnknownState;
            temp = -999;

            // Dispatches to the matching getter, which also updates the shared state fields and
            // that sensor's static last state.
            switch (SensorID)
            {
                case NiosTIControlEncoder.AttributeName.SFBBlueBoardTemp:
                    temp = SfbBlueBoardTemp(out sstState,
                                           out alarmState);
                    break;
                case NiosTIControlEncoder.AttributeName.SFBRedBoardTemp:
                    temp = SfbRedBoardTemp(out sstState,
                                           out alarmState);
                    break;
                case NiosTIControlEncoder.AttributeName.SFBGreenBoardTemp:
                    temp = SfbGreenBoardTemp(out sstState,
                                            out alarmState);
                    break;
                case NiosTIControlEncoder.AttributeName.SFBBlueFpgaTemp:
                    temp = SfbBlueFpgaTemp(out sstState,
                                          out alarmState);
                    break;
                case NiosTIControlEncoder.AttributeName.SFBRedFpgaTemp:
                    temp = SfbRedFpgaTemp(out sstState,
                                         out alarmState);
                    break;
                case NiosTIControlEncoder.AttributeName.SFBGreenFpgaTemp:
                    temp = SfbGreenFpgaTemp(out sstState,
                                           out alarmState);
                    break;
            }

        }

        /// <summary>
        /// Each classified getter copies m_sstState and m_alarmState straight after
        /// GetStateAndValue. The out values therefore belong to this sensor even though the fields
        /// are shared with the other sensors.
        /// </summary>
        public Int32 SfbRedBoardTemp(out SSTEncoder.SSTState state, out AlarmEncoder.AlarmState alarmState)
        {
            Int32 value = GetSafeValue(NiosTIControlEncoder.AttributeName.SFBRedBoardTemp);
            value = GetStateAndValue(m_boardBoundary, value, ref m_redSfbBoardLastState);
            state = m_sstState;
            alarmState = m_alarmState;

            return value;
        }

        public Int32 SfbRedFpgaTemp(out SSTEncoder.SSTState state, out AlarmEncoder.AlarmState alarmState)
        {

            Int32 value = GetSafeValue(NiosTIControlEncoder.AttributeName.SFBRedFpgaTemp);
            value = GetStateAndValue(m_boardBoundary, value, ref m_redSfbFpgaLastState);
            state = m_sstState;
            alarmState = m_alarmState;

            return value;
        }

        /// <summary>
        /// Returns the raw value, or -1000 for a missing key, with no classification. It leaves the
        /// state fields and m_isDataUnknown untouched, as do the other DMD getters and the prism
        /// getter.
        /// </summary>
        public Int32 SfbRedDMDTemp()
        {
            Int32 value = GetSafeValue(NiosTIControlEncoder.AttributeName.SFBRedDMDTemp);
            
            return value;
        }

        public Int32 SfbBlueBoardTemp(out SSTEncoder.SSTState state, out AlarmEncoder.AlarmState alarmState)
        {

            Int32 value = GetSafeValue(NiosTIControlEncoder.AttributeName.SFBBlueBoardTemp);
            value = GetStateAndValue(m_boardBoundary, value, ref m_blueSfbBoardLastState);
            state = m_sstState;
            alarmState = m_alarmState;

            return value;
        }

        public Int32 SfbBlueFpgaTemp(out SSTEncoder.SSTState state, out AlarmEncoder.AlarmState alarmState)
        {

            Int32 value = GetSafeValue(NiosTIControlEncoder.AttributeName.SFBBlueFpgaTemp);
            value = GetStateAndValue(m_boardBoundary, value, ref m_blueSfbFpgaLastState);
            state = m_sstState;
            alarmState = m_alarmState;

            return value;
        }

        public Int32 SfbBlueDMDTemp()
        {

            Int32 value = GetSafeValue(NiosTIControlEncoder.AttributeName.SFBBlueDMDTemp);

            return value;
        }

        public Int32 SfbGreenBoardTemp(out SSTEncoder.SSTState state, out AlarmEncoder.AlarmState alarmState)
        {

            Int32 value = GetSafeValue(NiosTIControlEncoder.AttributeName.SFBGreenBoardTemp);
            value = GetStateAndValue(m_boardBoundary, value, ref m_greenSfbBoardLastState);
            state = m_sstState;
            alarmState = m_alarmState;

            return value;
        }

        public Int32 SfbGreenFpgaTemp(out SSTEncoder.SSTState state, out AlarmEncoder.AlarmState alarmState)
        {

            Int32 value = GetSafeValue(NiosTIControlEncoder.AttributeName.SFBGreenFpgaTemp);
            value = GetStateAndValue(m_boardBoundary, value, ref m_greenFpgaBoardLastState);
            state = m_sstState;
            alarmState = m_alarmState;

            return value;
        }

        public Int32 SfbGreenDMDTemp()
        {

            Int32 value = GetSafeValue(NiosTIControlEncoder.AttributeName.SFBGreenDMDTemp);

            return value;
        }

        public Int32 SfbPrismTemp()
        {
            Int32 value = GetSafeValue(NiosTIControlEncoder.AttributeName.SFBPrismTemp);
            
            return value;
        }

        /// <summary>
        /// Formats the revision as major.revision.minor; the blue and green revision getters below
        /// use the same steps on their own attributes.
        /// </summary>
        public String SfbRedHwRevisions()
        {
            // .....00  MINOR = 3-bits 
            // ...xx    REVISION value = 5-bits 
            // xxx      MAJOR =  5-bits

            Int32 value = IsHwRevesionValue(GetSafeValue(NiosTIControlEncoder.AttributeName.SFBRedHwRevisions));

            // Minor is bits 3 to 5, revision is bits 6 to 10 and major is bits 11 to 15; bits 0 to
            // 2 and everything above bit 15 are dropped. For example, 2120 (2048 + 64 + 8) gives
            // major 1, revision 1 and minor 1, formatted as "1.1.1".
            Int32 minor = ((value >> 3) & 0x7);
            Int32 revision = ((value >> 6) & 0x1F);
            Int32 major = ((value >> 11) & 0x1F);

            String hwVer = String.Format("{0}.{1}.{2}",
                                           major.ToString(),
                                           revision.ToString(),
                                           minor.ToString());

            return hwVer;
        }

        public String SfbBlueHwRevisions()
        {
            // .....00  MINOR = 3-bits 
            // ...xx    REVISION value = 5-bits 
            // xxx      MAJOR =  5-bits

            Int32 value = IsHwRevesionValue(GetSafeValue(NiosTIControlEncoder.AttributeName.SFBBlueHwRevisions));

            // Same layout as the red getter: 2120 here also yields "1.1.1", and either special
            // code yields "0.0.0".
            Int32 minor = ((value >> 3) & 0x7);
            Int32 revision = ((value >> 6) & 0x1F);
            Int32 major = ((value >> 11) & 0x1F);
           

            String hwVer = String.Format("{0}.{1}.{2}",
                                           major.ToString(),
                                           revision.ToString(),
                                           minor.ToString());

            return hwVer;
        }

        public String SfbGreenHwRevisions()
        {
            // .....00  MINOR = 3-bits 
            // ...xx    REVISION value = 5-bits 
            // xxx      MAJOR =  5-bits

            Int32 value = IsHwRevesionValue(GetSafeValue(NiosTIControlEncoder.AttributeName.SFBGreenHwRevisions));

            // Same bit layout again; only the attribute read differs from the red and blue
            // getters.
            Int32 minor = ((value >> 3) & 0x7);
            Int32 revision = ((value >> 6) & 0x1F);
            Int32 major = ((value >> 11) & 0x1F);


            String hwVer = String.Format("{0}.{1}.{2}",
                                           major.ToString(),
                                           revision.ToString(),
                                           minor.ToString());

            return hwVer;
        }

    } // end of class
} // end of namespace
