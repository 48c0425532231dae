namespace SoltaTixManaged {
    /// <summary>
    /// The install steps in the order they run: each step is followed by the next value.
    /// </summary>
    public enum InstallStep {
        Idle,
        Download,
        UnpackSFXArchive,
        ParseMSIFile,
        InstallDotNetFramework,
        InstallVCredist,
        PACStep34,
        LaunchApp
    }

    /// <summary>
    /// Captions of the Windows Installer messages, in the language of the main page that sets them.
    /// </summary>
    public static class ManagedData {
        public static string g_MSIMessageCaption_FatalError = string.Empty;
        public static string g_MSIMessageCaption_Error = string.Empty;
        public static string g_MSIMessageCaption_Warning = string.Empty;
    }
}
