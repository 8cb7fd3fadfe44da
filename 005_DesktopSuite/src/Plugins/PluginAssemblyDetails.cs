using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.ObjectModel;
using PluginCommon;

namespace DesktopSuite.Plugins
{
    /// <summary>
    /// Serializable so instances can be copied out of the analysis AppDomain into the main one.
    /// </summary>
    [Serializable()]
    public class PluginAssemblyDetails
    {
        #region Constants

        /// <summary>
        /// Required plugin interface name comparison.
        /// </summary>
        const string IPLUGIN_NAME = "IPlugin";

        #endregion

        #region Member Variables

        /// <summary>
        /// List of plugins.
        /// </summary>
        Dictionary<string, PluginDetails> m_plugins;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the plugin list with a safe interface.
        /// </summary>
        public Collection<PluginDetails> PluginList
        {
            // Builds a new collection on every call, so adding or removing items leaves the stored
            // plugins unchanged. The PluginDetails objects themselves are shared.
            get
            {
                Collection<PluginDetails> plugins = new Collection<PluginDetails>();
                foreach (KeyValuePair<string, PluginDetails> plugin in m_plugins)
                {
                    plugins.Add(plugin.Value);
                }

                return plugins;    
            }
        }


        public string AssemblyFile { get; set; }

        #endregion        
    
        #region Public Methods

        /// <summary>
        /// Class constructor
        /// </summary>
        public PluginAssemblyDetails() 
        {
            m_plugins = new Dictionary<string, PluginDetails>();
        }

        /// <summary>
        /// Processes an assembly for plugins.
        /// </summary>
        /// <param name="assembly">Assembly to process.</param>
        /// <returns>Whether or not the class was successful.</returns>
        public bool ProcessAssembly(Assembly assembly, Type[] referencedTypes)
        {
            bool bAssemblyAdded = false;

            Type[] pluginTypes = GetPluginTypes(referencedTypes);

            if (pluginTypes != null)
            {
                // The location is kept so InstantiatePlugins can load the assembly again in the
                // main domain.
                AssemblyFile = assembly.Location;

                for (int i = 0; i < pluginTypes.Length; ++i)
                {
                    Type type = pluginTypes[i];

                    //transform the type information into something more friendly and store in plugin list
                    PluginDetails plugin = new PluginDetails(type);
                    // Keyed by full type name, which ActivatePlugin later uses for lookup. A
                    // duplicate key makes Add throw.
                    m_plugins.Add(plugin.PluginTypeFullName, plugin);
                }


                bAssemblyAdded = true;
            }

            return bAssemblyAdded;
        }

        /// <summary>
        /// Returns all plugin types of an assembly.
        /// </summary>
        /// <param name="assemblyTypes">The types supported my an assembly.</param>
        /// <returns>All valid plugin type of an assembly on success.</returns>
        private Type[] GetPluginTypes(Type[] assemblyTypes)
        {
            Type[] pluginTypes = null;
            List<Type> pluginTypesList = new List<Type>();

            if (assemblyTypes != null)
            {
                for (int i = 0; i < assemblyTypes.Length; ++i)
                {
                    // Matches by the interface's simple name only, case-sensitively, so any
                    // interface named IPlugin qualifies whatever its namespace.
                    if (assemblyTypes[i].GetInterface(IPLUGIN_NAME) != null)
                    {
                        pluginTypesList.Add(assemblyTypes[i]);
                    }
                }

                // Null rather than an empty array signals no plugins, and callers test for null.
                if (pluginTypesList.Count > 0)
                {
                    pluginTypes = pluginTypesList.ToArray();
                }
            }

            return pluginTypes;
        }

        /// <summary>
        /// Unloads plugins loaded from the assembly.
        /// </summary>
        public void DisembodyPlugins()
        {
            PluginDetails plugin;

            foreach (KeyValuePair<string, PluginDetails> pluginDetail in m_plugins)
            {
                plugin = pluginDetail.Value;

                if (plugin.Plugin != null)
                {
                    plugin.Plugin.Unload();
                    // Clearing the reference also resets IsLoaded through the Plugin setter.
                    plugin.Plugin = null;
                }
            }
        }

        /// <summary>
        /// Instantiates the plugins in the assembly.
        /// </summary>
        /// <returns>Whether or not the operation was successful.</returns>
        public bool InstantiatePlugins(IApplicationInterface appInterface)
        {
            bool bPluginsLoaded = false;
            Type[] pluginTypes = null;

            if (!string.IsNullOrEmpty(AssemblyFile))
            {
                AssemblyLoader loader = new AssemblyLoader();
                // Types found by the analyzer belonged to the unloaded domain, so the assembly is
                // loaded again here and its types are fetched afresh.
                loader.LoadAssembly(AssemblyFile, out pluginTypes);
                pluginTypes = GetPluginTypes(pluginTypes);
            }

            if (pluginTypes != null)
            {
                for (int i = 0; i < pluginTypes.Length; ++i)
                {
                    Type type = pluginTypes[i];

                    // Each type must already have been recorded by ProcessAssembly, or
                    // GetPluginDetails throws.
                    ActivatePlugin(type, appInterface);
                }

                // True as soon as plugin types exist, even if none had LoadRequested set.
                bPluginsLoaded = true;
            }

            return (bPluginsLoaded);
        }

        #endregion

        #region Private Method
        
        /// <summary>
        /// Gets the plugin details for a specific plugin type.
        /// </summary>
        /// <param name="typeFullName"></param>
        /// <returns></returns>
        private PluginDetails GetPluginDetails(string typeFullName)
        {
            try
            {
                return m_plugins[typeFullName];
            }
            catch (Exception)
            {
                // A missing key becomes a general Exception that carries the type name.
                throw new Exception("No PluginDetails exist for " + typeFullName +
                    ". Assembly does not contain Types supplied in ProcessAssembly");
            }
        }
        
        /// <summary>
        /// Activates the plugin if necessary.
        /// </summary>
        /// <param name="pluginType">Plugin type to load.</param>
        /// <param name="appInterface">Application to pass to the plugin</param>
        private void ActivatePlugin(Type pluginType, IApplicationInterface appInterface)
        {
            PluginDetails pluginDetails = GetPluginDetails(pluginType.FullName);
            
            if (pluginDetails.LoadRequested == true)
            {
                // Requires a public parameterless constructor.
                IPlugin plugin = (IPlugin)Activator.CreateInstance(pluginType);

                //This actually calls the user written method in the plugin
                plugin.Load(appInterface, plugin);

                // Stored only after Load returns. If Load throws, the plugin stays marked as not
                // loaded.
                pluginDetails.Plugin = plugin;
            }
        }

        #endregion
    }
}
