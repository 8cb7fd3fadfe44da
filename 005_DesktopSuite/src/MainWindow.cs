/*
 * Hosts plugin-provided documents in tabs and toolboxes along the window edges, and gives plugins
 * the IApplicationInterface services. Plugins register file handlers, directory handlers, device
 * actions and Tools menu items through the Add* methods. The open paths, the menus and the device
 * list all route through those registrations. Loading starts the plugin manager and only then
 * opens the command-line paths, so handlers exist before any file is offered to them. Edit
 * commands and searches always go to the document in the selected tab, which ActiveDocument reads
 * back from the tab's Tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PluginCommon;
using DesktopSuite.Dialogs;
using DesktopSuite.Plugins;

namespace DesktopSuite
{
    /// <summary>
    /// The main window: hosts the plugins' documents in tabs and their toolboxes at the window's
    /// edges, and offers the plugins the services of IApplicationInterface.
    /// </summary>
    public partial class MainWindow : Form, IApplicationInterface
    {
        #region Member Variables

        /// <summary>
        /// Paths from the command line, kept until MainWindow_Load, which opens them once the
        /// plugins have registered their handlers.
        /// </summary>
        private List<string> m_Arguments;
        /// <summary>
        /// Only stored by SetUnzipDir and returned by GetUnzipDir; nothing else in this class reads
        /// it.
        /// </summary>
        private string m_UnzipDir;

        // File handlers keyed by the type name they were registered with.
        private Dictionary<string, FileInterfaces> m_FileOpenSupport = new Dictionary<string, FileInterfaces>();
        /// <summary>
        /// Kept in registration order; OpenDirectory stops at the first handler that accepts a
        /// directory.
        /// </summary>
        private List<DirectoryInterfaces> m_DirectoryOpenSupport = new List<DirectoryInterfaces>();
        /// <summary>
        /// Kept in registration order, which decides which primary action a double-click runs when
        /// several match.
        /// </summary>
        private List<DeviceAction> m_DeviceActions = new List<DeviceAction>();

        // The devices added by hand in this session.
        private List<IZenrolioDevice> m_Devices = new List<IZenrolioDevice>();

        /// <summary>
        /// One modeless find dialog, reused across Find clicks until it is disposed.
        /// </summary>
        private FindDialog m_FindDialog;

        #endregion

        #region Constructor

        public MainWindow(List<string> args)
        {
            m_Arguments = args;
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The document of the selected tab, or null when no document is open.
        /// </summary>
        public IDocument ActiveDocument
        {
            get
            {
                TabPage page = m_tabDocuments.SelectedTab;
                // A tab whose Tag is not an IDocument also yields null, so callers treat it like
                // having no document open.
                return (page != null) ? page.Tag as IDocument : null;
            }
        }

        #endregion

        #region IApplicationInterface Members

        /// <summary>
        /// Implemented explicitly because Form already has a MainMenuStrip property, and a public
        /// method of the same name could not sit beside it.
        /// </summary>
        MenuStrip IApplicationInterface.MainMenuStrip()
        {
            return m_menuMain;
        }

        StatusStrip IApplicationInterface.StatusStrip()
        {
            return m_statusStrip;
        }

        public ToolStrip ToolBarStrip()
        {
            return m_toolStrip;
        }

        public string GetUnzipDir()
        {
            return m_UnzipDir;
        }

        public void SetUnzipDir(string tempDir)
        {
            m_UnzipDir = tempDir;
        }

        public bool OpenFile(string filename)
        {
            return OpenFiles(new List<string> { filename });
        }

        /// <summary>
        /// Hands the list to each handler in turn; a handler removes the files it opened, and what
        /// is left at the end is reported as not supported.
        /// </summary>
        public bool OpenFiles(List<string> fileList)
        {
            // Works on a copy so the caller's list is untouched while handlers remove entries
            // through the ref parameter.
            List<string> files = new List<string>(fileList);

            // Iterates a snapshot of the handlers, so a handler that adds or removes file support
            // while opening does not break the enumeration.
            foreach (FileInterfaces fileInterface in new List<FileInterfaces>(m_FileOpenSupport.Values))
            {
                // An empty list needs no more handlers; an empty input skips them all and returns
                // true.
                if (files.Count == 0)
                {
                    break;
                }
                // Handlers receive the list by ref, so the check below reads whatever list the
                // last handler left behind.
                fileInterface.FileOpenDelegate(ref files);
            }

            if (files.Count > 0)
            {
                // For example, opening a.log and b.xyz where only a.log is claimed shows "File
                // type not supported: b.xyz" and returns false.
                m_statusLabel.Text = "File type not supported: " + string.Join(", ", files.ToArray());
                return false;
            }

            return true;
        }

        public bool OpenDirectory(string directory, string filename)
        {
            // Snapshot for the same reason as in OpenFiles; the first handler returning true ends
            // the search.
            foreach (DirectoryInterfaces directoryInterface in new List<DirectoryInterfaces>(m_DirectoryOpenSupport))
            {
                if (directoryInterface.DirectoryOpenDelegate(directory, filename))
                {
                    return true;
                }
            }

            m_statusLabel.Text = "Directory not supported: " + directory;
            return false;
        }

        public void ActivateMenuItemByTag(string tag)
        {
            // Searches the whole menu tree, so tags such as "Find" or "Next" under Edit are
            // reachable; an unknown tag does nothing.
            ToolStripItem item = FindItemByTag(m_menuMain.Items, tag);
            if (item != null)
            {
                item.PerformClick();
            }
        }

        public void ActivateToolbarItemByTag(string tag)
        {
            ToolStripItem item = FindItemByTag(m_toolStrip.Items, tag);
            if (item != null)
            {
                item.PerformClick();
            }
        }

        public void AddNewDocument(IDocument document, string filename)
        {
            // The tab stores the document in Tag for ActiveDocument, and the file name as a
            // tooltip, which the tab control shows because ShowToolTips is set in the designer.
            TabPage page = new TabPage(document.TextTab);
            page.Tag = document;
            page.ToolTipText = filename;

            UserControl control = document.GetDocumentControl();
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);

            m_tabDocuments.TabPages.Add(page);
            // Selecting the new tab makes it the target of the Edit commands and of searches.
            m_tabDocuments.SelectedTab = page;
        }

        /// <summary>
        /// Docks the toolbox's control in a panel at the given edge of the window.
        /// </summary>
        public void AddNewToolbox(IToolbox toolbox, ToolBoxDockEdge dockEdge)
        {
            GroupBox host = new GroupBox();
            host.Text = toolbox.TextTitle;
            host.Name = toolbox.ToolboxName;
            // Width applies when docked left or right, height when docked top or bottom.
            host.Width = 250;
            host.Height = 200;

            switch (dockEdge)
            {
                case ToolBoxDockEdge.Left: host.Dock = DockStyle.Left; break;
                case ToolBoxDockEdge.Right: host.Dock = DockStyle.Right; break;
                case ToolBoxDockEdge.Top: host.Dock = DockStyle.Top; break;
                // Any edge value other than Left, Right or Top docks at the bottom.
                default: host.Dock = DockStyle.Bottom; break;
            }

            host.Controls.Add(toolbox.GetToolboxControl());
            Controls.Add(host);

            // Docked after the strips, and before the documents, which fill what is left.
            host.BringToFront();
            m_tabDocuments.BringToFront();
        }

        public void AddFileOpenSupport(string fileType, FileInterfaces fileInterface)
        {
            // Registering the same type name again replaces the earlier handler instead of adding
            // a second one.
            m_FileOpenSupport[fileType] = fileInterface;
        }

        public void RemoveFileOpenSupport(string fileType)
        {
            m_FileOpenSupport.Remove(fileType);
        }

        public void AddDirectoryOpenSupport(DirectoryInterfaces directoryInterface)
        {
            m_DirectoryOpenSupport.Add(directoryInterface);
        }

        public void RemoveDirectoryOpenSupport(DirectoryInterfaces directoryInterface)
        {
            m_DirectoryOpenSupport.Remove(directoryInterface);
        }

        public void AddDeviceAction(DeviceAction action)
        {
            m_DeviceActions.Add(action);
        }

        public void AddMenuAdditionalItem(string name, EventHandler callback)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(name);
            item.Click += callback;
            m_menuMainTools.DropDownItems.Add(item);
            // The Tools menu starts hidden in the designer and shows once it has at least one
            // item.
            m_menuMainTools.Visible = true;
        }

        #endregion

        #region Event Handlers

        private void MainWindow_Load(object sender, EventArgs e)
        {
            // Order matters: the manager gets this window before plugins are found in the plugins
            // folder beside the executable, and configuration is read before plugins load.
            PluginManager manager = PluginManager.InitializeInstance(this);
            manager.DetectPlugins(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins"));
            manager.LoadPluginConfiguration();
            manager.LoadPlugins();

            foreach (string argument in m_Arguments)
            {
                if (Directory.Exists(argument))
                {
                    // Without the trailing separator shell completion writes, as the plugins expect.
                    string directory = argument.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    // The directory is passed as both the directory and the file name.
                    OpenDirectory(directory, directory);
                }
                else if (File.Exists(argument))
                {
                    OpenFile(argument);
                }
                else
                {
                    // Each failing argument overwrites the status text, so only the last message
                    // remains visible.
                    m_statusLabel.Text = "File or folder not found: " + argument;
                }
            }
        }

        private void MainWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            PluginManager.Instance.UnloadPlugins();
        }

        private void m_menuOpen_Click(object sender, EventArgs e)
        {
            List<string> filters = new List<string>();
            foreach (FileInterfaces fileInterface in m_FileOpenSupport.Values)
            {
                filters.Add(fileInterface.FileFilter);
            }
            filters.Add("All Files (*.*)|*.*");

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // Each handler's filter is a "description|pattern" pair, so joining with "|"
                // yields, for example, "Logs (*.log)|*.log|All Files (*.*)|*.*".
                dialog.Filter = string.Join("|", filters.ToArray());
                dialog.Multiselect = true;

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    OpenFiles(new List<string>(dialog.FileNames));
                }
            }
        }

        private void m_menuOpenDirectory_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    OpenDirectory(dialog.SelectedPath, dialog.SelectedPath);
                }
            }
        }

        private void m_menuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs one of the Edit menu's document commands on the active document.
        /// </summary>
        private void m_menuDocumentCommand_Click(object sender, EventArgs e)
        {
            IDocument document = ActiveDocument;
            if (document == null)
            {
                return;
            }

            // One handler serves several Edit items and tells them apart by comparing sender with
            // each menu field; Find has its own handler.
            if (sender == m_menuCopy) document.Copy();
            else if (sender == m_menuHighlight) document.Highlight();
            else if (sender == m_menuUnhighlight) document.Unhighlight();
            else if (sender == m_menuPrevious) document.NavPrev();
            else if (sender == m_menuNext) document.NavNext();
            else if (sender == m_menuResetRowHeight) document.ResetRowHeight();
        }

        private void m_menuFind_Click(object sender, EventArgs e)
        {
            // The dialog is recreated after it has been closed and disposed; the event is wired
            // only for each new instance, so searches never run twice.
            if (m_FindDialog == null || m_FindDialog.IsDisposed)
            {
                m_FindDialog = new FindDialog();
                m_FindDialog.PerformSearch += FindDialog_PerformSearch;
            }

            m_FindDialog.Show(this);
            // Activate brings an already visible dialog to the front instead of opening a second
            // one.
            m_FindDialog.Activate();
        }

        private void FindDialog_PerformSearch(object sender, FindEventArgs args)
        {
            // The active document is read at search time, so switching tabs redirects the next
            // search to the new tab.
            IDocument document = ActiveDocument;
            if (document != null)
            {
                document.OnSearch(args);
            }
        }

        private void m_menuAddDevice_Click(object sender, EventArgs e)
        {
            using (AddEditDevice dialog = new AddEditDevice(null, true))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Only name, address and model come from the dialog; the device's other
                    // properties keep their defaults.
                    ZenrolioDevice device = new ZenrolioDevice();
                    device.DeviceName = dialog.DeviceName;
                    device.IPAddress = dialog.IPAddress;
                    device.ModelID = dialog.Model;
                    m_Devices.Add(device);
                    RefreshDeviceList();
                }
            }
        }

        private void m_menuEditDevice_Click(object sender, EventArgs e)
        {
            IZenrolioDevice device = SelectedDevice;
            if (device == null)
            {
                return;
            }

            using (AddEditDevice dialog = new AddEditDevice(device, false))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Edits the same instance held in m_Devices, so the list rebuild below shows
                    // the new values.
                    device.DeviceName = dialog.DeviceName;
                    device.IPAddress = dialog.IPAddress;
                    device.ModelID = dialog.Model;
                    RefreshDeviceList();
                }
            }
        }

        private void m_menuRemoveDevice_Click(object sender, EventArgs e)
        {
            IZenrolioDevice device = SelectedDevice;
            if (device != null)
            {
                m_Devices.Remove(device);
                RefreshDeviceList();
            }
        }

        /// <summary>
        /// Lists the actions that apply to the selected device.
        /// </summary>
        private void m_menuDeviceActions_DropDownOpening(object sender, EventArgs e)
        {
            // Rebuilt on every opening to match the current selection; with no device selected or
            // no matching action the drop-down is left empty.
            m_menuDeviceActions.DropDownItems.Clear();
            IZenrolioDevice device = SelectedDevice;

            foreach (DeviceAction action in ActionsFor(device))
            {
                // Copied per iteration so each item's click runs its own action.
                DeviceAction chosen = action;
                ToolStripMenuItem item = new ToolStripMenuItem(action.MenuName);
                item.Name = action.ActionName;
                // The device is captured when the menu opens, so the click acts on the device
                // selected at that moment.
                item.Click += (s, args) => chosen.Invoke(device);
                m_menuDeviceActions.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// A double-click runs the device's primary action.
        /// </summary>
        private void m_lvDevices_DoubleClick(object sender, EventArgs e)
        {
            IZenrolioDevice device = SelectedDevice;

            foreach (DeviceAction action in ActionsFor(device))
            {
                // Runs only the first matching action marked primary; with none, the double-click
                // does nothing.
                if (action.PrimaryAction)
                {
                    action.Invoke(device);
                    break;
                }
            }
        }

        #endregion

        #region Private Methods

        private IZenrolioDevice SelectedDevice
        {
            get
            {
                // MultiSelect is off in the designer, so there is at most one selected item; its
                // Tag holds the device set by RefreshDeviceList.
                return (m_lvDevices.SelectedItems.Count > 0) ? m_lvDevices.SelectedItems[0].Tag as IZenrolioDevice : null;
            }
        }

        /// <summary>
        /// The actions whose models and modes match the device; devices in the list were added by
        /// hand.
        /// </summary>
        private List<DeviceAction> ActionsFor(IZenrolioDevice device)
        {
            List<DeviceAction> actions = new List<DeviceAction>();
            if (device != null)
            {
                foreach (DeviceAction action in m_DeviceActions)
                {
                    // Both tests are flag masks: the action's model mask must share a bit with the
                    // device's model, and its mode mask must include MANUAL_ONLY.
                    if (((action.SupportedModels & device.ModelID) != 0) &&
                        ((action.SupportedModes & DeviceModes.MANUAL_ONLY) != 0))
                    {
                        actions.Add(action);
                    }
                }
            }
            // A null device yields an empty list, which callers treat as having nothing to run.
            return actions;
        }

        private void RefreshDeviceList()
        {
            // Rebuilt from m_Devices each time, so any selection in the list view is lost.
            m_lvDevices.Items.Clear();
            foreach (IZenrolioDevice device in m_Devices)
            {
                // Column order matches the designer's Name, Address and Model columns.
                ListViewItem item = new ListViewItem(new string[] { device.DeviceName, device.IPAddress, device.ModelID.ToString() });
                item.Tag = device;
                m_lvDevices.Items.Add(item);
            }
        }

        private static ToolStripItem FindItemByTag(ToolStripItemCollection items, string tag)
        {
            foreach (ToolStripItem item in items)
            {
                // Items whose Tag is not a string never match.
                if (tag.Equals(item.Tag as string))
                {
                    return item;
                }

                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                {
                    // Depth-first: a match inside an earlier menu's drop-down wins over later
                    // top-level items.
                    ToolStripItem found = FindItemByTag(dropDown.DropDownItems, tag);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
