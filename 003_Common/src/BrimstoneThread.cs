using System.Threading;

namespace Common
{
    /// <summary>
    /// Creates the named worker threads of the libraries.
    /// </summary>
    public static class BrimstoneThread
    {
        public delegate void StartingFunction();

        /// <summary>
        /// Returns the thread unstarted. It is a background thread, so a worker that loops until it
        /// is told to stop does not keep the process alive.
        /// </summary>
        public static Thread CreateThread(string name, StartingFunction function)
        {
            Thread thread = new Thread(new ThreadStart(function));
            thread.Name = name;
            thread.IsBackground = true;
            return thread;
        }
    }
}
