using System;
using System.Collections.Generic;
using System.Globalization;

using Common.Logging;

namespace BrimstoneCore.Logging
{
    /// <summary>
    /// Log Helper class for data related to projector maintenance.
    /// </summary>
    public class MaintenanceLog : BaseLog
    {
        /// <summary>
        /// This value is written to the "logtype" key of every maintenance entry.
        /// </summary>
        public const string TypeMaintenance = "Maintenance";

        // Logs Maintenance event
        public static void LogEvent(LogManager.Severity severity, string message)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            // Trim throws if message is null. Leading and trailing whitespace is removed before
            // the message is stored.
            data.Add("message", message.Trim()); // All messages passed in will be trim black spaces
            data.Add("severity", severity.ToString());

            Log(data);
        }

        /// <summary>
        /// Log that the hours on a lamp warrenty has been exceeded
        /// </summary>
        public static void LampWarrantyHoursReached(int warrentyHours, int lampHours)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Warning.ToString());
            data.Add("message", "Lamp Warranty Hours Reached");
            // The invariant culture keeps the numbers free of locale-specific group separators.
            data.Add("WarrantyHours", warrentyHours.ToString(CultureInfo.InvariantCulture));
            data.Add("LampHours", lampHours.ToString(CultureInfo.InvariantCulture));

            Log(data);
        }

        /// <summary>
        /// Log that the air filter has been changed
        /// </summary>
        public static void AirFilterChanged()
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Info.ToString());
            data.Add("message", "Air Filter Changed");

            Log(data);
        }

        /// <summary>
        /// Log that the red color calibration has been changed
        /// </summary>
        public static void ColorCalibrationRed(string theMsg, float x, float y)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Info.ToString());
            // The caller's text is wrapped in brackets. The x and y values follow as separate
            // keys.
            data.Add("message", "Red Color Calibration - [" + theMsg + "]: ");
            // Floats are written with the invariant culture, so the decimal point is always ".".
            // For example, 0.68 is written as "0.68" and never "0,68".
            data.Add("x", x.ToString(CultureInfo.InvariantCulture));
            data.Add("y", y.ToString(CultureInfo.InvariantCulture));

            Log(data);
        }

        /// <summary>
        /// Log that the green color calibration has been changed
        /// </summary>
        public static void ColorCalibrationGreen(string theMsg, float x, float y)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Info.ToString());
            data.Add("message", "Green Color Calibration - [" + theMsg + "]: ");
            data.Add("x", x.ToString(CultureInfo.InvariantCulture));
            data.Add("y", y.ToString(CultureInfo.InvariantCulture));

            Log(data);
        }

        /// <summary>
        /// Log that the blue color calibration has been changed
        /// </summary>
        public static void ColorCalibrationBlue(string theMsg, float x, float y)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Info.ToString());
            data.Add("message", "Blue Color Calibration - [" + theMsg + "]: ");
            data.Add("x", x.ToString(CultureInfo.InvariantCulture));
            data.Add("y", y.ToString(CultureInfo.InvariantCulture));

            Log(data);
        }

        /// <summary>
        /// Log that the white color calibration has been changed
        /// </summary>
        public static void ColorCalibrationWhite(string theMsg, float x, float y)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Info.ToString());
            data.Add("message", "White Color Calibration - [" + theMsg + "]: ");
            data.Add("x", x.ToString(CultureInfo.InvariantCulture));
            data.Add("y", y.ToString(CultureInfo.InvariantCulture));

            Log(data);
        }

        /// <summary>
        /// Log that an upgrade has started for a individual component
        /// </summary>
        public static void UpgradingStarted(Dictionary<string, string> componentInfo, string upgradeType)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Info.ToString());
            data.Add("message", "Upgrade Started");
            data.Add("UpgradeType", upgradeType);

            // If a component key matches one already added ("logtype", "severity", "message" or
            // "UpgradeType"), Add throws and nothing is logged.
            foreach (KeyValuePair<string, string> component in componentInfo)
            {
                // Component entries become top-level keys in the log entry.
                data.Add(component.Key, component.Value);
            }             

            Log(data);
        }


        /// <summary>
        /// Log that an upgrade has finished or stopped for a individual component
        /// </summary>
        public static void UpgradingFinished(Dictionary<string, string> componentInfo, bool successful)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Info.ToString());
            // Both outcomes are logged at Info. Success or failure is shown only in the
            // message text.
            if (successful)
            {
                data.Add("message", "Upgrade Successful");
            }
            else
            {
                data.Add("message", "Upgrade Failure");
            }

            // If a component key collides with "logtype", "severity" or "message", Add throws
            // before Log is called.
            foreach (KeyValuePair<string, string> component in componentInfo)
            {
                data.Add(component.Key, component.Value);
            }   

            Log(data);
        }

        /// <summary>
        /// Log Entry at the time an update has cycled (Optional)
        /// </summary>
        public static void UpgradingSystemFinalState(LogManager.Severity severity, string finalState)
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            // The caller chooses the severity, unlike the other upgrade entries.
            data.Add("severity", severity.ToString());
            data.Add("message", "System Upgrade Finished");
            data.Add("state", finalState);

            Log(data);
        }

        /// <summary>
        /// Log entry that the lamp has been changed
        /// </summary>
        public static void LampChange(string serialNumber, string lampType, string currentHours, string lifetimeHours, string reason, string powerMin, string powerNominalMin, string powerNominalMax, string powerMax, string currentMin, string currentMax)
        {
            // All values are passed in as strings and stored unchanged. No formatting or culture
            // conversion is applied here.
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Info.ToString());
            data.Add("message", "Lamp Changed");
            data.Add("serialnumber", serialNumber);
            data.Add("lampmodel", lampType);
            data.Add("currenthours", currentHours);
            data.Add("lifetimehours", lifetimeHours);
            data.Add("changereason", reason);
            data.Add("powermin", powerMin);
            data.Add("powernomMin", powerNominalMin);
            data.Add("powernomMax", powerNominalMax);
            data.Add("powermax", powerMax);
            data.Add("currentmin", currentMin);
            data.Add("currentmax", currentMax);

            Log(data);
        }

        /// <summary>
        /// Logs that the projector was upgraded to 4K.
        /// </summary>
        public static void Upgrade4K()
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Info.ToString());
            data.Add("message", "Projector upgraded to 4K from 2K");

            Log(data);
        }

        /// <summary>
        /// Logs that the projector was downgraded to 2K.
        /// </summary>
        public static void Downgrade4K()
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add("logtype", MaintenanceLog.TypeMaintenance);
            data.Add("severity", LogManager.Severity.Info.ToString());
            data.Add("message", "Projector downgraded to 2K from 4K");

            Log(data);
        }
    }
}
