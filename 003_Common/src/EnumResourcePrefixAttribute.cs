using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using Common.ComponentModel;

namespace Common
{
    /// <summary>
    /// Names where the display texts of an enum's members are kept: the resource named prefix +
    /// member in the resources resourceBaseName of the assembly assemblyFile.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
    public sealed class EnumResourcePrefixAttribute : Attribute
    {
        private static readonly Dictionary<string, ResourceManager> s_Managers = new Dictionary<string, ResourceManager>();

        public EnumResourcePrefixAttribute(string prefix, string resourceBaseName, string assemblyFile)
        {
            Prefix = prefix;
            ResourceBaseName = resourceBaseName;
            AssemblyFile = assemblyFile;
        }

        public string Prefix { get; private set; }

        public string ResourceBaseName { get; private set; }

        public string AssemblyFile { get; private set; }

        /// <summary>
        /// The display text of every member of the enum, in the current UI culture.
        /// </summary>
        public static Dictionary<Enum, string> GetStrings(Type enumType)
        {
            Dictionary<Enum, string> strings = new Dictionary<Enum, string>();
            foreach (Enum value in Enum.GetValues(enumType))
            {
                if (!strings.ContainsKey(value))
                {
                    strings.Add(value, EnumConverter.GetEnumStringForCulture(value, CultureInfo.CurrentUICulture));
                }
            }
            return strings;
        }

        /// <summary>
        /// The resource manager for the texts of the enum, from its attribute; without one, the
        /// Properties.Resources of the assembly that declares the enum.
        /// </summary>
        internal ResourceManager GetResourceManager(Type enumType)
        {
            lock (s_Managers)
            {
                string key = ResourceBaseName + "|" + AssemblyFile;
                ResourceManager manager;
                if (!s_Managers.TryGetValue(key, out manager))
                {
                    Assembly assembly = enumType.Assembly;
                    if (!String.Equals(Path.GetFileName(assembly.Location), AssemblyFile, StringComparison.OrdinalIgnoreCase))
                    {
                        assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AssemblyFile));
                    }
                    manager = new ResourceManager(ResourceBaseName, assembly);
                    s_Managers.Add(key, manager);
                }
                return manager;
            }
        }

        internal static EnumResourcePrefixAttribute For(Type enumType)
        {
            EnumResourcePrefixAttribute attribute = (EnumResourcePrefixAttribute)GetCustomAttribute(enumType, typeof(EnumResourcePrefixAttribute));
            if (attribute == null)
            {
                AssemblyName name = enumType.Assembly.GetName();
                attribute = new EnumResourcePrefixAttribute(enumType.FullName.Replace('.', '_').Replace('+', '_') + "_",
                                                            name.Name + ".Properties.Resources",
                                                            Path.GetFileName(enumType.Assembly.Location));
            }
            return attribute;
        }
    }
}
