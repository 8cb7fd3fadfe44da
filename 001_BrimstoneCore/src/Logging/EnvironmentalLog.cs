/*
 * Builds environmental alarm entries for fan failures, low fan speed, high temperature and failed
 * temperature sensors. Each static method fills a key-value map with the same log type and a
 * formatted message, then passes it to the inherited Log method. The methods hold no state, so any
 * of them can be called in any order.
 */
namespace BrimstoneCore.Logging
{
    using System;
    using System.Collections.Generic;

    using Common.Logging;


    /// <summary>
    /// Writes environmental alarms to the event log, which the log writers accept.
    /// </summary>
    public class EnvironmentalLog : BaseLog
    {
        #region Constants

        /// <summary>
        /// All four methods put this value under the logtype key.
        /// </summary>
        public const String TypeEnvironmental = EventLog.Tag;

        #endregion

        #region Public Methods

        public static void FanFailed(Int32 fan)
        {
            IDictionary<String, String> pairs = new Dictionary<String, String>();
            pairs.Add("logtype", TypeEnvironmental);
            pairs.Add("message", "Environmental Log - Fan Failed - Fan: " + fan);

            Log(pairs);
        }

        public static void FanRpmLow(Int32 fan, Int32 rpm)
        {
            IDictionary<String, String> pairs = new Dictionary<String, String>();
            pairs.Add("logtype", TypeEnvironmental);
            pairs.Add("message", "Environmental Log - Fan RPM Low - Fan: " + fan + " RPM: " + rpm);

            Log(pairs);
        }

        public static void TemperatureHigh(Int32 sensor, Int32 temperature)
        {
            IDictionary<String, String> pairs = new Dictionary<String, String>();
            pairs.Add("logtype", TypeEnvironmental);
            // The temperature is written with a C suffix, so a reading of 85 from sensor 2 ends
            // the message with "Sensor: 2 Temperature: 85C".
            pairs.Add("message", "Environmental Log - Temperature too high - Sensor: " + sensor + " Temperature: " + temperature
                  + "C");

            Log(pairs);
        }

        public static void TemperatureSensorFailed(Int32 sensor)
        {
            IDictionary<String, String> pairs = new Dictionary<String, String>();
            pairs.Add("logtype", TypeEnvironmental);
            pairs.Add("message", "Environmental Log - Temperature sensor failed - Sensor: " + sensor);

            Log(pairs);
        }

        #endregion
    }
}
