/*
 * Times named code regions with per-thread high-performance counters, only while
 * ScopedTraceNET.IsEnabled() is true. Creating an instance starts the named counter and Dispose
 * stops it, so a using block times its body. Instances with the same name on one thread share a
 * counter; ResetHpcs and DumpHpcs act only on the calling thread's counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelsaTra.BaseServices.DebugUtils;

namespace BelsaTra.Utils
{
    public class HpcHelperNET : IDisposable
    {
        HighPerfCounterNET m_counter;

        /// <summary>
        /// Each thread sees its own dictionary, which starts as null there, so the Counters getter
        /// creates it on first use.
        /// </summary>
        [ThreadStatic]
        static Dictionary<string, HighPerfCounterNET> counters;

        public HpcHelperNET(string name)
        {
            if (!ScopedTraceNET.IsEnabled()) return;

            m_counter = GetHpc(name);
            m_counter.Start();
        }

        public void Dispose()
        {
            if (!ScopedTraceNET.IsEnabled()) return;

            // If tracing was off at construction but is on now, m_counter is null and Stop is
            // skipped.
            m_counter?.Stop();
        }
        public static HighPerfCounterNET GetHpc(string name)
        {
            if (!Counters.ContainsKey(name))
            {
                HighPerfCounterNET hpc = new HighPerfCounterNET(name);
                Counters[name] = hpc;
                return hpc;
            }
            else
            {
                return Counters[name];
            }
        }

        static Dictionary<string, HighPerfCounterNET> Counters
        {
            get
            {
                if (counters == null)
                {
                    counters = new Dictionary<string, HighPerfCounterNET>();
                }
                return counters;
            }
        }

        public static void ResetHpcs()
        {
            foreach (HighPerfCounterNET hpc in Counters.Values)
            {
                hpc.Reset();
            }
        }
        public static void DumpHpcs()
        {
            log4net.ILog log = log4net.LogManager.GetLogger("Profile");
            // The highest total time is logged first, and counters with a zero count are skipped.
            foreach (HighPerfCounterNET hpc in Counters.Values.OrderByDescending(hpc => hpc.TotalMillis()))
            {
                if (hpc != null && hpc.Count() > 0)
                {
                    log.Info(hpc.ToString());
                }
            }
        }
    }
}
