/*
 * Runs the pre-install window where the user picks an installation folder and a language, opens
 * the EULA and chooses whether to download a newer version. The constructor fills the window from
 * CiceApp and ViewDependentData, and it subscribes the text and selection handlers only after
 * setting their initial values, so those values do not fire them. Install, Return and a new
 * language all go through saveUserDataAndCloseDialog, which hands folder and language to CiceApp
 * and closes with DialogResult true. Cancel closes with false. canStartSetup is a separate check
 * that callers run on its own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using SoltaTixManaged;

namespace SoltaTix
{
    public partial class MainPage : Window
    {
        /// <summary>
        /// Takes the CiceApp that supplies the folder, language list, product generation and browse
        /// dialog. The window keeps it for the handlers below.
        /// </summary>
        public MainPage(CiceApp iceApp)
        {
            InitializeComponent();
            
            this.iceApp = iceApp;
            
            // set the window icon (window header icon and alt-tab switcher icon)
            var uri = new Uri("pack://application:,,,/Resources/Icons/" + iceApp.getTormeraViewName() + ".ico", UriKind.Absolute);
            // The icon file name comes from the view name, so each view needs a matching .ico
            // under Resources/Icons.
            Icon = System.Windows.Media.Imaging.BitmapFrame.Create(uri);

            // ******** populate premain page ********
            
            Title = string.Format(getStringResource("String_allDialogsTitle"), ViewDependentData.Instance.ProductName);

            textAppName_1.Text = ViewDependentData.Instance.ProductName_Part1.ToUpper();
            textAppName_2.Text = ViewDependentData.Instance.ProductName_Part2.ToUpper();
            textGeneration.Text = iceApp.getProductGeneration();

            textBlockSubtitle.Text = string.Format(getStringResource("String_installWizard_subtitle"), ViewDependentData.Instance.ProductName_Part1, ViewDependentData.Instance.ProductName_Part2);
            
            // firstTime is set per instance, so the captions are copied into the shared
            // ManagedData fields each time a MainPage is built.
            if (firstTime)
            {
                firstTime = false;
                ManagedData.g_MSIMessageCaption_FatalError = getStringResource("MSIErrorDialogTitle_FatalError");
                ManagedData.g_MSIMessageCaption_Error = getStringResource("MSIErrorDialogTitle_Error");
                ManagedData.g_MSIMessageCaption_Warning = getStringResource("MSIErrorDialogTitle_Warning");
            }

            // The text is set before TextChanged is subscribed, so the Install button's enabled
            // state is not recomputed for the starting folder.
            installationFolderTextBox.Text = iceApp.getInstallDir();
            installationFolderTextBox.TextChanged += InstallationFolderTextBox_TextChanged;

            SelectedLanguage = iceApp.getCurrentLanguage();
            int selectedIndex = 0;
            
            // Each item shows the language's display name and keeps its key in Tag, which the
            // selection handler reads back. For example, with entries en/English and de/German and
            // a current language of "de", selectedIndex ends at 1. If no key matches, item 0 is
            // selected while SelectedLanguage keeps the current value.
            foreach (KeyValuePair<string, string> language in iceApp.getLanguages())
            {
                languageComboBox.Items.Add(
                    new ComboBoxItem()
                    {
                        Content = language.Value,
                        Tag = language.Key
                    });
                if (language.Key == SelectedLanguage)
                {
                    selectedIndex = languageComboBox.Items.Count - 1;
                }
            }

            languageComboBox.SelectedIndex = selectedIndex;
            // Subscribing after SelectedIndex is set keeps the initial selection from running the
            // handler, which would otherwise close the window at once.
            languageComboBox.SelectionChanged += languageComboBox_SelectionChanged;
            
            KeyDown += MainPage_KeyDown;

            // set foregrounds of the header application name logo
            string brushName = ViewDependentData.Instance.ProductName_2_BrushResId;
            // An empty brush id falls back to the wizard's default key. If the key is not in
            // Resources, the foreground stays as it is.
            if (string.IsNullOrEmpty(brushName)) brushName = "Brush_installWizard_header_foreground";
            if (Resources.Contains(brushName)) textAppName_2.Foreground = Resources[brushName] as System.Windows.Media.Brush;
            
            // background images (-choose an image depending on the used product generation)
            if (Resources.Contains(ViewDependentData.Instance.HeaderImageResId))
            {
                // The resource is cast with 'as', so a resource that is not a BitmapImage leaves
                // Source null.
                headerImage.Source = Resources[ViewDependentData.Instance.HeaderImageResId] as System.Windows.Media.Imaging.BitmapImage;
            }
            
            if (Resources.Contains(ViewDependentData.Instance.FooterImageResId))
            {
                footerImage.Source = Resources[ViewDependentData.Instance.FooterImageResId] as System.Windows.Media.Imaging.BitmapImage;
            }

            // ******** E.O. populate premain page ********
            
            if (ShowUpdateCheckBox)
            {
                // ShowUpdateCheckBox and DownloadNewerVersion are static, so a reopened window
                // shows the choice made in the previous one.
                panelDownloadNewerVersion.Visibility = Visibility.Visible;
                checkBoxDownloadNewerVersion.IsChecked = DownloadNewerVersion;
            }
            else
            {
                panelDownloadNewerVersion.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order, and the first one that fails shows its message and
        /// returns false. When both earlier checks pass, the result is whatever
        /// checkIfProductIsRunning returns, with the message text and window title passed to it.
        /// </summary>
        public bool canStartSetup()
        {
            // before launching setup, check the system requirements, other running installations and whether the product is already running
            if (!iceApp.VerifySystemRequirements())
            {
                MessageBox.Show(string.Format(getStringResource("ErrorMessage_SystemRequirementsFailed"), ViewDependentData.Instance.ProductName), Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            else if (iceApp.isAnotherMSIInProgress())
            {
                MessageBox.Show(string.Format(getStringResource("ErrorMessage_AnotherMSIInProgress"), ViewDependentData.Instance.ProductName), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else return iceApp.checkIfProductIsRunning(getStringResource("ErrorMessage_ProductIsAlreadyRunning"), Title);
        }
        
        public static bool ShowUpdateCheckBox = false;

        /// <summary>
        /// Static with a private setter: only saveUserDataAndCloseDialog changes it, and the value
        /// outlives the window.
        /// </summary>
        public static bool DownloadNewerVersion { get; private set; } = true;

        /// <summary>
        /// Set only when a language pick closed the window. It lets the code that showed the dialog
        /// tell that close apart from a press of Install, since both give DialogResult true.
        /// </summary>
        public bool ReOpenDueToLanguageChange { get; private set; } = false;

        private string SelectedLanguage { get; set; } = String.Empty;
        
        private bool firstTime = true;

        private CiceApp iceApp = null;
        private void MainPage_KeyDown(object sender, KeyEventArgs e)
        {
            // Return only acts while Install is enabled, that is, while the folder text is not
            // blank.
            if (e.Key == Key.Return && buttonInstall.IsEnabled) buttonInstall_Click(null, null);
        }

        private void InstallationFolderTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            buttonInstall.IsEnabled = !string.IsNullOrWhiteSpace(installationFolderTextBox.Text);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The EULA file name carries the selected language key, for example "eula_de.rtf" for
            // "de".
            Window eulaDialog = new EulaDialog(string.Format("eula_{0}.rtf", SelectedLanguage))
            {
                Owner = this,
                Title = Title
            };
            eulaDialog.ShowDialog();
        }

        private void languageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedLanguage changes before the try, so it keeps the new key even if creating
            // the culture throws.
            SelectedLanguage = (languageComboBox.SelectedItem as ComboBoxItem).Tag.ToString();

            // change the dialog language straight away
            try
            {
                // A bare "zh" key becomes "zh-CN" before the culture is created; all other keys
                // are passed unchanged.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(SelectedLanguage != "zh" ? SelectedLanguage : "zh-CN");

                ReOpenDueToLanguageChange = true;
                // Closes with the chosen folder and language saved, because new UI culture
                // resources only take effect in a new window. If an exception is caught, the
                // window stays open and ReOpenDueToLanguageChange stays false.
                saveUserDataAndCloseDialog();
            }
            catch (Exception ex) { iceApp.logError("Error changing language: " + ex.Message); }
        }

        private void browseButton_Click(object sender, RoutedEventArgs e)
        {
            // The window handle lets CiceApp own the folder dialog from this window, and the
            // trimmed current text is the starting folder.
            var newPath = iceApp.browseFolder(installationFolderTextBox.Text.Trim(), new WindowInteropHelper(this).Handle, getStringResource("BrowseFolderDialog_Title"), string.Format(getStringResource("BrowseFolderDialog_Description"), ViewDependentData.Instance.ProductName));
            // An empty or whitespace result leaves the typed folder unchanged.
            if (!string.IsNullOrWhiteSpace(newPath))
            {
                installationFolderTextBox.Text = newPath.Trim();
            }
        }
        
        private void buttonInstall_Click(object sender, RoutedEventArgs e)
        {
            saveUserDataAndCloseDialog();
        }

        private void saveUserDataAndCloseDialog()
        {
            iceApp.setMainPageData(installationFolderTextBox.Text.Trim(), SelectedLanguage);
            // An indeterminate checkbox (null) counts as true.
            DownloadNewerVersion = checkBoxDownloadNewerVersion.IsChecked.GetValueOrDefault(true);
            
            // Setting DialogResult ends the ShowDialog call that opened this window.
            this.DialogResult = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        // retrieves a string resource with the given key; 
        // if none found, returns the key itself (this will help catch probable 'key not found' errors)
        public string getStringResource(string key)
        {
            // A found resource that is not a string yields null.
            return Resources.Contains(key) ? Resources[key] as string : key;
        }
    }
}
