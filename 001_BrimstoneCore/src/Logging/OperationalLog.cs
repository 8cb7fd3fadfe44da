/*
 * Turns projector, lamp and SNMP events into flat string dictionaries and passes each one to the
 * inherited Log method. Every method builds a new Dictionary<string, string> holding "logtype" set
 * to TypeOperational, in most cases a "severity" taken from the name of a LogManager.Severity
 * member, a "message", and any event-specific fields, then makes a single Log call. The methods
 * share no state other than the constant, so they can be called in any order and from any caller.
 * Numeric arguments are mostly formatted with the invariant culture, so the stored text does not
 * depend on the machine's locale.
 */
using Common.Logging;

namespace BrimstoneCore.Logging
{
    /// <summary>
    /// Static helpers only; the unqualified Log call each method ends in resolves through BaseLog,
    /// so every record leaves this class through that one method.
    /// </summary>
    public class OperationalLog : BaseLog
    {
        /// <summary>
        /// Written under the "logtype" key of every record built here, so changing this text
        /// changes the tag on all of them, and any reader that matches on "Operational" would no
        /// longer find them.
        /// </summary>
        public const string TypeOperational = "Operational";

        /// <summary>
        /// General-purpose entry for free text with a severity chosen by the caller. The message is
        /// trimmed before it is stored, so "  Lamp hot \n" is recorded as "Lamp hot". A null
        /// message throws NullReferenceException at Trim, before the dictionary is built or Log is
        /// called.
        /// </summary>
        public static void LogEvent(LogManager.Severity severity, string message)
        {
            // Collection-initializer entries go through Dictionary.Add, so a repeated key would
            // throw ArgumentException at construction. This is why each key appears only once in
            // every method here.
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                {"logtype", TypeOperational},
                {"severity", severity.ToString()},
                {"message", message.Trim()},
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Records at Notice rather than Info and takes no arguments, so the record holds only the
        /// fixed text.
        /// </summary>
        public static void CooldownCancelled()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Notice.ToString() },
                { "message", "User cancelled lamp cooldown window." },
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Fixed Info record with no parameters and no detail beyond the message text.
        /// </summary>
        public static void LDArmed()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "LD has been Armed" },
            };

            Log(eventArgs);
        }

        /// <summary>
        /// This method, PowerStandby and PowerStandbyIMB build the same Info record and differ only
        /// in the text after "Power: ".
        /// </summary>
        public static void PowerOn()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Power: ON" },
            };

            Log(eventArgs);
        }

        public static void PowerStandby()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Power: STANDBY" },
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Kept separate from PowerStandby so readers can tell the two standby kinds apart by
        /// message text alone, because no extra field is added.
        /// </summary>
        public static void PowerStandbyIMB()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Power: STANDBY IMB" },
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Warning record. The reason is stored verbatim under "reason", and a null reason is
        /// accepted because Dictionary allows null values, so it reaches Log as null.
        /// </summary>
        public static void SurpressLampStrike(string reason)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Warning.ToString() },
                { "message", "Lamp Strike surpressed for safety." },
                { "reason", reason }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Same shape as SurpressLampStrike: Warning severity, a fixed message and the caller's
        /// reason under "reason". Only the message text differs.
        /// </summary>
        public static void SurpressPowerOn(string reason)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Warning.ToString() },
                { "message", "Projector Power On request surpressed for safety." },
                { "reason", reason }
            };

            Log(eventArgs);
        }


        /// <summary>
        /// The flag picks between two message texts and adds no separate field. For example, true
        /// gives "Alarm System Suppression [ ON ]". The message is added after the initializer, and
        /// only one branch runs, so the key is never added twice.
        /// </summary>
        public static void SurpressAlarmSystem(bool supressed)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Notice.ToString() }
            };

            if (supressed)
            {
                eventArgs.Add("message", "Alarm System Suppression [ ON ]");
            }
            else
            {
                eventArgs.Add("message", "Alarm System Suppression [ OFF ]");
            }

            Log(eventArgs);
        }

        /// <summary>
        /// Warning record. The cooldown arrives as a string and is stored verbatim under
        /// "cooldown", with no parsing, range check or unit conversion here.
        /// </summary>
        public static void HotStrike(string cooldown)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Warning.ToString() },
                { "message", "Hot Strike requested" },
                { "cooldown", cooldown }
            };

            Log(eventArgs);
        }


        /// <summary>
        /// The range is concatenated into the message rather than stored as a field, so "Low"
        /// yields "Ballast Range: Low". A null range concatenates as empty, giving "Ballast Range:
        /// ".
        /// </summary>
        public static void SetRange(string range)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Ballast Range: " + range },
            };

            Log(eventArgs);
        }

        /// <summary>
        /// LampOn and LampOff record requests, while LampOnUpdate and LampOffUpdate below record
        /// updates. All four are Info records that differ only in their message text.
        /// </summary>
        public static void LampOn()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Lamp request: ON" },
            };

            Log(eventArgs);
        }

        public static void LampOff()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Lamp request: OFF" },
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Differs from LampOn only in the "update" wording, so readers must compare message text
        /// to tell a request from an update.
        /// </summary>
        public static void LampOnUpdate()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Lamp update: ON" },
            };

            Log(eventArgs);
        }

        public static void LampOffUpdate()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Lamp update: OFF" },
            };

            Log(eventArgs);
        }

        /// <summary>
        /// AuxLensIn and AuxLensOut build matching Info records whose state lives only in the
        /// message suffix.
        /// </summary>
        public static void AuxLensIn()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "AuxLens: IN" },
            };

            Log(eventArgs);
        }

        public static void AuxLensOut()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "AuxLens: OUT" },
            };

            Log(eventArgs);
        }

        /// <summary>
        /// DouserOpen and DouserClosed follow the same pattern as the lens methods, with the state
        /// carried only in the message text.
        /// </summary>
        public static void DouserOpen()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Douser: OPEN" },
            };

            Log(eventArgs);
        }

        public static void DouserClosed()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Douser: CLOSED" },
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Warning record carrying the same five lamp fields as LampStrike, under the same keys, so
        /// counts from failures and successes can be matched by key. All counters arrive as strings
        /// and are stored as given, without numeric checks.
        /// </summary>
        public static void LampStrikeFailure(string serialNumber, string strikes, string failedStrikes, string failedRestrike, string unexpectedOffs)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Warning.ToString() },
                { "message", "Lamp Strike Failure" },
                { "serialnumber", serialNumber },
                { "strikes", strikes },
                { "failedstrikes", failedStrikes },
                { "failedrestrikes", failedRestrike },
                { "unexpectedoffs", unexpectedOffs }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Same five lamp fields as LampStrikeFailure, plus the caller's power target under
        /// "powertarget". LampInfo stores a similar value under "lamptarget", so the key depends on
        /// the record type.
        /// </summary>
        public static void UnexpectedLampOff(string serialNumber, string strikes, string failedStrikes, string failedRestrike, string unexpectedOffs, string powerTarget)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Warning.ToString() },
                { "message", "Unexpected Lamp Off" },
                { "serialnumber", serialNumber },
                { "strikes", strikes },
                { "failedstrikes", failedStrikes },
                { "failedrestrikes", failedRestrike },
                { "unexpectedoffs", unexpectedOffs },
                { "powertarget", powerTarget },
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Only writes a Warning record announcing the ballast reset. It takes no arguments and
        /// performs no reset itself, so it should be called before the code that does.
        /// </summary>
        public static void UnexpectedLampOffInterlockReset()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Warning.ToString() },
                { "message", "About to reset ballast to Lamp Off state to clear ballast interlock latches." },                
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Info counterpart of LampStrikeFailure, with identical extra keys. Only the severity and
        /// the message text tell a successful strike from a failed one.
        /// </summary>
        public static void LampStrike(string serialNumber, string strikes, string failedStrikes, string failedRestrike, string unexpectedOffs)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Lamp Strike" },
                { "serialnumber", serialNumber },
                { "strikes", strikes },
                { "failedstrikes", failedStrikes },
                { "failedrestrikes", failedRestrike },
                { "unexpectedoffs", unexpectedOffs }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// All eight readings arrive as strings and are stored verbatim under keys prefixed "lamp".
        /// The power target goes under "lamptarget" here but under "powertarget" in
        /// UnexpectedLampOff, so readers must use the key of the specific record.
        /// </summary>
        public static void LampInfo(string serialNumber, string lampModel, string voltage, string current, string power, string powertarget, string hours, string intensity)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Lamp Info Heartbeat" },
                { "serialnumber", serialNumber },
                { "lampmodel", lampModel },
                { "lampvoltage", voltage },
                { "lampcurrent", current },
                { "lamppower", power },
                { "lamptarget", powertarget },
                { "lamphours", hours },
                { "lampintensity", intensity }
            };

            Log(eventArgs);
        }
        /// <summary>
        /// The channel is formatted with the invariant culture, so -5 is stored as "-5" whatever
        /// the machine's culture's negative sign is.
        /// </summary>
        public static void ChannelChange(int newChannel)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Changing Channel" },
                { "channel", newChannel.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Fixed Info banner with no fields beyond the message. Its text is the only thing that
        /// distinguishes it from other Info records.
        /// </summary>
        public static void ApplicationStartup()
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "***** Application Startup *****" }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// The version text is stored verbatim under "version" without parsing, so any format the
        /// caller passes is recorded as is.
        /// </summary>
        public static void ApplicationSoftwareVersion(string version)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Application Software Version" },
                { "version", version }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Adds a fixed manufacturer string to every record regardless of arguments. The hours are
        /// formatted with the parameterless int.ToString, so 1234 becomes "1234". Keys here are
        /// camelCase, for example "projectorHours", while the serial uses the lowercase
        /// "serialnumber".
        /// </summary>
        public static void ProjectorModel(string model, string modelId, string serial, int projHours, int lampHours)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Projector Model" },
                { "manufacturer", "ZENROLIO®" },
                { "modelName", model },
                { "modelId", modelId },
                { "serialnumber", serial },
                { "projectorHours", projHours.ToString() },
                { "lampHours", lampHours.ToString() }
            };

            Log(eventArgs);
        }
        /// <summary>
        /// Same shape as ApplicationSoftwareVersion, storing the version under "version". Only the
        /// message text differs, so readers tell the two apart by message.
        /// </summary>
        public static void TIVersion(string version)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "TI Version" },
                { "version", version }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Stores the serial under "serial", unlike ProjectorModel and the lamp records, which use
        /// "serialnumber". A reader joining these records by key has to handle both names.
        /// </summary>
        public static void ProjectorSerialNumber(string serial)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Projector Serial Number" },
                { "serial", serial }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// The message text is the same whichever value is passed, so the state lives only in
        /// "engaged". That field is written as "True" or "False", because bool.ToString ignores the
        /// format provider.
        /// </summary>
        public static void MALM(bool engaged)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "MALM Activated" },
                { "engaged", engaged.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// LampPowerWatts, LampPowerAmps and LampPowerVolts share the message "Lamp Power" and each
        /// adds a single reading under its own key. The unit can therefore be told only by which
        /// key is present: "watts", "amps" or "volts".
        /// </summary>
        public static void LampPowerWatts(int watts)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                // no severity here since this will fill up our older logs so often
                { "message", "Lamp Power" },                
                { "watts", watts.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Same shape as LampPowerWatts, with the reading stored under "amps" and formatted with
        /// the invariant culture.
        /// </summary>
        public static void LampPowerAmps(int amps)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                // no severity here since this will fill up our older logs so often
                { "message", "Lamp Power" },                
                { "amps", amps.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// Same shape as LampPowerWatts, with the reading stored under "volts" and formatted with
        /// the invariant culture.
        /// </summary>
        public static void LampPowerVolts(int volts)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                // no severity here since this will fill up our older logs so often
                { "message", "Lamp Power" },                
                { "volts", volts.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// The port number is formatted with the invariant culture, so 2 is stored as "2". No check
        /// is made that the port exists.
        /// </summary>
        public static void InputPortChanged(int port)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Input Port Changed" },
                { "port", port.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            Log(eventArgs);
        }
            
        /// <summary>
        /// The frequency is stored as an invariant-culture integer string, so any fractional part
        /// has to be dropped by the caller before this call.
        /// </summary>
        public static void InputPortFrequencyChanged(int frequency)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Input Port Frequency Changed" },
                { "frequency", frequency.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// The operation is concatenated into the message and the three numbers become
        /// invariant-culture fields. For example, ("Import", 3, 1, 7) gives "Version 2.2 Channel
        /// Input Port Adjusted During Import", with channelNumber "3", originalInputIndex "1" and
        /// newInputID "7".
        /// </summary>
        public static void Version22ChannelInputAdjusted(string operation, int channelNum, int originalInputIndex, int newInputID)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "Version 2.2 Channel Input Port Adjusted During " + operation },
                { "channelNumber", channelNum.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "originalInputIndex", originalInputIndex.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "newInputID", newInputID.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            Log(eventArgs);
        }

        /// <summary>
        /// The username is stored verbatim under "username". A null value is kept as null in the
        /// dictionary.
        /// </summary>
        public static void UserDownloadedMIBFiles(string username)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Info.ToString() },
                { "message", "User downloaded SNMP MIB files" },
                { "username", username}
            };

            Log(eventArgs);
        }

        /// <summary>
        /// One of two methods in this file that log at Error severity. The filename is stored as
        /// given.
        /// </summary>
        public static void CouldNotLoadMIBFiles(string snmpFilename)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Error.ToString() },
                { "message", "Could not load SNMP MIB files" },
                { "snmpFilename", snmpFilename}
            };

            Log(eventArgs);
        }

        /// <summary>
        /// The port arrives already as a string and is stored under "snmpPort" without parsing or
        /// range checks.
        /// </summary>
        public static void CouldNotOpenSnmpPort(string snmpPort)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                { "logtype", TypeOperational },
                { "severity", LogManager.Severity.Error.ToString() },
                { "message", "Could not open a port required for SNMP operation" },
                { "snmpPort", snmpPort}
            };

            Log(eventArgs);

        }

        /// <summary>
        /// The entry is embedded in the message rather than stored as a field, so "1500W" gives
        /// "Lamp Power History Entry: 1500W", and readers must parse the message text to recover
        /// it.
        /// </summary>
        public static void PowerStat(string p)
        {
            var eventArgs = new System.Collections.Generic.Dictionary<string, string>
            {
                {"logtype", TypeOperational},
                {"severity", LogManager.Severity.Info.ToString()},
                {"message", "Lamp Power History Entry: " + p},

            };
            Log(eventArgs);
        }
    }
}
