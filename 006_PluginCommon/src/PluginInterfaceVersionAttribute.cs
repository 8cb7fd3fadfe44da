/*
 * Class-level attribute recording, as a major.minor Version, the plugin interface version a plugin
 * targets; for (1, 2), ToString gives "1.2".
 */
using System;

namespace PluginCommon
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginInterfaceVersionAttribute : Attribute
    {
        private Version m_Version;
        public PluginInterfaceVersionAttribute(int major, int minor)
        {
            m_Version = new Version(major, minor);
        }
        public override string ToString()
        {
            return this.m_Version.ToString();
        }
        public Version GetVersion()
        {
            return this.m_Version;
        }
    }
}
