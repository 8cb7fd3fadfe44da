using System;
using System.Text;
using System.Xml;
using System.IO;
using Common.Logging;
using BrimstoneCore.Logging;

namespace IMBLogViewer.Logs
{
    public class IMBLogReportWriter : BrimstoneCore.Logging.IMBReport
    {
        /// <summary>
        /// Returns false when the folder has no "SMSLog" subfolder; the output file is still
        /// written with only a header.
        /// </summary>
        public bool GenerateLogReport(string outFilename, string basePath)
        {
            int logsInReport = 0;
            bool retVal = true;
            // Severity -1 sits at or below every level, so no entry is dropped by severity.
            int SeverityAll = -1;


            // Create an instance to serialize to disk
            XmlWriterSettings ReportSettings = new XmlWriterSettings();
            ReportSettings.ConformanceLevel = ConformanceLevel.Document;
            ReportSettings.CloseOutput = true;
            ReportSettings.Indent = true;

            // Somehow, comparing date times that are not in UTC time is problematic.
            // The new DateTimeXmlFilter will always compare the dates after converting the date time to UTC format 
            SeverityXmlFilter DateFilter = new SeverityXmlFilter(new DateTimeXmlFilter()
            {
                StartDateTime = new DateTime(1980, 01, 01, 0, 0, 0, DateTimeKind.Local).ToUniversalTime(),
                StopDateTime = new DateTime(2200, 01, 01, 23, 59, 59, 999, DateTimeKind.Local).ToUniversalTime()
            });
            // Log entries with a severity level that is the same or greater then the severity itself will be shown. 
            DateFilter.Severity = SeverityAll;
            

            // Written as UTF-16; the XML writer closes this stream through CloseOutput, so the
            // later Close is a repeat call.
            StreamWriter sw = new StreamWriter(outFilename, false, Encoding.Unicode);
            using (XmlWriter ReportWrtier = XmlWriter.Create(sw, ReportSettings))
            {
                ReportWrtier.WriteStartElement("report");
                Header = new ReportHeader();
                Header.Serialize(ReportWrtier);

                {
                    string path = Path.Combine(basePath, "SMSLog");
                    if (Directory.Exists(path) == true)
                    {
                        base.GenerateLog("SMSLog", path, ReportWrtier, DateFilter);
                        logsInReport++;
                    }
                }


                ReportWrtier.WriteEndElement();
                ReportWrtier.Close();
            }

            sw.Close();

            if (logsInReport == 0)
            {
                retVal = false;
            }


            return retVal;
        }
    }
}
