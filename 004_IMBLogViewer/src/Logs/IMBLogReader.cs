using System.Collections.Generic;
using System.Data;

namespace IMBLogViewer.Logs
{
    // This interface is to allow for future development 
    // once the format of the logs is changed.
    public interface IMBLogReader
    {
        /// <summary>
        /// Implementations fill the data used by the other members; call this first.
        /// </summary>
        bool LoadFile(string filename);
        DataTable GetLogData();
        Dictionary<string, int> PreferredColumnSizes();
        Dictionary<string, System.Collections.Generic.List<string>> FilterableColumns();
        List<LogReaderRowHighLight> HighLightColumns();
    }


}
