/*
 * Tests the logging stack, where entries are key-value dictionaries. LogManager hands each entry
 * to its registered writers, each file writer keeps only its own log type in its own folder, and
 * filters decide what passes and what GetLatestEntries caches. LogManager is a shared singleton,
 * so the end-to-end test calls Shutdown before registering its writers and again in finally.
 * Rolling writers and filters are also tested on their own, without the manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Logging;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// LogManager with the file writers, filters, rollover and console writer; upkeep.
    /// </summary>
    public class LoggingTests
    {
        /// <summary>
        /// Deriving from BaseLog gives the test access to Log, so it can send an entry of any log
        /// type and severity. The logtype, severity and message keys are the ones the filters read.
        /// </summary>
        private sealed class SiteLog : BaseLog
        {
            public static void LogEvent(string logType, LogManager.Severity severity, string message)
            {
                Log(new Dictionary<string, string> { { "logtype", logType }, { "severity", severity.ToString() }, { "message", message } });
            }
        }

        /// <summary>
        /// A unique folder per call keeps file counts and reads free of other tests' output.
        /// </summary>
        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "CommonTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void LogManagerWritesEachLogToItsFolderAndKeepsItsUpkeep()
        {
            // The per-log folders read below must lie under this empty folder, since the last
            // check finds no files left anywhere beneath it.
            LogFolder.BasePath = NewFolder();
            LogManager manager = LogManager.Instance;
            manager.Shutdown();   // writers other tests left registered
            var writers = new ILogWriter[] { new EngineeringLogFileWriter(), new EventLogFileWriter(), new MaintenanceLogFileWriter(),
                                             new OperationalLogFileWriter(), new SecurityLogFileWriter() };
            foreach (ILogWriter writer in writers)
            {
                manager.AddLogWriter(writer);
            }
            manager.AddLogWriter(new ConsoleLogWriter());
            var remote = new RemoteClientLogHandler();
            var remoteLines = new List<string>();
            remote.LogEventReady += (sender, e) => remoteLines.Add(e.LogString);
            manager.AddLogWriter(remote);
            // Console output is captured so the ConsoleLogWriter's line can be checked. The
            // original writer is put back in finally, even when an assertion fails.
            TextWriter console = Console.Out;
            var consoleText = new StringWriter();
            try
            {
                var types = new[] { LogWriterTypes.EngineeringLogFileWriter, LogWriterTypes.EventLogFileWriter, LogWriterTypes.MaintenanceLogFileWriter,
                                    LogWriterTypes.OperationalLogFileWriter, LogWriterTypes.SecurityLogFileWriter };
                // GetLogWriter must return the very instances registered, matched to their types
                // in order.
                Assert.Equal(writers, types.Select(manager.GetLogWriter));
                // The test expects 1 from SetLogLevel at Warning. From here the engineering info
                // entry is dropped and the error passes, which ReadLog confirms below.
                Assert.Equal(1, manager.SetLogLevel((int)LogManager.Severity.Warning));
                Console.SetOut(consoleText);
                EngineeringLog.logi("eng-info");
                EngineeringLog.loge("eng-error");
                SiteLog.LogEvent(EventLogFileWriter.Tag, LogManager.Severity.Error, "event-error");
                SiteLog.LogEvent(EventLogFileWriter.Tag, LogManager.Severity.Info, "event-info");
                SiteLog.LogEvent(OperationalLogFileWriter.Tag, LogManager.Severity.Info, "operational");
                SiteLog.LogEvent(MaintenanceLogFileWriter.Tag, LogManager.Severity.Info, "maintenance");
                SiteLog.LogEvent(SecurityLogFileWriter.Tag, LogManager.Severity.Warning, "security");
                // Only the event error is cached: event info is below the cached severities, and
                // the other entries are not events.
                Assert.Equal("event-error", manager.GetLatestEntries().Single()[LogManager.MessageKey]);
            }
            finally
            {
                Console.SetOut(console);
                manager.Shutdown();
            }

            // The console and the remote client both get the engineering error, but the remote
            // handler must not forward the security entry.
            Assert.Contains("Error: eng-error", consoleText.ToString());
            Assert.Contains(remoteLines, l => l.EndsWith("Error: eng-error"));
            Assert.DoesNotContain(remoteLines, l => l.EndsWith("security"));
            Assert.Equal("eng-error", ReadLog(LogFolder.Engineering));
            // The event file holds both severities, so the Warning level set above limits
            // engineering entries but not the event log file.
            Assert.Equal("event-error event-info", ReadLog(LogFolder.Event));
            Assert.Equal("operational", ReadLog(LogFolder.Operational));
            Assert.Equal("maintenance", ReadLog(LogFolder.Maintenance));
            Assert.Equal("security", ReadLog(LogFolder.Security));

            string message;
            // DeleteLogs reports success through its return value. Afterwards no file may remain
            // in any subfolder of the base path.
            Assert.True(manager.DeleteLogs(out message));
            Assert.Empty(Directory.GetFiles(LogFolder.BasePath, "*", SearchOption.AllDirectories));
        }

        private static string ReadLog(string folder)
        {
            // Joins all files of the folder in name order, then takes the text of each message
            // element, separated by spaces. The result shows both which entries were kept and
            // their order.
            var text = string.Concat(Directory.GetFiles(folder).OrderBy(f => f).Select(File.ReadAllText));
            return string.Join(" ", System.Text.RegularExpressions.Regex.Matches(text, "<message>(.*?)</message>")
                                               .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value));
        }

        [Theory]
        [InlineData(1, 2, "m2 m3")]          // every entry fills its file: a new file each, the oldest goes past two files
        [InlineData(100000, 1, "m1 m2 m3")]  // under the limit: all in the first file
        public void RolloverSizeStrategyStartsNewFilesAtTheLimitAndKeepsTheNewest(long maxSize, int files, string kept)
        {
            string folder = NewFolder();
            // The times differ by one second and sort in write order. The check compares the file
            // count and the messages read in file-name order.
            var writer = new RollingFileLogWriter(new RolloverSizeStrategy(folder, "{0}.log", maxSize, 2));
            for (int i = 1; i <= 3; i++)
            {
                writer.Write(new Dictionary<string, string> { { "time", "2020-01-01 00:00:0" + i + ".0000000" }, { "message", "m" + i } });
            }
            // The writer is disposed before the folder is read, so the checks see its finished
            // files.
            writer.Dispose();

            Assert.Equal(files, Directory.GetFiles(folder).Length);
            Assert.Equal(kept, ReadLog(folder));
        }

        [Fact]
        public void AnEmptyEntryDoesNotStopTheWriter()
        {
            string folder = NewFolder();
            var writer = new RollingFileLogWriter(new RolloverSizeStrategy(folder, "{0}.log", 100000, 2));
            // An entry with no time or message must not throw or stop later writes; only the
            // second entry's message is found.
            writer.Write(new Dictionary<string, string>());
            writer.Write(new Dictionary<string, string> { { "time", "2020-01-01 00:00:01.0000000" }, { "message", "after" } });
            writer.Dispose();

            Assert.Equal("after", ReadLog(folder));
        }

        [Theory]
        [InlineData(LogManager.Severity.Warning, 5)]
        [InlineData(LogManager.Severity.Error, 5)]
        [InlineData(LogManager.Severity.Notice, 0)]
        [InlineData(LogManager.Severity.Clear, 0)]
        public void EventLogFilterCachesTheFiveNewestWarningsAndErrors(LogManager.Severity severity, int cached)
        {
            var filter = new EventLogFilter();
            // All seven event entries are allowed, whatever their severity. With a cache of five,
            // warnings and errors keep e2 to e6, oldest first.
            for (int i = 0; i < 7; i++)
            {
                Assert.True(filter.Allows(new Dictionary<string, string> { { "logtype", "Event" }, { "severity", severity.ToString() }, { "message", "e" + i } }));
            }
            // An entry of another log type is refused even at Error.
            Assert.False(filter.Allows(new Dictionary<string, string> { { "logtype", "Engineering" }, { "severity", "Error" } }));

            var latest = filter.GetLatestEntries();
            Assert.Equal(cached, latest.Count);
            if (cached > 0)
            {
                Assert.Equal("e6", latest.Last()["message"]);
                Assert.Equal("e2", latest.First()["message"]);
            }
        }

        [Theory]
        [InlineData("Engineering", LogManager.Severity.Error, true)]
        [InlineData("Engineering", LogManager.Severity.Warning, true)]
        [InlineData("Engineering", LogManager.Severity.Notice, false)]
        [InlineData("Event", LogManager.Severity.Error, false)]
        public void EngineeringLogFilterPassesEngineeringEntriesFromTheLevelUp(string logType, LogManager.Severity severity, bool allowed)
        {
            // With the threshold at Warning, Engineering entries at Warning or Error pass and
            // Notice is refused, so Notice ranks below Warning. Any other log type is refused.
            var filter = new EngineeringLogFilter((int)LogManager.Severity.Warning);
            Assert.Equal(allowed, filter.Allows(new Dictionary<string, string> { { "logtype", logType }, { "severity", severity.ToString() } }));
        }
    }
}
