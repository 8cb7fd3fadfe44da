/*
 * Decodes scheduler messages. The single-value properties read the scheduler switch, the fields of
 * one task, and the power on/off bypass flags and times straight from the wrapped message by
 * AutomationEncoder attribute keys. GetTaskList walks a nested task list. It wraps each task's
 * sub-message in another AutomationDecoder so the same getters decode it, then copies the values
 * into TaskDefinition objects. Every member here only reads the message.
 */
using System;
using System.Collections.Generic;

using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
	public class AutomationDecoder : BaseDecoder
	{
		public AutomationDecoder(KlvMessage message)
			: base(message)
		{
		}

		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return AutomationEncoder.ObjectKey;
		}

		#endregion

		#region Decoding
		/// <summary>
		/// Main scheduler enabled flag.
		/// </summary>
		public Boolean SchedulerEnabled
		{
			get
			{
				return Message.GetBool(AutomationEncoder.AttributeName.SchedulerEnabled);
			}
		}

		public String TaskName
		{
			get
			{
				return Message.GetString(AutomationEncoder.AttributeName.TaskName);
			}
		}

		public AutomationEncoder.TaskAction Action
		{
			get
			{
				return (AutomationEncoder.TaskAction)Message.GetInt32(AutomationEncoder.AttributeName.Action);
			}
		}

		public DateTime StartBoundary
		{
			get
			{
				return Message.GetDateTime(AutomationEncoder.AttributeName.StartBoundary);
			}
		}

		public DateTime EndBoundary
		{
			get
			{
				DateTime date = Message.GetDateTime(AutomationEncoder.AttributeName.EndBoundary);
				// Any stored date in year 9999 is reported as DateTime.MaxValue. For example,
				// 9999-01-01 becomes MaxValue, while 2030-05-01 comes back unchanged.
				if (date.Year != 9999)
				{
					return date;
				}
				return DateTime.MaxValue;
			}
		}

		public Boolean TaskEnabled
		{
			get
			{
				return Message.GetBool(AutomationEncoder.AttributeName.TaskEnabled);
			}
		}

		public AutomationEncoder.Interval Interval
		{
			get
			{
				return (AutomationEncoder.Interval)Message.GetInt32(AutomationEncoder.AttributeName.Interval);
			}
		}

		public AutomationEncoder.DaysOfTheWeek DaysOfWeek
		{
			get
			{
				// The stored Int32 is narrowed to short before it is cast to the DaysOfTheWeek
				// type.
				return (AutomationEncoder.DaysOfTheWeek)(short)Message.GetInt32(AutomationEncoder.AttributeName.DaysOfWeek);
			}
		}

		/// <summary>
		/// Returns a list of task definition objects for each defined task in the scheduler.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<AutomationEncoder.TaskDefinition> GetTaskList()
		{
			List<AutomationEncoder.TaskDefinition> tasks = new List<AutomationEncoder.TaskDefinition>();

			// Without a task list key the result is an empty list, not null.
			if (Message.KeyExists(AutomationEncoder.AttributeName.TaskList))
			{

				int index = 0;
				KlvMessage taskList = Message.GetMessage(AutomationEncoder.AttributeName.TaskList);
				// Tasks are keyed 0, 1, 2 and so on, and reading stops at the first missing index.
				// Keys 0, 1 and 3 therefore give only two tasks.
				while (taskList.KeyExists(index))
				{
					// A nested decoder over the task's sub-message lets the single-task getters
					// above read each entry.
					AutomationDecoder task = new AutomationDecoder(taskList.GetMessage(index));
					AutomationEncoder.TaskDefinition taskDef = new AutomationEncoder.TaskDefinition();
					taskDef.TaskName = task.TaskName;
					// The task id is the entry's position in the list, not a value read from the
					// message.
					taskDef.TaskId = index;
					taskDef.Action = task.Action;
					taskDef.TaskEnabled = task.TaskEnabled;
					taskDef.Interval = task.Interval;
					// Both boundaries go through ToLocalTime before they are stored in the
					// definition.
					taskDef.StartBoundary = task.StartBoundary.ToLocalTime();
					taskDef.EndBoundary = task.EndBoundary.ToLocalTime();
					taskDef.DaysOfWeek = task.DaysOfWeek;

					tasks.Add(taskDef);

					++index;
				}
			}

			return tasks;
		}

		public Boolean SchedulePowerOffBypass
		{
			get
			{
				return Message.GetBool(AutomationEncoder.AttributeName.SchedulePowerOffBypass);
			}
		}

		public Boolean SchedulePowerOnBypass
		{
			get
			{
				return Message.GetBool(AutomationEncoder.AttributeName.SchedulePowerOnBypass);
			}
		}

		public DateTime SchedulePowerOffDateTime
		{
			get
			{
				return Message.GetDateTime(AutomationEncoder.AttributeName.SchedulePowerOffDateTime);
			}
		}

		public DateTime SchedulePowerOnDateTime
		{
			get
			{
				return Message.GetDateTime(AutomationEncoder.AttributeName.SchedulePowerOnDateTime);
			}
		}
		#endregion

		#region Settings
		#endregion //Settings
	}
}
