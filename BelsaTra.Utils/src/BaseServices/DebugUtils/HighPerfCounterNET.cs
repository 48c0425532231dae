/*
 * Measures repeated code sections with one Stopwatch. Each Start/Stop pair adds its time to a
 * single running total and counts one run. Reset clears both, and ToString reports the name, run
 * count and total.
 */
using System.Diagnostics;

namespace BelsaTra.BaseServices.DebugUtils
{
    /// <summary>
    /// A named high-resolution timer: it adds up the time between each Start and Stop and counts
    /// the runs.
    /// </summary>
    public class HighPerfCounterNET
    {
        private readonly string m_name;
        private readonly Stopwatch m_watch = new Stopwatch();
        private int m_count;

        public HighPerfCounterNET(string name)
        {
            m_name = name;
        }

        public void Start()
        {
            m_watch.Start();
        }

        public void Stop()
        {
            m_watch.Stop();
            // The count rises on every Stop call, whether or not the watch was running.
            m_count++;
        }

        public void Reset()
        {
            m_watch.Reset();
            m_count = 0;
        }

        public double TotalMillis()
        {
            return m_watch.Elapsed.TotalMilliseconds;
        }

        public int Count()
        {
            return m_count;
        }

        public override string ToString()
        {
            // Example: name "load" after 3 runs totalling 12.34567 ms gives "load: count=3
            // total=12.346 ms".
            return string.Format("{0}: count={1} total={2:0.000} ms", m_name, m_count, TotalMillis());
        }
    }
}
