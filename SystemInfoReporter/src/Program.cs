/*
 * Gathers a diagnostic snapshot of the machine into text files in a folder under the user's temp
 * directory. Main runs four writers in a fixed order: installed-program names containing "Redist"
 * read from both registry views, running processes, then recursive file listings of the
 * directories given as the first and second command-line arguments. Each writer creates the output
 * folder itself and overwrites its own file. Version and process-detail lookups go through helpers
 * that swallow exceptions, so one unreadable file or process gives a blank or placeholder field
 * instead of stopping the report.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace SystemInfoReporter
{
    class Program
    {
        static void Main(string[] args)
        {
            WriteVCRedistList();
            WriteProcessList();
            // Both args[0] and args[1] must be supplied; with fewer, the indexing throws after the
            // redist and process files are already written.
            WriteProgdataList(args[0]);
            WriteProgDirList(args[1]);
        }

        static void WriteProgDirList(string progDir)
        {
            // Skips any path containing "Skin" directly followed by a backslash or slash, so
            // "MySkin\x.dll" is excluded too; the match is case-sensitive, so "skin\" paths stay
            // in.
            WriteFileList(progDir, "progdir_list.txt", (p) => !p.Contains("Skin\\") && !p.Contains("Skin/"));
        }

        static void WriteProgdataList(string progDataDir)
        {
            WriteFileList(progDataDir, "progdata_list.txt", (p) => true);
        }

        private static void WriteFileList(string dir, string outfileName, Func<string, bool> Include)
        {
            // StreamWriter replaces any earlier file of the same name rather than appending.
            var filepath = Path.Combine(Path.GetTempPath(), $@"BelsaTra\{outfileName}");
            Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            using (StreamWriter sw = new StreamWriter(filepath))
            {
                // Paths are written as the enumeration builds them from dir, so a relative dir
                // gives relative paths; GetVersionInfo resolves them to full paths only for the
                // lookup.
                foreach(var f in Directory.EnumerateFiles(dir, "*.*", SearchOption.AllDirectories).Where((p) => Include(p)).Select(f => new { f, ver = GetVersionInfo(f) }))
                {
                    sw.WriteLine($"{f.f}\t{f.ver}");
                }
            }
        }

        private static void WriteVCRedistList()
        {
            var filepath = Path.Combine(Path.GetTempPath(), @"BelsaTra\vcredist_list.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            using (StreamWriter sw = new StreamWriter(filepath))
            {
                foreach (var p in GetInstalledPrograms().Where(p => p.Contains("Redist")))
                {
                    sw.WriteLine(p);
                }
            }
        }

        private static List<string> GetInstalledPrograms()
        {
            // Union drops names found in both the 64-bit and 32-bit views, so an entry visible in
            // both is listed once.
            return GetInstalledPrograms(RegistryView.Registry64).Union(GetInstalledPrograms(RegistryView.Registry32)).OrderBy(r => r).ToList();
        }

        private static IEnumerable<string> GetInstalledPrograms(RegistryView view)
        {
            var list = new List<string>();
            using (var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, view))
            using (var uninstallKey = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
            {
                foreach (string skName in uninstallKey.GetSubKeyNames())
                {
                    using (var skApp = uninstallKey.OpenSubKey(skName))
                    {
                        string displayName = skApp.GetValue("DisplayName") as string;
                        // The as-cast yields null for a missing or non-string DisplayName, so such
                        // subkeys are skipped.
                        if (displayName != null)
                        {
                            list.Add(displayName);
                        }
                    }
                }
            }

            return list;
        }

        private static void WriteProcessList()
        {
            var filepath = Path.Combine(Path.GetTempPath(), @"BelsaTra\process_list.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            using (StreamWriter sw = new StreamWriter(filepath))
            {
                foreach(var p in Process.GetProcesses().OrderBy(p => p.ProcessName))
                {
                    // Writes id, name, executable path, file version and company, tab-separated;
                    // MainModule often cannot be read for protected processes, hence each field is
                    // wrapped.
                    sw.WriteLine(String.Join("\t", p.Id, 
                        GetSafe(()=> p.ProcessName),
                        GetSafe(()=>p.MainModule.FileName),
                        GetSafe(()=> p.MainModule.FileVersionInfo.FileVersion),
                        GetSafe(()=>p.MainModule.FileVersionInfo.CompanyName)));

                }
            }
        }

        private static object GetSafe(Func<Object> fn)
        {
            try
            {
                return fn();
            }
            catch(Exception)
            {
                // An empty string keeps the tab-separated columns aligned when a field fails.
                return "";
            }
        }

        private static string GetVersionInfo(string f)
        {
            try
            {
                var fvi = FileVersionInfo.GetVersionInfo(Path.GetFullPath(f));
                if (fvi != null && !string.IsNullOrWhiteSpace(fvi.FileVersion))
                {
                    return fvi.FileVersion;
                }
            }
            catch (Exception)
            {
            }

            // Reached when the lookup throws or the version is blank, as for files with no version
            // resource.
            return "N/A";
        }
    }
}
