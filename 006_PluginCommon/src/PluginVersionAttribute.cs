using System;

namespace PluginCommon
{
    /// <summary>
    /// Add-in's own version, kept separately from the interface version it targets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginVersionAttribute : Attribute
    {
        private Version m_Version;
        public PluginVersionAttribute(int major, int minor)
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
