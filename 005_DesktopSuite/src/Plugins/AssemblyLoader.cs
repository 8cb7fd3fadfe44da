using System;
using System.IO;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace DesktopSuite.Plugins
{
    /// <summary>
    /// Loads assemblies from file
    /// </summary>
    public class AssemblyLoader
    {
        /// <summary>
        /// Plugin extension
        /// </summary>
        private const string EXT_PLUGIN = ".plugin";
        /// <summary>
        /// Dynamic Link Library Extension
        /// </summary>
        private const string EXT_DLL = ".dll";
        /// <summary>
        /// Executable extension
        /// </summary>
        private const string EXT_EXE = ".exe";
        /// <summary>
        /// File directory
        /// </summary>
        private string m_Path;

        /// <summary>
        /// This method loads plugin assemblies from file
        /// </summary>
        /// <param name="filePath">Assembly's path</param>
        /// <returns>The assembly loaded from file</returns>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFile")]
        public Assembly LoadAssembly(string filePath)
        {
            Type[] referencedTypes;
            return LoadAssembly(filePath, out referencedTypes);
        }

        /// <summary>
        /// This method loads plugin assemblies from file
        /// </summary>
        /// <param name="filePath">Assembly's path</param>
        /// <param name="referencedTypes">referenced types in the loaded assembly</param>
        /// <returns>The assembly loaded from file</returns>
        public Assembly LoadAssembly(string filePath, out Type[] referencedTypes)
        {
            // Keeps the folder of the file being loaded so the resolver searches next to it. Each
            // call overwrites it, so one loader serves one load at a time.
            m_Path = Path.GetDirectoryName(filePath);
            AppDomain curDomain = AppDomain.CurrentDomain;

            //add assembly resolver, detaching first so repeated loads keep a single handler
            curDomain.AssemblyResolve -= ResolveAssembly;
            curDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);

            Assembly assembly = null;

            // The resolver stays attached after a successful load, because method bodies may need
            // dependencies when they are first compiled. The catch detaches it when either call
            // throws, so a failed load leaves no handler on the domain.
            try
            {
                //Load plugin
                assembly = Assembly.LoadFile(filePath);
                // GetTypes loads the assemblies the types reference, so it must run while the
                // resolver is still attached.
                referencedTypes = assembly.GetTypes();
            }
            catch
            {
                curDomain.AssemblyResolve -= ResolveAssembly;
                throw;
            }

            return assembly;
        }

        /// <summary>
        /// This method gets called every time the CLR cannot resolve a dependency of a plugin.
        /// </summary>
        /// <param name="sender">internal</param>
        /// <param name="args">event args</param>
        /// <returns>an assembly that has the name of an assembly that the CLR cannot find</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFile")]
        private Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            // Returns null when nothing matches, so the runtime reports the original load failure.
            Assembly dependantAssembly = null;

            // A file that is not a managed assembly is skipped. Any other exception abandons the
            // rest of the search and returns null.
            try
            {
                foreach (string file in Directory.GetFiles(m_Path))
                {
                    //Get full path
                    FileInfo info = new FileInfo(file);
                    string filePath = info.FullName;

                    string extention = Path.GetExtension(filePath);

                    //Check to see if we are dealing with a plugin, dynamic link library or executable
                    if (extention.Equals(EXT_PLUGIN, StringComparison.OrdinalIgnoreCase) ||
                        extention.Equals(EXT_DLL, StringComparison.OrdinalIgnoreCase) ||
                        extention.Equals(EXT_EXE, StringComparison.OrdinalIgnoreCase))
                    {
                        //get name from assembly
                        AssemblyName assemblyName;
                        try
                        {
                            assemblyName = AssemblyName.GetAssemblyName(file);
                        }
                        catch (BadImageFormatException)
                        {
                            continue;
                        }
                        string retrievedAssemblyName = assemblyName.FullName;

                        // Compares the full display name exactly and case-sensitively, so name,
                        // version, culture and public key token must all match. Every matching
                        // file is loaded, and the last one found is returned.
                        if (retrievedAssemblyName.Equals(args.Name))
                        {
                            //load assembly
                            dependantAssembly = Assembly.LoadFile(file);
                        }
                    }
                }
            }
            catch (Exception)
            {
                dependantAssembly = null;
            }

            //return assembly, null if dependant assembly was not found
            return dependantAssembly;
        }
    }
}
