/*
 * EventLog builds "Event" log entries as string dictionaries and hands each one to the inherited
 * Log method. Every entry gets a "logtype" of Tag and a "severity", and most get a "message".
 * Alarm and error messages start with the ErrorCode number as four digits with leading zeros. The
 * three alarm methods turn an AlarmState into a severity, look up the code's text in a shared
 * static table and add a UTC timestamp. The other methods log fixed or caller-supplied text, and
 * some add extra key/value fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;

using Common;
using Common.Logging;

using static BrimstoneCore.Encoders.AlarmEncoder;
using static BrimstoneCore.ErrorCodes.MessageTable;


namespace BrimstoneCore.Logging
{
    /// <summary>
    /// All members are static and the constructor is private, so callers use the class name
    /// directly and never create an instance.
    /// </summary>
    public sealed class EventLog : BaseLog
    {
        // The tag for common Brimstone events
        public const string Tag = "Event";

        /// <summary>
        /// Keep a dictionary of error code names with their enumerated values for quick lookup of 
        /// the error message strings resource.
        /// </summary>
        private static Dictionary<Enum, string> m_errorStrings = EnumResourcePrefixAttribute.GetStrings(typeof(ErrorCode));

        /// <summary>
        /// Log an alarm
        /// </summary>
        /// <param name="inAlarmId">The type (ID) of alarm</param>
        /// <param name="inAlarmState">The state of the alarm</param>
        /// <param name="inAlarmTime">The time the alarm occurred</param>
        public static void LogAlarm(ErrorCode inAlarmId, AlarmState inAlarmState, DateTime inAlarmTime)
        {

            // A new dictionary is made on every call, so separate calls never share or overwrite
            // each other's fields.
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);

            TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(AlarmState));

            // Info is the default, so an AlarmState not listed in the switch is still logged at
            // Info.
            string severity = LogManager.Severity.Info.ToString();
            switch(inAlarmState)
            {
                // UnknownState falls through to Ok, so both are logged at Info.
                case AlarmState.UnknownState:
                case AlarmState.Ok: severity = LogManager.Severity.Info.ToString(); break;
                case AlarmState.Critical: severity = LogManager.Severity.Error.ToString(); break;
                case AlarmState.SensorFail: severity = LogManager.Severity.Error.ToString(); break;
                case AlarmState.Warning: severity = LogManager.Severity.Warning.ToString(); break;
            }
            data.Add("severity", severity);
            // ToUniversalTime treats a DateTime whose Kind is Unspecified as local time, so
            // callers should pass Local or Utc values for the timestamp to be correct.
            data.Add("time", FormatDateTime.AsLogEntry(inAlarmTime.ToUniversalTime()));
            // The message is built as code, text, state. For example, code 42 with table text
            // "Overheat" in state Warning gives "0042 Overheat Warning". PadLeft only adds zeros,
            // so a code of 10000 or more keeps all of its digits. If m_errorStrings has no entry
            // for the code, the Dictionary indexer throws KeyNotFoundException and nothing is
            // logged.
            string message = ((int)inAlarmId).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + " " + m_errorStrings[inAlarmId] + " " + typeConverter.ConvertToString(inAlarmState);
            data.Add("message", message);

            // Log is inherited from BaseLog and receives the finished dictionary.
            Log(data);
        }

        /// <summary>
        /// Log an FAN alarm based on contents of an BrimstoneAlarm 
        /// </summary>
        /// <param name="inMessageAlarm">The Brimstone type message</param>
        public static void LogFanAlarm(BrimstoneAlarm inMessageAlarm)
        {

            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);

            TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(AlarmState));

            string severity = LogManager.Severity.Info.ToString();
            // The message is built before the switch because the Critical and Warning cases append
            // the reading to it.
            string message = ((int)inMessageAlarm.ID).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + " " + m_errorStrings[inMessageAlarm.ID] + " " + typeConverter.ConvertToString(inMessageAlarm.State);

            switch (inMessageAlarm.State)
            {
                case AlarmState.UnknownState:
                case AlarmState.Ok: severity = LogManager.Severity.Info.ToString(); break;
                // Only Critical and Warning add the reading. For example, a Warning with Value 900
                // ends with ", RPM(s): 900". SensorFail, Ok and UnknownState log the base text
                // only.
                case AlarmState.Critical: severity = LogManager.Severity.Error.ToString(); message += string.Format(", RPM(s): {0}", inMessageAlarm.Value.ToString()); break;
                case AlarmState.SensorFail: severity = LogManager.Severity.Error.ToString(); break;
                case AlarmState.Warning: severity = LogManager.Severity.Warning.ToString(); message += string.Format(", RPM(s): {0}", inMessageAlarm.Value.ToString()); break;
            }

            data.Add("severity", severity);

            data.Add("time", FormatDateTime.AsLogEntry(inMessageAlarm.Occurred.ToUniversalTime()));

            data.Add("message", message);

            Log(data);
        }

        /// <summary>
        /// Log an Thermal alarm based on contents of an BrimstoneAlarm 
        /// </summary>
        /// <param name="inMessageAlarm">The Brimstone type message</param>
        public static void LogThermalAlarm(BrimstoneAlarm inMessageAlarm)
        {

            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);

            TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(AlarmState));

            string severity = LogManager.Severity.Info.ToString();
            // The message and severity are built the same way as in LogFanAlarm. Only the text
            // added for the reading is different.
            string message = ((int)inMessageAlarm.ID).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + " " + m_errorStrings[inMessageAlarm.ID] + " " + typeConverter.ConvertToString(inMessageAlarm.State);

            switch (inMessageAlarm.State)
            {
                case AlarmState.UnknownState:
                case AlarmState.Ok: severity = LogManager.Severity.Info.ToString(); break;
                // Critical and Warning append the reading as ", <Value> Degrees C". The other
                // states log no reading.
                case AlarmState.Critical: severity = LogManager.Severity.Error.ToString(); message += ", " + (string.Format("{0} Degrees C", inMessageAlarm.Value.ToString())); break;
                case AlarmState.SensorFail: severity = LogManager.Severity.Error.ToString(); break;
                case AlarmState.Warning: severity = LogManager.Severity.Warning.ToString(); message += ", " + (string.Format("{0} Degrees C", inMessageAlarm.Value.ToString())); break;
            }

            data.Add("severity", severity);

            data.Add("time", FormatDateTime.AsLogEntry(inMessageAlarm.Occurred.ToUniversalTime()));

            data.Add("message", message);

            Log(data);
        }

        /// <summary>
        /// Log an alarm acknowledge
        /// </summary>
        public static void LogAcknowledge()
        {
            // This entry has no "time" field and does not look up m_errorStrings. Its text is
            // fixed, and only the code is taken from ErrorCode.ErrorAcknowledged.
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);
            data.Add("severity", LogManager.Severity.Info.ToString());
            data.Add("message", ((int)ErrorCode.ErrorAcknowledged).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + " Critical Alarm Acknowledge");

            Log(data);
        }

        /// <summary>
        /// LogBallast Communications failure which is expected to be detected by the lamp driver.
        /// </summary>
        public static void BallastCommsFail()
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);
            data.Add("severity", LogManager.Severity.Error.ToString());
            // Like LampStrikeFailed, this uses fixed English text after the padded code instead of
            // the m_errorStrings table, and it logs at Error with no timestamp.
            data.Add("message", ((int)ErrorCode.BallastCommunicationFailed).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + " " + "Lamp Power Supply (Ballast) serial communication failure");

            Log(data);
        }

        /// <summary>
        /// Log an Lamp Strike Failure 
        /// </summary>
        public static void LampStrikeFailed()
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);
            data.Add("severity", LogManager.Severity.Error.ToString());
            data.Add("message", ((int)ErrorCode.LampStrikeFailure).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + " " + "Lamp Strike Failed");

            Log(data);
        }

        /// <summary>
        /// Log a router MAC address change
        /// </summary>
        public static void RouterMACChange(string macaddress)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);
            data.Add("severity", LogManager.Severity.Notice.ToString());
            data.Add("message", "Router MAC configuration change");
            // The MAC string is stored under its own "MAC" key next to the fixed message instead
            // of inside the message text.
            data.Add("MAC", macaddress);

            Log(data);
        }

        #region Autolamploc Event Codes
        /// <summary>
        /// START is 0 and STOP, CANCEL and TIMEOUT follow as 1, 2 and 3.
        /// </summary>
        public enum AutoLampLOCEventCode 
        {
            START=0, 
            STOP,
            CANCEL,
            TIMEOUT };
        #endregion 

        /// <summary>
        /// Log an Auto LampLOC event other than an alarm
        /// </summary>
        public static void AutoLampLOCEvent(AutoLampLOCEventCode eventCode)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);
            data.Add("severity", LogManager.Severity.Notice.ToString());
            // A value that is outside the four named codes matches no case. The entry is then
            // logged with no "message" key at all.
            switch (eventCode)
            {
                case AutoLampLOCEventCode.START:
                    data.Add("message", "Starting Auto LampLOC");
                    break;
                case AutoLampLOCEventCode.STOP:
                    data.Add("message", "Auto LampLOC finished");
                    break;
                case AutoLampLOCEventCode.CANCEL:
                    data.Add("message", "Auto LampLOC aborted, manual stop");
                    break;
                case AutoLampLOCEventCode.TIMEOUT:
                    data.Add("message", "Auto LampLOC aborted, timed out");
                    break;
            }

            Log(data);
        }

        /// <summary>
        /// Log router settings different than current TPC settings
        /// </summary>
        public static void RouterSettingsDifferent(string tpc_ipaddress, string tpc_netmask, string tpc_gateway, string tpc_hostname, string router_ipaddress, string router_netmask, string router_gateway, string router_hostname)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);
            data.Add("severity", LogManager.Severity.Notice.ToString());
            // The TPC_ and ROUTER_ prefixes keep each pair of settings under separate keys.
            // Dictionary.Add throws on a duplicate key, so every key added here must stay unique.
            data.Add("message", "Router configuration differs from TPC settings.");
            data.Add("TPC_IP", tpc_ipaddress);
            data.Add("TPC_WANMASK", tpc_netmask);
            data.Add("TPC_GATEWAY", tpc_gateway);
            data.Add("TPC_HOSTNAME", tpc_hostname);
            data.Add("ROUTER_IP", router_ipaddress);
            data.Add("ROUTER_WANMASK", router_netmask);
            data.Add("ROUTER_GATEWAY", router_gateway);
            data.Add("ROUTER_HOSTNAME", router_hostname);

            Log(data);
        }

        /// <summary>
        /// Log router settings change
        /// </summary>
        public static void RouterSettingsChange(string ipaddress, string netmask, string gateway, string hostname)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);
            data.Add("severity", LogManager.Severity.Notice.ToString());
            data.Add("message", "Router configuration change");
            // These keys are different from the TPC_/ROUTER_ keys used by RouterSettingsDifferent,
            // so readers of the log must handle both sets of names.
            data.Add("WAN", ipaddress);
            data.Add("WANMASK", netmask);
            data.Add("GATEWAY", gateway);
            data.Add("HOSTNAME", hostname);

            Log(data);
        }

        /// <summary>
        /// Log an Error
        /// </summary>
        public static void Error(ErrorCode errorcode, string message)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);
            data.Add("severity", LogManager.Severity.Error.ToString());

            // The caller's message goes after the padded code exactly as given. m_errorStrings is
            // not used, so the text does not have to match the code's table entry.
            data.Add("message", ((int)errorcode).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + " " + message);

            Log(data);
        }

        /// <summary>
        /// Log a Notice
        /// </summary>
        public static void Notice(ErrorCode errorcode, string message)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);
            // Notice entries are logged at Info, not Notice.
            data.Add("severity", LogManager.Severity.Info.ToString());

            data.Add("message", ((int)errorcode).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + " " + message);

            Log(data);
        }

        /// <summary>
        /// Log a Warning
        /// </summary>
        public static void Warning(ErrorCode errorcode, string message)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", EventLog.Tag);
            // Error, Notice and Warning build the same entry and differ only in the severity they
            // set.
            data.Add("severity", LogManager.Severity.Warning.ToString());

            data.Add("message", ((int)errorcode).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + " " + message);

            Log(data);
        }
        /// <summary>
        /// A private constructor means the class cannot be instantiated from outside. The sealed
        /// modifier stops other classes from inheriting it.
        /// </summary>
        private EventLog() { }
    }
}
