/*
 * Maps the numeric view id reported by CiceApp to product name parts, branding resource keys,
 * shortcut name, MSI package name and default install folder. A shared instance is created through
 * createInstance and read through Instance by the rest of the setup. All values are fixed in the
 * constructor. Ids outside the listed views get empty branding and the default package, shortcut
 * and folder.
 */
namespace SoltaTix {
    using System;
    using System.IO;
    using System.Windows;

    public class ViewDependentData {
        /// <summary>
        /// Only the values listed here match any case below. Any other id, including Undefined,
        /// falls through to the defaults.
        /// </summary>
        private enum TormeraViewType {
            Undefined = -1,
            TormeraOne = 0,
            Radio = 2,
            Movie = 5,
            TormeraStandard = 6,
            Music = 8,
            Universe = 9,
            MusicRecorder = 10,
            TVPlayer = 11,
            TVRecorder = 12,
            PelmerelTVRecorder = 13

        }
        /// <summary>
        /// Replaces any previous instance. Instance stays null until the first call.
        /// </summary>
        public static void createInstance(int viewId, string productGeneration) {
            Instance = new ViewDependentData(viewId, productGeneration);
        }

        public static ViewDependentData Instance {
            get; private set;
        } = null;

        public string ProductName_Part1 { get; private set; } = string.Empty;
        public string ProductName_Part2 { get; private set; } = string.Empty;
        /// <summary>
        /// Resource keys for branding. Only views 0, 2, 5, 6 and 8 set them; other views keep empty
        /// strings.
        /// </summary>
        public string ProductName_2_BrushResId { get; private set; } = string.Empty;
        public string HeaderImageResId { get; private set; } = string.Empty;
        public string FooterImageResId { get; private set; } = string.Empty;

        public string ProductName { get; private set; } = string.Empty;
        public string ShortcutName { get; private set; } = string.Empty;
        public string MsiFileName { get; private set; } = string.Empty;
        public string DefaultInstallFolder { get; private set; } = string.Empty;

        /// <summary>
        /// Example: view 10 sets the second name part and uses the full product name as shortcut.
        /// It also uses "Setup_MusicRecorder.msi" as package and the MusicRecorder folder plus the
        /// generation under Program Files (x86).
        /// </summary>
        public ViewDependentData(int viewId, string productGeneration) {
            ProductName_Part1 = "Tormera";
            switch((TormeraViewType)viewId) {
                case TormeraViewType.TormeraOne: ProductName_Part2 = "One"; ProductName_2_BrushResId = "Brush_installWizard_header_foreground_product_one"; HeaderImageResId = "Image_installWizard_header_bg_one"; FooterImageResId = "Image_installWizard_footer_bg_one"; break;
                case TormeraViewType.Radio: ProductName_Part2 = "Radio"; ProductName_2_BrushResId = "Brush_installWizard_header_foreground_product_radio"; HeaderImageResId = "Image_installWizard_header_bg_radio"; FooterImageResId = "Image_installWizard_footer_bg_radio"; break;
                case TormeraViewType.Movie: ProductName_Part2 = "Movie"; ProductName_2_BrushResId = "Brush_installWizard_header_foreground_product_movie"; HeaderImageResId = "Image_installWizard_header_bg_movie"; FooterImageResId = "Image_installWizard_footer_bg_movie"; break;
                // Value 6 reuses the branding of value 0.
                case TormeraViewType.TormeraStandard: ProductName_Part2 = "One"; ProductName_2_BrushResId = "Brush_installWizard_header_foreground_product_one"; HeaderImageResId = "Image_installWizard_header_bg_one"; FooterImageResId = "Image_installWizard_footer_bg_one"; break;
                case TormeraViewType.Music: ProductName_Part2 = "Music"; ProductName_2_BrushResId = "Brush_installWizard_header_foreground_product_music"; HeaderImageResId = "Image_installWizard_header_bg_music"; FooterImageResId = "Image_installWizard_footer_bg_music"; break;
                case TormeraViewType.Universe: ProductName_Part2 = "Music Zoom"; break;
                case TormeraViewType.MusicRecorder: ProductName_Part2 = "Music Recorder"; break;
                case TormeraViewType.TVPlayer: ProductName_Part2 = "Internet TV Player"; break;
                case TormeraViewType.TVRecorder: ProductName_Part2 = "Internet TV Recorder"; break;
                // This view replaces the first part and clears the second, so the product name is
                // the first part followed by a space.
                case TormeraViewType.PelmerelTVRecorder: ProductName_Part1 = "Pelmerel® Online TV Pro"; ProductName_Part2 = ""; break;
            }
            ProductName = ProductName_Part1 + " " + ProductName_Part2;
            // Views with their own MSI package use the full product name as shortcut. All other
            // ids, unknown ones included, get a fixed shortcut name.
            switch((TormeraViewType)viewId) {
                case TormeraViewType.Universe:
                case TormeraViewType.MusicRecorder:
                case TormeraViewType.TVPlayer:
                case TormeraViewType.TVRecorder:
                case TormeraViewType.PelmerelTVRecorder:
                    ShortcutName = ProductName;
                    break;
                default:
                    ShortcutName = "Tormera";
                    break;
            }
            // This name must match a file in the extraction folder, because the install steps look
            // it up there.
            MsiFileName = getMsiFileName(viewId);
            DefaultInstallFolder = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                getDefaultInstallationFolder(viewId, productGeneration)
                );
        }

        /// <summary>
        /// Unknown ids, including those with their own branding, fall back to the common package
        /// name.
        /// </summary>
        private static string getMsiFileName(int viewId) {
            switch((TormeraViewType)viewId) {
                case TormeraViewType.Universe:
                    return "Setup_MusicZoom.msi";
                case TormeraViewType.MusicRecorder:
                    return "Setup_MusicRecorder.msi";
                case TormeraViewType.TVPlayer:
                    return "Setup_TVPlayer.msi";
                case TormeraViewType.TVRecorder:
                    return "Setup_TVRecorder.msi";
                case TormeraViewType.PelmerelTVRecorder:
                    return "Setup_PelmerelTVRecorder.msi";
            }
            return "Setup_Tormera.msi";
        }

        /// <summary>
        /// The generation string is appended after a space to the view's folder, relative to
        /// Program Files (x86).
        /// </summary>
        private static string getDefaultInstallationFolder(int viewId, string productGeneration) {
            switch((TormeraViewType)viewId) {
                case TormeraViewType.Universe: return @"Tormera\MusicZoom " + productGeneration;
                case TormeraViewType.MusicRecorder: return @"Tormera\MusicRecorder " + productGeneration;
                case TormeraViewType.TVPlayer: return @"Tormera\TVPlayer " + productGeneration;
                case TormeraViewType.TVRecorder: return @"Tormera\TVRecorder " + productGeneration;
                case TormeraViewType.PelmerelTVRecorder: return @"Pelmerel\Pelmerel Online TV " + productGeneration;
                default: return @"Tormera\Tormera " + productGeneration;
            }
        }
    }
}
