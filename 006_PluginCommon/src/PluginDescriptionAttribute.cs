/*
 * Class-level attribute holding a plugin description string, which ToString returns unchanged; the
 * host can read it through reflection.
 */
using System;

namespace PluginCommon
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginDescriptionAttribute : Attribute
    {
        private string m_Description;
        public PluginDescriptionAttribute(string Description)
        {
            m_Description = Description;
        }
        public override string ToString()
        {
            return this.m_Description;
        }
    }
}
