using ManagedInterfaces;

namespace CaptureCore
{
    /// <summary>
    /// The limits of the licensed features, as the features validator gives them.
    /// </summary>
    internal class FeatureLimits
    {
        private IFeaturesValidator featuresValidator;

        public void Init(IFeaturesValidator validator)
        {
            featuresValidator = validator;
        }

        /// <summary>
        /// The size limit of audio or video downloads; with showLicenseDlg the validator may tell
        /// the user about the limit.
        /// </summary>
        public int GetDownloadSizeLimit(bool isAudio, bool showLicenseDlg)
        {
            EnumTormeraFeatures feature = isAudio ? EnumTormeraFeatures.TormeraFeature_OndemandAudiosAddRecordingLimit : EnumTormeraFeatures.TormeraFeature_OndemandVideosAddRecordingLimit;
            return featuresValidator.getFeatureSizeLimit(feature, !showLicenseDlg);
        }
    }

    /// <summary>
    /// Knows the folder of the current recording session.
    /// </summary>
    internal class SessionFolderManager
    {
        public string SessionPath { get; private set; }
        public bool IsSessionActive { get; private set; }

        public void SetSessionInfo(string sessionPath, bool isSessionActive)
        {
            SessionPath = sessionPath;
            IsSessionActive = isSessionActive;
        }
    }

    internal interface IFingerprintService
    {
    }

    internal class FingerprintServiceManaged : IFingerprintService
    {
    }
}
