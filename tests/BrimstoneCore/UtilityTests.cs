/*
 * Pins down the model mapping and file name rules of BrimstoneCore with table-driven cases, then
 * runs the file and folder attribute helpers and the FileUtils watcher on a throwaway temp folder.
 * The last test runs the PerformanceMonitor increments against the real "Brimstone" counter
 * category under a per-process instance name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BrimstoneCore;
using Xunit;

namespace Tests.BrimstoneCore
{
    /// <summary>
    /// Model mapping, file name rules, file and folder attributes, folder watching, performance counters.
    /// </summary>
    public class UtilityTests
    {
        [Theory]
        [InlineData(3, ProjectorModel.CP4210, ProjectorFamily.CP4K, ProjectorBallast.Model10, 4210)]
        [InlineData(9, ProjectorModel.CP2220U, ProjectorFamily.CP4K, ProjectorBallast.Model20, 4220)]
        [InlineData(11, ProjectorModel.CP2215, ProjectorFamily.CP2K, ProjectorBallast.Ushio2300, 2210)]
        [InlineData(15, ProjectorModel.Unknown, ProjectorFamily.Unknown, ProjectorBallast.Model10, 0)]
        public void ModelNumberMapsToFamilyBallastAndNumber(int subModel, ProjectorModel model, ProjectorFamily family, ProjectorBallast ballast, int number)
        {
            // Built from a raw sub-model number. The cases show mismatches: 11 gives CP2215 in
            // family CP2K with model number 2210, and 15 gives Unknown with number 0 while its
            // ballast still reads Model10.
            ModelType type = new ModelType(subModel);

            Assert.Equal(model, type.Projector);
            Assert.Equal(family, type.Family);
            Assert.Equal(ballast, type.Ballast);
            Assert.Equal(number, type.ModelNumber);
        }

        [Fact]
        public void BallastMapsToItsFirstModel()
        {
            // When built from a ballast instead, the model is the first that uses it: Ushio2300
            // gives CP2208, not the CP2215 that sub-model 11 gives.
            Assert.Equal(ProjectorModel.CP2208, new ModelType(ProjectorBallast.Ushio2300).Projector);
            Assert.Equal(ProjectorModel.Unknown, new ModelType(ProjectorBallast.Unknown).Projector);
        }

        [Theory]
        [InlineData("", false, FileUtils.FilenameErrorCode.FilenameIsBlank)]
        [InlineData("a/b", false, FileUtils.FilenameErrorCode.FilenameContainsInvalidChars)]
        [InlineData(".hidden", false, FileUtils.FilenameErrorCode.FilenameStartsWithAPeriod)]
        [InlineData("a.b.c", false, FileUtils.FilenameErrorCode.FilenameContainsMoreThanOnePeriod)]
        [InlineData("a.b", true, FileUtils.FilenameErrorCode.FilenameContainsAPeriod)]
        [InlineData("lamp.LAMP", false, FileUtils.FilenameErrorCode.NoError)]
        public void FileNamesAreCheckedRuleByRule(string name, bool noPeriods, FileUtils.FilenameErrorCode code)
        {
            FileUtils.FilenameErrorCode error;
            string invalid;
            // Each case trips a single rule, and the bool is true only when the code is NoError.
            // "a.b" fails only because noPeriods is true, and "lamp.LAMP" passes with one period
            // when periods are allowed.
            Assert.Equal(code == FileUtils.FilenameErrorCode.NoError, FileUtils.IsValidFilename(name, FileUtils.defaultMaxFilenameLength, noPeriods, out error, out invalid));
            Assert.Equal(code, error);
            // A name of 117 plain characters breaks no other rule yet is refused, so the default
            // length limit is below 117.
            Assert.False(FileUtils.IsValidFilename(new string('x', 117), FileUtils.defaultMaxFilenameLength, false, out error, out invalid));
        }

        [Fact]
        public void AttributesAreSetAndClearedAndTheFolderIsWatched()
        {
            string dir = Path.Combine(Path.GetTempPath(), "brimstone-fileutils-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string file = Path.Combine(dir, "a.LAMP");
                File.WriteAllText(file, "x");
                File.SetAttributes(file, FileAttributes.ReadOnly);
                // Only the ReadOnly flag is cleared from the file.
                FileUtils.RemoveFileAttributes(file, FileAttributes.ReadOnly);
                Assert.Equal(0, (int)(File.GetAttributes(file) & FileAttributes.ReadOnly));

                Assert.True(FileUtils.AddDirectoryAttributes(dir, FileAttributes.ReadOnly, true));
                Assert.NotEqual(0, (int)(new DirectoryInfo(dir).Attributes & FileAttributes.ReadOnly));
                Assert.True(FileUtils.RemoveDirectoryAttributes(dir, FileAttributes.ReadOnly));
                // Once the flag is clear, a second removal returns false.
                Assert.False(FileUtils.RemoveDirectoryAttributes(dir, FileAttributes.ReadOnly));

                ManualResetEvent created = new ManualResetEvent(false);
                // Only the first handler, for created files, signals the test; the filter *.ILS
                // matches b.ILS.
                using (FileSystemWatcher watcher = FileUtils.CreateFileSystemWatcher(dir, "*.ILS",
                    (s, e) => created.Set(), (s, e) => { }, (s, e) => { }))
                {
                    File.WriteAllText(Path.Combine(dir, "b.ILS"), "y");
                    // Waits up to 10 s because the watcher raises its events on another thread.
                    Assert.True(created.WaitOne(10000));
                }
                // For a folder that does not exist, the helper returns null instead of throwing.
                Assert.Null(FileUtils.CreateFileSystemWatcher(Path.Combine(dir, "missing"), "*", (s, e) => { }, (s, e) => { }, (s, e) => { }));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PerformanceCountersAreCreatedAndCount()
        {
            // The process id in the instance name keeps counts from different runs apart.
            string instance = "tests" + Process.GetCurrentProcess().Id;
            PerformanceMonitor.SetupPerformanceCounters(instance);
            PerformanceMonitor.IncrementClientMsgReceived();
            PerformanceMonitor.IncrementClientMsgReceived();
            PerformanceMonitor.IncrementTotalDataCacheWrites();

            // RemovePerformanceCounters is not called: Mono does not implement RemoveInstance.
            Assert.True(PerformanceCounterCategory.Exists("Brimstone"));
            // The last argument opens the counter read-only; RawValue must equal the two
            // increments made above.
            using (PerformanceCounter total = new PerformanceCounter("Brimstone", "Total KLV Client Msg packets received", instance, true))
            {
                Assert.Equal(2, total.RawValue);
            }
            using (PerformanceCounter writes = new PerformanceCounter("Brimstone", "Total Data Cache Disk Writes", instance, true))
            {
                Assert.Equal(1, writes.RawValue);
            }
        }
    }
}
