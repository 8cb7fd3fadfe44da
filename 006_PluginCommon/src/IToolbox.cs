/*
 * Contract for a docked panel added through AddNewToolbox, exposing its names and its control.
 */
using System.Windows.Forms;

namespace PluginCommon
{
    public interface IToolbox
    {
        string ToolboxName { get; set; }
        string TextTitle { get; set; }
        string TextTab { get; set; }

        UserControl GetToolboxControl();
    }
}
