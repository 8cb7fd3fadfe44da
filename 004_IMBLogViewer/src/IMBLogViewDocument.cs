/*
 * Wraps one log report as a document for the host application. OnOpen loads the file through
 * IMBLogReportReader and, only when that succeeds, records the filename and builds the viewer
 * control. The other interface members return that filename or control, or forward to the control.
 * New, save, save-as and print report failure. ParseProjectorInfo writes into the control without
 * a null check, so it must follow a successful OnOpen; it fills the control's projector fields
 * from a key/value text file found beside the logs directory.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Printing;
using PluginCommon;
using IMBLogViewer.Logs;
using IMBLogViewer.Controls;


namespace IMBLogViewer
{
    public class IMBLogViewDocument : PluginCommon.IDocument
    {
        /// <summary>
        /// Null until OnOpen succeeds; the forwarding methods below check for that and do nothing
        /// before then.
        /// </summary>
        IMBLogViewerControl m_LogViewControl;
        /// <summary>
        /// Serves as the unique name, the tab text and the file name, so all three are null before
        /// a successful open.
        /// </summary>
        string m_ActiveFilename;
        #region IDocument Members

        public bool OnOpen(string file)
        {
            bool retVal = false;


            // The reader is handed to the control, which takes its data from it. LoadFile has no
            // catch, so a missing or malformed file throws out of OnOpen instead of returning
            // false.
            IMBLogReportReader reader = new IMBLogReportReader();
            if (reader.LoadFile(file) == true)
            {
                m_ActiveFilename = file;

                m_LogViewControl = new IMBLogViewerControl();
                m_LogViewControl.DisplayLogs(reader);

                retVal = true;
            }

            return retVal;
        }

        public string UniqueDocumentName
        {
            get
            {
                return m_ActiveFilename;
            }
            // Assignments are discarded, so the name always stays the path given to OnOpen.
            set
            {

            }
        }

        public string TextTab
        {
            get
            {
                return m_ActiveFilename;
            }
            set
            {

            }
        }

        public string GetDocumentFileName()
        {
            return m_ActiveFilename;
        }

        /// <summary>
        /// Returns null if OnOpen has not succeeded.
        /// </summary>
        public UserControl GetDocumentControl()
        {
            return m_LogViewControl;
        }

        public void Copy()
        {
            if (m_LogViewControl != null)
            {
                m_LogViewControl.Copy();
            }
        }

        public void Highlight()
        {
            if (m_LogViewControl != null)
            {
                m_LogViewControl.Highlight();
            }
        }

        public void Unhighlight()
        {
            if (m_LogViewControl != null)
            {
                m_LogViewControl.Unhighlight();
            }
        }

        public void ResetRowHeight()
        {
            if (m_LogViewControl != null)
            {
                m_LogViewControl.ResetRowHeight();
            }
        }

        public void NavPrev()
        {
            if (m_LogViewControl != null)
            {
                m_LogViewControl.NavPrev();
            }
        }

        public void NavNext()
        {
            if (m_LogViewControl != null)
            {
                m_LogViewControl.NavNext();
            }
        }


        public void OnSearch(FindEventArgs searchArgs)
        {
            if (m_LogViewControl != null)
            {
                m_LogViewControl.PerformSearch(searchArgs);
            }
        }

        /// <summary>
        /// Documents cannot be created; the out parameter is given an empty string because C#
        /// requires it to be assigned.
        /// </summary>
        public bool OnNew(out string file)
        {
            file = "";
            return false;
        }

        /// <summary>
        /// Report documents are read-only, so saving and printing always report failure.
        /// </summary>
        public bool OnSave()
        {
            return false;
        }

        public bool OnSaveAs(string file)
        {
            return false;
        }

        public bool OnPrint(PrintDocument Document)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Returns the trimmed text that follows the first occurrence of target, up to the end of
        /// that line, or "N/A" if target is absent. For example, with target "ModelName:" (10
        /// characters) and input "ModelName: X100\n...", target_index is 0 and the newline is at
        /// 15, so Substring(10, 5) gives " X100", which trims to "X100". Trim also drops a trailing
        /// '\r'.
        /// </summary>
        private string SearchForString(string target, string input)
        {
            string retVal = "N/A";

            int target_index = input.IndexOf(target);
            if (target_index >= 0)
            {
                int nextline = input.IndexOf('\n', target_index);
                // When the key is on the last line, the value runs to the end of the text.
                if (nextline < 0)
                {
                    nextline = input.Length;
                }

                retVal = input.Substring(target_index + target.Length, (nextline - target_index) - target.Length).Trim();
            }

            return retVal;
        }

        internal void ParseProjectorInfo(string directory, string filenamepath)
        {
            // GetDirectoryName returns the parent of the logs directory, so the text file is
            // looked for next to it and not inside it. For example, "C:\data\IMB_1" gives
            // "C:\data\interrogaTemp.txt".
            string tempDirectory = Path.GetDirectoryName(directory);
            tempDirectory = Path.Combine(tempDirectory, "interrogaTemp.txt");

            // Both paths are stored on the control even when the text file does not exist.
            m_LogViewControl.tmpDirPath = tempDirectory;
            m_LogViewControl.tmpFilePath = filenamepath;

            // When the file is missing, none of the projector fields are set.
            if (File.Exists(tempDirectory))
            {
                StreamReader reader = new StreamReader(tempDirectory);
                string textdata = reader.ReadToEnd();
                reader.Close();


                m_LogViewControl.Name_tbx = this.SearchForString("HostName:", textdata);
                m_LogViewControl.Model = this.SearchForString("ModelName:", textdata);
                m_LogViewControl.SerialNumber = this.SearchForString("SerialNumber:", textdata);
                m_LogViewControl.PackageVersion = this.SearchForString("Package Version :", textdata);
                m_LogViewControl.Location_cbx = this.SearchForString("TPCTimeZone:", textdata);
                m_LogViewControl.Gateway = this.SearchForString("Gateway:", textdata).Replace(',', '.');
                m_LogViewControl.Netmask = this.SearchForString("NetMask:", textdata).Replace(',', '.');
                m_LogViewControl.IP = this.SearchForString("IPAddress:", textdata).Replace(',', '.');
                m_LogViewControl.MAC = this.SearchForString("MacAddress:", textdata);

                // Int32.Parse throws when a key is absent ("N/A") or not numeric. The empty catch
                // then skips every assignment after the failing one. IMBModel and LDInstalled are
                // set first, but TPCModel and PIBModel are lost.
                try
                {
                    m_LogViewControl.projInfo.IMBModel           = this.SearchForString("IMBType:", textdata);
                    m_LogViewControl.projInfo.LDInstalled        = this.SearchForString("EnigmaInstalled:", textdata);
                    // Integer division by 3600 truncates, so 7199 gives 1.
                    m_LogViewControl.projInfo.m_ProjHours        = Int32.Parse(this.SearchForString("TotalProjectorHours:", textdata)) / 3600;
                    m_LogViewControl.projInfo.m_LampHours        = Int32.Parse(this.SearchForString("TotalLampHours:", textdata)) / 3600;
                    m_LogViewControl.projInfo.TPCModel           = this.SearchForString("TPC OS :", textdata);
                    m_LogViewControl.projInfo.PIBModel           = this.SearchForString("PIBInfo:", textdata);
                }
                catch (Exception)
                { }

            }
        }

    }
}
