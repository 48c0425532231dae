/*
 * Queues capture-core notifications onto the UI dispatcher at SystemIdle priority so callers
 * return at once; the queued handler later reaches the native capture core through a raw pointer
 * stored at construction.
 */
using System.Windows.Threading;
using BelsaTra.Utils;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using CaptureCore;

internal partial class CaptureCoreAsyncer
{
    private unsafe CCaptureCore* m_pCaptureCore;

    unsafe public CaptureCoreAsyncer(CCaptureCore* pCaptureCore)
    {
        m_pCaptureCore = pCaptureCore;
    }

    public void RemoveDownload(int itemId, uint delayMs)
    {
        RemoveDownloadDelegate r = new RemoveDownloadDelegate(RemoveDownloadImpl);
        // The dispatcher does not wait for delayMs; itemId and delayMs are simply handed to the
        // queued handler as arguments.
        UIDispatcher.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, r, itemId, delayMs);
    }
    public void OnItemLimitReached(CaptureCoreTormeraItem item)
    {
        OnItemLimitReachedDelegate o = new OnItemLimitReachedDelegate(OnItemLimitReachedImpl);
        UIDispatcher.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, o, item);
    }
    unsafe protected void OnItemLimitReachedImpl(CaptureCoreTormeraItem item)
    {
        // A null pointer turns the idle call into a no-op.
        if (m_pCaptureCore != null)
        {
            CaptureCoreNative.ShowRecordingLimitHint(m_pCaptureCore, item);
        }
    }
}
