using System;
using Microsoft.Win32;

namespace BelsaTra.Utils
{
    public static class TabletUtils
    {
        /// <summary>
        /// Windows 10 and later keep their major version in this registry value; earlier versions
        /// do not have it.
        /// </summary>
        public static bool IsWin10OrHigher =>
            Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber", null) is int major && major >= 10;

        /// <summary>
        /// Windows' own tablet-mode setting of the current user.
        /// </summary>
        public static bool IsWin10TabletMode =>
            Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\ImmersiveShell", "TabletMode", null) is int mode && mode == 1;

        /// <summary>
        /// Raised when Windows announces a settings change that switched tablet mode on or off.
        /// </summary>
        public static event EventHandler TabletModeChanged;

        private static bool lastTabletMode;

        static TabletUtils()
        {
            lastTabletMode = IsWin10TabletMode;
            SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
        }

        private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            bool tabletMode = IsWin10TabletMode;
            if (tabletMode != lastTabletMode)
            {
                lastTabletMode = tabletMode;
                TabletModeChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
