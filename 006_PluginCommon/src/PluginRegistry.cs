/*
 * Reads and writes preference values in the Windows registry using one path string that combines
 * the key and the value name.
 */
using System;
using Microsoft.Win32;

namespace PluginCommon
{
    public class PluginRegistry
    {
		public const string regPreferneces = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Solaria Interrogator Viewer\\Preferences\\";

		/// <summary>
		/// Splits the path at its last separator, so "...\Preferences\Theme" reads value Theme
		/// under key "...\Preferences". A stored value that is not a string makes the cast throw.
		/// </summary>
		public static string GetRegistryValue(string fullPath, object defaultValue)
		{
			string key = System.IO.Path.GetDirectoryName(fullPath);
			string name = System.IO.Path.GetFileName(fullPath);

			return (String)Microsoft.Win32.Registry.GetValue(key, name, defaultValue);
		}

		public static void SetRegistryValue(string fullPath, object obj)
		{
			string key = System.IO.Path.GetDirectoryName(fullPath);
			string name = System.IO.Path.GetFileName(fullPath);

			Microsoft.Win32.Registry.SetValue(key, name, obj);
		}


    }
}
