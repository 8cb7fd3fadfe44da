/*
 * Builds an IMB report with IMBLogReportWriter from the SMSLog files of an IMB_ folder, then reads
 * it back with IMBReport.Deserialize. Each test gets its own folder under the temp path through
 * NewFolder, named to carry IMB. The report is written beside that folder, and the tests check its
 * XML, progress events and the records read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BrimstoneCore.Logging;
using IMBLogViewer.Logs;
using Xunit;

namespace Tests.IMBLogViewer
{
    /// <summary>
    /// The IMB report built from a logs folder and read back.
    /// </summary>
    public class ReportTests
    {
        private static string NewFolder(string name)
        {
            // A GUID folder keeps runs and tests apart, while the last part keeps the IMB_ name
            // the writer looks for.
            string folder = Path.Combine(Path.GetTempPath(), "IMBReportTests", Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static XmlDocument Load(string file)
        {
            XmlDocument document = new XmlDocument();
            document.Load(file);
            return document;
        }

        [Fact]
        public void ReportIsBuiltFromTheSMSLogFilesWithProgress()
        {
            string folder = NewFolder("IMB_2");
            string smsLog = Path.Combine(folder, "SMSLog");
            Directory.CreateDirectory(smsLog);
            // a.log holds one whole record and one cut off with no end tags.
            File.WriteAllText(Path.Combine(smsLog, "a.log"),
                IMBLogViewerTests.Log("2024-05-01 10:00:00", "Info", "Lamp", "kept") + "\n<log><time>2024-05-01 10:01:00</time><message>cut\n");
            // b.log holds a record dated 1975 and a whole 2024 record.
            File.WriteAllText(Path.Combine(smsLog, "b.log"),
                IMBLogViewerTests.Log("1975-01-01 00:00:00", "Error", "Lamp", "before 1980") + "\n" + IMBLogViewerTests.Log("2024-05-01 11:00:00", "Warning", "Fan", "also kept") + "\n");
            string report = Path.Combine(folder, "..", "report.xml");

            IMBLogReportWriter writer = new IMBLogReportWriter();
            List<int> progress = new List<int>();
            writer.ProgressChanged += (sender, e) => progress.Add(e.ProgressPercentage);
            Assert.True(writer.GenerateLogReport(report, folder));
            // With two log files the writer reports 50 and then 99.
            Assert.Equal(new[] { 50, 99 }, progress);

            XmlDocument document = Load(report);
            Assert.Equal("header", document.DocumentElement.FirstChild.Name);
            // The cut record is still written, as a log element marked bad="true" whose message
            // holds the raw text.
            Assert.Equal("true", document.SelectSingleNode("report/SMSLog/log[starts-with(message, '<log><time>2024-05-01 10:01:00</time><message>cut')]/@bad").Value);
            // Bad records are left out when read; the rest newest first.
            Assert.Equal(new[] { "also kept", "kept" }, IMBReport.Deserialize(document).SortableLogs.Select(l => l.Message));

            // A folder with no SMSLog inside gives false.
            Assert.False(writer.GenerateLogReport(report, NewFolder("IMB_3")));
        }

        [Fact]
        public void ARecordSplitOverTwoLinesKeepsItsTextWithoutControlCharacters()
        {
            string folder = NewFolder("IMB_4");
            string smsLog = Path.Combine(folder, "SMSLog");
            Directory.CreateDirectory(smsLog);
            // &#1; is the character with code 1, and the message runs over a line break. The
            // report keeps "split" with the control character gone.
            File.WriteAllText(Path.Combine(smsLog, "a.log"), "<log><time>2024-05-01 12:00:00</time><message>split&#1;\n</message></log>\n");
            string report = Path.Combine(folder, "..", "report.xml");

            Assert.True(new IMBLogReportWriter().GenerateLogReport(report, folder));
            Assert.Equal("split", Load(report).SelectSingleNode("report/SMSLog/log/message").InnerText.Trim());
        }

        [Fact]
        public void ReadingAReportTakesItsHeaderAndNotesAnEmptyOne()
        {
            XmlDocument document = new XmlDocument();
            // The created time is read into DateTime. An empty SMSLog still yields one placeholder
            // record whose message is "Report_NoData".
            document.LoadXml("<report><header><created>2020-01-02 03:04:05.0000000</created></header><SMSLog/></report>");
            IMBReport report = IMBReport.Deserialize(document);
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), report.Header.Created);
            Assert.Equal("Report_NoData", report.SortableLogs.Single().Message);
        }
    }
}
