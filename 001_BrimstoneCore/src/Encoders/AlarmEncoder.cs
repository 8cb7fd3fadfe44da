using System;
using System.Collections.Generic;
using Common;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Handlers;
using BrimstoneCore.Messaging;
using ErrorCode = BrimstoneCore.ErrorCodes.MessageTable.ErrorCode;

using System.Text;


namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Alarm encoder is used to perform alarm related queries and to hold the parameters of a single alarm object.
    /// </summary>
    public class AlarmEncoder : BaseEncoder
    {
        /// <summary>
        /// Encapsulates a single Alarm record and provides services for managing them.
        /// </summary>
        public class BrimstoneAlarm
        {
            /// <summary>
            /// Inits default attributes.
            /// </summary>
            public BrimstoneAlarm()
            {
            }

            /// <summary>
            /// Inits attributes from a byte array.
            /// </summary>
            /// <param name="inData">A byte array to get the attributes from.</param>
            public BrimstoneAlarm( Byte[] inData )
            {
                FromMessage( KlvMessage.FromBytes( inData ) );
            }

            private int m_Id;
            private Int32 m_Value;
            private Boolean m_AlarmSupress;

            /// <summary>
            /// A new alarm starts in the Ok state, stamped with the UTC time at which the object
            /// was built.
            /// </summary>
            private AlarmState m_State = AlarmState.Ok;
            private DateTime m_DateTime = DateTime.UtcNow;

            /// <summary>
            /// Gets or sets the Id for this alarm.
            /// </summary>
            /// <value>The Id.</value>
            public ErrorCode ID
            {
                get
                {
                    return (ErrorCode)m_Id;
                }
                set
                {
                    m_Id = (int)value;
                }
            }

            /// <summary>
            /// Gets or sets the state of this alarm.
            /// </summary>
            /// <value>The alarm state.</value>
            public AlarmState State
            {
                get
                {
                    return m_State;
                }
                set
                {
                    m_State = value;
                }
            }

            /// <summary>
            /// Gets or sets the actual value that triggered the alarm.
            /// </summary>
            /// <value>The value.</value>
            public Int32 Value
            {
                get
                {
                    return m_Value;
                }
                set
                {
                    m_Value = value;
                }
            }

            /// <summary>
            /// Gets or sets the date and time when this alarm occurred.
            /// </summary>
            /// <value>The occurred.</value>
            public DateTime Occurred
            {
                get
                {
                    return m_DateTime;
                }
                set
                {
                    m_DateTime = value;
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether alarm is supressed or not.
            /// </summary>
            /// <value><c>true</c> if alarm is supressed; otherwise, <c>false</c>.</value>
            public Boolean AlarmSupress
            {
                get
                {
                    return m_AlarmSupress;
                }
                set
                {
                    m_AlarmSupress = value;
                }
            }

            /// <summary>
            /// Adds the encoded alarm to a DataStore.
            /// </summary>
            /// <param name="inCache">The DataStore to add to</param>
            public void AddToCache( DataStore inCache )
            {
                // The cache key is the numeric alarm id. The stored bytes hold only what ToMessage
                // writes: id, state, date and the suppress flag. Value is not written.
                inCache.Add( (int)ID, this.ToMessage().ToBytes() );
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>
            /// A string that represents the current object.
            /// </returns>
            public override String ToString()
            {
                StringBuilder output = new StringBuilder( string.Empty ); // we are concatenating so please, use string builder to create a string instead of using a lot of memory or 
                                                                          // using dogy, nonsensical "+" string concatenation that ends up using 110% cpu inside of your code.
                try
                {
                    // If the lookup throws, the exception text, raw id and state are used instead,
                    // so ToString still returns a string.
                    output.Append( MessageTable.AlarmToString( ID, State ) );
                }
                catch (Exception e)
                {
                    output.Append( e.ToString() + " Alarm:" + ID.ToString() + " State:" + State.ToString() );
                }
                output.Append( " Time:" );
                // The time is formatted in the current culture, and its DateTime kind is not
                // converted.
                output.Append( Occurred.ToString() );

                return output.ToString();
            }

            /// <summary>
            /// Converts this instance to a message that can be stored in the cache for retrieval by other processes.
            /// </summary>
            /// <returns>A KlvMessage containing the alarm attributes of this instance.</returns>
            public KlvMessage ToMessage()
            {
                // The encoder serves only as a container. Its constructor sets object key 9, and
                // Command stays Unknown. Value is not written, so a round trip through FromMessage
                // leaves Value unchanged.
                AlarmEncoder AlarmMsg = new AlarmEncoder();
                setAlarmId( AlarmMsg, ID );
                setAlarmState( AlarmMsg, State );
                setAlarmDate( AlarmMsg, Occurred );
                setAlarmSupress( AlarmMsg, AlarmSupress );

                return AlarmMsg;
            }

            /// <summary>
            /// Gets the alarm attributes from an alarm KLV message.
            /// </summary>
            /// <param name="alarmMsg">The KlvMessage contains the alarm attributes.</param>
            public void FromMessage( KlvMessage alarmMsg )
            {
                // This reads back the same four attributes that ToMessage writes, in the same
                // order.
                ID = (ErrorCode)getAlarmId( alarmMsg );
                State = getAlarmState( alarmMsg );
                Occurred = getAlarmDate( alarmMsg );
                AlarmSupress = getAlarmSupress( alarmMsg );
            }

        }

        /// <summary>
        /// Alarm states; the order matters for display purposes.
        /// </summary>
        [EnumResourcePrefix( "AlarmState_", "BrimstoneCore.Properties.Resources", "BrimstoneCore.dll" )]
        public enum AlarmState
        {
            /// <summary>
            /// These numbers go on the wire through AlarmStatus, and their order is used for
            /// display. Renumbering or reordering changes both the decoded state and the sort
            /// order.
            /// </summary>
            UnknownState = 0,
            Ok = 1, 
            Warning = 2, 
            Critical = 3,
            SensorFail = 4,
        }
        
        /// <summary>
        /// Alarm encoder attribute names.
        /// </summary>
        [BackupRestoreCategory( BackupRestoreResetCategory.None )]
        public enum AttributeName
        {
            /// <summary>
            /// Alarm Id attribute name.
            /// </summary>
            [CacheDataType( typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            AlarmId = 0x00,

            /// <summary>
            /// Alarm status attribute name.
            /// </summary>
            [CacheDataType( typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            AlarmStatus = 0x01,

            /// <summary>
            /// Alarm date attribute name.
            /// </summary>
            [CacheDataType( typeof(DateTime), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            AlarmDate = 0x02,

            /// <summary>
            /// Alarm acknowledge attribute name.
            /// </summary>
            [CacheDataType( typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            AlarmAcknowledge = 0x03,

            /// <summary>
            /// Alarm supress attribute name.
            /// </summary>
            [CacheDataType( typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            AlarmSupress = 0x04,

            /// <summary>
            /// Fan failure attribute name.
            /// </summary>
            [CacheDataType( typeof(Boolean), true )]
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            FanFailure = 0x05,

            /// <summary>
            /// Over temperature attribute name.
            /// </summary>
            [CacheDataType( typeof(Boolean), true )]
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            OverTemperature = 0x06,

            /// <summary>
            /// Lamp half life attribute name.
            /// </summary>
            [CacheDataType( typeof(Boolean), false )]
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            LampHalfLife = 0x07,

            /// <summary>
            /// Lamp expired attribute name.
            /// </summary>
            [CacheDataType( typeof(Boolean), true )]
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            LampExpired = 0x08,

            /// <summary>
            /// LD log warning attribute name.
            /// </summary>
            [CacheDataType( typeof(Boolean), true )]
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            LDLogWarning = 0x09,

            /// <summary>
            /// Light intensity warning attribute name.
            /// </summary>
            [CacheDataType( typeof(Boolean), false )]
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            LightIntensityWarning = 0x0A,
        }

        /// <summary>
        /// Object key 9 marks alarm messages, and every AlarmEncoder instance sets it in its
        /// constructor.
        /// </summary>
        private static Byte s_ObjectKey = 9;

        /// <summary>
        /// Gets the object key.
        /// </summary>
        /// <value>The object key.</value>
        public static Byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Inits default attributes.
        /// </summary>
        public AlarmEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Requests the alarm state.
        /// </summary>
        /// <param name="inAlarmId">The alarm id.</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public Boolean RequestAlarmState( int inAlarmId )
        {
            Boolean isSent = false;
            // The caller's alarm id is used directly as the attribute key. The byte 0 only names
            // the requested key.
            if (this.CommandCheck( KlvMessageCommandId.Get ))
            {//test for overlap attempt... don't forget to update local Command
                try
                {
                    isSent = this.SetByte( inAlarmId, (byte)0 );
                    // Command is assigned only after SetByte returns. On ArgumentException,
                    // Command keeps its earlier value and the method returns false.
                    Command = KlvMessageCommandId.Get;
                }
                catch (ArgumentException)
                {
                    isSent = false;
                }
            }

            return isSent;
        }

        /// <summary>
        /// Requests the alarm list.
        /// </summary>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public Boolean RequestAlarmList()
        {
            Boolean isSent = false;
            try
            {
                if (this.CommandCheck( KlvMessageCommandId.List ))
                {//test for overlap attempt... don't forget to update local Command
                    // A list is requested through the AlarmId key with a placeholder value of 0.
                    isSent = SetInt32( (int)AttributeName.AlarmId, 0 );
                    Command = KlvMessageCommandId.List;
                }
            }
            catch (ArgumentException)
            {
                isSent = false;
            }

            return isSent;
        }

        /// <summary>
        /// Acknowledges the alarms.
        /// </summary>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public Boolean AcknowledgeAlarms()
        {
            Boolean isSent = false;
            try
            {
                // Set passes the check only while no command has been chosen, so an acknowledge
                // must go on a fresh encoder.
                if (this.CommandCheck( KlvMessageCommandId.Set ))
                {//test for overlap attempt... don't forget to update local Command
                    isSent = SetInt32( (int)AttributeName.AlarmAcknowledge, 0 );
                // Command becomes Set whenever the check passed, even if SetInt32 returned false.
                Command = KlvMessageCommandId.Set;
            }
            }
            catch (ArgumentException)
            {
                isSent = false;
            }

            return isSent;
        }

        /// <summary>
        /// Gets the enum attributes.
        /// </summary>
        /// <returns>Enumeration of type System.Type.</returns>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> enumAttributes = new List<Type>();
            // GlobalAttributeName is listed too, so callers also see the MessageID attribute.
            enumAttributes.Add( typeof( AttributeName ) );
            enumAttributes.Add( typeof( GlobalAttributeName ) );

            return enumAttributes;
        }

        /// <summary>
        /// Requests the fan failure alarm trigger.
        /// </summary>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool RequestFanFailureAlarmTrigger()
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Get ))
            {
                // These trigger requests have no try/catch, so an ArgumentException from SetByte
                // reaches the caller, unlike in RequestAlarmState.
                isSent = this.SetByte( (int)AttributeName.FanFailure/*5*/, (byte)0 );
                Command = KlvMessageCommandId.Get;
            }

            return isSent;
        }

        /// <summary>
        /// Sets the fan failure alarm trigger.
        /// </summary>
        /// <param name="flag">if set to <c>true</c> [flag].</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool SetFanFailureAlarmTrigger( Boolean flag )
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Set ))
            {
                // Because Set passes only while Command is Unknown, one encoder instance can carry
                // only one trigger setting.
                isSent = this.SetBool( AttributeName.FanFailure, flag/*5*/ );
                Command = KlvMessageCommandId.Set;
            }

            return isSent;
        }

        /// <summary>
        /// Requests the over temperature alarm trigger.
        /// </summary>
        /// <returns>>Returns true if command is valid and set; otherwise false.</returns>
        public bool RequestOverTemperatureAlarmTrigger()
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Get ))
            {
                isSent = this.SetByte( AttributeName.OverTemperature/*6*/, (byte)0 );
                Command = KlvMessageCommandId.Get;
            }

            return isSent;
        }

        /// <summary>
        /// Sets the over temperature alarm trigger.
        /// </summary>
        /// <param name="flag">if set to <c>true</c> [flag].</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool SetOverTemperatureAlarmTrigger( Boolean flag )
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Set ))
            {
                isSent = this.SetBool( AttributeName.OverTemperature/*6*/, flag );
                Command = KlvMessageCommandId.Set;
            }

            return isSent;
        }

        /// <summary>
        /// Requests the lamp half life alarm trigger.
        /// </summary>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool RequestLampHalfLifeAlarmTrigger()
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Get ))
            {
                isSent = this.SetByte( AttributeName.LampHalfLife/*7*/, (byte)0 );
                Command = KlvMessageCommandId.Get;
            }

            return isSent;
        }

        /// <summary>
        /// Sets the lamp half life alarm trigger.
        /// </summary>
        /// <param name="flag">if set to <c>true</c> [flag].</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool SetLampHalfLifeAlarmTrigger( Boolean flag )
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Set ))
            {
                isSent = this.SetBool( AttributeName.LampHalfLife/*7*/, flag );
                Command = KlvMessageCommandId.Set;
            }

            return isSent;
        }

        /// <summary>
        /// Requests the lamp expired alarm trigger.
        /// </summary>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool RequestLampExpiredAlarmTrigger()
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Get ))
            {
                isSent = this.SetByte( AttributeName.LampExpired/*8*/, (byte)0 );
                Command = KlvMessageCommandId.Get;
            }

            return isSent;
        }

        /// <summary>
        /// Sets the lamp expired alarm trigger.
        /// </summary>
        /// <param name="flag">if set to <c>true</c> [flag].</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool SetLampExpiredAlarmTrigger( Boolean flag )
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Set ))
            {
                isSent = this.SetBool( AttributeName.LampExpired/*8*/, flag );
                Command = KlvMessageCommandId.Set;
            }

            return isSent;
        }

        /// <summary>
        /// Sets the light intensity alarm trigger.
        /// </summary>
        /// <param name="flag">if set to <c>true</c> [flag].</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool SetLightIntensityAlarmTrigger( Boolean flag )
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Set ))
            {
                isSent = this.SetBool( AttributeName.LightIntensityWarning/*10*/, flag );
                Command = KlvMessageCommandId.Set;
            }

            return isSent;
        }

        /// <summary>
        /// Requests the light intensity alarm trigger.
        /// </summary>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool RequestLightIntensityAlarmTrigger()
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Get ))
            {
                isSent = this.SetByte( AttributeName.LightIntensityWarning/*10*/, (byte)0 );
                Command = KlvMessageCommandId.Get;
            }

            return isSent;
        }

        /// <summary>
        /// Requests the LD log warning alarm trigger.
        /// </summary>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool RequestLDLogWarningAlarmTrigger()
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Get ))
            {
                isSent = this.SetByte( AttributeName.LDLogWarning/*9*/, (byte)0 );
                Command = KlvMessageCommandId.Get;
            }

            return isSent;
        }

        /// <summary>
        /// Sets the LD log warning alarm trigger.
        /// </summary>
        /// <param name="flag">if set to <c>true</c> [flag].</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        public bool SetLDLogWarningAlarmTrigger( Boolean flag )
        {
            Boolean isSent = false;
            if (this.CommandCheck( KlvMessageCommandId.Set ))
            {
                isSent = this.SetBool( AttributeName.LDLogWarning/*9*/, flag );
                Command = KlvMessageCommandId.Set;
            }

            return isSent;
        }

        #region Encode/Decode Helpers
        private static bool setAlarmId( KlvMessage msg, ErrorCode inAlarm )
        {
            return msg.SetInt32( (int)AttributeName.AlarmId/*0*/, (int)inAlarm );
        }

        private static bool setAlarmState( KlvMessage msg, AlarmState inState )
        {
            return msg.SetInt32( (int)AttributeName.AlarmStatus/*1*/, (int)inState );
        }

        private static bool setAlarmDate( KlvMessage msg, DateTime inTime )
        {
            // The date is stored as whole seconds since midnight on 1970-01-01, with the fraction
            // cut off by the cast. For example, 1970-01-02 00:00:30.9 is stored as 86430. The
            // subtraction ignores DateTime.Kind.
            DateTime epochStart = new DateTime( 1970, 01, 01 );
            TimeSpan dateConvert = inTime - epochStart;
            Int64 seconds = (Int64)dateConvert.TotalSeconds;
            return msg.SetInt64( (int)AttributeName.AlarmDate/*2*/, seconds );
        }

        private static Int32 getAlarmId( KlvMessage msg )
        {
            return msg.GetInt32( (int)AttributeName.AlarmId/*0*/ );
        }

        private static AlarmState getAlarmState( KlvMessage msg )
        {
            // The cast does not validate, so an unknown integer becomes an AlarmState with no
            // name.
            return (AlarmState)msg.GetInt32( (int)AttributeName.AlarmStatus/*1*/ );
        }

        private static Boolean getAlarmSupress( KlvMessage msg )
        {
            return msg.GetBool( (int)AttributeName.AlarmSupress/*4*/ );
        }

        private static bool setAlarmSupress( KlvMessage msg, Boolean flag )
        {
            return msg.SetBool( (int)AttributeName.AlarmSupress/*4*/, flag );
        }

        #endregion    

        private static DateTime getAlarmDate( KlvMessage msg )
        {
            // The date is read with GetDateTime, the counterpart of the seconds count written in
            // setAlarmDate.
            return msg.GetDateTime( AttributeName.AlarmDate );
        }
    }
}
