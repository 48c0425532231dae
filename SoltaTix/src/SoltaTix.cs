/*
 * Entry point of setup: builds CiceApp from an ini file beside the executable and switches to
 * update mode when the command line asks for it. When a local archive exists, it also asks a
 * server whether a newer archive should be downloaded. It then shows the main page modally,
 * reopening it after a language change, and runs the progress dialog with InstallerSteps set to
 * skip or perform the download. The extraction folder is cleaned after that dialog, and CiceApp is
 * disposed at the end.
 */
namespace SoltaTix {
    using SoltaTixManaged;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows;

    public class SoltaTix : Application {
        [STAThread]
        public static void Main(string[] args) {
            Thread.CurrentThread.Name = "UI";
            var setupApp = new SoltaTix();
            // The application ends only through the explicit Shutdown after run returns.
            setupApp.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            setupApp.run();
            setupApp.Shutdown();
        }

        private List<string> allLanguages = new List<string>() { "en", "de", "es", "fr", "it", "ja", "pt" };

        public SoltaTix() {
        }

        public void run() {
            string appFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var iceApp = new CiceApp(allLanguages, Path.Combine(appFolder, "SoltaTix.ini"));

            string updatePath = string.Empty;
            int view = 0;
            // Update mode skips the main page and keeps the existing install folder instead of the
            // view's default.
            bool isUpdate = parseCommandLine(ref updatePath, ref view);
            if(isUpdate)
                iceApp.setIsUpdate(updatePath, view);

            // Must run before anything reads ViewDependentData.Instance, such as the default
            // folder below and the install steps.
            ViewDependentData.createInstance(iceApp.getTormeraViewId(), iceApp.getProductGeneration());

            if(!isUpdate)
                iceApp.setInstallationFolder(ViewDependentData.Instance.DefaultInstallFolder);

            // Without a local archive the state stays Update, so the download step runs; with one,
            // the server reply decides.
            UpdateAvailableState updateAvailable = UpdateAvailableState.Update;
            var sfxArchive = Path.Combine(appFolder, "SoltaTixArchive.exe");
            if(File.Exists(sfxArchive)) {
                updateAvailable = checkUpdateAvailable(iceApp);
                MainPage.ShowUpdateCheckBox = updateAvailable == UpdateAvailableState.AskUser;
            }

            var mainPage = new MainPage(iceApp); 
            bool showProgressDialog = true;
            if(mainPage.canStartSetup()) {
                if(!iceApp.m_bUpdateExistingTormera) {
                    while(true) {
                        // A null or false dialog result skips the installation.
                        showProgressDialog = mainPage.ShowDialog().GetValueOrDefault(false);
                        if(mainPage.ReOpenDueToLanguageChange)
                            mainPage = new MainPage(iceApp);
                        else
                            break;
                    }
                }

                if(showProgressDialog) {

                    // The local archive is used when the server reports no update, when the check
                    // fails, or when the user declines the newer version.
                    bool skipDownloadArchiveStep = updateAvailable == UpdateAvailableState.NoUpdate
                        || (updateAvailable == UpdateAvailableState.AskUser && !MainPage.DownloadNewerVersion);

                    var installerSteps = new InstallerSteps(iceApp, appFolder, sfxArchive, skipDownloadArchiveStep);
                    var progressDialog = new ProgressDialog(mainPage, installerSteps, iceApp);
                    progressDialog.ShowDialog();
                    installerSteps.cleanup();
                }
            }

            iceApp.Dispose();
        }

        /// <summary>
        /// Expects the form "update &lt;view&gt; &lt;folder&gt;". An unparsable view leaves 0, and
        /// update mode is entered only if the folder exists.
        /// </summary>
        private bool parseCommandLine(ref string updatePath, ref int view) {
            string[] commandLine = Environment.GetCommandLineArgs();
            if(commandLine.Length >= 4 && commandLine[1] == "update") {
                int.TryParse(commandLine[2], out view);
                updatePath = commandLine[3];
                return Directory.Exists(updatePath);
            }
            return false;
        }

        private enum UpdateAvailableState { NoUpdate, AskUser, Update };
        /// <summary>
        /// Any exception or unrecognized reply yields NoUpdate.
        /// </summary>
        private UpdateAvailableState checkUpdateAvailable(CiceApp iceApp) {
            try {
                string sURL = iceApp.getUpdateAvailableUrl();
                iceApp.logInfo("Check if update is available: " + sURL);
                var httpRequest = WebRequest.Create(sURL) as HttpWebRequest;
                using(WebResponse response = httpRequest.GetResponse()) {
                    using(StreamReader stream = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8)) {
                        string s_response = stream.ReadToEnd();
                        iceApp.logInfo("Update available response: " + s_response);
                        // The reply is split on runs of non-digits, and the second piece is used.
                        // "status=2" gives "" and "2", and thus Update, while a bare "2" gives a
                        // single piece and is rejected. An empty or overflowing piece fails
                        // TryParse, which sets 0, so it counts as no update.
                        var values = Regex.Split(s_response, @"\D+");
                        if(values.Length > 1) {
                            int updateState = -1;
                            int.TryParse(values[1], out updateState);
                            switch(updateState) {
                                default:
                                    iceApp.logError("Invalid update available status -> expected 0, 1, or 2");
                                    return UpdateAvailableState.NoUpdate;
                                case 0:
                                    iceApp.logInfo("=> no update");
                                    return UpdateAvailableState.NoUpdate;
                                case 1:
                                    iceApp.logInfo("=> ask user");
                                    return UpdateAvailableState.AskUser;
                                case 2:
                                    iceApp.logInfo("=> update, don't ask user");
                                    return UpdateAvailableState.Update;
                            }
                        } else
                            iceApp.logError("Cannot get update availability code!");
                    }
                }
            } catch(Exception e) {
                iceApp.logError("Cannot get update available status: " + e.Message);
            }
            return UpdateAvailableState.NoUpdate;
        }
    }
}
