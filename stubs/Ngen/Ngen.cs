// Stand-in for the .NET Framework's native image generator (ngen.exe), which Common's IMB plug-in
// host runs with "uninstall" and "install" around swapping in a downloaded IMBPlugin.dll. Mono keeps
// no native image cache, so both calls end with 0 and change nothing; anything else ends with 1.
namespace Ngen
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            return args.Length > 1 && (args[0] == "install" || args[0] == "uninstall") ? 0 : 1;
        }
    }
}
