/*
 * Runs setup as a state machine polled by onTimerTick. Each tick checks whether the current
 * InstallStep has ended; on success it moves to the next enum value, updates the status text and
 * percentage range, and starts that step through CiceApp. Long steps run inside CiceApp and are
 * only polled here, so the progress shown is either the real download ratio or an estimate
 * creeping toward the step's maximum. Failure, cancellation and the final launch all end through
 * actionCloseGUIAndExitSetup. After launch, a background pipe listener feeds status text and a
 * readiness signal back through locked strings and a volatile flag.
 */
namespace SoltaTix {
    using SoltaTixManaged;
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Threading.Tasks;

    public class InstallerSteps {
        public const int TIMER_TICK = 500;

        public int CurrentProgressPercentage {
            get; private set;
        } = 0;

        /// <summary>
        /// Locked because the pipe listener task writes it from another thread while the UI side
        /// reads it.
        /// </summary>
        public string CurrentStepInfo {
            get {
                lock(locker) {
                    return currentStepInfo;
                }
            }
            private set {
                lock(locker) {
                    this.currentStepInfo = value;
                }
            }
        } 

        public string CurrentStepAdditionalInfo {
            get {
                lock(locker) {
                    return currentStepAdditionalInfo;
                }
            }
            private set {
                lock(locker) {
                    this.currentStepAdditionalInfo = value;
                }
            }
        }

        private CiceApp iceApp = null;
        /// <summary>
        /// Must be set before the first tick. It receives failures, cancellation, a crash of the
        /// launched app and the final success.
        /// </summary>
        public Action<ExitReason> actionCloseGUIAndExitSetup = null;
        private string sfxArchivePath = string.Empty;
        private bool skipDownloadArchiveStep = false;
        private readonly object locker = new object();
        private string currentStepInfo = string.Empty; 
        private string currentStepAdditionalInfo = string.Empty;

        /// <summary>
        /// Starts at Idle, which counts as finished, so the first tick moves straight on.
        /// </summary>
        private InstallStep currentStep = InstallStep.Idle;
        /// <summary>
        /// Bounds of the running step's slice of the overall bar. Each min is the previous step's
        /// max, so the slices chain end to end.
        /// </summary>
        private int currentStepMinPercentage = 0;
        private int currentStepMaxPercentage = 0;
        /// <summary>
        /// True when a pre-unpacked folder sits beside the executable. Download and unpacking are
        /// then skipped, and cleanup leaves that folder alone.
        /// </summary>
        private bool DEBUG_UseUnpackedFolder = false;
        private string extractSFXDir = string.Empty;
        private const int increaseProgressAtTimerTick = 5;
        /// <summary>
        /// Maps a step to its status text and the overall percentage reached when that step ends.
        /// </summary>
        private System.Collections.Generic.Dictionary<InstallStep, System.Collections.Generic.KeyValuePair<string, int>> stepDisplayTexts = new System.Collections.Generic.Dictionary<InstallStep, System.Collections.Generic.KeyValuePair<string, int>>();

        public InstallerSteps(CiceApp iceApp, string appFolder, string sfxArchivePath, bool skipDownloadArchiveStep) {
            this.iceApp = iceApp;
            this.sfxArchivePath = sfxArchivePath;
            this.skipDownloadArchiveStep = skipDownloadArchiveStep;
            string unpackedSFXPath = appFolder + "\\DEBUG_SoltaTixArchive\\";
            DEBUG_UseUnpackedFolder = System.IO.Directory.Exists(unpackedSFXPath);
            extractSFXDir = DEBUG_UseUnpackedFolder ? unpackedSFXPath : Path.Combine(Path.GetTempPath(), "Tormera\\TempSFX");
        }

        /// <summary>
        /// Registering a step again overwrites its entry. A step without an entry keeps the
        /// previous text and range when it is reached.
        /// </summary>
        public void setStepDisplayTextAndProgress(InstallStep step, int maxPercentage, string text) {
            stepDisplayTexts[step] = new System.Collections.Generic.KeyValuePair<string, int>(text, maxPercentage);
        }
        

        /// <summary>
        /// Returns false once setup has been handed to actionCloseGUIAndExitSetup, so the caller
        /// stops ticking. Finishing one step and starting the next happen within a single call.
        /// </summary>
        public bool onTimerTick() {
            ExitReason exitReason = ExitReason.Success;
            if(this.isStepFinished(currentStep, ref exitReason)) {
                if(exitReason != ExitReason.Success) {
                    actionCloseGUIAndExitSetup(exitReason);
                    return false; 
                }
                switch(currentStep) {
                    // Post-install work runs synchronously, right after the MSI step succeeds and
                    // before the launch step starts.
                    case InstallStep.PACStep34:
                        runPostMSISteps();
                        break;
                    case InstallStep.LaunchApp: {
                        actionCloseGUIAndExitSetup(ExitReason.Success); 
                        return false; // do not continue with the timer and progress set logic
                    }
                }

                CurrentProgressPercentage = currentStepMaxPercentage;
                // The next step is the next InstallStep value, so the enum's declaration order is
                // the step order.
                currentStep++;

                // With the debug folder, both download and unpacking are skipped. When only the
                // download is skipped, the local archive is unpacked.
                if(currentStep == InstallStep.Download && (this.skipDownloadArchiveStep || DEBUG_UseUnpackedFolder))
                    currentStep = DEBUG_UseUnpackedFolder ? InstallStep.ParseMSIFile : InstallStep.UnpackSFXArchive;

                if(stepDisplayTexts.ContainsKey(currentStep)) {
                    CurrentStepInfo = stepDisplayTexts[currentStep].Key;
                    currentStepMinPercentage = currentStepMaxPercentage;
                    currentStepMaxPercentage = stepDisplayTexts[currentStep].Value;
                }

                // Failures that show up later in an asynchronous step arrive through
                // isStepFinished instead.
                if(!this.startInstallStep(currentStep)) {
                    actionCloseGUIAndExitSetup(ExitReason.UnknownFailure); //this should not occur
                    return false; 
                }
            } else {
                bool bNeedsRegularIncrease = true;
                if(currentStep == InstallStep.Download) {
                    int bytesReceived = 0, totalBytesToReceive = 100;
                    // If the download state cannot be read, the creeping increase below is used.
                    bool success = iceApp.getDownloadProgress(ref bytesReceived, ref totalBytesToReceive);
                    if(success) {
                        int downloadProgress = ((int)((bytesReceived * 100.0) / totalBytesToReceive));
                        // Example: a step spanning 10 to 50, with 3000 of 12000 bytes received,
                        // gives 25 percent, shown as 10 + 25 * 40 / 100 = 20.
                        CurrentProgressPercentage = currentStepMinPercentage + (downloadProgress * (currentStepMaxPercentage - currentStepMinPercentage) / 100);
                        CurrentStepAdditionalInfo = String.Format("{0}%", downloadProgress);
                        bNeedsRegularIncrease = false;
                    }
                }
                if(bNeedsRegularIncrease) {
                    // Adds 5 percent of the remaining gap, using integer division. At 20 with a
                    // maximum of 60 it adds 2; once the gap is below 20 it adds 0, so the bar
                    // halts just under the maximum until the step ends.
                    CurrentProgressPercentage += (increaseProgressAtTimerTick * (currentStepMaxPercentage - CurrentProgressPercentage)) / 100;
                    CurrentStepAdditionalInfo = String.Empty;
                }
            }
            return true;
        }

        /// <summary>
        /// ParseMSIFile does all its work here; the other steps are only started and then polled by
        /// isStepFinished. A step without a case returns false, which onTimerTick turns into
        /// UnknownFailure.
        /// </summary>
        private bool startInstallStep(InstallStep step) {
            switch(step) {
                case InstallStep.Download: {
                        bool success = iceApp.startDownload(sfxArchivePath);
                        return success;
                    }
                case InstallStep.UnpackSFXArchive: {
                        // Removes any earlier extraction so stale files cannot mix with the new
                        // archive contents.
                        if(System.IO.Directory.Exists(extractSFXDir)) {
                            System.IO.Directory.Delete(extractSFXDir, true /*recursive*/);
                        }
                        System.IO.Directory.CreateDirectory(extractSFXDir);
                        bool success = iceApp.step_UnpackSetupArchive(sfxArchivePath, String.Format("-d\"{0}\" -s", extractSFXDir), false /*show progress*/);
                        return success;
                    }
                case InstallStep.ParseMSIFile: {
                        string msiPath = Path.Combine(extractSFXDir, ViewDependentData.Instance.MsiFileName);
                        // A missing package fails the step and logs the path that was looked up.
                        if(!System.IO.File.Exists(msiPath)) {
                            iceApp.logError(String.Format("Cannot find .msi file : [{0}]", msiPath));
                            return false;
                        }
                        var success = iceApp.updateProductPropertiesFromMsi(msiPath);
                        return success;
                    }
                case InstallStep.InstallDotNetFramework: {
                        var success = iceApp.step_InstallDotNetFramework(Path.Combine(extractSFXDir, "dotNet_setup.exe"), "/q /norestart", true);
                        return success;
                    }
                case InstallStep.InstallVCredist: {
                        var success = iceApp.step_InstallVCRedistributable_v140(Path.Combine(extractSFXDir, "vcredist_x86_v140.exe"), "/q /norestart  /install", false);
                        return success;
                    }
                case InstallStep.PACStep34: {
                        bool success = iceApp.step_LaunchPCInstallation(Path.Combine(extractSFXDir, ViewDependentData.Instance.MsiFileName), ViewDependentData.Instance.ShortcutName);
                        return success;
                    }
                case InstallStep.LaunchApp: {
                        var success = startTormeraApp();
                        return success;
                    }
            }
            return false;
        }

        /// <summary>
        /// The pipe listener starts only after a successful launch. The LaunchApp step cannot
        /// finish until that listener sets tormeraIsReady.
        /// </summary>
        private bool startTormeraApp() {
            if(iceApp.startTormeraApp()) {
                startTormeraClientCommunication();
                return true;
            }
            return false;
        }

        private volatile bool tormeraIsReady = false;

        /// <summary>
        /// The return value says whether the step has ended, and exitReason says whether it
        /// succeeded; false means the step is still running.
        /// </summary>
        private bool isStepFinished(InstallStep step, ref ExitReason exitReason) {
            switch(step) {
                // Idle has no work, and ParseMSIFile completes inside startInstallStep, so both
                // count as finished when polled.
                case InstallStep.Idle:
                case InstallStep.ParseMSIFile:
                    exitReason = ExitReason.Success;
                    return true;

                case InstallStep.Download: {
                        bool isSuccess = false;
                        if(iceApp.isDownloadFinished(ref isSuccess)) {
                            exitReason = isSuccess ? ExitReason.Success : ExitReason.CannotDownloadArchive;
                            return true;
                        }
                        return false;
                    }
                case InstallStep.UnpackSFXArchive:
                case InstallStep.InstallDotNetFramework:
                case InstallStep.InstallVCredist:
                case InstallStep.PACStep34: {
                        bool isSuccess = false;
                        if(iceApp.isProcessThreadStepFinished(step, ref isSuccess)) {
                            exitReason = isSuccess ? ExitReason.Success : ExitReason.UnknownFailure;
                            return true;
                        }
                        return false;
                    }
                case InstallStep.LaunchApp: {
                        // While the app is alive, the step ends only after the listener signals
                        // readiness or stops. If the app has died, setup is closed with the crash
                        // reason and false is returned, so onTimerTick still returns true.
                        if(iceApp.isTormeraAlive()) {
                            exitReason = ExitReason.Success;
                            return tormeraIsReady;
                        } else {
                            // tormera crashed
                            actionCloseGUIAndExitSetup(ExitReason.TormeraCrashed);
                        }
                        return false;
                    }
            }
            return false;
        }

        /// <summary>
        /// Moves every subfolder of a temporary install folder under the common application data
        /// folder into the app's folder there, named by getAppDataFolder. An existing target is
        /// deleted first because Directory.Move cannot overwrite. A subfolder that fails is logged
        /// and the loop continues; files directly in the source folder stay where they are.
        /// </summary>
        private void moveProgramDataFolders() {
            string sourceInProgramDataForTORMERA_TEMP = string.Empty;
            string destInProgramDataForTORMERA_TEMP = string.Empty;
            try {
                sourceInProgramDataForTORMERA_TEMP = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TORMERA_TEMP_INSTALL");
                destInProgramDataForTORMERA_TEMP = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), iceApp.getAppDataFolder());
            } catch(Exception ex) {
                iceApp.logError(String.Format("Cannot create ProgramData folder base; source={0}, dest={1}, ex={2}", sourceInProgramDataForTORMERA_TEMP, destInProgramDataForTORMERA_TEMP, ex.Message));
                return;
            }
            string[] subExistingFolders = System.IO.Directory.GetDirectories(sourceInProgramDataForTORMERA_TEMP);
            foreach(var existingFolder in subExistingFolders) {
                string dest = string.Empty;
                try {
                    var dir = new DirectoryInfo(existingFolder);
                    dest = Path.Combine(destInProgramDataForTORMERA_TEMP, dir.Name);
                    if(System.IO.Directory.Exists(dest))
                        System.IO.Directory.Delete(dest, true /*recursive*/);
                    System.IO.Directory.Move(existingFolder, dest);
                } catch(Exception ex) {
                    iceApp.logError(String.Format("Cannot move ProgramData folder; source={0}, dest={1}, ex={2}", existingFolder, dest, ex.Message));
                }
            }
        }

        private void runPostMSISteps() {
            moveProgramDataFolders();
            iceApp.runPostMSISteps();
        }

        /// <summary>
        /// Cancel is offered only for steps declared before PACStep34, that is, before the MSI
        /// installation starts.
        /// </summary>
        public bool IsCancelEnabled => currentStep < InstallStep.PACStep34;

        /// <summary>
        /// Only download, unpacking and the two prerequisite installers can be stopped. For any
        /// other step the call returns without closing setup.
        /// </summary>
        public void cancelInstaller() {
            // Lets cleanup keep the extraction folder when unpacking was cancelled.
            canceledUnpacking = currentStep == InstallStep.UnpackSFXArchive;
            switch(currentStep) {
                case InstallStep.Download:
                    iceApp.stopDownload(); break;
                case InstallStep.UnpackSFXArchive: 
                case InstallStep.InstallDotNetFramework:
                case InstallStep.InstallVCredist:
                    iceApp.stopProcessThreadStep(currentStep); break;
                default: return;
            }
            actionCloseGUIAndExitSetup(ExitReason.Canceled);
        }
        private bool canceledUnpacking = false;
        /// <summary>
        /// Runs after the progress dialog closes. It leaves the debug folder untouched and logs
        /// delete errors instead of throwing.
        /// </summary>
        public void cleanup() {
            if(!DEBUG_UseUnpackedFolder && System.IO.Directory.Exists(extractSFXDir)) {
                if(canceledUnpacking) {
                    // cannot delete files yet, application is still running
                } else {
                    try {
                        System.IO.Directory.Delete(extractSFXDir, true /*recursive*/);
                    } catch(Exception ex) {
                        iceApp.logError(String.Format("Error cleaning up the extract folder {0}, ex='{1}' ", extractSFXDir, ex.Message));
                    }
                }
            }
        }


        /// <summary>
        /// Runs a single-instance, message-mode pipe server on a background task, granting read and
        /// write to the world SID. Each non-blank line from the client replaces the status text.
        /// READY, the client closing the pipe, or any error path sets tormeraIsReady, so a broken
        /// pipe cannot hold up the launch step.
        /// </summary>
        public void startTormeraClientCommunication() {
            Task.Factory.StartNew(() => {
                PipeSecurity ps = new PipeSecurity();
                var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                var ntAccount = sid.Translate(typeof(NTAccount));
                ps.SetAccessRule(new PipeAccessRule(ntAccount, PipeAccessRights.ReadWrite, System.Security.AccessControl.AccessControlType.Allow));
                using(NamedPipeServerStream pipeServer = new NamedPipeServerStream("SoltaTixNamedPipe", PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.WriteThrough, 1024, 1024, ps)) {
                    try {
                        pipeServer.WaitForConnection();
                        using(StreamReader sr = new StreamReader(pipeServer)) {
                            while(true) {
                                string line = sr.ReadLine();
                                if(line == null) {
                                    iceApp.logInfo("Tormera closed the pipe, will close myself.");
                                    tormeraIsReady = true;
                                    break;
                                } else if(line == "READY") {
                                    iceApp.logInfo("Tormera said it is READY, will close myself.");
                                    tormeraIsReady = true;
                                    break;
                                } else if(!String.IsNullOrWhiteSpace(line)) {
                                    this.CurrentStepInfo = line;
                                }
                            }
                        }
                    } catch(System.IO.IOException e) {
                        iceApp.logError("Error communicating with Tormera: " + e.Message);
                    }
                    tormeraIsReady = true;
                }
            }).ContinueWith(task => {
                iceApp.logError("Error communicating with Tormera: " + task.Exception.InnerException.Message);
                tormeraIsReady = true;
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
