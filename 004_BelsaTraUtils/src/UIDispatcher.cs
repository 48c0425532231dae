using System.Windows.Threading;

namespace BelsaTra.Utils
{
    public static class UIDispatcher
    {
        /// <summary>
        /// The dispatcher of the thread that first asks for it; the program does so from its UI
        /// thread, so work posted here runs on the UI thread.
        /// </summary>
        public static Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;
    }
}
