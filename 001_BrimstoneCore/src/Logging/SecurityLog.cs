/*
 * Writes security-related events to the log through BaseLog.Log. Every static method builds a new
 * string dictionary tagged with logtype "Security" and a fixed "message" text. Depending on the
 * event, it also adds username, permission, address and connection id fields. LogEvent does
 * something different: it maps an alarm state to a severity, turns the time into UTC and builds a
 * message from the padded error number, a lookup table of error strings and the state's converted
 * text. No instance state is used; the constructor does nothing.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

using Common.Logging;
using AlarmState = BrimstoneCore.Encoders.AlarmEncoder.AlarmState;
using BrimstoneCore.ErrorCodes;
using Common;

namespace BrimstoneCore.Logging
{
	public class SecurityLog : BaseLog
	{
		//  security logs constants
		public const string TypeSecurity = "Security";
		private const string TypeUsername = "username";
		private const string TypePermission = "permission";
		private const string TypeAddress = "address";
		private const string TypeConnectionID = "ConnectionID";

		/// <summary>
		/// Built once, when the class is first used, from the resource strings for each ErrorCode;
		/// LogEvent indexes it directly, so an ErrorCode with no entry makes that lookup throw
		/// KeyNotFoundException.
		/// </summary>
		private static Dictionary<Enum,string> m_errorStrings = EnumResourcePrefixAttribute.GetStrings(typeof(MessageTable.ErrorCode));

		public SecurityLog()
		{
		}

		#region Security log Message
		/// <summary>
		/// Each key is added exactly once, because Dictionary.Add throws ArgumentException on a
		/// repeated key; the other methods follow the same one-add-per-key rule.
		/// </summary>
		public static void UserLogin(string username, string permission, string address, int ConnectionID)
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "User Login");
			msg.Add(TypeUsername, username);
			msg.Add(TypePermission, permission);
			msg.Add(TypeAddress, address);
			// The connection id is formatted with CurrentCulture, while LogEvent formats the error
			// number with InvariantCulture.
			msg.Add(TypeConnectionID, ConnectionID.ToString(CultureInfo.CurrentCulture));
			BaseLog.Log(msg);
		}

		public static void UserLogout(string username, string address, int ConnectionID)
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "User Logout");
			msg.Add(TypeUsername, username);
			msg.Add(TypeAddress, address);
			msg.Add(TypeConnectionID, ConnectionID.ToString(CultureInfo.CurrentCulture));
			Log(msg);
		}

		public static void AddUser(string username, string permission, string address, int ConnectionID)
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "Add User");
			msg.Add(TypeUsername, username);
			msg.Add(TypePermission, permission);
			msg.Add(TypeAddress, address);
			msg.Add(TypeConnectionID, ConnectionID.ToString(CultureInfo.CurrentCulture));
			Log(msg);
		}

		public static void DeleteUser(string username, string address, int ConnectionID)
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "Delete User");
			msg.Add(TypeUsername, username);
			msg.Add(TypeAddress, address);
			msg.Add(TypeConnectionID, ConnectionID.ToString(CultureInfo.CurrentCulture));
			Log(msg);
		}

		public static void PasswordChange(string username, string address, int ConnectionID)
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "Password Change");
			msg.Add(TypeUsername, username);
			msg.Add(TypeAddress, address);
			msg.Add(TypeConnectionID, ConnectionID.ToString(CultureInfo.CurrentCulture));
			Log(msg);
		}

		public static void UserPermissionChange(string username, string permission, string address, int ConnectionID)
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "Permission Change");
			msg.Add(TypeUsername, username);
			msg.Add(TypePermission, permission);
			msg.Add(TypeAddress, address);
			msg.Add(TypeConnectionID, ConnectionID.ToString(CultureInfo.CurrentCulture));
			Log(msg);
		}

		/// <summary>
		/// VNC events record only the client address; there is no username or connection id to
		/// attach.
		/// </summary>
		public static void VNCClientConnected(string address)
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "VNC Client Connected");
			msg.Add(TypeAddress, address);
			Log(msg);
		}

		public static void VNCClientDisconnected(string address)
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "VNC Client Disconnected");
			msg.Add(TypeAddress, address);
			Log(msg);
		}

		/// <summary>
		/// The tamper, marriage and battery events carry no fields beyond logtype and message, so
		/// the message text is all that tells them apart in the log.
		/// </summary>
		public static void LogicalMarriageTamper()
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "Logical Marriage Broken");
			Log(msg);

		}

		public static void PhysicalMarriageTamper()
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "Physical Marriage Broken");
			Log(msg);
		}

		public static void ServiceDoorTamper()
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "Service Door Tamper");
			Log(msg);

		}

		public static void MarriageActive()
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "Projector Married");
			Log(msg);
		}

        public static void BatteryLow()
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

			msg.Add("logtype", TypeSecurity);
			msg.Add("message", "Battery Low");
			Log(msg);
		}

		/// <summary>
		/// The logout timer events identify the session only by connection id.
		/// </summary>
		public static void LogTimerReset(int ConnectionID)
        {
            IDictionary<string, string> msg = new Dictionary<string, string>();

            msg.Add("logtype", TypeSecurity);
            msg.Add("message", "Logout Timer Reset");
            msg.Add(TypeConnectionID, ConnectionID.ToString(CultureInfo.CurrentCulture));
            Log(msg);
        }

		public static void LogTimerTrigger(int ConnectionID)
        {
            IDictionary<string, string> msg = new Dictionary<string, string>();

            msg.Add("logtype", TypeSecurity);
            msg.Add("message", "Logout Timer Triggered");
            msg.Add(TypeConnectionID, ConnectionID.ToString(CultureInfo.CurrentCulture));
            Log(msg);
        }
		
		/// <summary>
		/// Unlike the other methods, this one sets severity and time itself and composes the
		/// message text from the alarm rather than using a fixed phrase.
		/// </summary>
		public static void LogEvent(MessageTable.ErrorCode inAlarmId, AlarmState inAlarmState, System.DateTime inAlarmTime)
		{
			IDictionary<string,string> msg = new Dictionary<string,string>();

            msg.Add("logtype", TypeSecurity);

            TypeConverter tc = TypeDescriptor.GetConverter(typeof(AlarmState));


            // Info is also the value kept for any AlarmState that the switch does not list.
            LogManager.Severity severity = LogManager.Severity.Info;
            switch (inAlarmState)
            {
                case AlarmState.UnknownState:
                case AlarmState.Ok:
                    severity = LogManager.Severity.Info;
                    break;
                case AlarmState.Critical:
                    severity = LogManager.Severity.Error;
                    break;
                case AlarmState.SensorFail:
                    severity = LogManager.Severity.Error;
                    break;
                case AlarmState.Warning:
                    severity = LogManager.Severity.Warning;
                    break;
            }

			msg.Add("severity", severity.ToString());
			// The time is converted to UTC before formatting; per .NET rules, a DateTime of
			// Unspecified kind is treated as local time for that conversion.
			msg.Add("time", FormatDateTime.AsLogEntry(inAlarmTime.ToUniversalTime()));

            // For example, an id whose value is 12 with state Warning gives "0012 " followed by
            // its table string, a space and the converter's text for Warning; PadLeft only widens,
            // so ids of five or more digits appear unchanged.
            string message = ((int)inAlarmId).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + " " + m_errorStrings[inAlarmId] + " " + tc.ConvertToString(inAlarmState);
			msg.Add("message", message);
			Log(msg);
		}

		#endregion //Security log Message
	}
}
