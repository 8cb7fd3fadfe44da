/*
 * Implements the plugin the window tests load from plugins/. Load registers a .tst file handler, a
 * TST_ folder handler, a menu item, a device action and a left-docked toolbox with the
 * application. Each opened file or folder becomes a TestDocument, whose commands append their
 * names to its control's Tag. Tests read that Tag back to see what reached the document and in
 * what order.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DesktopSuite.Toolbox;
using PluginCommon;

namespace Tests.DesktopSuite
{
    /// <summary>
    /// A plugin that the window tests place in plugins/ (a copy of this test assembly): it opens
    /// *.tst files and TST_* folders as documents and adds a menu item and a toolbox.
    /// </summary>
    [PluginName("Test Plugin")]
    public class TestPlugin : IPlugin
    {
        /// <summary>
        /// Kept from Load so the file handler and Unload can reach the application.
        /// </summary>
        private IApplicationInterface m_Application;

        public void Load(IApplicationInterface application, IPlugin pluginObject)
        {
            m_Application = application;
            application.AddFileOpenSupport("TestFiles", new FileInterfaces(pluginObject, OpenFiles, "Test Files (*.tst)|*.tst", ".tst"));
            application.AddDirectoryOpenSupport(new DirectoryInterfaces(pluginObject, (dir, name) =>
            {
                // Any path that contains TST_ anywhere is accepted; returning false reports the
                // folder as not opened.
                if (!dir.Contains("TST_")) return false;
                application.AddNewDocument(new TestDocument(dir), name);
                return true;
            }));
            application.AddMenuAdditionalItem("Test Plugin Item", (s, e) => application.StatusStrip().Items[0].Text = "Test plugin item clicked");
            // The action applies to the two models combined as flags. It sets HostName to marked,
            // which the device test reads back.
            application.AddDeviceAction(new DeviceAction("Mark", "Mark device", device => device.HostName = "marked",
                ZenrolioDeviceModel.CP2220 | ZenrolioDeviceModel.ACT, DeviceModes.MANUAL_ONLY, true));
            application.AddNewToolbox(new BaseToolbox { ToolboxName = "TestToolbox", TextTitle = "Test Toolbox" }, ToolBoxDockEdge.Left);
        }

        /// <summary>
        /// The list comes by ref, and each .tst file opened is removed, so the caller sees only the
        /// files left unhandled. Looping over FindAll's copy lets the loop remove from files
        /// safely.
        /// </summary>
        private void OpenFiles(ref List<string> files)
        {
            foreach (string file in files.FindAll(f => f.EndsWith(".tst")))
            {
                m_Application.AddNewDocument(new TestDocument(file), file);
                files.Remove(file);
            }
        }

        public void Unload()
        {
            m_Application.RemoveFileOpenSupport("TestFiles");
        }
    }

    /// <summary>A document that logs each command it receives into its control's Tag.</summary>
    public class TestDocument : IDocument
    {
        /// <summary>
        /// Tag starts as an empty string so Log can cast it and append.
        /// </summary>
        private readonly UserControl m_Control = new UserControl { Tag = "" };

        public TestDocument(string path)
        {
            // The tab shows only the file or folder name, not its path.
            TextTab = Path.GetFileName(path);
        }

        /// <summary>
        /// Each command is followed by a semicolon, so two commands give Copy;Highlight;.
        /// </summary>
        private void Log(string command) { m_Control.Tag = (string)m_Control.Tag + command + ";"; }

        public string UniqueDocumentName { get; set; }
        public string TextTab { get; set; }
        /// <summary>
        /// New, save, save as and print all return false, while OnOpen returns true without reading
        /// the file.
        /// </summary>
        public bool OnNew(out string file) { file = null; return false; }
        public bool OnOpen(string file) { return true; }
        public bool OnSave() { return false; }
        public bool OnSaveAs(string file) { return false; }
        public bool OnPrint(PrintDocument Document) { return false; }
        public void Copy() { Log("Copy"); }
        public void Highlight() { Log("Highlight"); }
        public void Unhighlight() { Log("Unhighlight"); }
        public void NavPrev() { Log("NavPrev"); }
        public void NavNext() { Log("NavNext"); }
        public void ResetRowHeight() { Log("ResetRowHeight"); }
        /// <summary>
        /// Two finds for lamp and ballast leave Search:lamp;Search:ballast; in the log.
        /// </summary>
        public void OnSearch(FindEventArgs args) { Log("Search:" + args.SearchText); }
        public UserControl GetDocumentControl() { return m_Control; }
    }
}
