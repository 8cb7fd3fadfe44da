using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Threading;
using Common;
using BrimstoneCore.Messaging;
using ErrorCode = BrimstoneCore.ErrorCodes.MessageTable.ErrorCode;



namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Automation encoder is used to perform automation related queries and to hold the parameters of a single event.
    /// </summary>
    public class AutomationEncoder : BaseEncoder
    {
        /// <summary>
        /// Object key 210 marks automation messages, and every AutomationEncoder instance sets it
        /// in its constructor.
        /// </summary>
        private static Byte s_ObjectKey = 210;
        
        /// <summary>
        /// Gets the object key.
        /// </summary>
        /// <value>The object key.</value>
        public static Byte ObjectKey
        {
            get 
            { 
                return s_ObjectKey; 
            }
        }

        /// <summary>
        /// Inits default attributes.
        /// </summary>
        public AutomationEncoder()
        {
            base.ObjectKey = s_ObjectKey;
    }
    
        /// <summary>
        /// Requests the eight task names together with the enabled flag.
        /// </summary>
        /// <remarks>
        /// This function is a special case where the list message is returned rather than an individual message for each task.
        /// The status message returns as many tasks as available. Eight is the max. The size of the message will vary
        /// depending on how many tasks are configured and what length they are.
        /// </remarks>
        public void RequestTaskList()
        {
            // Unlike the alarm encoder, these methods set Command with no CommandCheck, so each
            // call overwrites any earlier command.
            Command = KlvMessageCommandId.List;
            SetInt32( AttributeName.TaskList, 0 );
        }
        
        /// <summary>
        /// Requests the scheduler enabled.
        /// </summary>
        /// <remarks>
        /// This gets the enabled flag to determine whether this encoder is active or not.
        /// </remarks>
        public void RequestSchedulerEnabled()
        {
            Command = KlvMessageCommandId.Get;
            // false is only a placeholder; the key selects the flag to read.
            SetBool( AttributeName.SchedulerEnabled, false );
        }
        
        /// <summary>
        /// Requests the schedule power on bypass.
        /// </summary>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        /// <remarks>
        /// This gets the state of the power on bypass flag.
        /// </remarks>
        public bool RequestSchedulePowerOnBypass()
        {
            Command = KlvMessageCommandId.Get;
            // true is only a placeholder; a Get sends the key, not a setting.
            return SetBool( (int)AttributeName.SchedulePowerOnBypass, true );
        }
        
        /// <summary>
        /// Sets the schedule power on bypass.
        /// </summary>
        /// <param name="bypass">if set to <c>true</c> [bypass].</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        /// <remarks>
        /// This sets the state of the power on bypass flag. Set to true to prevent the power on when the unit is already on.
        /// </remarks>
        public bool SetSchedulePowerOnBypass( Boolean bypass )
        {
            Command = KlvMessageCommandId.Set;
            return SetBool( (int)AttributeName.SchedulePowerOnBypass, bypass );
        }
        
        /// <summary>
        /// Requests the schedule power off bypass.
        /// </summary>
        /// <returns>>Returns true if command is valid and set; otherwise false.</returns>
        /// <remarks>
        /// This gets the state of the power off bypass flag.
        /// </remarks>
        public bool RequestSchedulePowerOffBypass()
        {
            Command = KlvMessageCommandId.Get;
            return SetBool( (int)AttributeName.SchedulePowerOffBypass, true );
        }
        
        /// <summary>
        /// Sets the schedule power off bypass.
        /// </summary>
        /// <param name="bypass">if set to <c>true</c> [bypass].</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        /// <remarks>
        /// This sets the state of the power off bypass flag. Set to true to prevent the power off when the unit is already off.
        /// </remarks>
        public bool SetSchedulePowerOffBypass( Boolean bypass )
        {
            Command = KlvMessageCommandId.Set;
            return SetBool( (int)AttributeName.SchedulePowerOffBypass, bypass );
        }
        
        /// <summary>
        /// Requests the schedule power on date and time.
        /// </summary>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        /// <remarks>
        /// This gets the calendar and time of day of the next scheduled power on.
        /// </remarks>
        public bool RequestSchedulePowerOnDateTime()
        {
            Command = KlvMessageCommandId.Get;
            // The current UTC time is a placeholder value for the Get.
            return SetDateTime( AttributeName.SchedulePowerOnDateTime, DateTime.UtcNow );
        }
        
        /// <summary>
        /// Sets the schedule power on date and time.
        /// </summary>
        /// <param name="dateTime">The date time of when to set the power.</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        /// <remarks>
        /// This sets the calendar and time of day of the next scheduled power on.
        /// </remarks>
        public bool SetSchedulePowerOnDateTime( DateTime dateTime )
        {
            Command = KlvMessageCommandId.Set;
            return SetDateTime( AttributeName.SchedulePowerOnDateTime, dateTime );
            }
        
        /// <summary>
        /// Requests the schedule power off date and time.
        /// </summary>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        /// <remarks>
        /// This gets the calendar and time of day of the next scheduled power off.
        /// </remarks>
        public bool RequestSchedulePowerOffDateTime()
        {
            Command = KlvMessageCommandId.Get;
            return SetDateTime( AttributeName.SchedulePowerOffDateTime, DateTime.UtcNow );
        }
        
        /// <summary>
        /// Sets the schedule power off date and time.
        /// </summary>
        /// <param name="dateTime">Date and time of when to set the power.</param>
        /// <returns>Returns true if command is valid and set; otherwise false.</returns>
        /// <remarks>
        /// This sets the calendar and time of day of the next scheduled power off.
        /// </remarks>
        public bool SetSchedulePowerOffDateTime( DateTime dateTime )
        {
            Command = KlvMessageCommandId.Set;
            return SetDateTime( AttributeName.SchedulePowerOffDateTime, dateTime );
        }
        
        /// <summary>
        /// Adds the task.
        /// </summary>
        /// <param name="task">The task defined.</param>
        /// <returns>>Returns true if command is valid and set; otherwise false.</returns>
        /// <remarks>
        /// This adds a task to the event list that the scheduler will use. Attibute names are placed in numeric order in order to make
        /// the task look the same for power on and power off.
        /// </remarks>
        public bool AddTask( TaskDefinition task )
        {
            // Attributes are written in ascending key order, 0x3E8 to 0x3EE, so power-on and
            // power-off tasks share one layout. The results of the setters are not checked, and
            // the method always returns true.
            Command = KlvMessageCommandId.Add;
            ErrorState = ErrorCode.Ok;
            SetString( AttributeName.TaskName, task.TaskName );
            SetInt32( AttributeName.Action, (Int32)task.Action );
            SetBool( AttributeName.TaskEnabled, task.TaskEnabled );
            SetInt32( AttributeName.Interval, (Int32)task.Interval );
            // ToUniversalTime treats an Unspecified kind as local time, so callers should pass
            // times whose Kind is set.
            SetDateTime( AttributeName.StartBoundary, task.StartBoundary.ToUniversalTime() );
            SetDateTime( AttributeName.EndBoundary, task.EndBoundary.ToUniversalTime() );
            // The short flag value is widened to int, so AllDays is sent as 127.
            SetInt32( AttributeName.DaysOfWeek, (Int32)task.DaysOfWeek ); 
            return true;
        }
        
        /// <summary>
        /// Deletes the task.
        /// </summary>
        /// <param name="name">The name of the task to delete.</param>
        /// <returns>>Returns true if command is valid and set; otherwise false.</returns>
        /// <remarks>
        /// This deletes the task from the configuration list.
        /// </remarks>
        public bool DeleteTask( String name )
        {
            // A task is identified for deletion by its name alone.
            Command = KlvMessageCommandId.Delete;
            ErrorState = ErrorCode.Ok;
            SetString( AttributeName.TaskName, name );
            return true;
        }        
        
        /// <summary>
        /// Sets the scheduler enabled.
        /// </summary>
        /// <param name="enabled">If set to <c>true</c> [enabled].</param>
        /// <remarks>
        /// This activates or deactivates the scheduler
        /// </remarks>
        public void SetSchedulerEnabled( Boolean enabled )
        {
            Command = KlvMessageCommandId.Set;
            SetBool( AttributeName.SchedulerEnabled, enabled );
        }

        /// <summary>
        /// Gets the enum attributes.
        /// </summary>
        /// <returns>Enumeration of type System.Type.</returns>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> enumAttributes = new List<Type>();
            enumAttributes.Add( typeof( AttributeName ) );
            enumAttributes.Add( typeof( GlobalAttributeName ) );

            return enumAttributes;
        }

        /// <summary>
        /// Automation encoder attribute names.
        /// </summary>
        [BackupRestoreCategory( BackupRestoreResetCategory.None )]
        public enum AttributeName
        {
            /// <summary>
            /// Task list attribute name.
            /// </summary>
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            TaskList = 0x00,

            /// <summary>
            /// Scheduler enabled attribute name.
            /// </summary>
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            [CacheDataType( typeof( Boolean ), false )]
            SchedulerEnabled = 0x01,

            /// <summary>
            /// Delete all tasks attribute name.
            /// </summary>
            DeleteAllTasks = 0x02,

            /// <summary>
            /// Schedule power on date and time attribute name.
            /// </summary>
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            [CacheDataType( typeof(long), 0L )]
            SchedulePowerOnDateTime = 0x9C,

            /// <summary>
            /// Schedule power off date and time attribute name.
            /// </summary>
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            [CacheDataType( typeof(long), 0L )]
            SchedulePowerOffDateTime = 0x9D,

            /// <summary>
            /// Schedule power on bypass attribute name.
            /// </summary>
            [CacheDataType( typeof(bool), false )]
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            SchedulePowerOnBypass = 0x9E,

            /// <summary>
            /// Schedule power off bypass attribute name.
            /// </summary>
            [CacheDataType( typeof(bool), false )]
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            SchedulePowerOffBypass = 0x9F,

            /// <summary>
            /// Enables the scheduler list attribute name.
            /// </summary>
            [BackupRestoreCategory( BackupRestoreResetCategory.Preferences )]
            [CacheDataType( typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction )]
            EnableSchedulerTaskList = 0xC8,

            //This is an arbitrary offset please keep in mind when adding items to the enum.

            /// <summary>
            /// Task name attribute name.
            /// </summary>
            [CacheDataType( typeof(string), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            TaskName = 0x3E8,

            /// <summary>
            /// Action attribute name.
            /// </summary>
            [CacheDataType( typeof(TaskAction), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            Action = 0x3E9,

            /// <summary>
            /// Task enabled attribute name.
            /// </summary>
            [CacheDataType( typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            TaskEnabled = 0x3EA,

            /// <summary>
            /// Interval attribute name.
            /// </summary>
            [CacheDataType( typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            Interval = 0x3EB,

            /// <summary>
            /// Start boundary attribute name.
            /// </summary>
            [CacheDataType( typeof(DateTime), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            StartBoundary = 0x3EC,

            /// <summary>
            /// End boundary attribute name.
            /// </summary>
            [CacheDataType( typeof(DateTime), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            EndBoundary = 0x3ED,

            /// <summary>
            /// Days of week attribute name.
            /// </summary>
            [CacheDataType( typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired )]
            DaysOfWeek = 0x3EE,
        }

        /// <summary>
        /// Task action types.
        /// </summary>
        public enum TaskAction
        {
            /// <summary>
            /// No action specified.
            /// </summary>
            None = 0x00,

            /// <summary>
            /// Task action to initiate Standby mode.
            /// </summary>
            Standby = 0x01,

            /// <summary>
            /// Task action to initiate Power On mode.
            /// </summary>
            PowerOn = 0x02,
        }
        
        /// <summary>
        /// Task interval types.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue" )]
        public enum Interval
        {
            /// <summary>
            /// The task is performed once and then removed from the schedule.
            /// </summary>
            Once = 1,

            /// <summary>
            /// The task is performed on the selected days and optionally expires at a given date.
            /// </summary>
            Weekly = 3
        }        

        /// <summary>
        /// Days of the week.
        /// </summary>
        [Flags]
        [SuppressMessage( "Microsoft.Design", "CA1028:EnumStorageShouldBeInt32" )]
        public enum DaysOfTheWeek : short
        {
            /// <summary>
            /// no day
            /// </summary>
            None = 0x00,
            
            /// <summary>
            /// Sunday.
            /// </summary>
            Sunday = 0x01,
            
            /// <summary>
            /// Monday.
            /// </summary>
            Monday = 0x02,
            
            /// <summary>
            /// Tuesday
            /// </summary>
            Tuesday = 0x04,
            
            /// <summary>
            /// Wednesday.
            /// </summary>
            Wednesday = 0x08,

            /// <summary>
            /// Thursday.
            /// </summary>
            Thursday = 0x10,
            
            /// <summary>
            /// Friday.
            /// </summary>
            Friday = 0x20,
            
            /// <summary>
            /// Saturday.
            /// </summary>
            Saturday = 0x40,
            
            /// <summary>
            /// All days.
            /// </summary>
            AllDays = 0x7F,
        }        

        /// <summary>
        /// This routine is used when creating an event for the scheduler
        /// </summary>
        public class TaskDefinition
        {
            /// <summary>
            /// Gets or sets the name of the task.
            /// </summary>
            /// <value>The name of the task.</value>
            public String TaskName { get; set; }

            /// <summary>
            /// Gets or sets the internal task id.
            /// </summary>
            /// <value>The task id.</value>
            public int TaskId { get; set; }

            /// <summary>
            /// Gets or sets the task action. Can be either standby or power on.
            /// </summary>
            /// <value>The action.</value>
            public TaskAction Action { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether task enabled (on) or disabled.
            /// </summary>
            /// <value><c>true</c> if task enabled; otherwise, <c>false</c>.</value>
            public Boolean TaskEnabled { get; set; }

            /// <summary>
            /// Gets or sets the task recurring interval.
            /// </summary>
            /// <value>The interval.</value>
            public Interval Interval { get; set; }

            /// <summary>
            /// Gets or sets the date and time to start the task.
            /// </summary>
            /// <value>The time of day/date to start the task.</value>
            public DateTime StartBoundary { get; set; }

            /// <summary>
            /// Gets or sets the date and time to end the task.
            /// </summary>
            /// <value>The time of day/date to end the task.</value>
            public DateTime EndBoundary { get; set; }

            /// <summary>
            /// Gets or sets a value for which days of the week the task will run.
            /// </summary>
            /// <value>The week days.</value>
            public DaysOfTheWeek DaysOfWeek { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether to expire the task according to the weekly interval.
            /// </summary>
            /// <value><c>true</c> if expire; otherwise, <c>false</c>.</value>
            public Boolean TaskExpires
            {
                get
                {
                    // Expiry is derived rather than stored. Any end date outside year 9999 counts
                    // as expiring.
                    return (EndBoundary.Year != DateTime.MaxValue.Year);
                }
                set
                {
                    if (value)
                    {
                        // The end date is set one week after the current StartBoundary, so
                        // StartBoundary must be set first. For example, a start on 3 Oct gives an
                        // end on 10 Oct.
                        EndBoundary = StartBoundary.AddDays( 7 );
                    }
                    else
                    {
                        EndBoundary = DateTime.MaxValue;
                    }
                }
            }

            /// <summary>
            /// Creates a copy of a task definition.
            /// </summary>
            /// <param name="taskDefinition">The task definition to copy.</param>
            /// <returns>The copied task definition.</returns>
            public static TaskDefinition Copy( TaskDefinition taskDefinition )
            {
                TaskDefinition result = (TaskDefinition)taskDefinition.MemberwiseClone();
                // MemberwiseClone copies every field. String.Copy throws ArgumentNullException
                // when TaskName is null.
                result.TaskName = String.Copy( taskDefinition.TaskName );
                return result;
            }

            /// <summary>
            /// Formats a Task Display something like the following:
            /// "Event 1:10 PM Every Monday, Wednesday, Friday Start 3 Oct 2008 Until 5 Oct 2008"
            /// </summary>
            /// <returns>"Event 1:10 PM Every Monday, Wednesday, Friday Start 3 Oct 2008 Until 5 Oct 2008"</returns>
            public override String ToString()
            {
                StringBuilder ttip = new StringBuilder(); // we are concatenating so please, use string builder to create a string instead of using a lot of memory or 
                //using dogy, nonsensical "+" string concatenation that ends up using 110% cpu inside of your code.
                CultureInfo current = Thread.CurrentThread.CurrentCulture;

                // None and any unnamed action value use the generic Event text.
                switch (Action)
                {
                    case TaskAction.PowerOn:
                        ttip.Append( BrimstoneCore.Properties.Resources.SchedulerTaskDefinition_On + " " );
                        break;
                    case TaskAction.Standby:
                        ttip.Append( BrimstoneCore.Properties.Resources.SchedulerTaskDefinition_Off + " " );
                        break;
                    default:
                        ttip.Append( BrimstoneCore.Properties.Resources.SchedulerTaskDefinition_Event + " " );
                        break;
                }              

                // "t" is the short time pattern of the current thread culture.
                ttip.Append(StartBoundary.ToString("t", current));
                
                if(TaskEnabled == true)
                {                    
                    if(this.Interval == Interval.Weekly)
                    {
                        DateTimeFormatInfo info = current.DateTimeFormat;
                        // DayOfWeek numbers Sunday as 0, matching flag bit 0, so 1 << day picks
                        // the right flag. Days are listed from the culture's first day. For
                        // example, with Monday first and flags 0x22, the text is " Monday,
                        // Friday".
                        Int32 day = (Int32)info.FirstDayOfWeek;
                        ttip.Append(" " + BrimstoneCore.Properties.Resources.SchedulerTaskDefinition_Every);
                        // The first day name gets a leading space, and later names get ", ".
                        String comma = " {0}";
                        for (Int32 i = 0; i < 7; i++)
                        {
                            Int32 flag = 1 << day;
                            if ((flag & (Int16)DaysOfWeek) != 0)
                            {
                                ttip.AppendFormat(comma, info.DayNames[day]);
                                comma = ", {0}";
                            }
                            // The index wraps from Saturday (6) back to Sunday (0), so all seven
                            // days are checked exactly once.
                            day = (day + 1) % 7;
                        }  
                        ttip.Append(" " + BrimstoneCore.Properties.Resources.SchedulerTaskDefinition_Start + " ");
                        ttip.Append(StartBoundary.ToString("d", current));
                        if(TaskExpires)
            {
                            ttip.Append(" " + BrimstoneCore.Properties.Resources.SchedulerTaskDefinition_Until + " ");
                            ttip.Append(EndBoundary.ToString("d", current));
                        }
                    }
                    else
                    {
                        // Any interval other than Weekly is shown as one date followed by the Once
                        // text.
                        ttip.Append(" ");
                        ttip.Append(StartBoundary.ToString("d", current));
                        ttip.Append(" " + BrimstoneCore.Properties.Resources.SchedulerTaskDefinition_Once);
                    }
                }
                else
                {
                    // A disabled task shows only its action, its time and the Disabled text.
                    ttip.Append( " " + BrimstoneCore.Properties.Resources.SchedulerTaskDefinition_Disabled );
                }             
                return ttip.ToString();
            }
        }
    }
}
