/*
 * Entry contract for a plugin: Load receives the host interface and the plugin object, and Unload
 * ends it.
 */
namespace PluginCommon
{
    public interface IPlugin
    {
        void Load(IApplicationInterface application, IPlugin pluginObject);
        void Unload();
    }
}
