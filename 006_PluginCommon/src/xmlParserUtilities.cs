/*
 * Loads an XML file and evaluates an XPath expression over it. It returns either each match's
 * text, or, per match, four string fields read from that node's children. Both methods parse with
 * DTD processing enabled but no resolver. On an XmlException they show a message box and return an
 * empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;

namespace PluginCommon
{
    public static class xmlParserUtilities
    {
        // Struct for firing and config queries
        public struct QueryStruct
        {
            public string QueryName;
            public string SQL;
            public string ErrorMsg;
            public string ResolveMsg;
        }

        // Get XPath list of values
        public static List<string> getXPathListValues(string filename, string path)
        {
            List<string> valueList = new List<string>();

            try
            {
                // With XmlResolver null, DTDs and entities that the file references externally are
                // not fetched.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Parse;
                settings.XmlResolver = null;
                XPathDocument doc;
                // The reader is disposed once XPathDocument has loaded the whole tree, so the
                // navigator works from memory afterwards.
                using (XmlReader reader = XmlReader.Create(filename, settings))
                {
                    doc = new XPathDocument(reader);
                }
                XPathNavigator nav = doc.CreateNavigator();
                XPathNodeIterator it = nav.Select(path);

                if (it.Count > 0)
                {
                    // Value is the text of the node and all its descendants joined, so an element
                    // with nested children yields all of their text.
                    while (it.MoveNext())
                        valueList.Add(it.Current.Value);
                }
            }
            catch (System.Xml.XmlException e)
            {
                // Only malformed XML lands here, and the list comes back empty because parsing
                // fails before any value is added. A missing file or an invalid XPath expression
                // raises a different exception type, which reaches the caller.
                MessageBox.Show("Xpath Error for file " + filename + " ERROR " + e.ToString());
            }

            return valueList;
        }

        // Get XPath of Queries
        public static List<QueryStruct> getXPathQueryStructValues(string filename, string path)
        {
            List<QueryStruct> _return = new List<QueryStruct>();

            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Parse;
                settings.XmlResolver = null;
                XPathDocument doc;
                using (XmlReader reader = XmlReader.Create(filename, settings))
                {
                    doc = new XPathDocument(reader);
                }
                XPathNavigator nav = doc.CreateNavigator();
                XPathNodeIterator it = nav.Select(path);

                if (it.Count > 0)
                {
                    while (it.MoveNext())
                    {
                        // Cloned because the iterator may reuse Current as it advances, and the
                        // moves below would otherwise shift the iterator's own position.
                        XPathNavigator cNav = it.Current.Clone();
                        QueryStruct tempStruct;

                        tempStruct = new QueryStruct();

                        // Fields are taken one per step, from the first child and then each
                        // following sibling, so the children's order in the file decides which
                        // value lands in which field. If a move fails, the navigator stays put and
                        // the next field repeats the previous value.
                        cNav.MoveToFirstChild();
                        cNav.MoveToNamespace("QueryName");
                        tempStruct.QueryName = cNav.Value;
                        cNav.MoveToNext();
                        cNav.MoveToNamespace("SQL");
                        tempStruct.SQL = cNav.Value;
                        cNav.MoveToNext();
                        cNav.MoveToNamespace("ErrorMsg");
                        tempStruct.ErrorMsg = cNav.Value;
                        cNav.MoveToNext();
                        cNav.MoveToNamespace("ResolveMsg");
                        tempStruct.ResolveMsg = cNav.Value;
                        cNav.MoveToNext();

                        _return.Add(tempStruct);
                    }
                }
            }
            catch (System.Xml.XmlException e)
            {
                // As in getXPathListValues, the error arises while loading the file, so an empty
                // list is returned.
                MessageBox.Show("Xpath Error for file " + filename + " ERROR " + e.ToString());
            }

            return _return;
        }
    }
}
