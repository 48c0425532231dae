/*
 * Holds the capture core's items in a list guarded by a lock on the list itself, plus the
 * streaming processes that are running. Items come in through two paths that differ only in
 * marking the item new. Lookup and removal match items by their core item's MetaWebId. The audio
 * and video state queries count the new items of one kind.
 */
using System.Collections.Generic;
using System.Linq;
using ManagedInterfaces;

namespace CaptureCore
{
    internal class StreamingProcessInfo
    {
        public int ProcessId;
        public string MainProcessName;
    }

    internal class FeatureStates
    {
        public Capture.FeatureState ScreenCaptureFeatureState;
    }

    internal struct ItemsStatesInfo
    {
        /// <summary>
        /// Counts items that are still marked new, for either audio or video, depending on which
        /// query built it.
        /// </summary>
        public int newItems;
    }

    /// <summary>
    /// The managed items side of the capture core: its items and the running streaming processes.
    /// </summary>
    internal class CaptureCoreManaged : ICaptureCoreManaged
    {
        private readonly List<CaptureCoreTormeraItem> items = new List<CaptureCoreTormeraItem>();

        public List<StreamingProcessInfo> StreamingProcesses { get; } = new List<StreamingProcessInfo>();

        public FeatureStates featureStates = new FeatureStates();

        public CaptureCoreTormeraItem GetItem(int id)
        {
            lock (items)
            {
                // Returns the first item whose MetaWebId matches, or null when none does.
                return items.FirstOrDefault(i => i.coreItem.MetaWebId == id);
            }
        }

        /// <summary>
        /// An item the user or auto-recording added; it counts as new.
        /// </summary>
        public void OnNewItem(CaptureCoreTormeraItem item)
        {
            item.IsNew = true;
            lock (items)
            {
                items.Add(item);
            }
        }

        /// <summary>
        /// An item the engine detected; it is listed but not new.
        /// </summary>
        public void OnNewDetectedItem(CaptureCoreTormeraItem item)
        {
            lock (items)
            {
                items.Add(item);
            }
        }

        public void RemoveItem(int id)
        {
            lock (items)
            {
                // Removes every item with that id, not only the first.
                items.RemoveAll(i => i.coreItem.MetaWebId == id);
            }
        }

        public void OnStreamingProcessCreated(StreamingProcessInfo info)
        {
            StreamingProcesses.Add(info);
        }

        public void OnStreamingProcessDestroyed(StreamingProcessInfo info)
        {
            // Matches by ProcessId, so a different info object for the same process still removes
            // the entry.
            StreamingProcesses.RemoveAll(p => p.ProcessId == info.ProcessId);
        }

        public ItemsStatesInfo GetAudioItemsStatesInfo()
        {
            return GetItemsStatesInfo(false);
        }

        public ItemsStatesInfo GetVideoItemsStatesInfo()
        {
            return GetItemsStatesInfo(true);
        }

        private ItemsStatesInfo GetItemsStatesInfo(bool isVideo)
        {
            lock (items)
            {
                // An item counts only if it is new and its kind matches. For example, two new
                // video items and one new audio item give newItems = 2 for video and 1 for audio.
                return new ItemsStatesInfo { newItems = items.Count(i => i.IsNew && i.coreItem.IsVideo == isVideo) };
            }
        }
    }
}
