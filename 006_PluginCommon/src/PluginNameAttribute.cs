/*
 * Class-level attribute holding a plugin's display name; ToString returns the name exactly as it
 * was given.
 */
using System;

namespace PluginCommon
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginNameAttribute : Attribute
    {
        private string m_Name;
        public PluginNameAttribute(string DisplayName)
        {
            m_Name = DisplayName;
        }

        public override string ToString()
        {
            return this.m_Name;
        }
    }
}
