/*
 * Checks the shared main window as the fixture started it: menus, plugin loading from plugins/ and
 * PluginConfig.xml, opening files and folders through plugin handlers, edit commands reaching the
 * active document, the plugin toolbox, and the crash mail. The fixture and the PluginManager
 * singleton carry state between tests, so a test that changes the plugin list or the config file
 * restores both in finally. Every control access goes through the fixture's Ui calls so it runs on
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DesktopSuite;
using DesktopSuite.Plugins;
using PluginCommon;
using Xunit;

namespace Tests.DesktopSuite
{
    [Collection("MainWindow")]
    public class MainWindowTests
    {
        private readonly MainWindowFixture m_Fixture;

        public MainWindowTests(MainWindowFixture fixture)
        {
            m_Fixture = fixture;
        }

        /// <summary>
        /// TestDocument sets each tab caption to the file or folder name without its path.
        /// </summary>
        private string[] TabTexts()
        {
            return m_Fixture.Ui(() => m_Fixture.Field<TabControl>("m_tabDocuments").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
        }

        /// <summary>
        /// Reads the first status strip item, where the window and the test plugin write their
        /// messages.
        /// </summary>
        private string Status()
        {
            return m_Fixture.Ui(() => ((IApplicationInterface)m_Fixture.Window).StatusStrip().Items[0].Text);
        }

        [Fact]
        public void StartsWithMenusAndLoadsThePluginsFolder()
        {
            string[] fileItems = m_Fixture.Ui(() =>
            {
                MenuStrip menu = ((IApplicationInterface)m_Fixture.Window).MainMenuStrip();
                ToolStripMenuItem file = PluginHelpers.FindToolStripMenuItemByName(menu.Items, "menuMainFile");
                return file.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            });
            // The empty text is the separator between the open items and Exit.
            Assert.Equal(new[] { "&Open...", "Open IMB Logs &Directory", "Open Directory...", "", "E&xit" }, fileItems);

            // Single fails if the test plugin is detected more than once.
            PluginDetails plugin = PluginManager.Instance.PluginAssemblyDetails.SelectMany(a => a.PluginList).Single(p => p.Name == "Test Plugin");
            Assert.True(plugin.IsLoaded);
            // The plugin's load state is written to PluginConfig.xml in the work folder, which the
            // fixture made the current directory.
            Assert.Contains("Name=\"Test Plugin\" Load=\"True\"", File.ReadAllText(Path.Combine(m_Fixture.WorkDir, "PluginConfig.xml")));

            // The command line's file and folder were opened through the plugin's handlers; the missing name was reported.
            Assert.Contains("start.tst", TabTexts());
            // The tab is named TST_start even though the argument ended with a separator.
            Assert.Contains("TST_start", TabTexts());
            Assert.Contains("missing.xml", m_Fixture.StartStatus);
        }

        [Fact]
        public void PluginConfigurationKeepsAPluginFromLoading()
        {
            PluginManager manager = PluginManager.Instance;
            // Reflection saves the manager's private plugin list so finally can put it back.
            // Without that, later tests would see the plugin list this test builds.
            FieldInfo available = typeof(PluginManager).GetField("m_AvailablePlugins", BindingFlags.NonPublic | BindingFlags.Instance);
            object loaded = available.GetValue(manager);
            string config = Path.Combine(m_Fixture.WorkDir, "PluginConfig.xml");
            string savedConfig = File.ReadAllText(config);
            string folder = Path.Combine(m_Fixture.WorkDir, "other", "plugins");
            Directory.CreateDirectory(folder);
            File.Copy(typeof(TestPlugin).Assembly.Location, Path.Combine(folder, "Off.plugin"), true);
            try
            {
                // The entry names the copy by its plugins/ path and sets Load to False for Test
                // Plugin.
                File.WriteAllText(config, "<PluginConfig><PluginAssembly AssemblyFile=\"plugins/Off.plugin\"><Plugin Name=\"Test Plugin\" Load=\"False\" /></PluginAssembly></PluginConfig>");
                m_Fixture.Ui(() =>
                {
                    // Detection, configuration and loading run in this order, so the detected
                    // plugin has its Load flag from the file before LoadPlugins runs.
                    manager.DetectPlugins(folder);
                    manager.LoadPluginConfiguration();
                    manager.LoadPlugins();
                });
                // Single shows that DetectPlugins replaced the list with this one folder's
                // assembly.
                PluginDetails plugin = manager.PluginAssemblyDetails.Single().PluginList.Single();
                Assert.False(plugin.LoadRequested);
                Assert.False(plugin.IsLoaded);
            }
            finally
            {
                available.SetValue(manager, loaded);
                File.WriteAllText(config, savedConfig);
            }
        }

        [Fact]
        public void OpensFilesThroughTheHandlersAndReportsTheRest()
        {
            string supported = Path.Combine(m_Fixture.WorkDir, "open.tst");
            string unsupported = Path.Combine(m_Fixture.WorkDir, "open.foo");
            File.WriteAllText(supported, "x");
            File.WriteAllText(unsupported, "x");

            // OpenFiles returns false because one file stayed unopened. The handler took the .tst
            // file off the list, and the .foo file left over is named in the status.
            Assert.False(m_Fixture.Ui(() => m_Fixture.Window.OpenFiles(new List<string> { supported, unsupported })));
            Assert.Contains("open.tst", TabTexts());
            Assert.Contains("open.foo", Status());
            Assert.DoesNotContain("open.tst", Status());
        }

        [Fact]
        public void OpensFoldersThroughTheDirectoryHandlers()
        {
            string folder = Path.Combine(m_Fixture.WorkDir, "TST_folder");
            Directory.CreateDirectory(folder);

            // OpenDirectory returns true once a handler accepts the folder. The work folder's path
            // holds no TST_, so the test plugin declines it and false comes back.
            Assert.True(m_Fixture.Ui(() => m_Fixture.Window.OpenDirectory(folder, folder)));
            Assert.Contains("TST_folder", TabTexts());
            Assert.False(m_Fixture.Ui(() => m_Fixture.Window.OpenDirectory(m_Fixture.WorkDir, m_Fixture.WorkDir)));
        }

        [Fact]
        public void EditMenuCommandsActOnTheActiveDocument()
        {
            string file = Path.Combine(m_Fixture.WorkDir, "edit.tst");
            File.WriteAllText(file, "x");
            // All the commands run in one UI call, so the document just opened is the active one
            // for each tag.
            string log = m_Fixture.Ui(() =>
            {
                m_Fixture.Window.OpenFile(file);
                foreach (string tag in new[] { "Copy", "Highlight", "Unhighlight", "Previous", "Next", "ResetRowHeight" })
                {
                    m_Fixture.Window.ActivateMenuItemByTag(tag);
                }
                return (string)m_Fixture.Window.ActiveDocument.GetDocumentControl().Tag;
            });
            // Previous and Next reach the document as NavPrev and NavNext, and each command
            // arrives once, in order.
            Assert.Equal("Copy;Highlight;Unhighlight;NavPrev;NavNext;ResetRowHeight;", log);
        }

        [Fact]
        public void PluginToolboxIsDockedAndItsMenuItemRuns()
        {
            // The plugin's toolbox appears as a GroupBox named by ToolboxName, titled by TextTitle
            // and docked at the left edge the plugin asked for.
            GroupBox toolbox = m_Fixture.Ui(() => m_Fixture.Window.Controls.OfType<GroupBox>().Single(g => g.Name == "TestToolbox"));
            Assert.Equal(DockStyle.Left, toolbox.Dock);
            Assert.Equal("Test Toolbox", toolbox.Text);
            // The toolbox content fills its group box.
            Assert.Equal(DockStyle.Fill, m_Fixture.Ui(() => toolbox.Controls[0].Dock));

            m_Fixture.Ui(() =>
            {
                ToolStripMenuItem tools = m_Fixture.Field<ToolStripMenuItem>("m_menuMainTools");
                tools.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Test Plugin Item").PerformClick();
            });
            Assert.Equal("Test plugin item clicked", Status());
        }

        [Fact]
        public async Task CrashReportIsMailedToTheConfiguredHost()
        {
            // The test acts as the mail server on loopback port 2525. SendExceptionEmail must
            // deliver there for the test to pass.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 2525);
            listener.Start();
            try
            {
                // The server side runs on its own task before the send starts, because the client
                // waits for the server's replies.
                Task<string> received = Task.Run(() => ReceiveOneMail(listener));
                // SendExceptionEmail is a private static method of Program, so it is found and
                // called through reflection.
                MethodInfo send = typeof(MainWindow).Assembly.GetType("DesktopSuite.Program").GetMethod("SendExceptionEmail", BindingFlags.NonPublic | BindingFlags.Static);
                send.Invoke(null, new object[] { new InvalidOperationException("projector link lost") });

                // Racing against a 30 second delay turns a mail that never arrives into a failed
                // assertion instead of a hung test.
                Assert.Same(received, await Task.WhenAny(received, Task.Delay(30000)));
                Assert.Contains("CRASH: Desktop Suite", await received);
                Assert.Contains("projector link lost", await received);
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>Answers one SMTP session and returns what the client sent.</summary>
        private static string ReceiveOneMail(TcpListener listener)
        {
            // Plays a minimal SMTP server: a 220 greeting, 250 for each command, 354 then 250
            // around the DATA body, and 221 on QUIT.
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
            using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
            {
                StringBuilder session = new StringBuilder();
                writer.WriteLine("220 localhost");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    session.AppendLine(line);
                    // Commands are compared in upper case because SMTP verbs are case-insensitive.
                    string command = line.ToUpperInvariant();
                    if (command.StartsWith("DATA"))
                    {
                        writer.WriteLine("354 go ahead");
                        // The body ends at a line holding a single dot. Its lines are recorded so
                        // the subject and message text can be checked.
                        while ((line = reader.ReadLine()) != null && line != ".")
                        {
                            session.AppendLine(line);
                        }
                        writer.WriteLine("250 queued");
                    }
                    else if (command.StartsWith("QUIT"))
                    {
                        writer.WriteLine("221 bye");
                        break;
                    }
                    else
                    {
                        writer.WriteLine("250 ok");
                    }
                }
                // Returns what was recorded, even if the client disconnects without QUIT.
                return session.ToString();
            }
        }
    }
}
