using Common.Logging;

using static BrimstoneCore.Encoders.AlarmEncoder;
using static BrimstoneCore.ErrorCodes.MessageTable;
using TIApi.MCGD;

namespace BrimstoneCore.Logging
{
    /// <summary>
    /// Logs colour calibration values as four maintenance entries, one each for red, green, blue
    /// and white. The state is static and shared by all callers.
    /// </summary>
    public class LogActiveDataMCGD
    {
        public delegate string GetActiveFile();
        public delegate void GetActiveData(string fileName, out Data data);

        /// <summary>
        /// This holds the file name last logged by ActiveCalibrationFile, so an unchanged file is
        /// not logged again. It starts empty.
        /// </summary>
        private static string m_lastActiveFileName = "";
        private static string m_fileName = "";
        private static Data m_fileData = new Data();

        /// <summary>
        /// Log an MCGD Update by noting which file has been loaded and the values beeing used.
        /// </summary>
        /// <param name="theFileName">The file loaded</param>
        /// <param name="getActiveFile">The getActiveFile callback</param>
        /// <param name="getActiveData">The activeData callback</param>
        public static void ColorCalibrationFileUpdated(string theFileName, GetActiveFile getActiveFile, GetActiveData getActiveData)
        {
            m_fileName = "Updated File: ";
            m_fileName += theFileName;
            // The data is read for the file the callback reports as active, which may differ from
            // theFileName.
            getActiveData(getActiveFile(), out m_fileData);
            MaintenanceLog.ColorCalibrationRed(m_fileName, m_fileData.red_x, m_fileData.red_y);
            MaintenanceLog.ColorCalibrationGreen(m_fileName, m_fileData.green_x, m_fileData.green_y);
            MaintenanceLog.ColorCalibrationBlue(m_fileName, m_fileData.blue_x, m_fileData.blue_y);
            MaintenanceLog.ColorCalibrationWhite(m_fileName, m_fileData.white_x, m_fileData.white_y);
        }

        /// <summary>
        /// Log an MCGD Update by noting which file has been loaded and the values beeing used.
        /// </summary>
        /// <param name="getActiveFile">The getActiveFile callback</param>
        /// <param name="getActiveData">The activeData callback</param>
        public static void ColorCalibrationFileUpdated(GetActiveFile getActiveFile, GetActiveData getActiveData)
        {
            m_fileName = "Updated File: ";
            m_fileName += getActiveFile();
            // getActiveFile is called twice, once for the label and once for the data, so the two
            // results could differ between calls.
            getActiveData(getActiveFile(), out m_fileData);
            MaintenanceLog.ColorCalibrationRed(m_fileName, m_fileData.red_x, m_fileData.red_y);
            MaintenanceLog.ColorCalibrationGreen(m_fileName, m_fileData.green_x, m_fileData.green_y);
            MaintenanceLog.ColorCalibrationBlue(m_fileName, m_fileData.blue_x, m_fileData.blue_y);
            MaintenanceLog.ColorCalibrationWhite(m_fileName, m_fileData.white_x, m_fileData.white_y);
        }

        /// <summary>
        /// Log Active file with the values beeing used from the time of startup to the tiem of dual (dual fires this trigger).
        /// </summary>
        /// <param name="getActiveFile">The getActiveFile callback</param>
        /// <param name="getActiveData">The activeData callback</param>
        public static void ActiveCalibrationFile(GetActiveFile getActiveFile, GetActiveData getActiveData)
        {
            // Here m_fileName first holds the bare name for the comparison, and only afterwards
            // receives the "Active File: " prefix.
            m_fileName = getActiveFile();
            // The data is read on every call, even when nothing is logged afterwards.
            getActiveData(getActiveFile(), out m_fileData);
            if (m_fileName != m_lastActiveFileName)
            {
                // The bare name is remembered before the prefix is added, so the next comparison
                // is made against an unprefixed name.
                m_lastActiveFileName = m_fileName;
                m_fileName = "Active File: " + m_lastActiveFileName;
                MaintenanceLog.ColorCalibrationRed(m_fileName, m_fileData.red_x, m_fileData.red_y);
                MaintenanceLog.ColorCalibrationGreen(m_fileName, m_fileData.green_x, m_fileData.green_y);
                MaintenanceLog.ColorCalibrationBlue(m_fileName, m_fileData.blue_x, m_fileData.blue_y);
                MaintenanceLog.ColorCalibrationWhite(m_fileName, m_fileData.white_x, m_fileData.white_y);
            }
        }
    }
}
