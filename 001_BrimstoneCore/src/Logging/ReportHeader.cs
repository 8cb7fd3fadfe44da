namespace BrimstoneCore.Logging
{
    using System;
    using System.Globalization;
    using System.Xml;
    using System.Xml.XPath;

    using Common.Logging;

    /// <summary>
    /// The header of an IMB report, the first child of its "report" element: when the report was
    /// built (UTC).
    /// </summary>
    public class ReportHeader
    {
        private const string xmlTag = "header";
        private const string createdTag = "created";

        public ReportHeader()
        {
            Created = DateTime.UtcNow;
        }

        public DateTime Created
        {
            get;
            private set;
        }

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(xmlTag);
            writer.WriteElementString(createdTag, FormatDateTime.AsLogEntry(Created));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads a "header" node; a missing or unreadable time keeps the time of reading.
        /// </summary>
        public static ReportHeader Deserialize(XPathNavigator xpathNavigator)
        {
            ReportHeader header = new ReportHeader();
            XPathNavigator node = xpathNavigator.SelectSingleNode(createdTag);
            DateTime created;
            if ((node != null) && DateTime.TryParse(node.Value, CultureInfo.InvariantCulture,
                                                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out created))
            {
                header.Created = created;
            }
            return header;
        }
    }
}
