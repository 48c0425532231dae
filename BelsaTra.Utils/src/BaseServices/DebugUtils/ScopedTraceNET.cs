using System;

namespace BelsaTra.BaseServices.DebugUtils
{
    public static class ScopedTraceNET
    {
        /// <summary>
        /// The setting that turns profiling on: the environment variable set to 1.
        /// </summary>
        public const string ProfilingSetting = "BELSATRA_PROFILING";

        /// <summary>
        /// Read on every call, so a change of the setting takes effect at once.
        /// </summary>
        public static bool IsEnabled()
        {
            return Environment.GetEnvironmentVariable(ProfilingSetting) == "1";
        }
    }
}
