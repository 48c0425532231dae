using System.Windows.Threading;

namespace BelsaTra.Utils
{
    public static class UIDispatcher
    {
        /// <summary>
        /// Set on the first use, which the explicit static constructor makes exact: the program asks
        /// from its UI thread, so work posted here runs on the UI thread.
        /// </summary>
        static UIDispatcher()
        {
            Dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// The dispatcher of the thread that first asks for it.
        /// </summary>
        public static Dispatcher Dispatcher { get; }
    }
}
