/*
 * Holds one parsed log record: its UTC time, origin, severity and message. Deserialize reads these
 * from the children of a record element, maps severity codes and names to a fixed set of names,
 * and folds any other child elements into the message text. Records marked bad come back as null.
 * LocalTime adds the offset that IMBReport.Deserialize stores in the shared static field, so it
 * depends on that call having run.
 */
namespace BrimstoneCore.Logging
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Xml.XPath;

    public class IMBReportData
    {
        /// <summary>
        /// Shared by all instances and left at zero until a report is deserialized.
        /// </summary>
        public static TimeSpan _offset;

        public IMBReportData(DateTime dateTime, string origin, string severity, string message)
        {
            this.Time = dateTime;
            this.Origin = origin;
            this.Severity = severity;
            this.Message = message;
        }
        /// <summary>
        /// Used only by Deserialize, which sets the properties one by one.
        /// </summary>
        private IMBReportData()
        {
        }

        public DateTime Time
        {
            get;
            private set;
        }

        public DateTime LocalTime
        {
            get
            {
               // Falls back to the current local time when the sum is out of range. For example, a
               // record without a time holds DateTime.MinValue, and adding a negative offset to it
               // throws, so such a row shows the time at which the property was read.
               DateTime localTime = DateTime.Now;

                try
                {
                    localTime = this.Time + _offset;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message + " " + e.ToString());
                }
                return localTime;
            }
        }
        public string Origin
        {
            get;
            private set;
        }
        public string Severity
        {
            get;
            private set;
        }
        public string Message
        {
            get;
            private set;
        }
        public TimeSpan UTCoffset
        {
            get;
            private set;
        }

        public static IMBReportData Deserialize(IXPathNavigable xmlNode)
        {
            IMBReportData message = new IMBReportData();
            // A missing or unparsable time leaves DateTime.MinValue.
            message.Time = DeserializeDateTime(xmlNode, "time", DateTime.MinValue);
            // Skip bad records
            if (xmlNode.CreateNavigator().GetAttribute("bad", xmlNode.CreateNavigator().Prefix) != string.Empty) {
                // GetAttribute gives an empty string when the attribute is absent. Any non-empty
                // bad attribute, such as the bad set to true that IMBReport writes for unparsable
                // lines, makes the record null.
                return null;
            }

            XPathNavigator node = xmlNode.CreateNavigator();
            string path = "severity";
            XPathNavigator result = node.SelectSingleNode(path);
            if (result != null)
            {
                switch (result.Value)
                {
                         
                    case "0":
                    case "Trace":
                        message.Severity = "Trace";
                        break;

                    case "1":
                    case "Debug":
                        message.Severity = "Debug";
                        break;

                    case "2":
                    case "Info":
                        message.Severity = "Info";
                        break;

                    case "3":
                    case "Notice":
                        message.Severity = "Notice";
                        break;

                    case "4":
                    case "Warning":
                        message.Severity = "Warning";
                        break;

                    case "5":
                    case "Error":
                        message.Severity = "Error";
                        break;

                    case "6":
                    case "Clear":
                        message.Severity = "Clear";
                        break;

                    // The codes 0 to 6 and the severity names the logs write are mapped; other
                    // values are shown as Info; with no severity element, Severity stays null.
                    default:
                        message.Severity = "Info";
                        break;
                }

            }
            path = "message";
            result = node.SelectSingleNode(path);
            if (result != null)
            {
                // Message and origin are trimmed; when either element is missing, its property
                // stays null.
                message.Message = result.Value.Trim();
            }

            path = "origin";
            result = node.SelectSingleNode(path);
            if (result != null)
            {
                message.Origin = result.Value.Trim();
            }


            // Every other child element is appended as name=value pairs in brackets. For example,
            // extra children code 7 and unit A turn "Overheat" into "Overheat [code=7, unit=A]".
            // Without a message element, the message is just the bracketed part.
            StringBuilder remains = new StringBuilder();
            XPathNodeIterator iterator = node.SelectChildren(XPathNodeType.Element);
            while (iterator.MoveNext())
            {
                string tag = iterator.Current.Name;
                // The known tags are matched without regard to case here.
                if ((string.Compare(tag, "time", StringComparison.OrdinalIgnoreCase) != 0) &&
                    (string.Compare(tag, "severity", StringComparison.OrdinalIgnoreCase) != 0) &&
                    (string.Compare(tag, "message", StringComparison.OrdinalIgnoreCase) != 0) &&
                    (string.Compare(tag, "origin", StringComparison.OrdinalIgnoreCase) != 0))
                {
                    if (remains.Length == 0)
                        remains.Append(" [");
                    else
                        remains.Append(", ");
                    remains.Append(iterator.Current.Name + "=" + iterator.Current.Value);
                }
            }
            if (remains.Length > 0)
            {
                remains.Append("]");
                message.Message += remains.ToString();
            }


            return message;
        }
        /// <summary>
        /// Returns the default when the tag is absent or its text does not parse. Times without a
        /// zone are taken as UTC and times with a zone are converted to UTC, so a parsed value
        /// always has UTC kind.
        /// </summary>
        private static DateTime DeserializeDateTime(IXPathNavigable xpathNavigable, string tag, DateTime defaultValue)
        {
            string path = tag;
            XPathNavigator node = xpathNavigable.CreateNavigator();
            XPathNavigator result = node.SelectSingleNode(path);
            DateTime value;
            if (result != null)
            {
                if (DateTime.TryParse(result.Value,
                                      CultureInfo.InvariantCulture,
                                      (DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite |
                                       DateTimeStyles.AllowInnerWhite |
                                       DateTimeStyles.AdjustToUniversal |
                                       DateTimeStyles.AssumeUniversal),
                                      out value))
                {
                    return value;
                }
            }
            return defaultValue;
        }

    }
}
