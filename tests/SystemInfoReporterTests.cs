/*
 * Runs SystemInfoReporter.exe under mono against a file-based registry and against temp,
 * program-data and program folders built under a fresh temp root. It then checks the four
 * tab-separated text reports the program writes into a subfolder of the redirected temp folder.
 * The root folder is deleted only after every assertion has passed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class SystemInfoReporterTests
{
    static void AddUninstallEntry(string registry, string id, string displayName)
    {
        // Mono's file-based registry stores each key as a directory that holds values.xml, and
        // this path mirrors the LocalMachine uninstall key.
        string key = Path.Combine(registry, "LocalMachine/software/microsoft/windows/currentversion/uninstall", id);
        Directory.CreateDirectory(key);
        File.WriteAllText(Path.Combine(key, "values.xml"),
            "<values>\n<value name=\"DisplayName\"\ntype=\"string\">" + displayName + "</value>\n</values>\n");
    }

    [Fact]
    public void WritesTheFourReports()
    {
        string root = Path.Combine(Path.GetTempPath(), "sir-" + Guid.NewGuid().ToString("N"));
        string registry = Path.Combine(root, "registry"), temp = Path.Combine(root, "temp");
        string progData = Path.Combine(root, "progdata"), progDir = Path.Combine(root, "progdir");
        // The entries are added out of order, and one of them is not a VC Redist name; the
        // expected report lists only the two VC Redist names, sorted A before B.
        AddUninstallEntry(registry, "{b}", "VC Redist B");
        AddUninstallEntry(registry, "{a}", "VC Redist A");
        AddUninstallEntry(registry, "{c}", "Some Player");
        Directory.CreateDirectory(Path.Combine(progData, "sub"));
        Directory.CreateDirectory(Path.Combine(progDir, "Skin"));
        Directory.CreateDirectory(temp);
        File.WriteAllText(Path.Combine(progData, "sub", "data.txt"), "x");
        File.WriteAllText(Path.Combine(progDir, "Skin", "skin.txt"), "x");
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemInfoReporter.exe");
        File.Copy(exe, Path.Combine(progDir, "SystemInfoReporter.exe"));

        var start = new ProcessStartInfo("mono", $"\"{exe}\" \"{progData}\" \"{progDir}\"") { UseShellExecute = false };
        // TMPDIR moves the child's temp path so that its reports land under root,
        // MONO_REGISTRY_PATH points its registry at the folders built above, and MONO_IOMAP lets
        // Mono resolve mismatched path case and separators.
        start.EnvironmentVariables["TMPDIR"] = temp;
        start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (var process = Process.Start(start))
        {
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        string reports = Path.Combine(temp, "BelsaTra");
        Assert.Equal(new[] { "VC Redist A", "VC Redist B" }, File.ReadAllLines(Path.Combine(reports, "vcredist_list.txt")));
        var processes = File.ReadAllLines(Path.Combine(reports, "process_list.txt")).Select(l => l.Split('\t')).ToList();
        // Each process line must have five columns, the first column must hold this test process's
        // id, and the lines must be sorted by the name column.
        Assert.All(processes, columns => Assert.Equal(5, columns.Length));
        Assert.Contains(processes, columns => columns[0] == Process.GetCurrentProcess().Id.ToString());
        var names = processes.Select(columns => columns[1]).ToList();
        Assert.Equal(names.OrderBy(n => n).ToList(), names);
        Assert.Equal(new[] { Path.Combine(progData, "sub", "data.txt") + "\tN/A" }, File.ReadAllLines(Path.Combine(reports, "progdata_list.txt")));
        Assert.Equal(new[] { Path.Combine(progDir, "SystemInfoReporter.exe") + "\t1.0.0.0" }, File.ReadAllLines(Path.Combine(reports, "progdir_list.txt")));
        Directory.Delete(root, true);
    }
}
