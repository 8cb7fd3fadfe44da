using System;
using System.Reflection;
using System.IO;
using System.Collections.ObjectModel;

namespace DesktopSuite.Plugins
{
    /// <summary>
    /// Derives from MarshalByRefObject so the manager can create it in a separate AppDomain and
    /// call it through a proxy. Assemblies it loads stay in that domain.
    /// </summary>
    public class PluginAnalyzer : MarshalByRefObject
    {
        /// <summary>
        /// Represents a list of plugin assemblies.
        /// </summary>
        private Collection<PluginAssemblyDetails> m_PluginAssemblies;

        /// <summary>
        /// Assembly laoder to use.
        /// </summary>
        private AssemblyLoader m_AssemblyLoader;

        /// <summary>
        /// Class constructor.
        /// </summary>
        public PluginAnalyzer()
        {
            m_PluginAssemblies = new Collection<PluginAssemblyDetails>();
            m_AssemblyLoader = new AssemblyLoader();
        }

        /// <summary>
        /// Loads information about plugins in an assembly.
        /// </summary>
        /// <param name="file">Path to the assembly.</param>
        /// <returns>Whether or not the assembly contained plugins.</returns>
        public bool LoadPlugin(string file)
        {
            bool bPluginAdded = false;

            Type[] referencedTypes;
            // Exceptions from loading propagate to the caller, and nothing is recorded for that
            // file.
            Assembly assembly = m_AssemblyLoader.LoadAssembly(file, out referencedTypes);

            PluginAssemblyDetails pluginAssemblyDetails = new PluginAssemblyDetails();

            // Only assemblies with at least one plugin type are kept.
            if (pluginAssemblyDetails.ProcessAssembly(assembly, referencedTypes))
            {
                m_PluginAssemblies.Add(pluginAssemblyDetails);
                bPluginAdded = true;
            }

            return bPluginAdded;
        }

        /// <summary>
        /// Gets the list of processed plugin assemblies.
        /// </summary>
        public Collection<PluginAssemblyDetails> PluginAssemblyList
        {
            get { return m_PluginAssemblies; }
        }

    }
}
