using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DesktopSuite;
using PluginCommon;
using Xunit;

namespace Tests.DesktopSuite
{
    /// <summary>
    /// Starts one main window for the whole run on its own UI thread, as Program.Main does; the
    /// plugin manager is a singleton, so every window test shares it. This test assembly itself is
    /// placed in plugins/ as a plugin (TestPlugin).
    /// </summary>
    public sealed class MainWindowFixture : IDisposable
    {
        public MainWindow Window { get; private set; }
        public string WorkDir { get; private set; }
        public string StartStatus { get; private set; }
        private readonly Thread m_UiThread;

        public MainWindowFixture()
        {
            // The name holds "DesktopSuite_", so the IMB log viewer passes its folders by without a message.
            WorkDir = Path.Combine(Path.GetTempPath(), "DesktopSuite_Tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkDir);
            Environment.CurrentDirectory = WorkDir;

            string plugins = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins");
            Directory.CreateDirectory(plugins);
            File.Copy(typeof(TestPlugin).Assembly.Location, Path.Combine(plugins, "DesktopSuiteTests.plugin"), true);

            // Opened from the command line, as Program.Main hands its arguments on: a missing name,
            // and a folder with the trailing separator shell completion writes.
            File.WriteAllText(Path.Combine(WorkDir, "start.tst"), "start");
            Directory.CreateDirectory(Path.Combine(WorkDir, "TST_start"));
            List<string> arguments = new List<string> { Path.Combine(WorkDir, "missing.xml"), Path.Combine(WorkDir, "start.tst"), Path.Combine(WorkDir, "TST_start") + "/" };

            ManualResetEvent shown = new ManualResetEvent(false);
            m_UiThread = new Thread(() =>
            {
                Window = new MainWindow(arguments);
                Window.Shown += (s, e) => shown.Set();
                Application.Run(Window);
            });
            m_UiThread.SetApartmentState(ApartmentState.STA);
            m_UiThread.IsBackground = true;
            m_UiThread.Start();
            Assert.True(shown.WaitOne(60000), "main window did not show");
            StartStatus = Ui(() => ((IApplicationInterface)Window).StatusStrip().Items[0].Text);
        }

        /// <summary>Runs the call on the UI thread and returns its result.</summary>
        public T Ui<T>(Func<T> call)
        {
            return (T)Window.Invoke(call);
        }

        public void Ui(Action call)
        {
            Window.Invoke(call);
        }

        /// <summary>Waits for an open form that matches, such as a dialog or message box.</summary>
        public Form WaitForForm(Func<Form, bool> match)
        {
            for (int i = 0; i < 200; i++)
            {
                Form form = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f)));
                if (form != null)
                {
                    return form;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("form did not open");
        }

        /// <summary>Finds a control or menu item of the window by its field name.</summary>
        public T Field<T>(string name)
        {
            return Field<T>(Window, name);
        }

        /// <summary>Reads a private field of a window or dialog by its name.</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }

        public void Dispose()
        {
            Ui(() => Window.Close());
            m_UiThread.Join(10000);
        }
    }

    [CollectionDefinition("MainWindow")]
    public class MainWindowCollection : ICollectionFixture<MainWindowFixture>
    {
    }
}
