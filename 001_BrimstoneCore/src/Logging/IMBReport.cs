/*
 * Builds a report of log records in two directions. GenerateLog reads the log files under a folder
 * and parses each line as an XML record, joining lines that only parse together and wrapping
 * unparsable text in records marked bad. It writes the records the filter allows to an XmlWriter
 * and raises progress events. Deserialize reads such a report back: it loads the header, turns
 * each child of the SMSLog element into an IMBReportData, drops records marked bad and sorts the
 * rest newest first in a sortable binding list. The file counters live on the instance and are
 * only ever increased, so progress spans every GenerateLog call made on it.
 */
namespace BrimstoneCore.Logging
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using System.Xml.XPath;

    using Common.Logging;
    using global::BrimstoneCore;

    public class IMBReport
    {
        public const string StyleSheetName = "Report-stylesheet.xslt";
        protected const string xmlTag = "report";
        protected const string summaryTag = "header";
        protected const string SMSLogTypeTag = "SMSLog";

        /// <summary>
        /// Lines are trimmed of every ASCII control character and the space at both ends before
        /// parsing, so lines holding only padding become empty and are skipped.
        /// </summary>
        private static readonly char[] s_TrimCharArray = new char[] { '\x00', '\x01', '\x02', '\x03', '\x04', '\x05', '\x06', '\a', '\b', '\t', '\n', '\v', '\f', '\r', '\x0e', '\x0f', '\x10', '\x11', '\x12', '\x13', '\x14', '\x15', '\x16', '\x17', '\x18', '\x19', '\x1a', '\x1b', '\x1c', '\x1d', '\x1e', '\x1f', ' ' };

        #region ProgressChanged Support
        private int m_ProgressPercentage;
        /// <summary>
        /// Clamps any value into 0 to 100; GenerateLog never sets more than 99.
        /// </summary>
        private int ProgressPercentage
        {
            get
            {
                return m_ProgressPercentage;
            }
            set
            {
                if (value < 0)
                {
                    m_ProgressPercentage = 0;
                }
                else if (value > 100)
                {
                    m_ProgressPercentage = 100;
                }
                else
                {
                    m_ProgressPercentage = value;
                }
            }
        }

        public event ProgressChangedEventHandler ProgressChanged;
        /// <summary>
        /// Raises ProgressChanged synchronously on the calling thread, passing that thread as the
        /// sender and no user state.
        /// </summary>
        private void ReportProgress(Int32 percentProgress)
        {
            OnProgressChanged(Thread.CurrentThread, new ProgressChangedEventArgs(percentProgress, null));
        }

        protected virtual void OnProgressChanged(Thread sender, ProgressChangedEventArgs eventArgs)
        {
            // Copying the delegate first keeps the null check and the call on the same list of
            // handlers even if one unsubscribes in between.
            ProgressChangedEventHandler handler = ProgressChanged;
            if (handler != null) handler(sender, eventArgs);
        }
        #endregion

        #region Properties
        public ReportHeader Header
        {
            get;
            set;
        }

        /// <summary>
        /// Exposes the live list, not a copy, so items added after Deserialize are appended at the
        /// end until ApplySort runs again.
        /// </summary>
        public BindingListReport SortableLogs
        {
            get
            {
                return m_LogCollection;
            }
        }
        #endregion

        #region Fields
        private BindingListReport m_LogCollection = new BindingListReport();
        /// <summary>
        /// Folders counted for System logs; Engineering logs use the separate list below.
        /// </summary>
        private String[] m_SystemLogFolders = new String[] {
         LogFolder.Event,
         LogFolder.Maintenance,
         LogFolder.Operational,
         LogFolder.Security
      };
        private String[] m_EngineeringLogFolders = new String[] {
         LogFolder.Engineering
      };

        private Int32 m_LogFileCount;
        private Int32 m_LogFileTotal;
        #endregion

        #region Private Methods
        /// <summary>
        /// Adds up the files in every folder selected by the flags, skipping any folder whose
        /// listing throws IOException.
        /// </summary>
        private Int32 GetLogFileCount(LogTypes logType)
        {
            Int32 count = 0;
            if ((logType & LogTypes.System) != 0)
            {
                foreach (String folder in m_SystemLogFolders)
                {
                    try
                    {
                        DirectoryInfo info = new DirectoryInfo(folder);
                        count += info.GetFiles().Length;
                    }
                    catch (IOException)
                    {
                    }
                }
            }
            if ((logType & LogTypes.Engineering) != 0)
            {
                foreach (String folder in m_EngineeringLogFolders)
                {
                    try
                    {
                        DirectoryInfo info = new DirectoryInfo(folder);
                        count += info.GetFiles().Length;
                    }
                    catch (IOException)
                    {
                    }
                }
            }
            // With no files found, or only unreadable folders, the count is 1 instead of 0.
            if (count == 0)
            {
                count = 1;  // Fix the divide by zero condition.
            }
            return count;
        }
        #endregion

        #region Constructor
        public IMBReport()
        {
        }
        #endregion

        #region Static Methods
        public static IMBReport Deserialize(IXPathNavigable xmlNode)
        {
            IMBReport report = new IMBReport();

            // The header is looked for at report/header under the root.
            string path = xmlTag + "/" + summaryTag;
            XPathNavigator handle = xmlNode.CreateNavigator();
            XPathNavigator node = handle.SelectSingleNode(path);
            if (node != null)
            {
                report.Header = ReportHeader.Deserialize(node);
            }
            else
            {
                // A report without a header still gets an empty ReportHeader, so Header is not
                // null after Deserialize.
                report.Header = new ReportHeader();
            }
            report.DeserializeLogType(handle, SMSLogTypeTag);

            // The offset goes into a static field shared by all report data, so it applies to
            // records from every report. It is the offset in effect now, not at each record's own
            // time.
            IMBReportData._offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);

            // Add an informational note about no data found
            if (report.SortableLogs.Count == 0)
            {
                // An empty report gets one placeholder row stamped with the current UTC time, so
                // the list holds at least one item after Deserialize.
                report.SortableLogs.Add(new IMBReportData(DateTime.UtcNow, string.Empty, string.Empty, BrimstoneCore.Properties.Resources.Report_NoData));
            }

            //Sort logs by time
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(IMBReportData));
            // When the Time property is found the list is sorted newest first. Because the sort is
            // on Time itself, the comparer adds no tie-break.
            PropertyDescriptor property = pdc.Find("Time", true);
            if (property != null)
            {
                report.SortableLogs.ApplySort(property, ListSortDirection.Descending);
            }
            return report;
        }

        private void DeserializeLogType(XPathNavigator xpathNavigator, string logTypeTag)
        {
            // Reads report/SMSLog. Children that deserialize to null, such as records marked bad,
            // are left out of the list.
            string path = xmlTag + "/" + logTypeTag;
            XPathNavigator node = xpathNavigator.SelectSingleNode(path);
            if (node != null)
            {
                // Only siblings reached by MoveToNext are visited; the contents of each child are
                // read by IMBReportData.
                if (node.MoveToFirstChild())
                {
                    IMBReportData message = null;
                    do
                    {
                        message = IMBReportData.Deserialize(node);
                        if (message != null)
                        {
                            SortableLogs.Add(message);
                        }
                    }
                    while (node.MoveToNext());
                }
            }
        }
        #endregion

        /// <summary>
        /// Used for records built by CreateErrorRecord. An XmlException is swallowed and reading
        /// continues with the next line.
        /// </summary>
        private static void TrySave(XmlWriter writer, XmlDocument document)
        {
            try
            {
                document.Save(writer);
            }
            catch (XmlException)
            {
            }
        }

        /// <summary>
        /// Checks the text content of the whole document. Only when some character falls outside
        /// the allowed set does it strip such characters from every text node before saving.
        /// </summary>
        private static void SaveValidXml(XmlWriter writer, XmlDocument document)
        {
            if (!IsValidXmlText(document.InnerText))
            {
                RemoveInvalidChars(document);
            }
            document.Save(writer);
        }

        /// <summary>
        /// Writes one element named tag holding every allowed record from the .log files under
        /// path. A line that parses is written at once, after any earlier unparsable lines are
        /// flushed as one bad record. A line that fails is buffered, and if the buffer already held
        /// text, all buffered lines are parsed together so a record split over several lines gets
        /// through. For example, a record whose start tag is on one line and end tag on the next
        /// fails line by line, but the retry on the second line parses the joined text and writes
        /// one record. A null filter lets every record through.
        /// </summary>
        protected void GenerateLog(string tag, string path, XmlWriter writer, IXmlFilter filter)
        {
            writer.WriteStartElement(tag);

            XmlDocument document = new XmlDocument();
            // Clearing the resolver keeps LoadXml from fetching external entities or DTDs named in
            // a log line.
            document.XmlResolver = null;
            FileInfo[] fileInfo = LogFileInfo.GetFiles(path);
            // The total counts every file returned, not only .log files, and it accumulates across
            // calls on this instance.
            m_LogFileTotal += fileInfo.Length;
            foreach (FileInfo file in fileInfo)
            {
                // The extension match ignores case, so .log, .LOG and .Log files are all read.
                if (file.Extension.ToUpperInvariant().Equals(".LOG"))
                {
                    // The reader honours a byte order mark and otherwise decodes UTF-8.
                    using (StreamReader reader = new StreamReader(file.FullName, Encoding.UTF8, true))
                    {
                        StringBuilder badRecord = new StringBuilder();

                        String line = reader.ReadLine();
                        while (line != null)
                        {
                            try
                            {
                                line = line.Trim(s_TrimCharArray);
                                if (!String.IsNullOrEmpty(line))
                                {
                                    // The same XmlDocument is reused for every line; LoadXml
                                    // replaces its previous content.
                                    document.LoadXml(line);
                                    // Pending bad lines are written before the good record so the
                                    // output keeps the file's order.
                                    if (badRecord.Length > 0)
                                    {
                                        XmlDocument errorDocument = CreateErrorRecord(badRecord.ToString());
                                        badRecord.Length = 0;

                                        if (filter == null || filter.Allows(errorDocument))
                                        {
                                            TrySave(writer, errorDocument);
                                        }
                                    }
                                    if (filter == null || filter.Allows(document))
                                    {
                                        SaveValidXml(writer, document);
                                    }
                                }
                            }
                            catch (XmlException)
                            {
                                // The length is taken before appending, so a single bad line is
                                // only buffered. A join is tried only from the second buffered
                                // line on.
                                int length = badRecord.Length;
                                badRecord.AppendLine(line);

                                if (length > 0)
                                {
                                    try
                                    {
                                        // A failed join leaves the buffer intact, so later lines
                                        // keep being added until a join parses or the file ends.
                                        document.LoadXml(badRecord.ToString());
                                        badRecord.Length = 0;
                                        if (filter == null || filter.Allows(document))
                                        {
                                            SaveValidXml(writer, document);
                                        }
                                    }
                                    catch (XmlException)
                                    {
                                    }
                                }
                            }
                            catch (ArgumentException)
                            {
                                // GIGO: Document invalid, skip rest of file
                                break;
                            }
                            finally
                            {
                                line = reader.ReadLine();
                            }
                        }

                        // If we have any bad record left (tail) save it
                        if (badRecord.Length > 0)
                        {
                            // Text still buffered when the file ends becomes one bad record.
                            XmlDocument errorDocument = CreateErrorRecord(badRecord.ToString());
                            badRecord.Length = 0;

                            if (filter == null || filter.Allows(errorDocument))
                            {
                                TrySave(writer, errorDocument);
                            }
                        }                        
                        // done reading the file
                        reader.Close();
                    }

                    if (m_LogFileTotal > 0)
                    {
                        // Only .log files read advance the count, but the divisor is every file
                        // listed. With 4 files, the third gives 3*100/4 = 75, and the result is
                        // capped at 99.
                        int percentProgress = (++m_LogFileCount*100/m_LogFileTotal);
                        if (percentProgress >= 100)
                            percentProgress = 99;
                        ProgressPercentage = percentProgress;
                        ReportProgress(ProgressPercentage);
                    }
                }
            }
            // The element is closed even when no file matched, which leaves it empty.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Builds a log element with the bad attribute set to true, an optional time child and a
        /// message child holding the raw text. IMBReportData returns null for such records when the
        /// report is read back.
        /// </summary>
        private static XmlDocument CreateErrorRecord(string text)
        {
            XmlDocument errorDocument = new XmlDocument();
            XmlElement element = errorDocument.CreateElement("log");
            XmlAttribute attribute = errorDocument.CreateAttribute("bad");
            attribute.Value = "true";
            errorDocument.AppendChild(element);
            errorDocument.DocumentElement.SetAttributeNode(attribute);

            // Characters not allowed in XML are escaped first so the text node can be saved; the
            // time is then searched in the escaped text.
            text = EscapeInvalidChars(text);
            string value = GetErrorRecordTime(text);
            if (!String.IsNullOrEmpty(value))
            {
                XmlText node = errorDocument.CreateTextNode(value);
                XmlElement tag = errorDocument.CreateElement("time");
                tag.AppendChild(node);
                errorDocument.DocumentElement.AppendChild(tag);
            }
            XmlText message = errorDocument.CreateTextNode(text);
            XmlElement messageTag = errorDocument.CreateElement("message");
            messageTag.AppendChild(message);
            errorDocument.DocumentElement.AppendChild(messageTag);

            return errorDocument;
        }

        /// <summary>
        /// Returns the trimmed text between the first opening time tag and the closing time tag
        /// after it, matching both without regard to case. It returns null when either tag is
        /// missing, the span between them is empty, or the text does not parse as a date in the
        /// invariant culture.
        /// </summary>
        private static string GetErrorRecordTime(string text)
        {
            string timeText = null;

            string startTag = "<time>";
            int index = text.IndexOf(startTag, StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
            {
                index += startTag.Length;
                string endTag = "</time>";
                int endIndex = text.IndexOf(endTag, index, StringComparison.OrdinalIgnoreCase);
                if (endIndex > index)
                {
                    timeText = text.Substring(index, endIndex - index).Trim();
                    DateTime dateTime;
                    if (!DateTime.TryParse(timeText, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateTime))
                    {
                        timeText = null;
                    }
                }
            }
            return timeText;
        }

        private static bool IsValidXmlText(string text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                for (int iLoop = 0; iLoop < text.Length; iLoop++)
                {
                    if (!IsValidXmlChar(text[iLoop]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts tab, line feed, carriage return and the listed ranges. Every other control
        /// character below space fails, as do U+FFFE and U+FFFF.
        /// </summary>
        private static bool IsValidXmlChar(int character)
        {
            return character == '\x0009' ||
                   character == '\x000A' ||
                   character == '\x000D' ||
                   character >= '\x0020' && character <= '\xD7FF' ||
                   character >= '\xE000' && character <= '\xFFFD' ||
                   character >= 0x10000 && character <= 0x10FFFF;
        }

        /// <summary>
        /// Walks the node and all its children depth first. Only nodes of type Text are rewritten,
        /// so CDATA sections, comments and attributes keep their characters.
        /// </summary>
        private static void RemoveInvalidChars(XmlNode node)
        {
            if (node.NodeType == XmlNodeType.Text)
            {
                node.Value = RemoveInvalidChars(node.Value);
            }
            XmlNodeList children = node.ChildNodes;
            foreach (XmlNode child in children)
            {
                RemoveInvalidChars(child);
            }
        }

        /// <summary>
        /// Returns a copy holding only allowed characters; null or empty input comes back
        /// unchanged.
        /// </summary>
        private static string RemoveInvalidChars(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder builder = new StringBuilder(text.Length);
            for (int iLoop = 0; iLoop < text.Length; iLoop++)
            {
                if (IsValidXmlChar(text[iLoop]))
                {
                    builder.Append(text[iLoop]);
                }
            }
            return builder.ToString();
        }

        private static string EscapeInvalidChars(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder builder = new StringBuilder(text);
            for (int iLoop = 0; iLoop < text.Length; iLoop++)
            {
                if (!IsValidXmlChar(text[iLoop]))
                {
                    string oldValue = new string(text[iLoop], 1);
                    string newValue = string.Format(CultureInfo.InvariantCulture, "\\u{0:X4};", (int)text[iLoop]);
                    builder = builder.Replace(oldValue, newValue);
                }
            }
            return builder.ToString();
        }

        #region class BindingListReport
        //Sortable BindingList
        public class BindingListReport : BindingList<IMBReportData>
        {
            /// <summary>
            /// Sort state reported back through the Core properties; it reflects the last
            /// ApplySortCore call.
            /// </summary>
            private bool m_IsSortedCore = false;
            private ListSortDirection m_SortDirectionCore;
            private PropertyDescriptor m_SortPropertyCore;

            public BindingListReport()
                : base()
            {
            }

            /// <summary>
            /// Public entry point so the report can sort without casting to IBindingList.
            /// </summary>
            public void ApplySort(PropertyDescriptor prop, ListSortDirection direction)
            {
                this.ApplySortCore(prop, direction);
            }

            protected override bool SupportsSortingCore
            {
                get
                {
                    return true;
                }
            }
            protected override bool IsSortedCore
            {
                get
                {
                    return m_IsSortedCore;
                }
            }
            protected override ListSortDirection SortDirectionCore
            {
                get
                {
                    return m_SortDirectionCore;
                }
            }
            protected override PropertyDescriptor SortPropertyCore
            {
                get
                {
                    return m_SortPropertyCore;
                }
            }

            /// <summary>
            /// Sorts the inner list in place when it is a List, then raises one Reset event for
            /// the whole sort.
            /// </summary>
            protected override void ApplySortCore(System.ComponentModel.PropertyDescriptor prop, ListSortDirection direction)
            {
                m_SortDirectionCore = direction;
                m_SortPropertyCore = prop;

                // The direction and property are recorded even when the inner list is not a List
                // and no sort happens.
                List<IMBReportData> itemsList = (this.Items as List<IMBReportData>);
                SortComparer comparer = new SortComparer(prop, direction);
                if (itemsList != null)
                {
                    itemsList.Sort(comparer);
                    m_IsSortedCore = true;
                }
                ListChangedEventArgs arg = new ListChangedEventArgs(ListChangedType.Reset, -1);
                OnListChanged(arg);
            }
            /// <summary>
            /// Only clears the flag; the items keep their sorted order.
            /// </summary>
            protected override void RemoveSortCore()
            {
                m_IsSortedCore = false;
            }


            /// <summary>
            /// Compares two records by one property and reverses the result for descending order.
            /// </summary>
            public class SortComparer : System.Collections.Generic.IComparer<IMBReportData>
            {
                private ListSortDirection m_SortDirection;
                private PropertyDescriptor m_SortProperty;
                private bool m_SortTime;

                public SortComparer(PropertyDescriptor prop, ListSortDirection direction)
                    : base()
                {
                    m_SortProperty = prop;
                    m_SortDirection = direction;
                    // The flag is true for every property except Time. It turns on a tie-break by
                    // Time, so rows equal on, say, Severity come out in time order.
                    m_SortTime = (m_SortProperty.Name != "Time");
                }

                #region IComparer<IMBReportData> Members

                public int Compare(IMBReportData x, IMBReportData y)
                {
                    int compareValue;
                    object xValue = m_SortProperty.GetValue(x);
                    object yValue = m_SortProperty.GetValue(y);

                    // If values implement IComparable
                    IComparable xComparable = xValue as IComparable;
                    // Comparable values use their own CompareTo, and a null x sorts before a
                    // non-null y. Equal non-comparable values tie. Other pairs compare their
                    // ToString text in the current culture, and a non-null x sorts after a null y.
                    if (xComparable != null)
                    {
                        compareValue = xComparable.CompareTo(yValue);
                        if (m_SortTime && (compareValue == 0))
                        {
                            compareValue = DateTime.Compare(x.Time, y.Time);
                        }
                    }
                    else if (xValue == null)
                    {
                        compareValue = (yValue != null) ? -1 : 0;
                    }
                    // If values don't implement IComparable but are equivalent ...
                    else if (xValue.Equals(yValue))
                    {
                        compareValue = 0;
                        if (m_SortTime)
                        {
                            compareValue = DateTime.Compare(x.Time, y.Time);
                        }
                    }
                    // Values don't implement IComparable and are not equivalent ...
                    else
                    {
                        if (yValue != null)
                        {
                            compareValue = String.Compare(xValue.ToString(), yValue.ToString(), StringComparison.CurrentCulture);
                            if (m_SortTime && (compareValue == 0))
                            {
                                compareValue = DateTime.Compare(x.Time, y.Time);
                            }
                        }
                        else
                        {
                            compareValue = 1; // yValue is null but not xValue
                        }
                    }

                    // If list is sorted in descending order, flip comparison value.
                    if (m_SortDirection == ListSortDirection.Ascending)
                    {
                        return compareValue;
                    }
                    else
                    {
                        // Negating reverses the order: a record with a later Time, which compares
                        // as 1 ascending, gives -1 and sorts first.
                        return compareValue * -1;
                    }
                }

                #endregion

            }

        }
        #endregion
    }
}
