/*
 * Reads projector alarm data out of a KLV message. AlarmList turns a nested container of alarm
 * entries into BrimstoneAlarm objects. The trigger properties read single boolean flags by numeric
 * key, and the Set methods write flags by AlarmEncoder attribute names. The decoder keeps no state
 * of its own: every member reads or writes the message passed to the constructor.
 */
using System;

using Common.Logging;

using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
	/// <summary>
	/// AlarmDecoder to decode messages from the projector related to alarms.
	/// NOTE, this is not a defined object and is instead a direct parsing of the alarm message
	/// </summary>
	public class AlarmDecoder : BaseDecoder
	{
		#region "DerivedClass Methods"

		/// <summary>
		/// Ties this decoder to the alarm object key, which BaseDecoder.CheckObjectKey compares
		/// against an incoming message.
		/// </summary>
		protected override byte GetObjectKey()
		{
			return AlarmEncoder.ObjectKey;
		}

		#endregion

		public AlarmDecoder(KlvMessage message)
			: base(message)
		{
		}

		#region Decoding

		public AlarmEncoder.BrimstoneAlarm[] AlarmList()
		{
			// Starts as an empty array, so a message without the alarm id key returns a
			// zero-length array and never null.
			AlarmEncoder.BrimstoneAlarm[] alarmList = new AlarmEncoder.BrimstoneAlarm[0];

			try
			{
				if (Message.KeyExists(AlarmEncoder.AttributeName.AlarmId))
				{
					// The alarm entries sit in the sub-message stored under key 0, and each of
					// that container's keys holds one alarm.
					KlvMessage alarms = Message.GetMessage(0);
					var alarmIds = alarms.GetMessageKeys();

					// One alarm per key in the container, in key order. An empty container, or an
					// alarm lacking a field, gives an empty array.
					alarmList = new AlarmEncoder.BrimstoneAlarm[alarmIds.Length];
					int index = 0;
					foreach (var id in alarmIds)
					{
						var alarm = alarms.GetMessage(id);
						alarmList[index] = new AlarmEncoder.BrimstoneAlarm();
						// FromMessage fills the alarm from its own sub-message and can throw
						// MissingFieldException, which the catch below handles.
						alarmList[index].FromMessage(alarm);

						index++;
					}
				}
			}
			catch (MissingFieldException e)
			{
				string msg = "An exception was generated while decoding Alarm info.  Exception: " + e.ToString() +
					" Message: " + Message.ToString();
				EngineeringLog.LogEvent(Common.Logging.LogManager.Severity.Error, msg);
				// Throws away any alarms already decoded, so a caller gets either every alarm or
				// none and never a partly filled array.
				alarmList = new AlarmEncoder.BrimstoneAlarm[0];
			}

			return alarmList;
		}
		#endregion

		#region Settings

		public Boolean FanFailureAlarmTrigger
		{
			get
			{
				// This getter reads by a fixed numeric key, while SetFanFailureAlarmTrigger writes
				// by an AlarmEncoder.AttributeName value.
				return Message.GetBool(5);
			}
		}

		public void SetFanFailureAlarmTrigger(Boolean flag)
		{
			Message.SetBool(AlarmEncoder.AttributeName.FanFailure, flag);
		}

		public Boolean OverTemperatureAlarmTrigger
		{
			get
			{
				return Message.GetBool(6);
			}
		}

		public void SetOverTemperatureAlarmTrigger(Boolean flag)
		{
			Message.SetBool(AlarmEncoder.AttributeName.OverTemperature, flag);
		}

		public Boolean LampExpiredAlarmTrigger
		{
			get
			{
				return Message.GetBool(8);
			}
		}

		public void SetLampExpiredAlarmTrigger(Boolean flag)
		{
			Message.SetBool(AlarmEncoder.AttributeName.LampExpired, flag);
		}

		public Boolean LampHalfLifeAlarmTrigger
		{
			get
			{
				// There is no setter method for this flag, so the decoder can only read it.
				return Message.GetBool(7);
			}
		}

		public Boolean LDLogWarningAlarmTrigger
		{
			get
			{
				return Message.GetBool(9);
			}
		}

		public void SetLDLogWarningAlarmTrigger(Boolean flag)
		{
			Message.SetBool(AlarmEncoder.AttributeName.LDLogWarning, flag);
		}

		public Boolean LightIntensityAlarmTrigger
		{
			get
			{
				return Message.GetBool(10);
			}
		}

		public void SetLightIntensityAlarmTrigger(Boolean flag)
		{
			Message.SetBool(AlarmEncoder.AttributeName.LightIntensityWarning, flag);
		}
		#endregion //Settings
	}
}
