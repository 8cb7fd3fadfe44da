/*
 * Drives the IMB log viewer plug-in through the shared main window: it writes report files or IMB
 * logs folders into the fixture's work folder, opens them, and checks the grid, filters, colours,
 * projector facts and menu commands of the tab that opens. Every read or change of a control goes
 * through m_Fixture.Ui. When a step can raise a modal form, the step is posted with BeginInvoke so
 * the test thread stays free. The test thread then waits for that form with WaitForForm and closes
 * or drives it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrimstoneCore.Logging;
using Common.Logging;
using DesktopSuite.Dialogs;
using PluginCommon;
using Tests.DesktopSuite;
using TIApi.MCGD;
using Xunit;
using static BrimstoneCore.ErrorCodes.MessageTable;

namespace Tests.IMBLogViewer
{
    /// <summary>
    /// The IMB log viewer, loaded by the shared main window from plugins/IMBLogViewer.plugin.
    /// </summary>
    [Collection("MainWindow")]
    public class IMBLogViewerTests
    {
        /// <summary>
        /// An xUnit collection fixture, shared by every test class in the "MainWindow" collection,
        /// so the window, its open tabs and WorkDir persist from one test to the next.
        /// </summary>
        private readonly MainWindowFixture m_Fixture;

        public IMBLogViewerTests(MainWindowFixture fixture)
        {
            m_Fixture = fixture;
        }

        internal static string Log(string time, string severity, string origin, string message)
        {
            // Builds one SMSLog record from the four texts, placed as given. ReportTests uses this
            // too, to fill raw .log files.
            return "<log><time>" + time + "</time><severity>" + severity + "</severity><origin>" + origin + "</origin><message>" + message + "</message></log>";
        }

        private string WriteReport(string name, params string[] logs)
        {
            string file = Path.Combine(m_Fixture.WorkDir, name);
            // The root is report and header is its first element, the layout that the
            // OnlyReportFilesAreOpened cases show is needed for the file to open.
            File.WriteAllText(file, "<report><header/><SMSLog>" + string.Concat(logs) + "</SMSLog></report>");
            return file;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants by control name; Single throws if the name matches no
            // control or more than one.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private Control DocumentControl()
        {
            return m_Fixture.Ui(() => m_Fixture.Window.ActiveDocument.GetDocumentControl());
        }

        /// <summary>Severity, origin and description of each shown row.</summary>
        private string[] Rows(DataGridView grid)
        {
            // Joins the formatted Severity, Origin and Description of each row with "|" so a row
            // can be compared as one string.
            return m_Fixture.Ui(() => grid.Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells["Severity"].FormattedValue + "|" + r.Cells["Origin"].FormattedValue + "|" + r.Cells["Description"].FormattedValue).ToArray());
        }

        [Fact]
        public void OpensAReportFileIntoATab()
        {
            // Records are written oldest first, and the first gives its severity as the number
            // "5". The grid is expected to show them in reverse, with "5" read as Error.
            string file = WriteReport("opened.xml",
                Log("2024-05-01 10:00:00", "5", "Lamp", "lamp strike failed"),
                Log("2024-05-01 11:00:00", "Warning", "Fan", "fan slow"),
                Log("2024-05-01 12:00:00", "Notice", "Lamp", "lamp on"));

            Assert.True(m_Fixture.Ui(() => m_Fixture.Window.OpenFile(file)));
            Assert.Equal(file, m_Fixture.Ui(() => m_Fixture.Window.ActiveDocument.TextTab));
            // Checks that the tab's document type comes from the plug-in assembly under plugins,
            // not from the main program.
            Assert.EndsWith(Path.Combine("plugins", "IMBLogViewer.plugin"), m_Fixture.Ui(() => m_Fixture.Window.ActiveDocument.GetType().Assembly.Location));
            Control control = DocumentControl();
            DataGridView grid = Find<DataGridView>(control, "m_grid");

            // Newest first; numbered and named severities both read; Colour and Height hidden.
            Assert.Equal(new[] { "Notice|Lamp|lamp on", "Warning|Fan|fan slow", "Error|Lamp|lamp strike failed" }, Rows(grid));
            Assert.Equal(new[] { "Date", "Severity", "Origin", "Description" }, m_Fixture.Ui(() => grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name).ToArray()));
            Assert.Equal(175, m_Fixture.Ui(() => grid.Columns["Date"].Width));
            // The Date column is expected to show milliseconds even though the record time has
            // none.
            Assert.Equal("2024-05-01 12:00:00.000", m_Fixture.Ui(() => grid.Rows[0].Cells["Date"].FormattedValue));

            // Errors red and bold, warnings dark orange, all on the row's colour.
            Assert.Equal(new[] { Color.Empty, Color.DarkOrange, Color.Red }, m_Fixture.Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(r => r.DefaultCellStyle.ForeColor).ToArray()));
            Assert.True(m_Fixture.Ui(() => grid.Rows[2].DefaultCellStyle.Font.Bold));
            Assert.Equal(Color.White, m_Fixture.Ui(() => grid.Rows[0].DefaultCellStyle.BackColor));

            // The quick filters list each column's values and show only the rows that match.
            ComboBox origin = Find<ComboBox>(control, "Origin");
            // "(All)" comes first. The values follow in the order they first appear in the
            // newest-first rows: Lamp (row 0) before Fan (row 1).
            Assert.Equal(new[] { "(All)", "Lamp", "Fan" }, m_Fixture.Ui(() => origin.Items.Cast<string>().ToArray()));
            Assert.Equal(new[] { "(All)", "Notice", "Warning", "Error" }, m_Fixture.Ui(() => Find<ComboBox>(control, "Severity").Items.Cast<string>().ToArray()));
            // Picking Lamp leaves only the Lamp rows; the Error row moves from index 2 to 1 and
            // keeps its red.
            m_Fixture.Ui(() => origin.SelectedItem = "Lamp");
            Assert.Equal(new[] { "Notice|Lamp|lamp on", "Error|Lamp|lamp strike failed" }, Rows(grid));
            Assert.Equal(Color.Red, m_Fixture.Ui(() => grid.Rows[1].DefaultCellStyle.ForeColor));
            // A lone report file has no interrogaTemp.txt beside it, so the projector facts label
            // stays hidden.
            Assert.False(m_Fixture.Ui(() => Find<Label>(control, "m_lblProjector").Visible));
        }

        /// <summary>
        /// An IMB_ folder whose SMSLog holds what BrimstoneCore's typed logs wrote through Common's
        /// writers, with interrogaTemp.txt beside it.
        /// </summary>
        private string WriteLogsFolder(string site)
        {
            // Layout built: site/IMB_1/SMSLog for the copied logs and site/written for the
            // writers' own output. interrogaTemp.txt sits in site, beside IMB_1.
            string siteDir = Path.Combine(m_Fixture.WorkDir, site);
            string smsLog = Path.Combine(siteDir, "IMB_1", "SMSLog");
            Directory.CreateDirectory(smsLog);
            LogFolder.BasePath = Path.Combine(siteDir, "written");
            LogManager manager = LogManager.Instance;
            // LogManager.Instance is shared, so it is shut down before these writers are added and
            // again in finally, even if a log call throws.
            manager.Shutdown();
            foreach (ILogWriter writer in new ILogWriter[] { new EventLogFileWriter(), new OperationalLogFileWriter(), new MaintenanceLogFileWriter(), new SecurityLogFileWriter() })
            {
                manager.AddLogWriter(writer);
            }
            try
            {
                EventLog.Error(ErrorCode.LampStrikeFailure, "Lamp strike failed");
                OperationalLog.PowerOn();
                MaintenanceLog.AirFilterChanged();
                SecurityLog.UserLogin("ana", "admin", "127.0.0.1", 3);
                EnvironmentalLog.FanFailed(2);
                // The delegates name the active file "cal.mcgd" and fill red x/y with 0.68/0.32.
                // AssertShowsTheLogsFolder expects those values in the calibration row.
                LogActiveDataMCGD.ActiveCalibrationFile(() => "cal.mcgd", (string name, out Data data) => data = new Data { red_x = 0.68f, red_y = 0.32f });
            }
            finally
            {
                manager.Shutdown();
            }
            foreach (string log in Directory.GetFiles(LogFolder.BasePath, "*.log", SearchOption.AllDirectories))
            {
                // Each copy is named after its parent folder plus its file name, so same-named
                // .log files from different writer folders don't overwrite one another in SMSLog.
                File.Copy(log, Path.Combine(smsLog, Path.GetFileName(Path.GetDirectoryName(log)) + Path.GetFileName(log)));
            }
            // Facts the viewer reads beside the folder. The IP is written with commas and is
            // expected back as 10.0.0.5. No gateway line is given, so "Gateway: N/A" is expected.
            File.WriteAllText(Path.Combine(siteDir, "interrogaTemp.txt"),
                "HostName: booth1\nModelName: CP2220\nSerialNumber: SN42\nPackage Version : 3.1\nIPAddress: 10,0,0,5\n" +
                "IMBType: IMB-S2\nTotalProjectorHours: 7200\nTotalLampHours: 3600\nPIBInfo: pib9\n");
            // Returns site/IMB_1, the folder whose name carries IMB, which OpenDirectory needs.
            return Path.GetDirectoryName(smsLog);
        }

        private void AssertShowsTheLogsFolder()
        {
            Control control = DocumentControl();
            string[] rows = Rows(Find<DataGridView>(control, "m_grid"));
            Assert.Contains(rows, r => r.StartsWith("Error|") && r.EndsWith("|0514 Lamp strike failed"));
            foreach (string message in new[] { "Power: ON", "Air Filter Changed", "Environmental Log - Fan Failed - Fan: 2",
                                               "User Login [username=ana, permission=admin, address=127.0.0.1, ConnectionID=3]",
                                               "Red Color Calibration - [Active File: cal.mcgd]: [x=0.68, y=0.32]" })
            {
                Assert.Contains(rows, r => r.EndsWith("|" + message));
            }
            string facts = m_Fixture.Ui(() => Find<Label>(control, "m_lblProjector").Text);
            // TotalProjectorHours 7200 and TotalLampHours 3600 are expected to show as 2 and 1.
            foreach (string fact in new[] { "Name: booth1", "Serial Number: SN42", "IP: 10.0.0.5", "Gateway: N/A", "IMB: IMB-S2", "Projector Hours: 2", "Lamp Hours: 1", "PIB: pib9" })
            {
                Assert.Contains(fact, facts);
            }
        }

        [Fact]
        public void OpensAnIMBLogsFolderFromOpenDirectoryAndFromTheMenuItem()
        {
            string folder = WriteLogsFolder("site1");
            // Opens the same folder path passed as both arguments; the tab is then checked against
            // everything WriteLogsFolder wrote.
            Assert.True(m_Fixture.Ui(() => m_Fixture.Window.OpenDirectory(folder, folder)));
            AssertShowsTheLogsFolder();

            // The plug-in's own File menu item, through its folder dialog.
            Control opened = DocumentControl();
            // Posted rather than run through Ui, because the click raises a modal folder dialog
            // that would block the call. The test thread must stay free to find and drive that
            // dialog.
            m_Fixture.Window.BeginInvoke(new Action(() =>
            {
                ToolStripMenuItem file = PluginHelpers.FindToolStripMenuItemByName(((IApplicationInterface)m_Fixture.Window).MainMenuStrip().Items, "menuMainFile");
                file.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Open IMB Logs &Directory").PerformClick();
            }));
            ChooseFolder(m_Fixture.WaitForForm(f => f.Text == "Browse For Folder"), folder);
            // Polls up to 100 times at 50 ms, about five seconds, until the active tab's control
            // is no longer the one opened before.
            for (int i = 0; i < 100 && m_Fixture.Ui(() => DocumentControl() == opened); i++)
            {
                Thread.Sleep(50);
            }
            Assert.NotSame(opened, DocumentControl());
            AssertShowsTheLogsFolder();
        }

        /// <summary>Picks the folder in Mono's folder dialog and presses OK.</summary>
        private void ChooseFolder(Form dialogForm, string folder)
        {
            // The picked path and the OK button are set through private fields of the platform's
            // FolderBrowserDialog, found via the form's owner field. These field names must match
            // that implementation or GetField returns null.
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            m_Fixture.Ui(() =>
            {
                FolderBrowserDialog dialog = (FolderBrowserDialog)dialogForm.GetType().GetField("owner", flags).GetValue(dialogForm);
                typeof(FolderBrowserDialog).GetField("selectedPath", flags).SetValue(dialog, folder);
                ((Button)typeof(FolderBrowserDialog).GetField("okButton", flags).GetValue(dialog)).PerformClick();
            });
        }

        [Fact]
        public void AFolderWithoutIMBInItsNameGetsThePluginsMessage()
        {
            // A fresh folder under the temp path whose name has no IMB, so the plug-in refuses it.
            string folder = Path.Combine(Path.GetTempPath(), "logs_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // OpenDirectory shows the "Incorrect Directory" message modally, so it is posted. Its
            // bool result is only read by EndInvoke after the message is closed.
            IAsyncResult opening = m_Fixture.Window.BeginInvoke(new Func<bool>(() => m_Fixture.Window.OpenDirectory(folder, folder)));
            Form message = m_Fixture.WaitForForm(f => f.Text == "Incorrect Directory");
            m_Fixture.Ui(() => message.Close());
            Assert.False((bool)m_Fixture.Window.EndInvoke(opening));
        }

        [Fact]
        public void DocumentCommandsActOnTheTab()
        {
            // Shown newest first, so row 0 is "row one", row 1 "row two" and row 2 "row three".
            string file = WriteReport("commands.xml",
                Log("2024-05-01 10:00:00", "Info", "Lamp", "row three"),
                Log("2024-05-01 11:00:00", "Info", "Fan", "row two"),
                Log("2024-05-01 12:00:00", "Info", "Lamp", "row one"));
            m_Fixture.Ui(() => m_Fixture.Window.OpenFile(file));
            DataGridView grid = Find<DataGridView>(DocumentControl(), "m_grid");
            Func<int> current = () => m_Fixture.Ui(() => grid.CurrentCell.RowIndex);
            Action<string> menu = tag => m_Fixture.Ui(() => m_Fixture.Window.ActivateMenuItemByTag(tag));
            // Clears the selection, then sets the current cell and selects the row, so each
            // command sees exactly one chosen row.
            Action<int> select = index => m_Fixture.Ui(() => { grid.ClearSelection(); grid.CurrentCell = grid.Rows[index].Cells["Date"]; grid.Rows[index].Selected = true; });

            select(0);
            menu("Copy");
            // Contains rather than Equal, so the copied line may hold other columns around the
            // tab-separated severity, origin and message.
            Assert.Contains("Info\tLamp\trow one", m_Fixture.Ui(() => Clipboard.GetText()));

            // Rows 0 and 2 highlighted; Previous and Next move between them.
            menu("Highlight");
            select(2);
            menu("Highlight");
            Assert.Equal(new[] { Color.Yellow, Color.White, Color.Yellow }, m_Fixture.Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(r => r.DefaultCellStyle.BackColor).ToArray()));
            menu("Previous");
            Assert.Equal(0, current());
            menu("Next");
            Assert.Equal(2, current());
            // After this only row 0 is highlighted. Previous from row 2 reaches 0, and Next from 0
            // finds no highlighted row below, so the current row stays 0.
            menu("Unhighlight");
            Assert.Equal(Color.White, m_Fixture.Ui(() => grid.Rows[2].DefaultCellStyle.BackColor));
            menu("Previous");
            Assert.Equal(0, current());
            menu("Next");
            Assert.Equal(0, current());

            // Find, down from the current row.
            menu("Find");
            FindDialog find = (FindDialog)m_Fixture.WaitForForm(f => f is FindDialog);
            // "ROW TWO" in upper case still finds "row two", searching down from row 0 and landing
            // on row 1.
            m_Fixture.Ui(() => { find.FindValue = "ROW TWO"; MainWindowFixture.Field<Button>(find, "m_btnFindNext").PerformClick(); });
            m_Fixture.Ui(() => find.Close());
            Assert.Equal(1, current());

            // A height dragged by the user is kept until Reset Row Height.
            int height = m_Fixture.Ui(() => grid.RowTemplate.Height);
            // Row 1 is made three times the template height; Reset Row Height must bring every row
            // back to the template height.
            m_Fixture.Ui(() => grid.Rows[1].Height = height * 3);
            menu("ResetRowHeight");
            Assert.Equal(new[] { height, height, height }, m_Fixture.Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(r => r.Height).ToArray()));
        }

        /// <summary>
        /// Only a .xml file whose root is report, with header among its first three elements,
        /// opens. A late header, another root, broken XML or a .txt name is each refused.
        /// </summary>
        [Theory]
        [InlineData("report.xml", "<report><header/><SMSLog/></report>", true)]
        [InlineData("late.xml", "<report><SMSLog><log/></SMSLog><header/></report>", false)]   // header past the third element
        [InlineData("noreport.xml", "<other><header/></other>", false)]
        [InlineData("broken.xml", "<report><header>", false)]
        [InlineData("report.txt", "<report><header/><SMSLog/></report>", false)]
        public void OnlyReportFilesAreOpened(string name, string text, bool opened)
        {
            string file = Path.Combine(m_Fixture.WorkDir, "check_" + name);
            File.WriteAllText(file, text);
            Assert.Equal(opened, m_Fixture.Ui(() => m_Fixture.Window.OpenFile(file)));
        }
    }
}
