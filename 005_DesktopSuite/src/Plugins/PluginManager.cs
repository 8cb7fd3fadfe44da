using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Policy;
using System.IO;
using System.Reflection;
using PluginCommon;
using System.Xml;

namespace DesktopSuite.Plugins
{
    /// <summary>
    /// This class manages the plugins as a singleton, Instance is the singleton property.
    /// All plugins should be loaded with DetectPlugins(path), this manager will
    /// than load all plugins that it finds within that 
    /// directory and create an object of type PluginDetails for each plugin. The plugins
    /// dynamically set its plugin descriptors so we can display the name and description of the plugin
    /// to the UI. Call LoadPlugins to activate the plugins in the list returned by DetectPlugins.
    /// </summary>
    public class PluginManager
    {
        #region Singleton Variables

        /// <summary>
        /// This is the singleton instance of the plugin manager.
        /// </summary>
        private static PluginManager s_Instance;

        /// <summary>
        /// The application interface provides any number of services to the plugins in the system.
        /// </summary>
        private static IApplicationInterface s_ApplicationInterface;

        #endregion

        /// <summary>
        /// Represents a read-only list of plugin assemblies.
        /// </summary>
        private Collection<PluginAssemblyDetails> m_AvailablePlugins;

        /// <summary>
        /// A relative path, so it resolves against the current working directory.
        /// </summary>
        private string m_ConfigFile = "PluginConfig.xml";

        #region Class Constructor

        /// <summary>
        /// Class Constructors should be hidden from direct calls because this is a Singleton class.
        /// Instance is the only way to get the object of the class.
        /// </summary>
        private PluginManager()
        {
        }

        #endregion

        #region Singleton Properties

        /// <summary>
        /// Initializes the singleton instance of the manager.
        /// </summary>
        /// <returns>The manager instance.</returns>
        public static PluginManager InitializeInstance(IApplicationInterface applicationInterface)
        {
            // Only the first call stores the application interface. Later calls return the
            // existing instance and ignore their argument.
            if (null == s_Instance)
            {
                s_ApplicationInterface = applicationInterface;
                s_Instance = new PluginManager();
            }
            return s_Instance;
        }
        
        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static PluginManager Instance
        {
            // Null until InitializeInstance has been called.
            get { return s_Instance; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Detects files of type *.plugin
        /// </summary>
        /// <param name="path">Path to search in.</param>
        public void DetectPlugins(string path)
        {
            Evidence evidence = new Evidence(AppDomain.CurrentDomain.Evidence);
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            // A temporary domain with the same evidence and setup as the current one. Unloading it
            // releases every assembly loaded during analysis.
            AppDomain domain = AppDomain.CreateDomain("plugin Domain", evidence, setup);

            //__Analyzers are created in a domain so that the analysis assemblies get unloaded
            //when complete__
            Type analyzerType = typeof(PluginAnalyzer);
            // The analyzer is created inside the new domain, and calls to it go through a proxy,
            // so analysed assemblies never enter the main domain.
            PluginAnalyzer analyzer = (PluginAnalyzer)domain.CreateInstanceFrom(analyzerType.Assembly.Location,
                analyzerType.FullName).Unwrap();

            try
            {
                // GetDirectories is not recursive, so only the folder itself and its direct
                // subfolders are searched. The folder itself is scanned last.
                string[] subDirs = Directory.GetDirectories(path);
                List<string> allDirs = new List<string>(subDirs);
                allDirs.Add(path);
                //__Loop through the plugin directory and all subdirectories for .plugin files and analyses them___
                foreach (string subDirPath in allDirs)
                {
                    string[] plugins = Directory.GetFiles(subDirPath, "*.plugin");

                    foreach (string plugin in plugins)
                    {
                        try
                        {
                            // A file that fails to load or analyse is skipped, and the remaining
                            // files are still processed.
                            analyzer.LoadPlugin(plugin);
                        }
                        catch (Exception)
                        {
                            //will fail if the dependant assemblies cannot be found, we will deal with that later
                        }
                    }
                }
                // Reading the collection across the domain boundary copies it by value. The copy
                // stays usable after the domain is unloaded.
                m_AvailablePlugins = analyzer.PluginAssemblyList;
            }
            catch (DirectoryNotFoundException)
            {
                //__No plugins found, use an empty assembly list and continue__
                m_AvailablePlugins = new Collection<PluginAssemblyDetails>();
            }
            finally
            {
                // The domain is unloaded on every path. Exceptions other than
                // DirectoryNotFoundException propagate after this and leave m_AvailablePlugins
                // unchanged.
                if (domain != null)
                    AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Unloads plugins on termination of the app.
        /// </summary>
        /// <returns>Whether or not the plugins unloaded.</returns>
        public bool UnloadPlugins()
        {
            bool bUnloaded = true;

            // Null until DetectPlugins has run.
            if (m_AvailablePlugins != null)
            {
                foreach (PluginAssemblyDetails assemblyDetails in m_AvailablePlugins)
                {
                    assemblyDetails.DisembodyPlugins();
                }

            }
            else
            {
                bUnloaded = false;
            }

            return bUnloaded;
        }

        /// <summary>
        /// Loads a plugin into an AppDomain. We no longer need the plugins to be loaded in a different
        /// app domain because a derived plugin from BasePagePlugin(a user control) will be instantiated
        /// on the main App Domain. Dynamically loading dll's are loaded into the default/main App Domain
        /// for the app.
        /// </summary>
        /// <returns>Whether or not the plugins were loaded.</returns>
        public bool LoadPlugins()
        {
            IApplicationInterface applicationInterface = s_ApplicationInterface;

            bool bPluginsLoaded = true;

            if (m_AvailablePlugins != null)
            {
                foreach (PluginAssemblyDetails assemblyDetails in m_AvailablePlugins)
                {
                    // The per-assembly result is ignored. An exception from a plugin's Load stops
                    // the remaining assemblies.
                    assemblyDetails.InstantiatePlugins(applicationInterface);
                }
            }
            else
            {
                bPluginsLoaded = false;
            }

            return bPluginsLoaded;
        }

        public Collection<PluginAssemblyDetails> PluginAssemblyDetails
        {
            get { return m_AvailablePlugins; }
        }

        /// <summary>
        /// Applies the saved Load flags to the detected plugins. It must run after DetectPlugins,
        /// which fills m_AvailablePlugins, and before LoadPlugins, which reads LoadRequested.
        /// </summary>
        public void LoadPluginConfiguration()
        {
            try
            {
                //Open File Stream
                using (System.IO.FileStream fs = new System.IO.FileStream(m_ConfigFile, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    try
                    {
                        //Get XML text reader
                        XmlTextReader reader = new XmlTextReader(fs);
                        // DTDs are prohibited and no resolver is set, so the file cannot pull in
                        // external entities or resources.
                        reader.DtdProcessing = DtdProcessing.Prohibit;
                        reader.XmlResolver = null;
                        reader.WhitespaceHandling = WhitespaceHandling.None;
                        reader.MoveToContent();

                        PluginAssemblyDetails currentAssembly = null;

                        //While the read operation is successful
                        while (reader.Read())
                        {
                            XmlNodeType nType = reader.NodeType;

                            if (nType == XmlNodeType.Element)
                            {
                                if (reader.Name.Equals("PluginAssembly", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Reset first, so Plugin elements under an assembly that was
                                    // not detected are ignored.
                                    currentAssembly = null;
                                    string filePath = reader.GetAttribute("AssemblyFile");
                                    foreach (PluginAssemblyDetails assembly in m_AvailablePlugins)
                                    {
                                        // Saved paths are relative, for example
                                        // plugins\Tools\A.plugin, so a case-insensitive
                                        // containment test matches them against the absolute
                                        // location. The first match wins.
                                        if (assembly.AssemblyFile.ToUpperInvariant().Contains(filePath.ToUpperInvariant()))
                                        {
                                            currentAssembly = assembly;
                                            break;
                                        }
                                    }
                                }

                                else if (reader.Name.Equals("Plugin", StringComparison.OrdinalIgnoreCase))
                                {
                                    try
                                    {
                                        // bool.Parse accepts True or False in any case, as written
                                        // by SavePluginConfiguration. An unparsable value skips
                                        // only this element.
                                        bool load = bool.Parse(reader.GetAttribute("Load"));
                                        string name = reader.GetAttribute("Name");

                                        if (currentAssembly != null)
                                        {
                                            foreach (PluginDetails plugin in currentAssembly.PluginList)
                                            {
                                                // Matched by display name, ignoring case. When names
                                                // repeat, only the first matching plugin receives
                                                // the flag.
                                                if (plugin.Name.ToUpperInvariant().Equals(name.ToUpperInvariant()))
                                                {
                                                    plugin.LoadRequested = load;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    catch (FormatException)
                                    {
                                        //continue, a load attribute was not found on this node element
                                    }
                                }
                            }
                        }
                    }
                    catch (XmlException)
                    {
                        //xml no good, keep the current options
                    }
                }
            }
            catch (FileNotFoundException)
            {
                // A missing file is recreated from the current state, so the first run writes
                // every detected plugin with its current flag.
                SavePluginConfiguration();
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file. DetectPlugins must have run first, because
        /// m_AvailablePlugins is enumerated.
        /// </summary>
        public void SavePluginConfiguration()
        {
            //Open File Stream
            using (System.IO.FileStream fs = new System.IO.FileStream(m_ConfigFile, System.IO.FileMode.Create))
            {
                //Create the xml text writer.
                XmlTextWriter writer = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;

                writer.WriteStartDocument();

                writer.WriteStartElement("PluginConfig");

                foreach (PluginAssemblyDetails assembly in m_AvailablePlugins)
                {
                    string relativeFilePath = "";
                    writer.WriteStartElement("PluginAssembly");
                    // Keeps the path from the first lowercase "plugins" onward, so
                    // C:\App\plugins\Tools\A.plugin is saved as plugins\Tools\A.plugin. When the
                    // location does not contain that text, the whole path is saved.
                    int indexOfPlugin = Math.Max(0, assembly.AssemblyFile.IndexOf("plugins", 0));
                    relativeFilePath = assembly.AssemblyFile.Remove(0, indexOfPlugin);
                    writer.WriteAttributeString("AssemblyFile", relativeFilePath);

                    foreach (PluginDetails plugin in assembly.PluginList)
                    {
                        writer.WriteStartElement("Plugin");
                        writer.WriteAttributeString("Name", plugin.Name);
                        writer.WriteAttributeString("Load", plugin.LoadRequested.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                }

                writer.WriteEndDocument();
                // Closing the writer flushes the buffered XML and closes the stream before the
                // using block disposes it.
                writer.Close();
            }
        }
        #endregion
    }
}
