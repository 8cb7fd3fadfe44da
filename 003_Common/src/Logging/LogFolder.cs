using System;
using System.Timers;

namespace Common.Logging
{
    /// <summary>
    /// Contains static info about the directories, where log files are logged to.
    /// Creates the directories as soon as one is requested for the first time.
    /// </summary>
    public static class LogFolder
    {
        private static String s_BasePath;

        /// <summary>
        /// Gets and sets the base path for the logging folders.
        /// The property has to be set before the first call to any property, otherwise the default will be used.
        /// The default base path is the Logs folder in the user's documents folder.
        /// Changing this property while the log folders are being used may produce exceptions.
        /// </summary>
        public static String BasePath
        {
            get
            {
                // A null or empty base path falls back to Logs in the Personal folder, worked out
                // anew on each read.
                if (String.IsNullOrEmpty(s_BasePath))
                {
                    return OSInfo.GetFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Logs");
                }
                else
                {
                    return s_BasePath;
                }
            }

            set 
            {
                // The value is kept as given; nothing is created or checked when it is set.
                s_BasePath = value; 
            }
        }

        /// <summary>
        /// Gets the directory for event logging and
        /// creates the directory as soon as it is requested for the first time.
        /// </summary>
        public static String Event
        {
            get
            {
                // Every folder is derived from BasePath on each access, so a later change to
                // BasePath moves all of them.
                return OSInfo.GetFolderPath(BasePath, "Event");
            }
        }

        /// <summary>
        /// Gets the directory for maintenance logging and
        /// creates the directory as soon as it is requested for the first time.
        /// </summary>
        public static String Maintenance
        {
            get
            {
                return OSInfo.GetFolderPath(BasePath, "Maintenance");
            }
        }

        /// <summary>
        /// Gets the directory for operational logging and
        /// creates the directory as soon as it is requested for the first time.
        /// </summary>
        public static String Operational
        {
            get
            {
                return OSInfo.GetFolderPath(BasePath, "Operational");
            }
        }

        /// <summary>
        /// Gets the directory for security logging and
        /// creates the directory as soon as it is requested for the first time.
        /// </summary>
        public static String Security
        {
            get
            {
                return OSInfo.GetFolderPath(BasePath, "Security");
            }
        }

        /// <summary>
        /// Gets the directory for log entries of type engineering.
        /// </summary>
        public static String Engineering
        {
            get
            {
                return OSInfo.GetFolderPath(BasePath, "Engineering");
            }
        }

        /// <summary>
        /// Gets the directory for the PiBoard log entries.
        /// </summary>
        public static String PiBoard
        {
            get
            {
                return OSInfo.GetFolderPath(BasePath, "Pib");
            }
        }

        /// <summary>
        /// Gets the directory for the Ftp session log entries.
        /// </summary>
        public static String Ftp
        {
            // Ftp logs go straight into the base folder, with no subfolder.
            get { return BasePath; }
        }

        public static String Report
        {
            get
            {
                // Reports always live under the Personal folder and do not follow BasePath.
                return OSInfo.GetFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Reports");
            }
        }
    }
}
