using System;
using System.Windows.Threading;
using CaptureCore;

internal partial class CaptureCoreAsyncer
{
    private delegate void RemoveDownloadDelegate(int itemId, uint delayMs);

    private delegate void OnItemLimitReachedDelegate(CaptureCoreTormeraItem item);

    /// <summary>
    /// Runs on the UI thread and removes the download item from the core delayMs later.
    /// </summary>
    protected void RemoveDownloadImpl(int itemId, uint delayMs)
    {
        DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.SystemIdle) { Interval = TimeSpan.FromMilliseconds(delayMs) };
        timer.Tick += (s, e) =>
        {
            timer.Stop();
            RemoveDownloadNow(itemId);
        };
        timer.Start();
    }

    unsafe private void RemoveDownloadNow(int itemId)
    {
        // As with the limit notice, a null native pointer drops the removal.
        if (m_pCaptureCore != null)
        {
            CaptureCoreNative.ItemsRootTarget((ItemsGcRoot*)((byte*)m_pCaptureCore + 420)).RemoveItem(itemId);
        }
    }
}
