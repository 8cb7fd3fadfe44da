/*
 * Loads an XML log report, deserializes it with IMBReport.Deserialize, and flattens its
 * SortableLogs into a six-column DataTable. It also builds lists of quick-filter values and a set
 * of highlight rules. The getters only hand back what LoadFile built, so they return null until it
 * has run. LoadFile returns true whenever it returns; load or deserialize errors surface as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using BrimstoneCore.Logging;
using PluginCommon;
using System.Drawing;

namespace IMBLogViewer.Logs
{
    // This class aims to read the generated log report and to
    // allow the user to interact with the the loaded log.

    // For the logs loaded this class displays the information as to how a user is likely
    // to view the log.
    internal class IMBLogReportReader : IMBLogReader
    {
        /// <summary>
        /// Maps a column name to the distinct non-empty values seen in that column, in first-seen
        /// order.
        /// </summary>
        private Dictionary<string, System.Collections.Generic.List<string>> m_FilterColumns;
        private List<LogReaderRowHighLight> m_HighLightColumns;
        private XmlDocument m_XMLDocument;
        private IMBReport m_LogReport = null;
        private DataTable m_DataTable;

        #region IMBLogReader Members

        public bool LoadFile(string filename)
        {
            bool retVal = true;

            m_XMLDocument = new XmlDocument();
            // Prevents the document from resolving external DTDs or entities while it loads.
            m_XMLDocument.XmlResolver = null;
            m_XMLDocument.Load(filename);

            m_LogReport = IMBReport.Deserialize(m_XMLDocument);

            m_DataTable = new DataTable();
            m_DataTable.Columns.Add("Date", typeof(DateTime));
            m_DataTable.Columns.Add("Severity", typeof(string));
            m_DataTable.Columns.Add("Origin", typeof(string));
            m_DataTable.Columns.Add("Description", typeof(string));
            // Colour and Height are per-row display values; every row starts as "White" and 0.
            m_DataTable.Columns.Add("Colour", typeof(string));
            m_DataTable.Columns.Add("Height", typeof(int));


            int index = 0;
            foreach (IMBReportData logdata in m_LogReport.SortableLogs)
            {
                // The table is new, so index always equals the position of the row just added.
                m_DataTable.Rows.Add();

                m_DataTable.Rows[index][0] = logdata.Time;

                // A null or empty severity is stored as "Unknown". The filter list skips empty
                // values, so "Unknown" is never offered as a filter value.
                if (String.IsNullOrEmpty(logdata.Severity) == false)
                {
                    m_DataTable.Rows[index][1] = logdata.Severity;
                }
                else
                {
                    m_DataTable.Rows[index][1] = "Unknown";
                }

                m_DataTable.Rows[index][2] = logdata.Origin;
                m_DataTable.Rows[index][3] = logdata.Message;
                m_DataTable.Rows[index]["Colour"] = "White";
                m_DataTable.Rows[index]["Height"] = 0;
                index++;
            }



            //define the quick filter columns
            {
                List<string> columnSeverity = new List<string>();
                List<string> columnOrigin = new List<string>();


                m_FilterColumns = new Dictionary<string, List<string>>();

                // A second pass over the same logs. List.Contains is case-sensitive, so values
                // that differ only in case are kept as separate filter entries.
                foreach (IMBReportData logdata in m_LogReport.SortableLogs)
                {
                    if (columnSeverity.Contains(logdata.Severity) == false) 
                    {
                        if(String.IsNullOrEmpty(logdata.Severity) == false)
                        {
                            columnSeverity.Add(logdata.Severity);
                        }
                    }

                    if (columnOrigin.Contains(logdata.Origin) == false) 
                    {
                        if(String.IsNullOrEmpty(logdata.Origin) == false)
                        {
                            columnOrigin.Add(logdata.Origin);
                        }
                    }
                }

                m_FilterColumns.Add("Severity", columnSeverity);
                m_FilterColumns.Add("Origin", columnOrigin);
            }

            m_HighLightColumns = new List<LogReaderRowHighLight>();
            // Only rows whose Severity is exactly "Error" or "Warning" get a colour; both rules
            // also request a bold font.
            m_HighLightColumns.Add(new LogReaderRowHighLight("Severity", "Error", Color.Red, true));
            m_HighLightColumns.Add(new LogReaderRowHighLight("Severity", "Warning", Color.DarkOrange, true));

            return retVal;
        }

        public DataTable GetLogData()
        {
            return m_DataTable;
        }

        public Dictionary<string, int> PreferredColumnSizes()
        {
            // A new dictionary is built on each call. The "Type" key has no column of that name in
            // the table, and Origin, Colour and Height have no entry.
            return new Dictionary<string, int>() { { "Date", 175 }, { "Type", 90 }, { "Severity", 70 },  { "Description", 0 } };
        }

        public Dictionary<string, System.Collections.Generic.List<string>> FilterableColumns()
        {
            return m_FilterColumns;
        }

        public List<LogReaderRowHighLight> HighLightColumns()
        {
            return m_HighLightColumns;
        }
        #endregion

    }

    /// <summary>
    /// One highlight rule: rows whose ColumnHeader column equals Value are drawn in HighLightColor,
    /// bold if BoldFont is set.
    /// </summary>
    public class LogReaderRowHighLight
    {
        public string ColumnHeader { get; set; }
        public string Value { get; set; }
        public Color HighLightColor { get; set; }
        public bool BoldFont { get; set; }

        public LogReaderRowHighLight(string columnName, string value, Color highlight, bool boldFont)
        {
            ColumnHeader = columnName;
            Value = value;
            HighLightColor = highlight;
            BoldFont = boldFont;
        }
    }
}
