/*
 * Routes the program's log text to log4net through one shared instance.
 */
namespace BelsaTra.Utils
{
    public enum LogLevels
    {
        LogINFO
    }

    /// <summary>
    /// Writes the program's log through log4net.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Created eagerly with the class, so Instance never returns null.
        /// </summary>
        private static readonly Logger instance = new Logger();
        private readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Logger));

        public static Logger Instance()
        {
            return instance;
        }

        public void WriteLog(LogLevels level, string text)
        {
            // Only LogINFO is handled; any other level writes nothing.
            if (level == LogLevels.LogINFO)
            {
                log.Info(text);
            }
        }
    }
}
