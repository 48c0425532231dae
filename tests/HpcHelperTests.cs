/*
 * Tests HpcHelperNET timing counters by routing the Profile log4net logger into an in-memory
 * appender and reading the lines DumpHpcs writes. xUnit builds a new instance for every test, so
 * the constructor switches profiling on through the ScopedTraceNET.ProfilingSetting environment
 * variable and resets the counters before each test. Time creates a counter by wrapping a sleep in
 * a using scope.
 */
using System;
using System.Linq;
using System.Threading;
using BelsaTra.BaseServices.DebugUtils;
using BelsaTra.Utils;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Xunit;

public class HpcHelperTests
{
    readonly MemoryAppender appender = new MemoryAppender();

    public HpcHelperTests()
    {
        // Uses the repository of HpcHelperNET's assembly, so the Profile logger captured here is
        // the one on which the dump lines are expected.
        var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(HpcHelperNET).Assembly);
        var profile = (log4net.Repository.Hierarchy.Logger)hierarchy.GetLogger("Profile");
        profile.RemoveAllAppenders();
        profile.AddAppender(appender);
        // Without this the hierarchy counts as unconfigured, and log4net does not deliver events
        // to the appender.
        hierarchy.Configured = true;
        Environment.SetEnvironmentVariable(ScopedTraceNET.ProfilingSetting, "1");
        HpcHelperNET.ResetHpcs();
    }

    string[] Dump()
    {
        // Clearing first means the result holds only this dump's lines.
        appender.Clear();
        HpcHelperNET.DumpHpcs();
        return appender.GetEvents().Select(e => e.RenderedMessage).ToArray();
    }

    static void Time(string name, int ms)
    {
        using (new HpcHelperNET(name)) { Thread.Sleep(ms); }
    }

    [Fact]
    public void DumpsEachCounterThatRanLargestTotalFirst()
    {
        Time("short", 1);
        Time("short", 1);
        // One 60 ms run outweighs two 1 ms runs, so the largest-total-first order puts long before
        // short.
        Time("long", 60);
        var lines = Dump();
        Assert.Equal(2, lines.Length);
        Assert.StartsWith("long: count=1 ", lines[0]);
        Assert.StartsWith("short: count=2 ", lines[1]);
    }

    [Fact]
    public void ProfilingOffCreatesAndTimesNothing()
    {
        Environment.SetEnvironmentVariable(ScopedTraceNET.ProfilingSetting, null);
        Time("off", 1);
        // The setting is turned back on before Dump, so the dump itself runs with profiling on,
        // and the missing off line shows that no counter was created.
        Environment.SetEnvironmentVariable(ScopedTraceNET.ProfilingSetting, "1");
        Assert.DoesNotContain(Dump(), l => l.StartsWith("off:"));
    }

    [Fact]
    public void CountersBelongToTheirThreadAndResetZeroesThem()
    {
        Time("mine", 1);
        string[] otherLines = null;
        // The reset on the other thread clears only that thread's counters, so it reports count=1
        // while the main thread still holds only mine.
        var other = new Thread(() => { Time("other", 1); HpcHelperNET.ResetHpcs(); Time("other", 1); otherLines = Dump(); });
        other.Start();
        other.Join();
        Assert.Single(otherLines);
        Assert.StartsWith("other: count=1 ", otherLines[0]);
        Assert.StartsWith("mine: count=1 ", Assert.Single(Dump()));
    }
}
