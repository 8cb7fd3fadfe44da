using System;
using System.Reflection;
using PluginCommon;

namespace DesktopSuite.Plugins
{
    /// <summary>
    /// Serializable so it can cross the AppDomain boundary inside PluginAssemblyDetails.
    /// </summary>
    [Serializable()]
    public class PluginDetails
    {
        public const string regPreferneces = @"HKEY_LOCAL_MACHINE\SOFTWARE\Solaria Interrogator Viewer\Preferences\";

        #region Member variables

        /// <summary>
        /// The plugin.
        /// </summary>
        private IPlugin m_Plugin;

        #endregion

        #region Properties

        /// <summary>
        /// Name of this plugin.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// The version
        /// </summary>
        public Version PluginVersion { get; set; }

        /// <summary>
        /// The version of the interface upon which the plugin was built.
        /// </summary>
        public Version InterfaceVersion { get; set; }

        /// <summary>
        /// Description of the plugin.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Plugin type.
        /// </summary>
        public Type PluginType { get; set; }

        /// <summary>
        /// Whether or not this plugin has been loaded.
        /// </summary>
        public bool IsLoaded { get; set; }

        /// <summary>
        /// Whether or not the plugin can be loaded.
        /// </summary>
        public bool LoadRequested { get; set; }

        /// <summary>
        /// Name of the plugin type.
        /// </summary>
        public string PluginTypeFullName { get; set; }
        
        /// <summary>
        /// Accessor for the plugin that keeps the mark on the property of 
        /// whether or not the plugin is loaded.
        /// </summary>
        public IPlugin Plugin
        {
            get { return m_Plugin; }
            set 
            {
                m_Plugin = value;
                // IsLoaded always follows whether an instance is held.
                if (value != null)
                {
                    IsLoaded = true;
                }
                else
                {
                    IsLoaded = false;
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Class constructor
        /// </summary>
        public PluginDetails()
        {
            Name = String.Empty;
            Description = String.Empty;
            // Plugins default to loading until the configuration file says otherwise.
            LoadRequested = true;
            IsLoaded = false;
            PluginType = null;
            PluginVersion = new Version();
            InterfaceVersion = new Version();
            PluginTypeFullName = String.Empty;
        }
        
        /// <summary>
        /// This class represents the OffSite Plugin and contains accessors to all relevant plugin information.
        /// </summary>
        /// <param name="pluginType">The plugin object type.</param>
        public PluginDetails(Type pluginType)
        {
            Name = GetPluginName(pluginType);

            Description = GetPluginDescription(pluginType);

            PluginVersion = GetPluginVersion(pluginType);

            InterfaceVersion = GetPluginInterfaceVersion(pluginType);

            // Only the full type name is kept. PluginType stays null.
            PluginType = null;

            IsLoaded = false;

            LoadRequested = true;

            // This is the key that PluginAssemblyDetails uses to find these details again.
            PluginTypeFullName = pluginType.FullName;
        }

        /// <summary>
        /// Attempts to read the plugin name attribute from the plugin type.
        /// </summary>
        /// <param name="type">The type to analyze.</param>
        /// <returns>The name on success, empty string otherwise.</returns>
        public static string GetPluginName(Type type)
        {
            string strPluginName = "";

            // Exactly one attribute is required. Otherwise the name is empty, and config entries
            // match plugins by this name.
            if (type.GetCustomAttributes(typeof(PluginNameAttribute),
                true).Length == 1)
            {
                // The name is whatever the attribute's ToString returns.
                strPluginName = type.GetCustomAttributes(
                    typeof(PluginNameAttribute),
                    true)[0].ToString();
            }

            return strPluginName;
        }

        /// <summary>
        /// Attempts to read the plugin description from the plugin type.
        /// </summary>
        /// <param name="type">The type to analyze.</param>
        /// <returns>The description on success, empty string otherwise.</returns>
        public static string GetPluginDescription(Type type)
        {
            string description = "";

            // Exactly one attribute is required. Otherwise the description stays empty.
            if (type.GetCustomAttributes(typeof(PluginDescriptionAttribute), true).Length == 1)
            {
                description = type.GetCustomAttributes(typeof(PluginDescriptionAttribute), true)[0].ToString();
            }

            return description;
        }

        /// <summary>
        /// Attempts to read the plugin's version attribute from the plugin type.
        /// </summary>
        /// <param name="type">The type to analyze.</param>
        /// <returns>The version on success, 0.0.0.0 otherwise.</returns>
        public static Version GetPluginVersion(Type type)
        {
            Version pluginVersion = new Version();
            // Without exactly one attribute the version stays 0.0.0.0.
            if (type.GetCustomAttributes(typeof(PluginVersionAttribute), false).Length == 1)
            {
                PluginVersionAttribute pluginVersionAttribute = 
                    type.GetCustomAttributes(typeof(PluginVersionAttribute), false)[0] as PluginVersionAttribute;
                pluginVersion = pluginVersionAttribute.GetVersion();
            }

            return pluginVersion;
        }

        /// <summary>
        /// Attempts to read the plugin's interface version from the plugin type.
        /// </summary>
        /// <param name="type">The type to analyze.</param>
        /// <returns>The interface version on success, 0.0.0.0 otherwise.</returns>
        public static Version GetPluginInterfaceVersion(Type type)
        {
            Version interfaceVersion = new Version();
            // Without exactly one attribute the interface version stays 0.0.0.0.
            if (type.GetCustomAttributes(typeof(PluginInterfaceVersionAttribute), false).Length == 1)
            {
                PluginInterfaceVersionAttribute interfaceVersionAttribute =
                    type.GetCustomAttributes(typeof(PluginInterfaceVersionAttribute), false)[0] as 
                    PluginInterfaceVersionAttribute;
                interfaceVersion = interfaceVersionAttribute.GetVersion();
            }

            return interfaceVersion;
        }
        #endregion
    }
}
