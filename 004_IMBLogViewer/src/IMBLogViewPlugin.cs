/*
 * Plugs IMB log viewing into the host application. Load registers a handler for opening .xml
 * report files, a handler for opening directories, and a File-menu item. Unload removes all three
 * using the same key and instances. Each file first passes the cheap IsValidFile check and then
 * becomes its own document. A directory whose path contains "IMB_" is turned into a temporary XML
 * report by IMBLogReportWriter, opened as a document, and given projector details through
 * ParseProjectorInfo. Load must run first, because every other member uses the application
 * interface it stores.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using PluginCommon;
using IMBLogViewer.Logs;

namespace IMBLogViewer
{
    [PluginName("IMB Log Viewer")]
    [PluginDescription("Provides support for viewing Jaldetro IMB system logs.")]
    [PluginVersion(0, 1)]
    [PluginInterfaceVersion(0, 1)]
    class IMBLogViewPlugin : IPlugin
    {
        /// <summary>
        /// Kept so Unload can remove the same item instance that was inserted.
        /// </summary>
        ToolStripMenuItem m_menuFileLogsDirectory;
        #region IPlugin Members

        private IApplicationInterface m_ApplicationInterface;
        private IPlugin m_PluginObject;
        private DirectoryInterfaces m_directorySupport;

        public void Load(IApplicationInterface application, IPlugin pluginObject)
        {
            m_ApplicationInterface = application;
            m_PluginObject = pluginObject;

            // Held in a field because Unload must pass this same instance to
            // RemoveDirectoryOpenSupport.
            m_directorySupport = new DirectoryInterfaces(m_PluginObject, new DirectoryOpenDelegate(this.OpenLogDirectory));

            // Add support for the file interfaces for opening the xml files and the logs directory.
            m_ApplicationInterface.AddFileOpenSupport("JaldetroIMBLogViewer", new FileInterfaces(m_PluginObject, new FileOpenDelegate(this.OpenIMBLogFiles), "IMB Log Report Files (*.xml)|*.xml", ".xml"));
            m_ApplicationInterface.AddDirectoryOpenSupport(m_directorySupport);

            addAdditionMenuItems();
        }

        private void addAdditionMenuItems()
        {
            // If no menu named "menuMainFile" is found, no item is added and the field stays null.
            ToolStripMenuItem menuFile = PluginHelpers.FindToolStripMenuItemByName(m_ApplicationInterface.MainMenuStrip().Items, "menuMainFile");
            if (menuFile != null)
            {
                m_menuFileLogsDirectory = new ToolStripMenuItem();
                m_menuFileLogsDirectory.Text = "Open IMB Logs &Directory";
                m_menuFileLogsDirectory.Click += new EventHandler(m_menuLogsDirectory_Click);

                // Index 1 places the item second in the File drop-down. Insert needs at least one
                // existing entry there.
                menuFile.DropDownItems.Insert(1, m_menuFileLogsDirectory);
            }
        }



        public void Unload()
        {
            // The key must match the one registered in Load.
            m_ApplicationInterface.RemoveFileOpenSupport("JaldetroIMBLogViewer");

            m_ApplicationInterface.RemoveDirectoryOpenSupport(m_directorySupport);

            ToolStripMenuItem menuFile = PluginHelpers.FindToolStripMenuItemByName(m_ApplicationInterface.MainMenuStrip().Items, "menuMainFile");
            if (menuFile != null)
            {
                menuFile.DropDownItems.Remove(m_menuFileLogsDirectory);
            }
        }

        /// <summary>
        /// Accepts a file only if its extension is ".xml" in any case, and an element named
        /// "report" and one named "header" (compared case-insensitively) appear near the start.
        /// Reading stops once three elements have been seen or more than ten nodes of any kind have
        /// been read. retVal is set only when that limit is reached, so a file that ends before it
        /// is rejected even if both names appear. An XmlException also gives false.
        /// </summary>
        private bool IsValidFile(string filename)
        {
            bool retVal = false;
            FileInfo file = new FileInfo(filename);

            // First check by extention
            string extn = file.Extension;
            if (extn.ToLower() == ".xml")
            {
                XmlTextReader reader = new XmlTextReader(filename);
                // A null resolver keeps the reader from fetching external DTDs or entities while
                // sniffing the file.
                reader.XmlResolver = null;
                try
                {
                    bool foundReport = false;
                    bool foundHeader = false;
                    int numNodes = 0;
                    int numRead = 0;

                    // read and check for the following nodes
                    //  report - the root node of the document if missing it isn't a valid file
                    //  header - the first element under the report node

                    while (reader.Read() == true)
                    {
                        numRead++;

                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.ToUpperInvariant().Equals("REPORT"))
                            {
                                foundReport = true;
                            }
                            else if (reader.Name.ToUpperInvariant().Equals("HEADER"))
                            {
                                foundHeader = true;
                            }
                            numNodes++;
                        }

                        // numRead counts every node, including the XML declaration, whitespace and
                        // end tags, so the check stays bounded even in sparse files.
                        if ((numNodes >= 3) || (numRead > 10))
                        {
                            // reached the 3rd node so don't need to read more.
                            if ((foundReport == true) && (foundHeader == true))
                            {
                                retVal = true;
                            }

                            break;
                        }

                    } //while(reader.Read() == true)

                }
                catch (XmlException)
                {
                }
                finally
                {
                    // Runs on both success and XmlException, so the file handle is released either
                    // way.
                    reader.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Removes each file it opens from the caller's list, leaving only those it did not handle.
        /// The index advances only when a file stays in place, because RemoveAt shifts later
        /// entries down. For example, [a.xml, b.txt] opens a.xml, which leaves b.txt at index 0.
        /// b.txt is not valid, the index moves to 1, the loop ends, and the list is [b.txt].
        /// </summary>
        public void OpenIMBLogFiles(ref List<string> files)
        {
            int index = 0;
            while (index < files.Count)
            {
                if (IsValidFile(files[index]) == true)
                {
                    IMBLogViewDocument doc = new IMBLogViewDocument();
                    // OnOpen can throw on XML that passed the quick check but fails to load fully.
                    if (doc.OnOpen(files[index]) == true)
                    {
                        m_ApplicationInterface.AddNewDocument(doc, files[index]);
                        files.RemoveAt(index);
                    }
                    else
                    {
                        index++;
                    }

                }
                else
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// Returns false when the path does not contain "IMB_" or when the document fails to open.
        /// It also returns true when the path matches but no report could be generated and nothing
        /// is opened. The filename parameter is used only as the document's name in the host.
        /// </summary>
        public bool OpenLogDirectory(string directory, string filename)
        {
            bool retVal = true;
            string logfilepath = null;
            IMBLogReportWriter logWriter = new IMBLogReportWriter();

            //  Check if the path is a correct IMB logs Directory
            if (directory.Contains("IMB_"))
            {
                // GetTempFileName creates an empty file and returns its path. The report is then
                // written over that file, and the same path is passed on to the control as
                // tmpFilePath.
                logfilepath = Path.GetTempFileName();

                // GenerateLogReport returns false when the directory has no "SMSLog" subdirectory,
                // because then no log was added to the report.
                if (logWriter.GenerateLogReport(logfilepath, directory) == true)
                {
                    IMBLogViewDocument doc = new IMBLogViewDocument();
                    if (doc.OnOpen(logfilepath) == true)
                    {
                        doc.ParseProjectorInfo(directory, logfilepath);
                        m_ApplicationInterface.AddNewDocument(doc, filename);
                    }
                    else
                    {
                        retVal = false;
                    }
                }
            }
            else 
            {
                // Paths containing "DesktopSuite_" are rejected without showing the message box.
                if (directory.Contains("DesktopSuite_") == false)
                {
                    MessageBox.Show("The folder selected is not a correct logs directory.", "Incorrect Directory", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                retVal = false;
            }

            return retVal;
        }


        /// <summary>
        /// RootFolder limits browsing to the local application data folder. The chosen path is used
        /// both as the directory to process and as the document name.
        /// </summary>
        private void m_menuLogsDirectory_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog FolderSelect = new FolderBrowserDialog();
            FolderSelect.Description = "Please select the desired logs directory for processing:";
            FolderSelect.RootFolder = System.Environment.SpecialFolder.LocalApplicationData;

            System.Windows.Forms.DialogResult result = FolderSelect.ShowDialog();

            if (result == DialogResult.OK)
            {
                //If the path is a directory then open the directory in the form
                this.OpenLogDirectory(FolderSelect.SelectedPath, FolderSelect.SelectedPath);
            }

        }
        #endregion

    }
}
