using System.Xml.XPath;

namespace Common.Logging
{
    /// <summary>
    /// Decides whether a log entry read back from a log file as XML is kept.
    /// </summary>
    public interface IXmlFilter
    {
        bool Allows(IXPathNavigable node);
    }
}
