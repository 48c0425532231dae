/*
 * Exercises the capture core through CaptureCoreNative. xUnit creates a new instance of this class
 * for each test, so each test gets its own core from NewCaptureCore, and Dispose deletes that core
 * afterwards. At reaches fields of the native object by byte offset, and the GC roots at those
 * offsets give access to the managed parts, which the assertions read or replace. The
 * MetaWebExEngine types are the engine the core loads, so Engine and Tagging show the state that
 * the core's calls leave behind. DialogAPI.Instance is one static object shared by every test, so
 * the tests compare against its earlier counts and put its answer back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using BelsaTra.Utils;
using CaptureCore;
using Dialog_API;
using ManagedInterfaces;
using MetaWebEx;
using MetaWebExEngine;
using Microsoft.Win32;
using Xunit;
using States = IPostProcessingQueue.CJob.eStates;

// The 64-bit layout of SetListener (+244) and ConstructDefaultPlaybackDevice (+8) overlaps the next
// root, so neither is run here.
public unsafe class CaptureCoreTests : IDisposable
{
    /// <summary>
    /// Runs once per test, because xUnit builds a fresh instance for each test. A test may
    /// therefore change bytes of this core freely without affecting any other test.
    /// </summary>
    readonly CCaptureCore* core = CaptureCoreNative.NewCaptureCore();

    public void Dispose() => CaptureCoreNative.DeleteCaptureCore(core);

    /// <summary>
    /// Gives the address that lies offset bytes into the core. The offsets used below are the
    /// core's field positions, for example 12 for the subsystem mediator root, 420 for the items
    /// root and 440 for the config root.
    /// </summary>
    byte* At(int offset) => (byte*)core + offset;
    /// <summary>
    /// Gives the target of the mediator root at offset 12, cast to SubsystemMediator. Once a test
    /// has assigned a FeaturelessMediator there, this cast throws, so such tests stop using Engine
    /// and Tagging after the swap.
    /// </summary>
    SubsystemMediator Engine => (SubsystemMediator)CaptureCoreNative.SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)At(12));
    Feature Tagging => (Feature)Engine.StreamRecorderWithTaggingFeature;
    CaptureCoreManaged Items => CaptureCoreNative.ItemsRootTarget((ItemsGcRoot*)At(420));

    /// <summary>
    /// The id goes into coreItem.MetaWebId, which is the number the core later passes to the
    /// engine's StartItem. For example, ids 1, 2 and 3 become the StartedItems list that the
    /// StartTormeraItem test checks.
    /// </summary>
    static CaptureCoreTormeraItem Item(int id, CaptureCoreCategory category, bool isVideo = false)
    {
        var item = new CaptureCoreTormeraItem { Category = category };
        item.coreItem.MetaWebId = id;
        item.coreItem.IsVideo = isVideo;
        return item;
    }

    /// <summary>
    /// Allows every feature and limits none. It records each size-limit query as "feature silent"
    /// and answers 10, so a test can check exactly which queries the core made.
    /// </summary>
    class Validator : IFeaturesValidator
    {
        public List<string> Calls = new List<string>();
        public int getFeatureSizeLimit(EnumTormeraFeatures feature, bool silent) { Calls.Add(feature + " " + silent); return 10; }
        public bool isFeatureAllowed(EnumTormeraFeatures feature, bool showLicenseDlg) => true;
        public bool isFeatureVisible(EnumTormeraFeatures feature) => true;
        public bool isFeatureLimited(EnumTormeraFeatures feature) => false;
        public void incrementDemoCounter(EnumTormeraFeatures feature, int value, bool showLicenseDlg) { }
        public int getFeatureTimeLimit(EnumTormeraFeatures feature, bool silent) => 0;
        public void showFeatureTimeLimit(List<EnumTormeraFeatures> featuresList) { }
        public void onLimitExceeded(EnumTormeraFeatures feature) { }
        public void onLimitedMedia(List<EnumTormeraFeatures> featuresList) { }
    }

    /// <summary>
    /// Has no members. The test checks only that the core keeps this very object in its
    /// post-processing root.
    /// </summary>
    class PostProcessingQueue : PostProcessing.IPostProcessing { }

    /// <summary>
    /// Counts FinalizeCO calls. IsCOInProgress reports true only until the first finalize.
    /// </summary>
    class COMediator : ICOMediatorManaged
    {
        public int Finalized;
        public bool FinalizeCO() { Finalized++; return true; }
        public void SetInitiator(ICOInitiatorManaged initiator) { }
        public void SetDisturber(ICODisturberManaged disturber) { }
        public bool InitiateCO(CriticalOperationType coType) => true;
        public bool AllowDisturbingCO(bool silent) => true;
        public bool IsCOInProgress() => Finalized == 0;
        public void RegisterDisturber() { }
        public void UnregisterDisturber() { }
    }

    /// <summary>
    /// Reports no features, no site data and no domain recognizer, and refuses every item. Tests
    /// assign it to check that the core's calls still work when the engine offers no feature.
    /// </summary>
    class FeaturelessMediator : ISubsystemMediator
    {
        public IFeature StreamRecorderWithTaggingFeature => null;
        public IFeature StreamRecorderContinuousFeature => null;
        public IFeature InternetVideoFeature => null;
        public IFeature InternetAudioFeature => null;
        public SiteMetadata SiteMetadata => null;
        public IDomainRecognizer DomainRecognizer => null;
        public bool StartItem(int metaWebId) => false;
        public void DownloadAudioLink(AudioLinkParams linkParams) { }
        public void ClearCache() { }
    }

    [Fact]
    public void AllocateMemoryAlignsLargeBlocksAndRefusesBadSizes()
    {
        Assert.True(CaptureCoreNative.AllocateMemory(0u, 8u, true) == null);
        // 536870912 * 8 = 4294967296, which is one more than uint.MaxValue, so the size cannot be
        // formed in 32 bits and the call must throw.
        Assert.Throws<OverflowException>(() => { CaptureCoreNative.AllocateMemory(536870912u, 8u, false); });
        // Here the product 1 * (uint.MaxValue - 10) = 4294967285 does fit in 32 bits, yet the call
        // must still throw.
        Assert.Throws<OverflowException>(() => { CaptureCoreNative.AllocateMemory(1u, uint.MaxValue - 10u, true); });
        // A 2 * 4096 = 8192-byte request comes back aligned to 32 bytes. The block that was really
        // allocated is stored in the pointer slot just below the returned address.
        void* aligned = CaptureCoreNative.AllocateMemory(2u, 4096u, true);
        void* block = ((void**)aligned)[-1];
        Assert.Equal(0ul, (ulong)aligned % 32);
        // The gap is the 4-byte pointer slot plus 0 to 31 bytes of padding to reach the 32-byte
        // boundary, so it lies between 4 and 35 bytes.
        Assert.InRange((ulong)aligned - (ulong)block, 4ul, 35ul);
        // The stored block is freed, not the aligned address, because the aligned address was not
        // returned by the allocator.
        CaptureCoreNative.@delete(block);
    }

    [Fact]
    public void ConstructionLoadsTheEngineAndCreatesTheManagedParts()
    {
        Assert.NotNull(Engine);
        Assert.NotNull(CaptureCoreNative.FeatureLimitsRootTarget((FeatureLimitsGcRoot*)At(248)));
        Assert.NotNull(CaptureCoreNative.SessionFolderManagerRootTarget((SessionFolderManagerGcRoot*)At(236)));
        Assert.NotNull(Items);
        Assert.NotNull(CaptureCoreNative.ConfigRootTarget((ConfigGcRoot*)At(440)));
        Assert.NotNull(CaptureCoreNative.GetAdaptiveStreamingJoiner(core));
        Assert.NotNull(CaptureCoreNative.GetFingerprintService(core));
        Assert.NotNull(CaptureCoreNative.PlaybackDeviceProviderRootTarget((PlaybackDeviceProviderGcRoot*)At(408)));
        Assert.NotNull(CaptureCoreNative.DriverCheckerRootTarget((DriverCheckerGcRoot*)At(412)));
        Assert.NotNull(CaptureCoreNative.AsyncerRootTarget((AsyncerGcRoot*)At(416)));
        Assert.True(CaptureCoreNative.IsAnyFeatureEnabled(core));
        // The core's string at offset 444 is read through its character pointer and starts out
        // empty.
        Assert.Equal("", new string(CaptureCoreNative.GetString((ATL.CSimpleStringW*)At(444))));
    }

    /// <summary>
    /// Derives from MarshalByRefObject so that Run executes inside the other AppDomain, where the
    /// engine cannot be loaded. Only the result string travels back to the caller.
    /// </summary>
    public class EngineLessCore : MarshalByRefObject
    {
        public string Run()
        {
            CCaptureCore* core = CaptureCoreNative.NewCaptureCore();
            // Joins six answers in this order: the mediator root is null, the internet feature is
            // null, the volume level, IsRecording, the audio core is null, and the URL monitor is
            // null.
            string result = string.Join(",", CaptureCoreNative.SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)core + 12)) == null, CaptureCoreNative.GetInternetFeature(core, true) == null,
                CaptureCoreNative.GetVolumeLevel(core, true), CaptureCoreNative.IsRecording(core), CaptureCoreNative.GetAudioCore(core) == null, CaptureCoreNative.GetBrowsersUrlsMonitor(core) == null);
            CaptureCoreNative.DeleteCaptureCore(core);
            return result;
        }
    }

    [Fact]
    public void ConstructionWithoutTheEngineLeavesTheMediatorEmpty()
    {
        string dir = Path.Combine(Path.GetTempPath(), "noengine-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // Copies every DLL except the engine's file into a new folder. A domain whose application
        // base is that folder then cannot find the engine.
        foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll").Where(f => Path.GetFileName(f) != MetaWebExInterfaceLoader.EngineFileName))
            File.Copy(dll, Path.Combine(dir, Path.GetFileName(dll)));
        AppDomain domain = AppDomain.CreateDomain("no engine", null, new AppDomainSetup { ApplicationBase = dir });
        try
        {
            var probe = (EngineLessCore)domain.CreateInstanceAndUnwrap(typeof(EngineLessCore).Assembly.FullName, typeof(EngineLessCore).FullName);
            // Even without an engine the core reports a volume level of 50 and says it is not
            // recording, while every engine object it is asked for comes back null.
            Assert.Equal("True,True,50,False,True,True", probe.Run());
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }

    [Fact]
    public void InitializeCaptureCoreHandsTheValidatorToTheFeatureLimits()
    {
        var validator = new Validator();
        var queue = new PostProcessingQueue();
        // The manager pointer 0x1234 is never dereferenced by this test. It only serves as a
        // marker that is read back from offset 24.
        CaptureCoreNative.InitializeCaptureCore(core, validator, null, queue, (ITormeraManager*)0x1234);
        Assert.Same(validator, CaptureCoreNative.FeaturesValidatorRootTarget((FeaturesValidatorGcRoot*)At(428)));
        Assert.Same(queue, CaptureCoreNative.PostProcessingRootTarget((PostProcessingGcRoot*)At(424)));
        Assert.Equal(0x1234L, (long)*(ITormeraManager**)At(24));
        // A Music item leads to exactly one size-limit query, for the on-demand audio recording
        // limit and with silent set to false.
        CaptureCoreNative.ShowRecordingLimitHint(core, Item(1, CaptureCoreCategory.CaptureCoreCategory_Music));
        Assert.Equal(new[] { "TormeraFeature_OndemandAudiosAddRecordingLimit False" }, validator.Calls);
    }

    [Fact]
    public void StopFeatureStopsTheVideoFeatureAndResetsTheSession()
    {
        var video = (Feature)Engine.InternetVideoFeature;
        video.Start();
        video.IsMuted = true;
        video.VolumeLevel = 80;
        *At(449) = 1;
        // With true, the call stops the internet video feature. It also puts that feature's mute
        // back to false and its volume back to 50, and empties the session folder path.
        CaptureCoreNative.StopFeature(core, true);
        Assert.False(video.IsStarted());
        Assert.False(video.IsMuted);
        Assert.Equal(50, video.VolumeLevel);
        Assert.Equal(0, *At(449));
        Assert.Equal("", CaptureCoreNative.SessionFolderManagerRootTarget((SessionFolderManagerGcRoot*)At(236)).SessionPath);
    }

    [Fact]
    public void EssentialModeIsFinalizedOnceThroughTheCOMediator()
    {
        var mediator = new COMediator();
        CaptureCoreNative.SetCOMediatorManaged(core, mediator);
        *At(288) = 1;
        // The second call must not reach FinalizeCO again. After the first call, byte 288 is 0 and
        // the mediator's IsCOInProgress reports false.
        CaptureCoreNative.FinalizeCapCoEssentialMode(core);
        CaptureCoreNative.FinalizeCapCoEssentialMode(core);
        Assert.Equal(1, mediator.Finalized);
        Assert.Equal(0, *At(288));
    }

    [Fact]
    public void MuteAndVolumeGoToTheFeatureOrToTheGlobalSetting()
    {
        // With three arguments, the first bool picks the feature and the second is the value.
        // Muting the false side leaves the true side unmuted, as the next two asserts show.
        CaptureCoreNative.SetMuted(core, false, true);
        CaptureCoreNative.SetVolumeLevel(core, true, 30);
        Assert.True(CaptureCoreNative.IsMuted(core, false));
        Assert.False(CaptureCoreNative.IsMuted(core, true));
        Assert.Equal(30, CaptureCoreNative.GetVolumeLevel(core, true));
        // The two-argument overloads act on the tagging recorder: its IsMuted and VolumeLevel
        // follow the core's setting.
        CaptureCoreNative.SetMuted(core, true);
        CaptureCoreNative.SetVolumeLevel(core, 70);
        Assert.True(CaptureCoreNative.IsMuted(core) && Tagging.IsMuted);
        Assert.Equal(70, CaptureCoreNative.GetVolumeLevel(core));
        Assert.Equal(70, Tagging.VolumeLevel);
        CaptureCoreNative.SetMuted(core, false);
        CaptureCoreNative.SetVolumeLevel(core, 50);
        // With a mediator that has no features, mute still round-trips through the core alone.
        CaptureCoreNative.AssignSubsystemMediatorRoot((SubsystemMediatorGcRoot*)At(12), new FeaturelessMediator());
        CaptureCoreNative.SetMuted(core, true);
        Assert.True(CaptureCoreNative.IsMuted(core));
        CaptureCoreNative.SetMuted(core, false);
    }

    [Fact]
    public void StreamRecorderSettingsAndStateComeFromTheTaggingRecorder()
    {
        var speed = new MetaWebEx.RecordingSpeed();
        CaptureCoreNative.SetHighSpeedHooking(core, true);
        CaptureCoreNative.SetOptimizedForAudiobooks(core, true);
        CaptureCoreNative.SetStudioQualityRecording(core, true);
        // The speed object is handed over by reference, since the same instance is read back.
        CaptureCoreNative.SetCurrentRecordingSpeed(core, speed);
        Assert.True(CaptureCoreNative.IsHighSpeedHooking(core) && CaptureCoreNative.IsOptimizedForAudiobooks(core) && CaptureCoreNative.IsStudioQualityRecording(core));
        Assert.Same(speed, CaptureCoreNative.GetCurrentRecordingSpeed(core));
        Assert.False(CaptureCoreNative.IsRecording(core));
        // The core's recording and hooking answers follow the tagging recorder's started state.
        // The process id 5 makes no difference with this engine's Feature.
        Tagging.Start();
        Assert.True(CaptureCoreNative.IsRecording(core, 5) && CaptureCoreNative.IsHooking(core));
        // Subtitle capture reaches the video hook of the internet video feature, not the tagging
        // recorder.
        CaptureCoreNative.CaptureSubtitles(core, true);
        Assert.True(((VideoHook)Engine.InternetVideoFeature.GetHookEngine().GetVideoHook()).IsCapturingSubtitles);
        // With the mediator root cleared, CaptureSubtitles must return without an engine to call.
        CaptureCoreNative.AssignSubsystemMediatorRoot((SubsystemMediatorGcRoot*)At(12), null);
        CaptureCoreNative.CaptureSubtitles(core, false);
        CaptureCoreNative.ConfigRootTarget((ConfigGcRoot*)At(440)).ActiveTagPollingBroken = true;
        Assert.True(CaptureCoreNative.IsActiveTagPollingBroken(core));
    }

    [Fact]
    public void SessionTagsReachTheRecorderAndResetSessionClearsThem()
    {
        // Each int is one 4-byte CStringW slot. ConstructString pins a character array for each
        // slot, and the loop at the end frees those handles again.
        int* s = stackalloc int[6];
        string[] texts = { "Artist", "Album", "Rock", "Episode", "Series", "Net" };
        for (int i = 0; i < 6; i++) CaptureCoreNative.ConstructString((ATL.CStringW*)(s + i), texts[i]);
        // The arguments are artist, album, year 2015, genre, track number 3, and track
        // auto-increment.
        CaptureCoreNative.SetSessionTags(core, (ATL.CStringW*)s, (ATL.CStringW*)(s + 1), 2015, (ATL.CStringW*)(s + 2), 3, true);
        CaptureCoreNative.SetSessionTagsActive(core, true);
        SessionTags tags = Tagging.SessionTags;
        Assert.Equal("Artist Album 2015 Rock 3 True", string.Join(" ", tags.Artist, tags.Album, tags.Year, tags.Genre, tags.TrackNumber, tags.AutoIncrementTrackNumber));
        Assert.True(Tagging.SessionTagsActive);
        // In the video tags the fifth string lands in Lyrics and the sixth in Source. Passing
        // Artist then Album therefore reads back as Source "Album" and Lyrics "Artist", with Year
        // 0.
        CaptureCoreNative.SetVideoSessionTags(core, (ATL.CStringW*)(s + 3), (ATL.CStringW*)(s + 4), 0, (ATL.CStringW*)(s + 5), (ATL.CStringW*)s, (ATL.CStringW*)(s + 1));
        TagsViewModel video = CaptureCoreNative.TagsRootTarget((TagsGcRoot*)At(560));
        Assert.Equal("Episode Series 0 Net Album Artist", string.Join(" ", video.Title, video.TvShow, video.Year, video.TvNetworkName, video.Source, video.Lyrics));
        *At(448) = 1;
        // ResetSession drops the video tags root, clears the flag byte at 448 and ends the
        // session.
        CaptureCoreNative.ResetSession(core);
        Assert.Null(CaptureCoreNative.TagsRootTarget((TagsGcRoot*)At(560)));
        Assert.Equal(0, *At(448));
        Assert.False(CaptureCoreNative.SessionFolderManagerRootTarget((SessionFolderManagerGcRoot*)At(236)).IsSessionActive);
        for (int i = 0; i < 6; i++) CaptureCoreNative.DestroyString((ATL.CStringW*)(s + i));
    }

    [Fact]
    public void StartTormeraItemFollowsCategoryAndDownloadState()
    {
        var download = Item(1, CaptureCoreCategory.Download);
        // A Download item is started through the engine and put into the queued state.
        Assert.True(CaptureCoreNative.StartTormeraItem(core, download));
        Assert.Equal(States.eQueued, download.GetDownloadingStatus());
        var rerecord = Item(2, CaptureCoreCategory.Rerecord);
        rerecord.coreItem.ElapsedSeconds = 40;
        // Rerecording starts the item again from zero, so 40 elapsed seconds become 0.
        Assert.True(CaptureCoreNative.StartTormeraItem(core, rerecord));
        Assert.Equal(0, rerecord.coreItem.ElapsedSeconds);
        Assert.True(CaptureCoreNative.StartTormeraItem(core, Item(3, CaptureCoreCategory.Record)));
        Assert.Equal(new[] { 1, 2, 3 }, Engine.StartedItems);
        // A Music item is refused and never reaches the engine.
        Assert.False(CaptureCoreNative.StartTormeraItem(core, Item(4, CaptureCoreCategory.CaptureCoreCategory_Music)));

        var downloaded = Item(5, CaptureCoreCategory.Download);
        downloaded.SetDownloadingStatus(States.eDownloaded);
        downloaded.DownloadedFilePath = Path.GetTempFileName();
        downloaded.ExportFilePath = downloaded.DownloadedFilePath + ".export";
        // An item already downloaded is exported from its downloaded file to ExportFilePath
        // instead of being started. That is why StartedItems still holds only 3 entries at the
        // end.
        Assert.True(CaptureCoreNative.StartTormeraItem(core, downloaded));
        Assert.True(File.Exists(downloaded.ExportFilePath));
        downloaded.DownloadedFilePath = "missing";
        Assert.False(CaptureCoreNative.StartTormeraItem(core, downloaded));
        Assert.Equal(3, Engine.StartedItems.Count);
    }

    [Fact]
    public void AutoRecordingFollowsTheItemAndTheCategorySettings()
    {
        // The user's own settings and keys stay: the test puts back what was there and deletes
        // only the keys and values that it created.
        string[] names = { "AutoRecordRadio", "AutoRecordVideo", "AutoRecordMusicAudio" };
        // Picks the outermost of the two keys that does not exist yet, or null if both exist.
        // Deleting that tree afterwards removes only keys this test created.
        string created = new[] { @"Software\Tormera", @"Software\Tormera\CaptureCore" }.FirstOrDefault(path =>
        {
            using (RegistryKey existing = Registry.CurrentUser.OpenSubKey(path)) return existing == null;
        });
        RegistryKey settings = Registry.CurrentUser.CreateSubKey(@"Software\Tormera\CaptureCore");
        // Keeps each existing value raw, without expanding environment names, together with its
        // kind, so the finally block can write back exactly what was there.
        var saved = names.Where(name => settings.GetValue(name) != null).ToDictionary(name => name,
            name => Tuple.Create(settings.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames), settings.GetValueKind(name)));
        try
        {
            settings.SetValue("AutoRecordRadio", 1);
            settings.SetValue("AutoRecordVideo", 1);
            settings.SetValue("AutoRecordMusicAudio", 0);
            Assert.True(CaptureCoreNative.IsCategoryAutoRecordable(core, CaptureCoreCategory.CaptureCoreCategory_Radio, false));
            Assert.True(CaptureCoreNative.IsCategoryAutoRecordable(core, CaptureCoreCategory.CaptureCoreCategory_Podcast, false));
            // The third argument true lets Music pass even though AutoRecordMusicAudio is 0; with
            // false it does not.
            Assert.True(CaptureCoreNative.IsCategoryAutoRecordable(core, CaptureCoreCategory.CaptureCoreCategory_Music, true));
            Assert.False(CaptureCoreNative.IsCategoryAutoRecordable(core, CaptureCoreCategory.CaptureCoreCategory_Music, false));
            Assert.False(CaptureCoreNative.IsCategoryAutoRecordable(core, CaptureCoreCategory.Download, true));
            var music = Item(1, CaptureCoreCategory.CaptureCoreCategory_Music);
            // For an item, the engine's IsAutoRecordable attribute decides the answer, not the
            // category settings alone.
            Assert.False(CaptureCoreNative.IsAutoRecordable(core, music));
            music.mweItem.Attribs.IsAutoRecordable = true;
            Assert.True(CaptureCoreNative.IsAutoRecordable(core, music));
            settings.DeleteValue("AutoRecordRadio");
            // Once the value is deleted, Radio is no longer auto-recordable, so a missing setting
            // counts as off.
            Assert.False(CaptureCoreNative.IsCategoryAutoRecordable(core, CaptureCoreCategory.CaptureCoreCategory_Radio, false));
        }
        finally
        {
            foreach (string name in names)
            {
                if (saved.TryGetValue(name, out var value)) settings.SetValue(name, value.Item1, value.Item2);
                else settings.DeleteValue(name, false);
            }
            settings.Dispose();
            if (created != null) Registry.CurrentUser.DeleteSubKeyTree(created);
        }
    }

    [Fact]
    public void ShouldFinalizeDownloadOnSuccessOrOnACancelThatAsksForIt()
    {
        var item = Item(1, CaptureCoreCategory.Download);
        Assert.True(CaptureCoreNative.ShouldFinalizeDownload(core, EOperationResult.OperationResult_CompletedSuccessfully, item));
        // A cancel finalizes only if the item asks for it through FinalizeIt. Any other result,
        // such as 7, never finalizes.
        Assert.False(CaptureCoreNative.ShouldFinalizeDownload(core, EOperationResult.OperationResult_Canceled, item));
        item.FinalizeIt = true;
        Assert.True(CaptureCoreNative.ShouldFinalizeDownload(core, EOperationResult.OperationResult_Canceled, item));
        Assert.False(CaptureCoreNative.ShouldFinalizeDownload(core, (EOperationResult)7, item));
    }

    [Fact]
    public void IsDownloadCancelNeededUnlessTheItemIsEditedOrDescribed()
    {
        var item = Item(1, CaptureCoreCategory.Download);
        CaptureCoreNative.OnNewItem(core, item);
        // Id 2 was never added, and an unknown id still answers true. The known item 1 is exempted
        // once it has a user description or is in edit mode.
        Assert.True(CaptureCoreNative.IsDownloadCancelNeeded(core, 2));
        Assert.True(CaptureCoreNative.IsDownloadCancelNeeded(core, 1));
        item.coreItem.HasUserDescription = true;
        Assert.False(CaptureCoreNative.IsDownloadCancelNeeded(core, 1));
        item.coreItem.HasUserDescription = false;
        item.coreItem.IsEditMode = true;
        Assert.False(CaptureCoreNative.IsDownloadCancelNeeded(core, 1));
    }

    [Fact]
    public void IsUrlAvailableOnlyForAudioWithAUrl()
    {
        var item = Item(1, CaptureCoreCategory.Download);
        // Only an audio item with a download URL qualifies. Once the item is marked as video, the
        // same URL no longer counts.
        Assert.False(CaptureCoreNative.IsUrlAvailable(core, item));
        item.coreItem.DownloadUrl = "http://localhost/a.mp3";
        Assert.True(CaptureCoreNative.IsUrlAvailable(core, item));
        item.coreItem.IsVideo = true;
        Assert.False(CaptureCoreNative.IsUrlAvailable(core, item));
    }

    [Fact]
    public void SoftCastForAudioWhoseUrlNeedsResolvingWithoutAlternatives()
    {
        var item = Item(1, CaptureCoreCategory.Download);
        var mweItem = new MetaWebEx.Item { UrlNeedsResolving = true };
        // SoftCast succeeds only for audio whose URL needs resolving and which has no alternative
        // quality formats. On success it copies UrlNeedsResolving onto the core item.
        Assert.True(CaptureCoreNative.SoftCast(core, mweItem, item));
        Assert.True(item.coreItem.UrlNeedsResolving);
        mweItem.AlternativeQualityFormatList.Add(new AlternativeQualityFormat());
        Assert.False(CaptureCoreNative.SoftCast(core, mweItem, item));
        Assert.False(CaptureCoreNative.SoftCast(core, new MetaWebEx.Item { IsVideo = true, UrlNeedsResolving = true }, item));
    }

    [Fact]
    public void NewItemsAndProgressReportsCountForEnabledFeatures()
    {
        var audio = Item(1, CaptureCoreCategory.Record);
        // A detected video item does not count as new, while an audio item added through OnNewItem
        // does.
        CaptureCoreNative.OnNewDetectedItem(core, Item(2, CaptureCoreCategory.Record, true));
        Assert.False(CaptureCoreNative.IsAnyItemNew(core));
        CaptureCoreNative.OnNewItem(core, audio);
        // The progress report for id 1 sets that item's elapsed seconds to 42.
        CaptureCoreNative.OnProgressTimeReport(core, 1, 42);
        Assert.Equal(42, audio.coreItem.ElapsedSeconds);
        Assert.True(CaptureCoreNative.IsAnyItemNew(core));
        *At(328) = 0;
        Assert.False(CaptureCoreNative.IsAnyItemNew(core));
    }

    [Fact]
    public void StreamingProcessNoticesReachTheItemsSide()
    {
        var info = new IMetaWebExListener.StreamingProcessInfo { ProcessId = 7, MainProcessName = "chrome.exe" };
        // Created and destroyed notices add and remove entries in the items side's
        // StreamingProcesses list.
        CaptureCoreNative.OnStreamingProcessCreated(core, info);
        Assert.Equal("7 chrome.exe", string.Join(" ", Items.StreamingProcesses.Select(p => p.ProcessId + " " + p.MainProcessName)));
        CaptureCoreNative.OnStreamingProcessDestroyed(core, info);
        Assert.Empty(Items.StreamingProcesses);
    }

    [Fact]
    public void SiteDataComesFromTheEngine()
    {
        Assert.Same(Engine.SiteMetadata.VideoSiteHints, CaptureCoreNative.GetSiteHints(core, true));
        Assert.Same(Engine.SiteMetadata.AudioSiteHints, CaptureCoreNative.GetSiteHints(core, false));
        Assert.Same(Engine.SiteMetadata.WebLinks, CaptureCoreNative.GetMediaMarketUrls(core));
        Assert.Same(Engine.DomainRecognizer, CaptureCoreNative.GetDomainRecognizer(core));
        var hint = new SiteHint();
        Assert.Null(CaptureCoreNative.FindSiteHintBrowser(core, hint, "chrome.exe"));
        hint.Browsers.Add(new SiteHintBrowser { Id = "Firefox" });
        hint.Browsers.Add(new SiteHintBrowser { Id = "Chrome" });
        // The path "C:\Apps\CHROME.exe" finds the browser whose Id is "Chrome". So neither the
        // folder, the extension nor the letter case prevents a match, while "opera.exe" matches no
        // browser.
        Assert.Same(hint.Browsers[1], CaptureCoreNative.FindSiteHintBrowser(core, hint, "C:\\Apps\\CHROME.exe"));
        Assert.Null(CaptureCoreNative.FindSiteHintBrowser(core, hint, "opera.exe"));
    }

    [Fact]
    public void MonitorsRecorderResolutionManagerAndAudioCoreAreLoadedAnew()
    {
        Assert.IsType<BrowsersUrlsMonitor>(CaptureCoreNative.GetBrowsersUrlsMonitor(core));
        Assert.IsType<OpenedSourcesMonitor>(CaptureCoreNative.GetOpenedSourcesMonitor(core));
        Assert.IsType<UrlListRecorder>(CaptureCoreNative.GetUrlListRecorder(core));
        Assert.IsType<DisplayResolutionManager>(CaptureCoreNative.GetDisplayResolutionManager(core));
        Assert.IsType<AudioCore>(CaptureCoreNative.GetAudioCore(core));
        // Two calls give two different objects, so nothing is cached between calls.
        Assert.NotSame(CaptureCoreNative.GetAudioCore(core), CaptureCoreNative.GetAudioCore(core));
    }

    [Fact]
    public void ScreenCaptureStatesAndTheTimeLimitPrompt()
    {
        // These callbacks are passed the address 4 bytes into the core. They still change the
        // feature states of the same core's items root at offset 420.
        var inner = (CCaptureCore*)At(4);
        DialogAPI dialogs = DialogAPI.Instance;
        // Counts are taken relative to the current total because DialogAPI.Instance keeps the
        // prompts of earlier tests.
        int prompts = dialogs.ShownPrompts.Count;
        CaptureCoreNative.OnCaptureSuccessfullyFinished(inner);
        Assert.Equal(Capture.FeatureState.Succeeded, Items.featureStates.ScreenCaptureFeatureState);
        CaptureCoreNative.OnCaptureFinished(inner);
        Assert.Equal(Capture.FeatureState.Finished, Items.featureStates.ScreenCaptureFeatureState);
        // With false, the state becomes Disabled and no prompt is shown.
        CaptureCoreNative.DisableMiniPlayer2OnFinished(inner, false);
        Assert.Equal(Capture.FeatureState.Disabled, Items.featureStates.ScreenCaptureFeatureState);
        Assert.Equal(prompts, dialogs.ShownPrompts.Count);
        // With true, one prompt is shown. Buy-now is not taken, so the feature is not marked
        // unavailable.
        CaptureCoreNative.DisableMiniPlayer2OnFinished(inner, true);
        Assert.Equal(prompts + 1, dialogs.ShownPrompts.Count);
        Assert.DoesNotContain(EnumTormeraFeatures.ScreenCaptureTimeLimit, dialogs.UnavailableFeatures);
        dialogs.BuyNowTakenAnswer = true;
        CaptureCoreNative.DisableMiniPlayer2OnFinished(inner, true);
        // Puts the shared answer back so that later tests see buy-now as not taken.
        dialogs.BuyNowTakenAnswer = false;
        Assert.Contains(EnumTormeraFeatures.ScreenCaptureTimeLimit, dialogs.UnavailableFeatures);
        *At(449) = 1;
        CaptureCoreNative.DisableMiniPlayer2OnFinished(inner, true);
        // Across the call with the answer set and the call with byte 449 set, exactly one more
        // prompt is counted.
        Assert.Equal(prompts + 2, dialogs.ShownPrompts.Count);
    }

    [Fact]
    public void AsyncerPostsItsCallsToTheUIDispatcher()
    {
        var ready = new ManualResetEventSlim();
        // UIDispatcher.Dispatcher is read on the new thread before the test goes on, and
        // Dispatcher.Run then pumps that thread's queue, where the asyncer's posted calls are
        // expected to run.
        var ui = new Thread(() => { _ = UIDispatcher.Dispatcher; ready.Set(); Dispatcher.Run(); });
        ui.Start();
        ready.Wait();
        CaptureCoreAsyncer asyncer = CaptureCoreNative.AsyncerRootTarget((AsyncerGcRoot*)At(416));
        CaptureCoreNative.OnNewItem(core, Item(1, CaptureCoreCategory.Download));
        DialogAPI.Instance.BuyNowTakenAnswer = true;
        // A TV item at its limit, with buy-now taken, marks the on-demand video recording limit as
        // unavailable.
        asyncer.OnItemLimitReached(Item(2, CaptureCoreCategory.CaptureCoreCategory_TV));
        asyncer.RemoveDownload(1, 20u);
        // The removal runs on the UI thread, so the test waits up to 5 seconds for item 1 to
        // disappear.
        SpinWait.SpinUntil(() => Items.GetItem(1) == null, 5000);
        // The shutdown is queued at Send priority on the UI thread itself, so Dispatcher.Run
        // returns and Join can finish.
        UIDispatcher.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(UIDispatcher.Dispatcher.InvokeShutdown));
        DialogAPI.Instance.BuyNowTakenAnswer = false;
        ui.Join();
        Assert.Null(Items.GetItem(1));
        Assert.Contains(EnumTormeraFeatures.TormeraFeature_OndemandVideosAddRecordingLimit, DialogAPI.Instance.UnavailableFeatures);
    }

    [Fact]
    public void IsWindowIncludedLooksUpTheWindowList()
    {
        Assert.False(CaptureCoreNative.IsWindowIncluded(core, (HWND__*)0x10));
        // At offset 512 the core keeps a count followed by that many window handles. Here the
        // count is 2 and the handles are 0x20 and 0x10.
        int* list = (int*)At(512);
        list[0] = 2;
        list[1] = 0x20;
        list[2] = 0x10;
        Assert.True(CaptureCoreNative.IsWindowIncluded(core, (HWND__*)0x10));
        Assert.False(CaptureCoreNative.IsWindowIncluded(core, (HWND__*)0x30));
    }

    [Fact]
    public void TheJoinerJoinsThePartsOfTheItemItLastStarted()
    {
        IAdaptiveStreamingJoiner joiner = CaptureCoreNative.GetAdaptiveStreamingJoiner(core);
        var item = Item(1, CaptureCoreCategory.Record);
        // An item with no part files cannot be joined.
        Assert.False(joiner.startJoin(item));
        string dir = Path.Combine(Path.GetTempPath(), "join-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "a"), "video");
        File.WriteAllText(Path.Combine(dir, "b"), "audio");
        item.StreamPartFiles.AddRange(new[] { Path.Combine(dir, "a"), Path.Combine(dir, "b") });
        item.JoinedFilePath = Path.Combine(dir, "joined");
        Assert.True(joiner.startJoin(item));
        SpinWait.SpinUntil(joiner.isCurrentJoinReady, 5000);
        Assert.Equal(AdaptiveStreamingJoinResult.Succeeded, joiner.getCurrentJoinResult());
        Assert.Equal(100, joiner.getJoinProgress());
        // The parts are joined by concatenation in list order: "video" followed by "audio".
        Assert.Equal("videoaudio", File.ReadAllText(item.JoinedFilePath));

        item.StreamPartFiles.Add(Path.Combine(dir, "missing"));
        // A part file that does not exist still lets the join start, but the join ends as Failed.
        Assert.True(joiner.startJoin(item));
        SpinWait.SpinUntil(joiner.isCurrentJoinReady, 5000);
        Assert.Equal(AdaptiveStreamingJoinResult.Failed, joiner.getCurrentJoinResult());

        // 512L << 20 is 536870912 bytes, large enough that the join is still running when
        // stopCurrentJoin is called.
        using (var big = File.Create(Path.Combine(dir, "big"))) big.SetLength(512L << 20);
        item.StreamPartFiles.Clear();
        item.StreamPartFiles.Add(Path.Combine(dir, "big"));
        Assert.True(joiner.startJoin(item));
        joiner.stopCurrentJoin();
        Assert.Equal(AdaptiveStreamingJoinResult.Stopped, joiner.getCurrentJoinResult());
        // A stopped join leaves no joined file behind.
        Assert.False(File.Exists(item.JoinedFilePath));
        Directory.Delete(dir, true);
    }
}
