/*
 * Bundles what a plugin registers for one file type through AddFileOpenSupport: the owning plugin,
 * an open callback, a file dialog filter string and an extension.
 */
using System.Collections.Generic;

namespace PluginCommon
{
    /// <summary>
    /// The list is passed by reference, so the callback can replace the list as well as change its
    /// contents.
    /// </summary>
    public delegate void FileOpenDelegate(ref List<string> files);

    public class FileInterfaces
    {
        public FileOpenDelegate FileOpenDelegate { get; set; }
        public IPlugin Plugin { get; set; }
        public string FileFilter { get; set; }
        public string FileExtension { get; set; }

        public FileInterfaces(IPlugin plugin, FileOpenDelegate fileOpenDelegate, string fileFilter, string fileExtension)
        {
            FileOpenDelegate = fileOpenDelegate;
            Plugin = plugin;
            FileFilter = fileFilter;
            FileExtension = fileExtension;
        }

    }
}
