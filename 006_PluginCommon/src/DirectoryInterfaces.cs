/*
 * Pairs a plugin with the callback the host calls to open a directory, with an optional file name,
 * for Add/RemoveDirectoryOpenSupport.
 */
namespace PluginCommon
{
    public delegate bool DirectoryOpenDelegate(string directory, string filename);

    public class DirectoryInterfaces
    {
        public DirectoryOpenDelegate DirectoryOpenDelegate { get; set; }
        public IPlugin Plugin { get; set; }
        public DirectoryInterfaces(IPlugin plugin, DirectoryOpenDelegate directoryOpenDelegate)
        {
            DirectoryOpenDelegate = directoryOpenDelegate;
            Plugin = plugin;
        }
    }
}
