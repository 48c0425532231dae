/*
 * Shows installation progress while InstallerSteps carries out the setup. The constructor gives
 * each install step its display text and the percentage reached when it finishes. On Loaded the
 * window centres itself over the main page and queues startInstallation, which hands exitSetup to
 * InstallerSteps as its close callback and starts a DispatcherTimer. Each tick asks InstallerSteps
 * for fresh state and copies its text, percentage and cancel flag to the window. When
 * InstallerSteps calls exitSetup, the timer stops and the dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using SoltaTixManaged;


namespace SoltaTix
{
    /// <summary>
    /// Values InstallerSteps passes to exitSetup through actionCloseGUIAndExitSetup.
    /// </summary>
    public enum ExitReason { Success, Canceled, CannotDownloadArchive, TormeraCrashed, UnknownFailure }

    public partial class ProgressDialog : Window
    {
        /// <summary>
        /// Used for title, icon, position and message captions, and may be null, in which case the
        /// window starts centred on screen.
        /// </summary>
        private Window mainPage = null;
        private InstallerSteps installerSteps = null;
        /// <summary>
        /// Runs on the UI thread, so Timer_Tick can change controls directly.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();

        public ProgressDialog(Window mainPage, InstallerSteps installerSteps, CiceApp iceApp)
        {
            InitializeComponent();
            
            this.installerSteps = installerSteps;
            this.mainPage = mainPage;
            
            if (mainPage != null)
            {
                this.Title = mainPage.Title;
                this.Icon = mainPage.Icon;
                // Manual placement is needed because ProgressDialog_Loaded computes Left and Top
                // itself.
                this.WindowStartupLocation = WindowStartupLocation.Manual;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            // The window has no title bar (WindowStyle None), so pressing the left mouse button
            // anywhere drags it.
            this.MouseDown += delegate(object sender, System.Windows.Input.MouseButtonEventArgs args) { if(args.ChangedButton == System.Windows.Input.MouseButton.Left) DragMove(); };
            this.Loaded += ProgressDialog_Loaded;

            textAppName_1.Text = ViewDependentData.Instance.ProductName_Part1.ToUpper();
            textAppName_2.Text = ViewDependentData.Instance.ProductName_Part2.ToUpper();
            textGeneration.Text = iceApp.getProductGeneration();

            string brushName = ViewDependentData.Instance.ProductName_2_BrushResId;
            if (string.IsNullOrEmpty(brushName)) brushName = "Brush_installProgress_TormeraLogo_foreground";
            if (Resources.Contains(brushName)) textAppName_2.Foreground = Resources[brushName] as System.Windows.Media.Brush;

            textBlockProgressStep.Text = string.Empty;

            // define install steps along with the progress at which they are completed
            installerSteps.setStepDisplayTextAndProgress(InstallStep.Download,              20, getStringResource("String_ProgressStep_DownloadSetupArchive"));
            // Percentages rise in step order (20, 30, 33, 40, 45, 85, 100), so the bar only moves
            // forward as steps finish.
            installerSteps.setStepDisplayTextAndProgress(InstallStep.UnpackSFXArchive,      30, getStringResource("String_ProgressStep_UnpackSetupArchive"));
            installerSteps.setStepDisplayTextAndProgress(InstallStep.ParseMSIFile,
                                                                                            33, getStringResource("String_ProgressStep_UpdatePropertiesFromMsi"));
            installerSteps.setStepDisplayTextAndProgress(InstallStep.InstallDotNetFramework,40, getStringResource("String_ProgressStep_InstallDotNet"));
            installerSteps.setStepDisplayTextAndProgress(InstallStep.InstallVCredist,       45, getStringResource("String_ProgressStep_InstallVCRedist"));
            installerSteps.setStepDisplayTextAndProgress(InstallStep.PACStep34,             85, getStringResource("String_ProgressStep_RunMSI"));
            installerSteps.setStepDisplayTextAndProgress(InstallStep.LaunchApp,             100, getStringResource("String_ProgressStep_StartTormera"));
        }

        public string getStringResource(string key)
        {
            return Resources.Contains(key) ? Resources[key] as string : key;
        }

        void ProgressDialog_Loaded(object sender, RoutedEventArgs e)
        {
            if (mainPage != null)
            {
                // Runs in Loaded because ActualWidth and ActualHeight are only known after layout.
                // Example: main page Left 100 and Width 800 with an ActualWidth of 400 gives Left
                // = 100 + (800 - 400) / 2 = 300.
                Left = mainPage.Left + (mainPage.Width - this.ActualWidth) / 2;
                Top = mainPage.Top + (mainPage.Height - this.ActualHeight) / 2;
            }
            // Queuing the start lets Loaded return first, so the window is shown before polling
            // begins.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                startInstallation();
            }), null);
        }

        private void startInstallation()
        {
            // The callback must be set before the timer starts, since any tick may end in a call
            // to exitSetup.
            installerSteps.actionCloseGUIAndExitSetup = exitSetup;

            progressBar.Value = 0;

            // Tick interval comes from InstallerSteps.TIMER_TICK in milliseconds, so both sides
            // share the same polling rate.
            timer.Interval = TimeSpan.FromMilliseconds(InstallerSteps.TIMER_TICK);
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The window changes only when onTimerTick returns true. Additional info, when
            // present, is appended after a space.
            if (installerSteps.onTimerTick())
            {
                if (string.IsNullOrEmpty(installerSteps.CurrentStepAdditionalInfo)) textBlockProgressStep.Text = installerSteps.CurrentStepInfo;
                else textBlockProgressStep.Text = installerSteps.CurrentStepInfo + " " + installerSteps.CurrentStepAdditionalInfo;
                progressBar.Value = installerSteps.CurrentProgressPercentage;
                // Cancel availability is re-read from InstallerSteps on each update, so a disabled
                // button can come back on.
                buttonCancel.IsEnabled = installerSteps.IsCancelEnabled;
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
           // Disabled at once so a second click cannot call cancelInstaller again before the next
           // tick.
           buttonCancel.IsEnabled = false;
           installerSteps.cancelInstaller(); 
        }

        /// <summary>
        /// Stops polling and closes the dialog. Only a download failure and an unknown failure show
        /// a message; success, cancel and TormeraCrashed close silently. DialogResult is true for
        /// every reason.
        /// </summary>
        private void exitSetup(ExitReason reason)
        {
            // Stopped first so no further ticks poll InstallerSteps while a message box is open or
            // after the window closes.
            timer.Stop();

            switch (reason)
            {
                case ExitReason.Success:
                    break;
                case ExitReason.Canceled:
                    break;
                case ExitReason.CannotDownloadArchive: 
                    // The caption is read from mainPage, unlike the constructor, which checks it
                    // for null.
                    MessageBox.Show(getStringResource("ErrorMessage_InstallerDownloadFailed"), mainPage.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case ExitReason.TormeraCrashed:
                     break;
                case ExitReason.UnknownFailure: 
                     MessageBox.Show(getStringResource("ErrorMessage_InstallationFailed"), mainPage.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                     break;
            }
            
            // The dialog closes here whatever the reason, so the reason is not available from
            // DialogResult.
            this.DialogResult = true;
        }
    }
}
