/*
 * Drives a setup run for a host that polls. The constructor reads key=value settings from an ini
 * file and picks a language, and the host then sets the folder and language. The host may start an
 * asynchronous download of a newer archive, and it starts install steps that each launch a program
 * watched by a worker task. The download handlers and the worker tasks only set volatile or
 * interlocked fields, so the host learns of progress and results through getDownloadProgress,
 * isDownloadFinished and isProcessThreadStepFinished. Separate calls read the MSI's properties,
 * remove the staging folder and start the installed product. Every action is logged to one file in
 * the temp folder.
 */
namespace SoltaTixManaged {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    /// <summary>
    /// The setup engine: the settings of SoltaTix.ini, the user's choices, the download of a newer
    /// setup archive, the install steps that run programs, and the start of the installed product.
    /// </summary>
    public class CiceApp : IDisposable {
        public bool m_bUpdateExistingTormera = false;

        /// <summary>
        /// These are the language codes offered to the user. The first entry is the fallback when
        /// the UI language is not among them, so the list must not be empty, or the constructor
        /// throws.
        /// </summary>
        private readonly List<string> languages;
        /// <summary>
        /// Keys are matched ignoring case, so ProductExe and productexe are the same key. A later
        /// line with the same key overwrites an earlier one.
        /// </summary>
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The log sits in the user's temp folder and is appended to across runs. logLock
        /// serializes writes from the UI thread, the download callbacks and the worker tasks.
        /// </summary>
        private readonly string logPath = Path.Combine(Path.GetTempPath(), "SoltaTix.log");
        private readonly object logLock = new object();
        /// <summary>
        /// viewId starts as the ViewId setting, or 0 when that is missing or not a number.
        /// setIsUpdate can replace it later.
        /// </summary>
        private int viewId = 0;
        private string installDir = string.Empty;
        private string currentLanguage;
        /// <summary>
        /// This stays empty until updateProductPropertiesFromMsi reads the MSI's ProductName.
        /// </summary>
        private string appDataFolder = string.Empty;

        /// <summary>
        /// The current download's state is written by WebClient callbacks and read by polling
        /// calls. The flags are volatile, and the byte counts go through Interlocked because a long
        /// is not read atomically in a 32-bit process.
        /// </summary>
        private WebClient download = null;
        private volatile bool downloadFinished = false;
        private volatile bool downloadSucceeded = false;
        private long bytesReceived = 0;
        /// <summary>
        /// -1 means the size is unknown. WebClient also reports -1 when the server sends no length,
        /// so getDownloadProgress keeps returning false in that case.
        /// </summary>
        private long totalBytesToReceive = -1;

        /// <summary>
        /// Each instance tracks one launched program. Stopped is set by stopProcessThreadStep, and
        /// Succeeded and then Finished are set by the worker. Finished is written last, so a poller
        /// that sees it also sees the final Succeeded.
        /// </summary>
        private class ProcessStep {
            public Process Process;
            public volatile bool Stopped;
            public volatile bool Succeeded;
            public volatile bool Finished;
        }

        /// <summary>
        /// The latest run of each step is kept here, and starting a step again replaces its entry.
        /// Only the calling thread reads and writes this dictionary; the workers touch only their
        /// own ProcessStep.
        /// </summary>
        private readonly Dictionary<InstallStep, ProcessStep> processSteps = new Dictionary<InstallStep, ProcessStep>();
        /// <summary>
        /// The started product is kept so that isTormeraAlive can check it.
        /// </summary>
        private Process tormeraProcess = null;

        /// <summary>
        /// Exit codes that count as success: done, a newer version is already there (1638), done
        /// but Windows must restart (1641, 3010).
        /// </summary>
        private static readonly int[] successExitCodes = { 0, 1638, 1641, 3010 };

        /// <summary>
        /// When the ini file is missing, every setting reads as empty and viewId stays 0.
        /// </summary>
        public CiceApp(List<string> languages, string iniPath) {
            this.languages = languages;
            if(File.Exists(iniPath)) {
                // key=value lines; section headers and ; comments carry no value
                foreach(string line in File.ReadAllLines(iniPath)) {
                    // Only the first '=' splits the line, so a value may itself contain '='. For
                    // example, 'ViewId = 8' gives key ViewId and value 8. '[Setup]' has no '=' and
                    // is skipped, and '=x' is skipped because the separator must be past index 0.
                    int separator = line.IndexOf('=');
                    // A line such as '; Key=Value' is treated as a comment even though it contains
                    // '='.
                    if(separator > 0 && !line.TrimStart().StartsWith(";"))
                        settings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            } else
                logError("Settings file not found: " + iniPath);
            // TryParse sets viewId to 0 on failure, and getTormeraViewName then returns the
            // default name.
            int.TryParse(getSetting("ViewId"), out viewId);
            string systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // For example, with languages en and de, a German UI gives de and a Japanese UI falls
            // back to en.
            currentLanguage = languages.Contains(systemLanguage) ? systemLanguage : languages[0];
        }

        private string getSetting(string key) {
            // A missing key gives an empty string, never null. For ArchiveUrl, an empty string
            // makes the Uri constructor throw, and startDownload then logs the error and returns
            // false.
            return settings.TryGetValue(key, out string value) ? value : string.Empty;
        }

        /// <summary>
        /// Update mode: the product of the given view is updated in its folder.
        /// </summary>
        public void setIsUpdate(string updatePath, int view) {
            // The update folder and view override both the chosen folder and the ViewId from the
            // ini file.
            m_bUpdateExistingTormera = true;
            installDir = updatePath;
            viewId = view;
        }

        public int getTormeraViewId() {
            return viewId;
        }

        /// <summary>
        /// The name of the view's icon in Resources/Icons.
        /// </summary>
        public string getTormeraViewName() {
            // The ids follow TormeraViewType. 0 (TormeraOne), 6 (TormeraStandard), -1 and any
            // unlisted id fall to the default name.
            switch(viewId) {
                case 2: return "Radio";
                case 5: return "Movie";
                case 8: return "Music";
                case 9: return "MusicZoom";
                case 10: return "MusicRecorder";
                case 11: return "TVPlayer";
                case 12: return "TVRecorder";
                case 13: return "PelmerelTVRecorder";
                default: return "Tormera";
            }
        }

        public string getProductGeneration() {
            // This is empty when the ini file has no ProductGeneration key.
            return getSetting("ProductGeneration");
        }

        public void setInstallationFolder(string folder) {
            installDir = folder;
        }

        public string getInstallDir() {
            return installDir;
        }

        public string getCurrentLanguage() {
            return currentLanguage;
        }

        /// <summary>
        /// Each language code with its name in that language.
        /// </summary>
        public List<KeyValuePair<string, string>> getLanguages() {
            // Each code must name a culture that .NET knows, or GetCultureInfo throws
            // CultureNotFoundException. The first letter is upper-cased because some native names
            // start in lower case; for example, fr gives français, which becomes Français.
            return languages.Select(code => {
                string name = CultureInfo.GetCultureInfo(code).NativeName;
                return new KeyValuePair<string, string>(code, char.ToUpper(name[0]) + name.Substring(1));
            }).ToList();
        }

        /// <summary>
        /// The main page's choices replace the folder and the language picked in the constructor.
        /// </summary>
        public void setMainPageData(string folder, string language) {
            installDir = folder;
            currentLanguage = language;
        }

        public string getUpdateAvailableUrl() {
            return getSetting("UpdateAvailableUrl");
        }

        public string getAppDataFolder() {
            return appDataFolder;
        }

        public void logInfo(string text) {
            log("INFO", text);
        }

        public void logError(string text) {
            log("ERROR", text);
        }

        /// <summary>
        /// Each line holds the local time to the second, the level and the text. The lock keeps
        /// lines from concurrent callers whole.
        /// </summary>
        private void log(string level, string text) {
            lock(logLock) {
                try {
                    File.AppendAllText(logPath, String.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, text, Environment.NewLine));
                } catch(IOException) {
                    // a log that cannot be written does not stop the setup
                }
            }
        }

        /// <summary>
        /// The product needs Windows 7 or later.
        /// </summary>
        public bool VerifySystemRequirements() {
            OperatingSystem os = Environment.OSVersion;
            // Windows 7 is NT version 6.1, so 6.1 or higher passes. Without a compatibility
            // manifest, later Windows versions report 6.2, which still passes.
            bool supported = os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 1);
            if(!supported)
                logError("System requirements not met: " + os.VersionString);
            return supported;
        }

        /// <summary>
        /// Windows Installer holds the global _MSIExecute mutex while it installs.
        /// </summary>
        public bool isAnotherMSIInProgress() {
            try {
                // The mutex is opened only to test that it exists, and it is disposed at once so
                // that this handle does not keep it alive.
                if(Mutex.TryOpenExisting(@"Global\_MSIExecute", out Mutex mutex)) {
                    mutex.Dispose();
                    return true;
                }
                return false;
            } catch(UnauthorizedAccessException) {
                // Being denied access still proves that the mutex exists, so this counts as
                // another installation in progress.
                return true;
            }
        }

        /// <summary>
        /// False, after telling the user, while the product runs: it cannot be installed over.
        /// </summary>
        public bool checkIfProductIsRunning(string message, string title) {
            // GetProcessesByName needs the name without its extension; for example, App.exe
            // becomes App.
            string processName = Path.GetFileNameWithoutExtension(getSetting("ProductExe"));
            // No running process has that name, so setup may go on.
            if(Process.GetProcessesByName(processName).Length == 0)
                return true;
            logError("The product is running: " + processName);
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }

        /// <summary>
        /// Wraps the host's raw window handle so the WinForms folder dialog can take it as its
        /// owner.
        /// </summary>
        private class DialogOwner : System.Windows.Forms.IWin32Window {
            public DialogOwner(IntPtr handle) {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }

        /// <summary>
        /// The folder the user picks, or an empty string when the dialog is cancelled.
        /// </summary>
        public string browseFolder(string folder, IntPtr owner, string title, string description) {
            // The dialog shows a single Description text, so the title and the description are
            // joined on two lines. SelectedPath opens the dialog at the current folder.
            using(var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = title + Environment.NewLine + description, SelectedPath = folder, ShowNewFolderButton = true }) {
                return dialog.ShowDialog(new DialogOwner(owner)) == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : string.Empty;
            }
        }

        /// <summary>
        /// Downloads the archive of the ArchiveUrl setting beside archivePath and replaces the
        /// archive with it once it is complete.
        /// </summary>
        public bool startDownload(string archivePath) {
            // Data goes to a separate file, for example setup.exe.download for setup.exe, so a
            // broken or failed download never leaves a partial file under the archive's name.
            string partPath = archivePath + ".download";
            // The state is reset first so that polling does not see the previous download's
            // finished flag or sizes.
            downloadFinished = false;
            downloadSucceeded = false;
            Interlocked.Exchange(ref bytesReceived, 0);
            Interlocked.Exchange(ref totalBytesToReceive, -1);
            try {
                download = new WebClient();
                // The handler only stores the latest counts, which getDownloadProgress reads.
                download.DownloadProgressChanged += (s, e) => {
                    Interlocked.Exchange(ref bytesReceived, e.BytesReceived);
                    Interlocked.Exchange(ref totalBytesToReceive, e.TotalBytesToReceive);
                };
                download.DownloadFileCompleted += (s, e) => {
                    if(e.Error != null)
                        logError("Download failed: " + e.Error.Message);
                    // Because && stops at the first false, replaceArchive runs only when the
                    // transfer was neither cancelled nor failed. On any failure the partial file
                    // is deleted next.
                    downloadSucceeded = !e.Cancelled && e.Error == null && replaceArchive(partPath, archivePath);
                    if(!downloadSucceeded && File.Exists(partPath))
                        File.Delete(partPath);
                    // This is set last, because isDownloadFinished reads downloadSucceeded only
                    // after it sees this flag.
                    downloadFinished = true;
                };
                logInfo(String.Format("Download {0} to {1}", getSetting("ArchiveUrl"), archivePath));
                // The call returns at once, and its completion is seen only through the handlers
                // above. An empty or malformed URL throws here and ends in the catch.
                download.DownloadFileAsync(new Uri(getSetting("ArchiveUrl")), partPath);
                return true;
            } catch(Exception ex) {
                logError("Cannot start the download: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The old archive is deleted before the move because File.Move fails when the target
        /// exists. File.Delete does nothing when the archive is absent.
        /// </summary>
        private bool replaceArchive(string partPath, string archivePath) {
            try {
                File.Delete(archivePath);
                File.Move(partPath, archivePath);
                return true;
            } catch(Exception ex) {
                logError("Cannot replace the setup archive: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// False until the size of the archive is known.
        /// </summary>
        public bool getDownloadProgress(ref int received, ref int total) {
            long size = Interlocked.Read(ref totalBytesToReceive);
            // Zero or -1 means the size is not known yet. The ref arguments are then left
            // unchanged.
            if(size <= 0)
                return false;
            // The counts are narrowed to int for the caller; for example, 512000 of 2048000 bytes
            // gives received 512000 and total 2048000.
            received = (int)Interlocked.Read(ref bytesReceived);
            total = (int)size;
            return true;
        }

        public bool isDownloadFinished(ref bool isSuccess) {
            // Until the download finishes, isSuccess keeps whatever value the caller passed in.
            if(!downloadFinished)
                return false;
            isSuccess = downloadSucceeded;
            return true;
        }

        public void stopDownload() {
            // Cancelling still raises DownloadFileCompleted with Cancelled set, so the partial
            // file is removed and the finished flag is raised. The call does nothing when no
            // download was started.
            download?.CancelAsync();
        }

        /// <summary>
        /// Each wrapper uses its own InstallStep key, so different steps can run and be polled
        /// separately.
        /// </summary>
        public bool step_UnpackSetupArchive(string archivePath, string arguments, bool showProgress) {
            return startProcessStep(InstallStep.UnpackSFXArchive, archivePath, arguments, showProgress);
        }

        public bool step_InstallDotNetFramework(string setupPath, string arguments, bool showProgress) {
            return startProcessStep(InstallStep.InstallDotNetFramework, setupPath, arguments, showProgress);
        }

        public bool step_InstallVCRedistributable_v140(string setupPath, string arguments, bool showProgress) {
            return startProcessStep(InstallStep.InstallVCredist, setupPath, arguments, showProgress);
        }

        /// <summary>
        /// Runs Windows Installer on the product's MSI, silently: its outcome is told by
        /// showMsiResult.
        /// </summary>
        public bool step_LaunchPCInstallation(string msiPath, string shortcutName) {
            // For example, msiPath C:\t\p.msi and installDir C:\App give /i "C:\t\p.msi"
            // INSTALLDIR="C:\App" SHORTCUTNAME="..." /qn. installDir is read at the time of this
            // call.
            string arguments = String.Format("/i \"{0}\" INSTALLDIR=\"{1}\" SHORTCUTNAME=\"{2}\" /qn", msiPath, installDir, shortcutName);
            // PACStep34 is the only step whose worker calls showMsiResult.
            return startProcessStep(InstallStep.PACStep34, "msiexec.exe", arguments, false);
        }

        /// <summary>
        /// Starts the program; a worker waits for it to end. False when it cannot be started.
        /// </summary>
        private bool startProcessStep(InstallStep step, string program, string arguments, bool showProgress) {
            ProcessStep run = new ProcessStep();
            try {
                logInfo(String.Format("Run {0} {1}", program, arguments));
                // CreateNoWindow takes effect only when UseShellExecute is false. Without
                // showProgress, the program runs hidden with no console window.
                run.Process = Process.Start(new ProcessStartInfo(program, arguments) {
                    UseShellExecute = false,
                    CreateNoWindow = !showProgress,
                    WindowStyle = showProgress ? ProcessWindowStyle.Normal : ProcessWindowStyle.Hidden
                });
            } catch(Exception ex) {
                logError(String.Format("Cannot run {0}: {1}", program, ex.Message));
                return false;
            }
            // The run is stored only after a successful start, so a step that failed to start is
            // never reported as finished by its own run.
            processSteps[step] = run;
            // The worker blocks on WaitForExit away from the calling thread.
            Task.Run(() => {
                run.Process.WaitForExit();
                int exitCode = run.Process.ExitCode;
                logInfo(String.Format("{0} ended with exit code {1}", program, exitCode));
                // For example, exit code 3010 counts as success and 1603 as failure. A stopped
                // step fails whatever its code.
                run.Succeeded = !run.Stopped && successExitCodes.Contains(exitCode);
                // A stopped MSI step shows no message, since its exit code comes from being
                // killed.
                if(step == InstallStep.PACStep34 && !run.Stopped)
                    showMsiResult(exitCode);
                // This is set after any message box has been closed, so polling sees the step
                // finished only once the user has answered.
                run.Finished = true;
            });
            return true;
        }

        /// <summary>
        /// Tells the user what Windows Installer reported: 1603 is its fatal error, 1641 and 3010
        /// ask for a restart.
        /// </summary>
        private static void showMsiResult(int exitCode) {
            // The method runs on the worker task, and each box blocks that task until it is
            // closed.
            switch(exitCode) {
                case 0:
                case 1638:
                    return;
                case 1641:
                case 3010:
                    MessageBox.Show("The installation is complete. Restart Windows to finish it.", ManagedData.g_MSIMessageCaption_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                case 1603:
                    MessageBox.Show(String.Format("The installation failed (Windows Installer error {0}).", exitCode), ManagedData.g_MSIMessageCaption_FatalError, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                default:
                    MessageBox.Show(String.Format("Windows Installer ended with error {0}.", exitCode), ManagedData.g_MSIMessageCaption_Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
            }
        }

        /// <summary>
        /// Finished once the step's program has ended; a stopped step never succeeds.
        /// </summary>
        public bool isProcessThreadStepFinished(InstallStep step, ref bool isSuccess) {
            // Both an unknown step and a run that has not finished return false, and isSuccess is
            // left untouched.
            if(!processSteps.TryGetValue(step, out ProcessStep run) || !run.Finished)
                return false;
            isSuccess = run.Succeeded;
            return true;
        }

        public void stopProcessThreadStep(InstallStep step) {
            if(!processSteps.TryGetValue(step, out ProcessStep run))
                return;
            // Stopped is set before Kill, so when the worker wakes from WaitForExit it already
            // counts the run as failed.
            run.Stopped = true;
            try {
                // Kill throws on a process that has ended. The process can still end between the
                // check and the kill, which the catch logs.
                if(!run.Process.HasExited)
                    run.Process.Kill();
            } catch(Exception ex) {
                logError("Cannot stop the step: " + ex.Message);
            }
        }

        /// <summary>
        /// These are P/Invoke calls into Windows Installer. The Unicode declarations pass strings
        /// as UTF-16.
        /// </summary>
        [DllImport("msi.dll")]
        private static extern int MsiSetInternalUI(int uiLevel, IntPtr window);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern uint MsiOpenPackageEx(string packagePath, uint options, out IntPtr package);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern uint MsiGetProperty(IntPtr package, string name, StringBuilder value, ref uint size);

        [DllImport("msi.dll")]
        private static extern uint MsiCloseHandle(IntPtr handle);

        /// <summary>
        /// Reads the product's name, which names its ProgramData folder, and its version from the
        /// MSI file.
        /// </summary>
        public bool updateProductPropertiesFromMsi(string msiPath) {
            try {
                // The UI level is set before the package is opened, so opening it shows no Windows
                // Installer UI.
                MsiSetInternalUI(2 /*INSTALLUILEVEL_NONE*/, IntPtr.Zero);
                // Opening the package ignores this machine's install state. A nonzero result is a
                // Windows Installer error code.
                if(MsiOpenPackageEx(msiPath, 1 /*MSIOPENPACKAGEFLAGS_IGNOREMACHINESTATE*/, out IntPtr package) != 0) {
                    logError("Cannot open the MSI file " + msiPath);
                    return false;
                }
                try {
                    appDataFolder = getMsiProperty(package, "ProductName");
                    logInfo(String.Format("MSI product: {0} {1}", appDataFolder, getMsiProperty(package, "ProductVersion")));
                    // An empty ProductName means the property could not be read, and the method
                    // then reports failure.
                    return appDataFolder.Length > 0;
                } finally {
                    // The handle is closed in finally, so it is released even when reading a
                    // property throws.
                    MsiCloseHandle(package);
                }
            } catch(Exception ex) when(ex is DllNotFoundException || ex is EntryPointNotFoundException) {
                logError("Windows Installer is not available: " + ex.Message);
                return false;
            }
        }

        private static string getMsiProperty(IntPtr package, string name) {
            // size goes in as the buffer capacity and comes out as the value's length. A longer
            // value makes MsiGetProperty return ERROR_MORE_DATA, and the result then reads as
            // empty.
            uint size = 1024;
            StringBuilder value = new StringBuilder((int)size);
            return MsiGetProperty(package, name, value, ref size) == 0 ? value.ToString() : string.Empty;
        }

        /// <summary>
        /// The MSI fills the staging folder TORMERA_TEMP_INSTALL; once its folders are moved into
        /// the product's ProgramData folder, the empty staging folder goes.
        /// </summary>
        public void runPostMSISteps() {
            string staging = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TORMERA_TEMP_INSTALL");
            try {
                // Only an empty folder is removed. Directory.Delete without recursion would throw
                // on a folder that still has entries.
                if(Directory.Exists(staging) && !Directory.EnumerateFileSystemEntries(staging).Any())
                    Directory.Delete(staging);
            } catch(Exception ex) {
                logError("Cannot remove the staging folder: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts the installed product, which reports over the setup's named pipe when it is
        /// ready.
        /// </summary>
        public bool startTormeraApp() {
            // The program is found relative to the install folder, which is also its working
            // directory.
            string program = Path.Combine(installDir, getSetting("ProductExe"));
            try {
                logInfo("Start " + program);
                tormeraProcess = Process.Start(new ProcessStartInfo(program) { UseShellExecute = false, WorkingDirectory = installDir });
                // A null result from Process.Start counts as a failure to start.
                return tormeraProcess != null;
            } catch(Exception ex) {
                logError(String.Format("Cannot start {0}: {1}", program, ex.Message));
                return false;
            }
        }

        public bool isTormeraAlive() {
            // This is false before startTormeraApp succeeds and after the product exits.
            return tormeraProcess != null && !tormeraProcess.HasExited;
        }

        /// <summary>
        /// Only the download client is released; the step programs and the product keep running.
        /// </summary>
        public void Dispose() {
            download?.Dispose();
            logInfo("Setup ends.");
        }
    }
}
