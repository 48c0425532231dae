using System.Collections.Generic;
using System.IO;

namespace CaptureCore
{
    /// <summary>
    /// The core's own data of an item.
    /// </summary>
    internal class CaptureCoreItem
    {
        public int MetaWebId;
        public bool IsVideo;
        public string DownloadUrl;
        public bool UrlNeedsResolving;
        public bool IsEditMode;
        public bool HasUserDescription;
        public int ElapsedSeconds;

        /// <summary>
        /// Drops what was recorded so far, so the item can be recorded again.
        /// </summary>
        public void Reset()
        {
            ElapsedSeconds = 0;
        }
    }

    /// <summary>
    /// An item of the capture core, with the engine's item and the core's own data.
    /// </summary>
    internal class CaptureCoreTormeraItem : CaptureCoreTormeraItemBase
    {
        public CaptureCoreItem coreItem = new CaptureCoreItem();
        public MetaWebEx.Item mweItem = new MetaWebEx.Item();
        public CaptureCoreCategory Category;
        public bool FinalizeIt;
        public bool IsNew;
        public string DownloadedFilePath;
        public string ExportFilePath;

        /// <summary>
        /// The parts of an adaptive stream, joined in this order into JoinedFilePath.
        /// </summary>
        public List<string> StreamPartFiles = new List<string>();
        public string JoinedFilePath;

        private IPostProcessingQueue.CJob.eStates downloadingStatus = IPostProcessingQueue.CJob.eStates.eNotStarted;

        public IPostProcessingQueue.CJob.eStates GetDownloadingStatus()
        {
            return downloadingStatus;
        }

        public void SetDownloadingStatus(IPostProcessingQueue.CJob.eStates status)
        {
            downloadingStatus = status;
        }

        /// <summary>
        /// Copies the downloaded file to its export path; false when that fails.
        /// </summary>
        public bool ExportDownloadedFile()
        {
            try
            {
                File.Copy(DownloadedFilePath, ExportFilePath, true);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public void OnProgressTimeReport(int elapsedSeconds)
        {
            coreItem.ElapsedSeconds = elapsedSeconds;
        }
    }
}
