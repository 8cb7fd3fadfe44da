using System;
using System.Xml.XPath;

namespace Common.Logging
{
    /// <summary>
    /// Passes only entries that have happened within the specified time range.
    /// </summary>
    public class DateTimeXmlFilter : IXmlFilter
    {
        #region Properties

        /// <summary>
        /// An optional filter run first; this filter is only checked when that one allows the node.
        /// </summary>
        private IXmlFilter m_FilterChain;

        /// <summary>
        /// <para>Gets and sets the starting date and time for this log filter.</para>
        /// <para>The default is <see cref="DateTime.MinValue"/>)</para>
        /// </summary>
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// <para>Gets and sets the stopping date and time for this log filter.</para>
        /// <para>The default is <see cref="DateTime.MaxValue"/>)</para>
        /// </summary>
        public DateTime StopDateTime { get; set; }

        #endregion

        #region Constructors
        public DateTimeXmlFilter()
            : this(null)
        { }

        public DateTimeXmlFilter(IXmlFilter xmlFilter)
        {
            m_FilterChain = xmlFilter;
            // The full DateTime range lets every timestamp through by default.
            StartDateTime = DateTime.MinValue;
            StopDateTime = DateTime.MaxValue;
        }

        #endregion

        #region IXmlFilter

        public bool Allows(IXPathNavigable node)
        {
            bool allow = true;
            if (m_FilterChain != null)
            {
                allow = m_FilterChain.Allows(node);
            }

            // We have to skip well defective log messages - otherwise throw an exception
            if (allow)
            {
                try
                {
                    string xPath = @"/*/time";
                    var target = node.CreateNavigator().SelectSingleNode(xPath);

                    // A node with no time element, or an empty one, stays allowed.
                    if ((target != null) 
                         && (!String.IsNullOrEmpty(target.ToString())))
                    {
                        DateTime logTimeStamp;
                        string stringDateTime = target.ToString();
                        // A timestamp that cannot be parsed throws FormatException, is caught
                        // below and leaves the node allowed.
                        logTimeStamp = FormatDateTime.Parse(stringDateTime);

                        // Both bounds are inclusive.
                        if ((StartDateTime <= logTimeStamp)
                             && (logTimeStamp  <= StopDateTime))
                        {
                            allow = true;
                        }
                        else
                        {
                            allow = false;
                        }
                    }
                }
                catch (XPathException)
                { }
                catch (FormatException)
                { }
            }

            return allow;
        }

        #endregion
    }
}
