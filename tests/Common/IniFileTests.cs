/*
 * Checks IniFile reads, writes and key and section listing against files in fresh temporary
 * folders. Each test builds its file with NewFile and then uses one IniFile instance, so later
 * reads see the earlier writes.
 */
using System;
using System.IO;
using Common;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// INI files read and written through IniFile (kernel32's INI calls; under Mono the stubs/IniProfile stand-in).
    /// </summary>
    public class IniFileTests
    {
        /// <summary>
        /// Each call makes a unique folder under the temp path, so no two tests share a file. A
        /// null text leaves the file absent, which the missing-file test relies on.
        /// </summary>
        private static string NewFile(string text)
        {
            string folder = Path.Combine(Path.GetTempPath(), "CommonTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "settings.ini");
            if (text != null)
            {
                File.WriteAllText(file, text);
            }
            return file;
        }

        [Fact]
        public void IniFileReadsAndWritesSectionsAndKeys()
        {
            // The text mixes a comment line, padded and quoted values, a blank line and LF-only
            // line ends. Lookups are expected to trim spaces, drop quotes and ignore case in
            // section and key names.
            var ini = new IniFile(NewFile("; site\r\n[Projector]\r\nModel = CP-2220 \r\nName=\"Screen 1\"\r\n\r\n[Network]\nIP=10.0.0.5\n"));

            Assert.Equal("CP-2220", ini.GetIniFileString("projector", "MODEL", "none"));
            Assert.Equal("Screen 1", ini.GetIniFileString("Projector", "Name", "none"));
            // A write returns nonzero on success. The padded " 4711 " reads back as "4711" below.
            Assert.NotEqual(0, ini.WriteIniFileString("Projector", "Serial", " 4711 "));
            Assert.NotEqual(0, ini.WriteIniFileString("Network", "IP", "127.0.0.1"));
            Assert.NotEqual(0, ini.WriteIniFileString("Lamp", "Hours", "Ä 1200 €"));

            // Keys and sections are expected in file order: a new key joins the end of its
            // section, and a new section follows the existing ones.
            Assert.Equal(new[] { "Model", "Name", "Serial" }, ini.GetKeys("Projector"));
            Assert.Equal(new[] { "Projector", "Network", "Lamp" }, ini.GetCategories());
            Assert.Equal("4711", ini.GetIniFileString("Projector", "Serial", ""));
            Assert.Equal("127.0.0.1", ini.GetIniFileString("Network", "IP", ""));
            Assert.Equal("Ä 1200 €", ini.GetIniFileString("Lamp", "Hours", ""));
            // The raw text shows the new section written with CRLF and the non-ASCII characters
            // kept through the file.
            Assert.Contains("[Lamp]\r\nHours=Ä 1200 €", File.ReadAllText(ini.FileName));
        }

        [Fact]
        public void MissingKeysSectionsAndFilesGiveTheDefaultAndLongValuesAreCut()
        {
            var missing = new IniFile(NewFile(null));
            Assert.Equal("fallback", missing.GetIniFileString("Projector", "Model", "fallback"));
            Assert.Empty(missing.GetKeys("Projector"));
            Assert.Empty(missing.GetCategories());

            var ini = new IniFile(NewFile("[Projector]\r\nModel=CP\r\n"));
            Assert.Equal("fallback", ini.GetIniFileString("Projector", "Serial", "fallback"));
            // A null default gives an empty string, not null.
            Assert.Equal("", ini.GetIniFileString("Lamp", "Model", null));
            Assert.Empty(ini.GetKeys("Lamp"));
            ini.WriteIniFileString("Projector", "Notes", new string('x', 2000));
            // The 2000-character value reads back as only its first 1023 characters.
            Assert.Equal(new string('x', 1023), ini.GetIniFileString("Projector", "Notes", ""));
        }
    }
}
