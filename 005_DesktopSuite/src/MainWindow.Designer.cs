namespace DesktopSuite
{
    partial class MainWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_menuMain = new System.Windows.Forms.MenuStrip();
            this.menuMainFile = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuOpenDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuFileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.m_menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuMainEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuFind = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuHighlight = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuUnhighlight = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuPrevious = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuNext = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuResetRowHeight = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuMainTools = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuMainDevices = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuAddDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuEditDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuRemoveDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuDeviceActions = new System.Windows.Forms.ToolStripMenuItem();
            this.m_grpDevices = new System.Windows.Forms.GroupBox();
            this.m_lvDevices = new System.Windows.Forms.ListView();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_statusStrip = new System.Windows.Forms.StatusStrip();
            this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_tabDocuments = new System.Windows.Forms.TabControl();
            this.m_menuMain.SuspendLayout();
            this.m_statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_menuMain
            // 
            this.m_menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMainFile,
            this.m_menuMainEdit,
            this.m_menuMainDevices,
            this.m_menuMainTools});
            this.m_menuMain.Name = "m_menuMain";
            // 
            // menuMainFile
            // 
            this.menuMainFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuOpen,
            this.m_menuOpenDirectory,
            this.m_menuFileSeparator,
            this.m_menuExit});
            this.menuMainFile.Name = "menuMainFile";
            this.menuMainFile.Text = "&File";
            // 
            // m_menuOpen
            // 
            this.m_menuOpen.Name = "m_menuOpen";
            this.m_menuOpen.Tag = "Open";
            this.m_menuOpen.Text = "&Open...";
            this.m_menuOpen.Click += new System.EventHandler(this.m_menuOpen_Click);
            // 
            // m_menuOpenDirectory
            // 
            this.m_menuOpenDirectory.Name = "m_menuOpenDirectory";
            this.m_menuOpenDirectory.Tag = "OpenDirectory";
            this.m_menuOpenDirectory.Text = "Open Directory...";
            this.m_menuOpenDirectory.Click += new System.EventHandler(this.m_menuOpenDirectory_Click);
            // 
            // m_menuFileSeparator
            // 
            this.m_menuFileSeparator.Name = "m_menuFileSeparator";
            // 
            // m_menuExit
            // 
            this.m_menuExit.Name = "m_menuExit";
            this.m_menuExit.Tag = "Exit";
            this.m_menuExit.Text = "E&xit";
            this.m_menuExit.Click += new System.EventHandler(this.m_menuExit_Click);
            // 
            // m_menuMainEdit
            // 
            this.m_menuMainEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuCopy,
            this.m_menuFind,
            this.m_menuHighlight,
            this.m_menuUnhighlight,
            this.m_menuPrevious,
            this.m_menuNext,
            this.m_menuResetRowHeight});
            this.m_menuMainEdit.Name = "menuMainEdit";
            this.m_menuMainEdit.Text = "&Edit";
            // 
            // m_menuCopy
            // 
            this.m_menuCopy.Name = "m_menuCopy";
            this.m_menuCopy.Tag = "Copy";
            this.m_menuCopy.Text = "&Copy";
            this.m_menuCopy.Click += new System.EventHandler(this.m_menuDocumentCommand_Click);
            // 
            // m_menuFind
            // 
            this.m_menuFind.Name = "m_menuFind";
            this.m_menuFind.Tag = "Find";
            this.m_menuFind.Text = "&Find...";
            this.m_menuFind.Click += new System.EventHandler(this.m_menuFind_Click);
            // 
            // m_menuHighlight
            // 
            this.m_menuHighlight.Name = "m_menuHighlight";
            this.m_menuHighlight.Tag = "Highlight";
            this.m_menuHighlight.Text = "&Highlight";
            this.m_menuHighlight.Click += new System.EventHandler(this.m_menuDocumentCommand_Click);
            // 
            // m_menuUnhighlight
            // 
            this.m_menuUnhighlight.Name = "m_menuUnhighlight";
            this.m_menuUnhighlight.Tag = "Unhighlight";
            this.m_menuUnhighlight.Text = "&Unhighlight";
            this.m_menuUnhighlight.Click += new System.EventHandler(this.m_menuDocumentCommand_Click);
            // 
            // m_menuPrevious
            // 
            this.m_menuPrevious.Name = "m_menuPrevious";
            this.m_menuPrevious.Tag = "Previous";
            this.m_menuPrevious.Text = "&Previous";
            this.m_menuPrevious.Click += new System.EventHandler(this.m_menuDocumentCommand_Click);
            // 
            // m_menuNext
            // 
            this.m_menuNext.Name = "m_menuNext";
            this.m_menuNext.Tag = "Next";
            this.m_menuNext.Text = "&Next";
            this.m_menuNext.Click += new System.EventHandler(this.m_menuDocumentCommand_Click);
            // 
            // m_menuResetRowHeight
            // 
            this.m_menuResetRowHeight.Name = "m_menuResetRowHeight";
            this.m_menuResetRowHeight.Tag = "ResetRowHeight";
            this.m_menuResetRowHeight.Text = "&Reset Row Height";
            this.m_menuResetRowHeight.Click += new System.EventHandler(this.m_menuDocumentCommand_Click);
            // 
            // m_menuMainTools
            // 
            this.m_menuMainTools.Name = "menuMainTools";
            this.m_menuMainTools.Text = "&Tools";
            this.m_menuMainTools.Visible = false;
            // 
            // m_menuMainDevices
            // 
            this.m_menuMainDevices.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuAddDevice,
            this.m_menuEditDevice,
            this.m_menuRemoveDevice,
            this.m_menuDeviceActions});
            this.m_menuMainDevices.Name = "menuMainDevices";
            this.m_menuMainDevices.Text = "&Devices";
            // 
            // m_menuAddDevice
            // 
            this.m_menuAddDevice.Name = "m_menuAddDevice";
            this.m_menuAddDevice.Tag = "AddDevice";
            this.m_menuAddDevice.Text = "&Add Device...";
            this.m_menuAddDevice.Click += new System.EventHandler(this.m_menuAddDevice_Click);
            // 
            // m_menuEditDevice
            // 
            this.m_menuEditDevice.Name = "m_menuEditDevice";
            this.m_menuEditDevice.Tag = "EditDevice";
            this.m_menuEditDevice.Text = "&Edit Device...";
            this.m_menuEditDevice.Click += new System.EventHandler(this.m_menuEditDevice_Click);
            // 
            // m_menuRemoveDevice
            // 
            this.m_menuRemoveDevice.Name = "m_menuRemoveDevice";
            this.m_menuRemoveDevice.Tag = "RemoveDevice";
            this.m_menuRemoveDevice.Text = "&Remove Device";
            this.m_menuRemoveDevice.Click += new System.EventHandler(this.m_menuRemoveDevice_Click);
            // 
            // m_menuDeviceActions
            // 
            this.m_menuDeviceActions.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem("(none)"));
            this.m_menuDeviceActions.Name = "m_menuDeviceActions";
            this.m_menuDeviceActions.Text = "A&ctions";
            this.m_menuDeviceActions.DropDownOpening += new System.EventHandler(this.m_menuDeviceActions_DropDownOpening);
            // 
            // m_grpDevices
            // 
            this.m_grpDevices.Controls.Add(this.m_lvDevices);
            this.m_grpDevices.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_grpDevices.Name = "m_grpDevices";
            this.m_grpDevices.Text = "Devices";
            this.m_grpDevices.Width = 260;
            // 
            // m_lvDevices
            // 
            this.m_lvDevices.Columns.Add("Name", 90);
            this.m_lvDevices.Columns.Add("Address", 90);
            this.m_lvDevices.Columns.Add("Model", 70);
            this.m_lvDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lvDevices.FullRowSelect = true;
            this.m_lvDevices.HideSelection = false;
            this.m_lvDevices.MultiSelect = false;
            this.m_lvDevices.Name = "m_lvDevices";
            this.m_lvDevices.View = System.Windows.Forms.View.Details;
            this.m_lvDevices.DoubleClick += new System.EventHandler(this.m_lvDevices_DoubleClick);
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.Name = "m_toolStrip";
            // 
            // m_statusStrip
            // 
            this.m_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusLabel});
            this.m_statusStrip.Name = "m_statusStrip";
            // 
            // m_statusLabel
            // 
            this.m_statusLabel.Name = "m_statusLabel";
            this.m_statusLabel.Text = "Ready";
            // 
            // m_tabDocuments
            // 
            this.m_tabDocuments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tabDocuments.Name = "m_tabDocuments";
            this.m_tabDocuments.ShowToolTips = true;
            // 
            // MainWindow
            // 
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Controls.Add(this.m_tabDocuments);
            this.Controls.Add(this.m_grpDevices);
            this.Controls.Add(this.m_toolStrip);
            this.Controls.Add(this.m_statusStrip);
            this.Controls.Add(this.m_menuMain);
            this.MainMenuStrip = this.m_menuMain;
            this.Name = "MainWindow";
            this.Text = "Desktop Suite";
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainWindow_FormClosed);
            this.m_menuMain.ResumeLayout(false);
            this.m_menuMain.PerformLayout();
            this.m_statusStrip.ResumeLayout(false);
            this.m_statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip m_menuMain;
        private System.Windows.Forms.ToolStripMenuItem menuMainFile;
        private System.Windows.Forms.ToolStripMenuItem m_menuOpen;
        private System.Windows.Forms.ToolStripMenuItem m_menuOpenDirectory;
        private System.Windows.Forms.ToolStripSeparator m_menuFileSeparator;
        private System.Windows.Forms.ToolStripMenuItem m_menuExit;
        private System.Windows.Forms.ToolStripMenuItem m_menuMainEdit;
        private System.Windows.Forms.ToolStripMenuItem m_menuCopy;
        private System.Windows.Forms.ToolStripMenuItem m_menuFind;
        private System.Windows.Forms.ToolStripMenuItem m_menuHighlight;
        private System.Windows.Forms.ToolStripMenuItem m_menuUnhighlight;
        private System.Windows.Forms.ToolStripMenuItem m_menuPrevious;
        private System.Windows.Forms.ToolStripMenuItem m_menuNext;
        private System.Windows.Forms.ToolStripMenuItem m_menuResetRowHeight;
        private System.Windows.Forms.ToolStripMenuItem m_menuMainTools;
        private System.Windows.Forms.ToolStripMenuItem m_menuMainDevices;
        private System.Windows.Forms.ToolStripMenuItem m_menuAddDevice;
        private System.Windows.Forms.ToolStripMenuItem m_menuEditDevice;
        private System.Windows.Forms.ToolStripMenuItem m_menuRemoveDevice;
        private System.Windows.Forms.ToolStripMenuItem m_menuDeviceActions;
        private System.Windows.Forms.GroupBox m_grpDevices;
        private System.Windows.Forms.ListView m_lvDevices;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.StatusStrip m_statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel m_statusLabel;
        private System.Windows.Forms.TabControl m_tabDocuments;
    }
}
