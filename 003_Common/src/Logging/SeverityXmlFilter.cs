/*
 * Filters XML log entries by exact severity, after an optional chained filter has approved them.
 * Allows reads the severity child of the root element and converts the name to its numeric value
 * with the enum's type converter. The entry passes only when that value equals Severity, or when
 * Severity is -1. Entries whose severity cannot be read stay allowed.
 */
using System;
using System.ComponentModel;
using System.Xml.XPath;

namespace Common.Logging
{
    /// <summary>
    /// Filters all entries that do not match the specified severity.
    /// </summary>
    public class SeverityXmlFilter : IXmlFilter
    {
        /// <summary>
        /// Filter consulted first; a null chain leaves the decision to this filter alone.
        /// </summary>
        private IXmlFilter m_FilterChain;

        /// <summary>
        /// <para>Gets and sets the severity level for this log filter.</para>
        /// <para>Valid severity levels are</para>
        /// <para>
        /// <list type="bullet">
        /// <item><see cref="LogManager.Severity.Info"/></item>
        /// <item><see cref="LogManager.Severity.Error"/></item>
        /// <item><see cref="LogManager.Severity.Warning"/></item>
        /// <item><see cref="LogManager.Severity.Debug"/></item>
        /// <item><see cref="LogManager.Severity.Trace"/></item>
        /// </list>
        /// </para>
        /// </summary>
        public int Severity { get; set; }

        #region Constructors

        public SeverityXmlFilter()
            : this(null)
        { }

        public SeverityXmlFilter(IXmlFilter xmlFilter)
        {
            m_FilterChain = xmlFilter;
            // A value of -1 lets every severity through until a level is set.
            Severity = -1; 
        }

        #endregion

        #region Conversions

        private string LogSeverityToString(int inLogSeverity)
        {
            string retStr = null;
            // Negative levels, including the -1 default, map to null instead of a name.
            if (inLogSeverity >= 0)
            {
                retStr = LogSeverityToString((Common.Logging.LogManager.Severity)inLogSeverity);
            }
            return retStr;
        }

        private static TypeConverter LogSeverityConverter
        {
            get
            {
                return TypeDescriptor.GetConverter(typeof(LogManager.Severity));
            }
        }

        private static string LogSeverityToString(LogManager.Severity inLogSeverity)
        {
            TypeConverter converter = LogSeverityConverter;
            return converter.ConvertToString(inLogSeverity);
        }

        private int SeverityToLevel(string inSeverity)
        {
            // Surrounding whitespace is trimmed before conversion. An unknown name makes the enum
            // converter throw FormatException, which Allows catches.
            return (int)LogSeverityConverter.ConvertFrom(inSeverity.Trim());
        }

        #endregion

        #region IXmlFilter

        public bool Allows(IXPathNavigable node)
        {
            bool allow = true;
            // If the chain rejects the entry, false is returned without reading the severity.
            if (m_FilterChain != null)
            {
                allow = m_FilterChain.Allows(node);
            }

            // We have to skip well defective log messages - otherwise throw an exception
            if (allow)
            {
                try
                {
                    string xPath = @"/*/severity";
                    var target = node.CreateNavigator().SelectSingleNode(xPath);

                    // A missing or empty severity node leaves the entry allowed.
                    if ((target != null)
                         && (!String.IsNullOrEmpty(target.ToString())))
                    {
                        int severity = SeverityToLevel(target.ToString());

                        // Matches by equality, not by threshold, so a Severity set to the Error
                        // value passes only Error entries.
                        if ((-1 == Severity)
                             || (Severity == severity))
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
                {
                }
                catch (FormatException)
                {
                }
            }
            return allow;
        }

        #endregion
    }
}
