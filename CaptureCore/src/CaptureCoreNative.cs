/*
 * Works on a native capture-core object addressed as raw bytes, where each member reads or writes
 * a field at a fixed byte offset. Managed services live in root slots that hold a 32-bit GCHandle
 * value, handled by AllocRoot, AssignRoot and FreeRoot. NewCaptureCore allocates through
 * AllocateMemory, and ConstructCaptureCore zeroes the object, sets up its roots and fills most of
 * them. InitializeCaptureCore then adds outside services, and DeleteCaptureCore frees the roots in
 * reverse order. Mediator-backed calls check the root at offset 12 and fall back to a default when
 * it is empty. Global mute and volume, registry settings and browser checks are static and shared
 * by all objects.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32;

internal static partial class CaptureCoreNative
{
    /// <summary>
    /// Nothing to release for this type.
    /// </summary>
    internal static unsafe void Destruct(global::std.cd._Bxty* @this)
    {
    }

    internal static unsafe void Destruct(global::std.cb* @this)
    {
    }

    internal static unsafe void* AllocateMemory(
        uint _Count,
        uint _Sz,
        [MarshalAs(UnmanagedType.U1)] bool _Try_aligned_allocation)
    {
        // A zero count returns null without allocating, so callers must accept null for an empty
        // request.
        if (_Count == 0u)
        {
            return null;
        }
        // This checks that _Count * _Sz fits in a uint before multiplying. Example: with _Sz = 8
        // the limit is 536870911, so a _Count of 536870912 takes this branch.
        if (uint.MaxValue / _Sz < _Count)
        {
            ThrowBadArrayNewLength();
        }
        // The check above keeps this product within uint range. Example: 3 elements of 16 bytes
        // give 48 bytes, which is below 4096, so the request takes the plain path at the end.
        uint bytes = _Count * _Sz;
        // Aligned path for blocks of 4096 bytes or more. It pads by 35 bytes: 31 to round up to a
        // 32-byte boundary and 4 for the back-pointer to the raw block stored just below the
        // result.
        if (_Try_aligned_allocation && 4096u <= bytes)
        {
            // Example: a 4096-byte request makes @new allocate 4131 bytes.
            uint paddedBytes = bytes + 35u;
            // Adding 35 can wrap a uint near its maximum. A wrapped sum is no larger than the
            // original, which is how the wrap is caught here.
            if (paddedBytes <= bytes)
            {
                ThrowBadArrayNewLength();
            }
            void* block = @new(paddedBytes);
            if (block == null)
            {
                // Allocation failure on this path and on the plain path is reported through
                // _invalid_parameter_noinfo_noreturn rather than by a status value.
                _invalid_parameter_noinfo_noreturn();
            }
            // Clearing the low five bits takes off at most 31, so the result lies at least 4 bytes
            // past the block start. That leaves room for the back-pointer at index -1. Example:
            // block 0x1000 gives (0x1023 & ~31) = 0x1020, and the raw pointer is stored at 0x101C.
            void* aligned = (void*)(((ulong)block + 35u) & ~31UL);
            ((void**)aligned)[-1] = block;
            // The result lies at most 35 bytes past the block start, and the block is 35 bytes
            // longer than asked for. So at least the requested number of bytes always follows the
            // result.
            return aligned;
        }
        // Small requests, and those that did not ask for alignment, get no padding and no
        // back-pointer.
        void* memory = @new(bytes);
        if (memory == null)
        {
            _invalid_parameter_noinfo_noreturn();
        }
        return memory;
    }

    /// <summary>
    /// A zero first word means no count is held, so there is nothing to release.
    /// </summary>
    internal static unsafe void ReleaseSharedCount(global::boost.detail.shared_count* @this)
    {
        if (*(int*)@this != 0)
        {
            ReleaseCountedBase(*(int*)@this);
        }
    }

    /// <summary>
    /// The root slot at offset 12 must already hold a handle from AllocRoot, because AssignRoot
    /// only retargets one. The manager is stored at offset 8 as a plain pointer.
    /// </summary>
    internal static unsafe void ConstructDefaultPlaybackDevice(
        global::CTormeraSystemDefaultPlaybackDevice* @this,
        global::ITormeraManager* pTormeraManager,
        global::MetaWebEx.IAudioCore audioCore)
    {
        *(global::ITormeraManager**)((byte*)@this + 8) = pTormeraManager;
        AssignRoot((global::AudioCoreGcRoot*)((byte*)@this + 12), audioCore);
    }

    /// <summary>
    /// The format string object is treated as the CStringW it begins with, so destroying it means
    /// destroying that string.
    /// </summary>
    internal static unsafe void DestroyFormatString(global::CFormatString* @this)
    {
        DestroyString((global::ATL.CStringW*)@this);
    }

    /// <summary>
    /// Returns the object the handle points to. This is null while AssignRoot has not yet set a
    /// target, since AllocRoot creates the handle with a null target.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::MetaWebEx.IAudioCore GetRootTarget(global::AudioCoreGcRoot* root)
    {
        // The int slot holds a GCHandle as a 32-bit value. It must come from AllocRoot and must
        // not have been freed.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (global::MetaWebEx.IAudioCore)handle.Target;
    }

    /// <summary>
    /// Reads the slot the same way as GetRootTarget and returns the same object.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::MetaWebEx.IAudioCore ToRootTarget(global::AudioCoreGcRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (global::MetaWebEx.IAudioCore)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe global::AudioCoreGcRoot* AssignRoot(global::AudioCoreGcRoot* root, global::MetaWebEx.IAudioCore target)
    {
        // This only retargets an existing handle. The slot must already hold a handle from
        // AllocRoot.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        // Setting Target keeps the handle's identity, so the int already in the slot stays valid
        // after retargeting.
        handle.Target = target;
        return root;
    }

    /// <summary>
    /// Once this has run the slot holds 0, and GCHandle.FromIntPtr throws on a zero value. So no
    /// other root function may be used on the slot until AllocRoot fills it again.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeRoot(global::AudioCoreGcRoot* root)
    {
        // The slot is zeroed after freeing so the stale handle value is not reused.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Each slot must go through FreeRoot before AllocRoot is called on it again, because the old
    /// value in the slot is overwritten without being freed.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe global::AudioCoreGcRoot* AllocRoot(global::AudioCoreGcRoot* root)
    {
        // The handle starts with a null target. AssignRoot sets the object later. ToInt32 assumes
        // handles fit in 32 bits.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)root = handle.ToInt32();
        return root;
    }

    /// <summary>
    /// Always returns 0 and does no work.
    /// </summary>
    internal static int _AfxInitManaged()
    {
        return 0;
    }

    internal static unsafe void ConstructPlaybackDeviceEnabler(
        global::CTormeraSystemPlaybackDeviceEnabler* @this,
        global::MetaWebEx.IAudioCore audioCore)
    {
        // Same pattern as the default playback device, except that the audio core root sits at
        // offset 4 of this object.
        AssignRoot((global::AudioCoreGcRoot*)((byte*)@this + 4), audioCore);
    }

    internal static unsafe void Destruct(global::std.bz._Bxty* @this)
    {
    }

    internal static unsafe void Destruct(global::std.bn* @this)
    {
    }

    /// <summary>
    /// Expects ConstructCaptureCore to have run first. That call sets up the roots at 424, 428 and
    /// 432, and it puts the FeatureLimits object at 248 whose Init is called last. A null
    /// featuresValidator reaches Init as null.
    /// </summary>
    internal static unsafe void InitializeCaptureCore(
        global::CCaptureCore* @this,
        global::ManagedInterfaces.IFeaturesValidator featuresValidator,
        global::ManagedInterfaces.ILicenseManager licenseManager,
        global::PostProcessing.IPostProcessing postProcessingQueue,
        global::ITormeraManager* pTormeraManager)
    {
        // The validator is stored at 428 before the last step, because Init reads it back from the
        // same slot.
        AssignFeaturesValidatorRoot((FeaturesValidatorGcRoot*)((byte*)@this + 428), featuresValidator);
        AssignLicenseManagerRoot((LicenseManagerGcRoot*)((byte*)@this + 432), licenseManager);
        AssignPostProcessingRoot((PostProcessingGcRoot*)((byte*)@this + 424), postProcessingQueue);
        *(global::ITormeraManager**)((byte*)@this + 24) = pTormeraManager;
        FeatureLimitsRootTarget((FeatureLimitsGcRoot*)((byte*)@this + 248)).Init(FeaturesValidatorRootTarget((FeaturesValidatorGcRoot*)((byte*)@this + 428)));
    }

    /// <summary>
    /// The shared_count sits 4 bytes into this pointer-plus-count pair.
    /// </summary>
    internal static unsafe void ReleaseSharedCount(global::boost.co* @this)
    {
        ReleaseSharedCount((global::boost.detail.shared_count*)((byte*)@this + 4));
    }

    internal static unsafe void ReleaseSharedCount(global::boost.eg* @this)
    {
        // Same layout as the co pair, with the count 4 bytes in.
        ReleaseSharedCount((global::boost.detail.shared_count*)((byte*)@this + 4));
    }

    /// <summary>
    /// The listener pointer is stored at offset 244 as is. A later call replaces it, and passing
    /// null clears it.
    /// </summary>
    internal static unsafe void SetListener(
        global::CCaptureCore* @this,
        global::ICaptureCoreListener* pListener)
    {
        *(global::ICaptureCoreListener**)((byte*)@this + 244) = pListener;
    }

    internal static unsafe void StopFeature(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool isVideo)
    {
        // With no core object present, this returns before the finalize steps too.
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return;
        }
        // GetInternetFeature can give null. In that case only the finalize and reset steps below
        // run.
        global::MetaWebEx.IFeature feature = GetInternetFeature(@this, isVideo);
        if (feature != null && feature.IsStarted())
        {
            feature.Stop();
            if (isVideo)
            {
                // For video, the mute and volume kept at 330 and 332 are pushed to the feature
                // first. The stored values are then reset to unmuted and 50. Reversing these steps
                // would lose the kept values.
                feature.IsMuted = *((byte*)@this + 330) != 0;
                *((byte*)@this + 330) = 0;
                // Example: a kept mute of 1 and a kept volume of 80 become IsMuted true and
                // VolumeLevel 80 on the feature, and the kept values then become 0 and 50.
                feature.VolumeLevel = *(int*)((byte*)@this + 332);
                *(int*)((byte*)@this + 332) = 50;
            }
        }
        // Essential mode is finalized, and the session is reset, whenever the core exists, even if
        // the feature was not started.
        FinalizeCapCoEssentialMode(@this);
        ResetSession(@this);
    }

    /// <summary>
    /// Unlike the overload without isVideo, this does not check the mediator root itself. It also
    /// keeps no copy of the value, so with no feature the mute is simply dropped.
    /// </summary>
    internal static unsafe void SetMuted(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool isVideo,
        [MarshalAs(UnmanagedType.U1)] bool value)
    {
        global::MetaWebEx.IFeature feature = GetInternetFeature(@this, isVideo);
        if (feature != null)
        {
            feature.IsMuted = value;
        }
    }

    /// <summary>
    /// With no feature this reports unmuted, even after an earlier SetMuted call, because that call
    /// stores nothing when the feature is missing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMuted(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool isVideo)
    {
        global::MetaWebEx.IFeature feature = GetInternetFeature(@this, isVideo);
        if (feature != null)
        {
            return feature.IsMuted;
        }
        return false;
    }

    /// <summary>
    /// As with SetMuted, the value is discarded when no feature exists; nothing is kept for later.
    /// </summary>
    internal static unsafe void SetVolumeLevel(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool isVideo,
        int value)
    {
        global::MetaWebEx.IFeature feature = GetInternetFeature(@this, isVideo);
        if (feature != null)
        {
            feature.VolumeLevel = value;
        }
    }

    internal static unsafe int GetVolumeLevel(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool isVideo)
    {
        global::MetaWebEx.IFeature feature = GetInternetFeature(@this, isVideo);
        if (feature != null)
        {
            return feature.VolumeLevel;
        }
        // 50 is the value reported when no feature exists. It matches the reset value in
        // StopFeature.
        return 50;
    }

    /// <summary>
    /// Each mediator-backed member from here on returns null, false, 0 or nothing before touching
    /// the mediator when its root at offset 12 is empty. Otherwise SiteMetadata is read from the
    /// mediator on every call.
    /// </summary>
    internal static unsafe global::MetaWebEx.SourcesByCategory GetMediaMarketUrls(
        global::CCaptureCore* @this)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return null;
        }
        return SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).SiteMetadata.WebLinks;
    }

    internal static unsafe global::MetaWebEx.SiteHints GetSiteHints(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool isVideo)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return null;
        }
        // isVideo picks VideoSiteHints; false picks AudioSiteHints. Both come from the same
        // SiteMetadata.
        if (isVideo)
        {
            return SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).SiteMetadata.VideoSiteHints;
        }
        return SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).SiteMetadata.AudioSiteHints;
    }

    internal static unsafe global::MetaWebEx.IDomainRecognizer GetDomainRecognizer(
        global::CCaptureCore* @this)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return null;
        }
        return SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).DomainRecognizer;
    }

    internal static unsafe global::MetaWebEx.IBrowsersUrlsMonitor GetBrowsersUrlsMonitor(
        global::CCaptureCore* @this)
    {
        global::MetaWebEx.IBrowsersUrlsMonitor monitor = null;
        // A new loader is made on every call. The result is null when the factory cannot be
        // loaded, so callers get a fresh monitor or null.
        MetaWebExInterfaceLoader loader = new MetaWebExInterfaceLoader();
        global::MetaWebEx.IBrowsersUrlsMonitorFactory factory = loader.LoadInterface<global::MetaWebEx.IBrowsersUrlsMonitorFactory>();
        if (factory != null)
        {
            monitor = factory.CreateBrowsersUrlsMonitor();
        }
        return monitor;
    }

    internal static unsafe global::MetaWebEx.IOpenedSourcesMonitor GetOpenedSourcesMonitor(
        global::CCaptureCore* @this)
    {
        global::MetaWebEx.IOpenedSourcesMonitor monitor = null;
        MetaWebExInterfaceLoader loader = new MetaWebExInterfaceLoader();
        // Built like the browsers monitor: a new loader and a factory that may be null give either
        // a new monitor per call or null.
        global::MetaWebEx.IOpenedSourcesMonitorFactory factory = loader.LoadInterface<global::MetaWebEx.IOpenedSourcesMonitorFactory>();
        if (factory != null)
        {
            monitor = factory.CreateOpenedSourcesMonitor();
        }
        return monitor;
    }

    internal static unsafe global::MetaWebEx.IUrlListRecorder GetUrlListRecorder(
        global::CCaptureCore* @this)
    {
        global::MetaWebEx.IUrlListRecorder recorder = null;
        MetaWebExInterfaceLoader loader = new MetaWebExInterfaceLoader();
        global::MetaWebEx.IUrlListRecorderFactory factory = loader.LoadInterface<global::MetaWebEx.IUrlListRecorderFactory>();
        if (factory != null)
        {
            recorder = factory.CreateUrlListRecorder();
        }
        return recorder;
    }

    internal static unsafe global::MetaWebEx.IDisplayResolutionManager GetDisplayResolutionManager(
        global::CCaptureCore* @this)
    {
        // @this is not used by the four factory getters here. Their result depends only on whether
        // the loader finds the factory.
        global::MetaWebEx.IDisplayResolutionManager manager = null;
        MetaWebExInterfaceLoader loader = new MetaWebExInterfaceLoader();
        global::MetaWebEx.IDisplayResolutionManagerFactory factory = loader.LoadInterface<global::MetaWebEx.IDisplayResolutionManagerFactory>();
        if (factory != null)
        {
            manager = factory.CreateDisplayResolutionManager();
        }
        return manager;
    }

    internal static unsafe global::INetSnifferUrlIgnoreList* GetNetSnifferUrlIgnoreList(
        global::CCaptureCore* @this)
    {
        // This returns an address inside the object, so it is only valid while the object lives.
        return (global::INetSnifferUrlIgnoreList*)((byte*)@this + 456);
    }

    /// <summary>
    /// Reached from StopFeature. When the flag at 288 is already 0, nothing runs at all, not even
    /// the mediator check.
    /// </summary>
    internal static unsafe void FinalizeCapCoEssentialMode(
        global::CCaptureCore* @this)
    {
        // The flag is cleared even when no mediator is set, so a second call does nothing.
        if (*((byte*)@this + 288) != 0)
        {
            if (MediatorRootValue((MediatorGcRoot*)((byte*)@this + 564)) != null)
            {
                MediatorRootTarget((MediatorGcRoot*)((byte*)@this + 564)).FinalizeCO();
            }
            *((byte*)@this + 288) = 0;
        }
    }

    /// <summary>
    /// Both overloads cast StreamRecorderWithTaggingFeature to IStreamRecorderFeature. An object of
    /// another type would make that cast throw InvalidCastException instead of returning 0.
    /// </summary>
    internal static unsafe double GetAvgVolumeLevel(
        global::CCaptureCore* @this)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return 0d;
        }
        return ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).GetAvgVolumeLevel();
    }

    internal static unsafe double GetAvgVolumeLevel(
        global::CCaptureCore* @this,
        int streamingProcessId)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return 0d;
        }
        // The process id is passed through unchanged to the feature's own overload.
        return ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).GetAvgVolumeLevel(streamingProcessId);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRecording(
        global::CCaptureCore* @this)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return false;
        }
        // As with the volume reads, a missing mediator root gives false, so the result cannot tell
        // "no engine" apart from "not recording".
        return ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).IsRecording();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRecording(
        global::CCaptureCore* @this,
        int streamingProcessId)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return false;
        }
        return ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).IsRecording(streamingProcessId);
    }

    internal static unsafe void SetMuted(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool value)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return;
        }
        // The global flag is set before the feature lookup. It therefore changes even when no
        // feature is found, but it does not change when the mediator root is empty.
        SetGloballyMuted(value);
        // The flag at 241 selects which feature takes the global mute, which is kept as well.
        global::MetaWebEx.IFeature feature = GetStreamRecorderFeature(@this, *((byte*)@this + 241) != 0);
        if (feature != null)
        {
            feature.IsMuted = value;
        }
    }

    /// <summary>
    /// Reads only the global flag. It reflects the last global SetMuted that passed the mediator
    /// check, not the feature's own state.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMuted(
        global::CCaptureCore* @this)
    {
        return IsGloballyMuted();
    }

    internal static unsafe void SetVolumeLevel(
        global::CCaptureCore* @this,
        int value)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return;
        }
        // The value goes to SetGlobalVolumeLevel first. It reaches the feature only if one exists.
        SetGlobalVolumeLevel(value);
        global::MetaWebEx.IFeature feature = GetStreamRecorderFeature(@this, *((byte*)@this + 241) != 0);
        if (feature != null)
        {
            feature.VolumeLevel = value;
        }
    }

    /// <summary>
    /// Example: SetVolumeLevel(70) with a mediator present makes this return 70 even when no
    /// feature took the value. Before any such call it returns the starting value of 50.
    /// </summary>
    internal static unsafe int GetVolumeLevel(
        global::CCaptureCore* @this)
    {
        return GetGlobalVolumeLevel();
    }

    /// <summary>
    /// This and the hooking, audiobook and studio-quality members below each read or write one
    /// property on the stream recorder feature. Getters give false and setters do nothing when the
    /// mediator root is empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHooking(
        global::CCaptureCore* @this)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return false;
        }
        return ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).IsHooking;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHighSpeedHooking(
        global::CCaptureCore* @this)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return false;
        }
        return ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).IsHighSpeedHooking;
    }

    internal static unsafe void SetHighSpeedHooking(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool value)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) != null)
        {
            ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).IsHighSpeedHooking = value;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOptimizedForAudiobooks(
        global::CCaptureCore* @this)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return false;
        }
        return ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).IsOptimizedForAudiobooks;
    }

    internal static unsafe void SetOptimizedForAudiobooks(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool value)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) != null)
        {
            ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).IsOptimizedForAudiobooks = value;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStudioQualityRecording(
        global::CCaptureCore* @this)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return false;
        }
        return ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).IsStudioQualityRecording;
    }

    internal static unsafe void SetStudioQualityRecording(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool value)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) != null)
        {
            ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).IsStudioQualityRecording = value;
        }
    }

    /// <summary>
    /// A null return here means the mediator root is empty. Callers cannot tell it apart from a
    /// feature that itself reports null.
    /// </summary>
    internal static unsafe global::MetaWebEx.RecordingSpeed GetCurrentRecordingSpeed(
        global::CCaptureCore* @this)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            return null;
        }
        return ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).CurrentRecordingSpeed;
    }

    internal static unsafe void SetCurrentRecordingSpeed(
        global::CCaptureCore* @this,
        global::MetaWebEx.RecordingSpeed value)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) != null)
        {
            ((global::MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StreamRecorderWithTaggingFeature).CurrentRecordingSpeed = value;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StartTormeraItem(
        global::CCaptureCore* @this,
        global::CaptureCore.CaptureCoreTormeraItem item)
    {
        // Example: a failed download is set to queued and then started through the mediator by its
        // MetaWebId. An already downloaded one goes to ExportDownloadedFile and never reaches the
        // mediator.
        switch (item.Category)
        {
            case CaptureCoreCategory.Download:
                // Not-started, failed and cancelled downloads are re-queued and started. Queued
                // ones are started again without a status change. Downloaded ones are only
                // exported. Any other state returns false.
                switch (item.GetDownloadingStatus())
                {
                    case IPostProcessingQueue.CJob.eStates.eNotStarted:
                    case IPostProcessingQueue.CJob.eStates.eFailed:
                    case IPostProcessingQueue.CJob.eStates.eCancelled:
                        item.SetDownloadingStatus(IPostProcessingQueue.CJob.eStates.eQueued);
                        // The status is set to queued even when the core is absent and the start
                        // returns false.
                        return SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) != null && SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StartItem(item.coreItem.MetaWebId);
                    case IPostProcessingQueue.CJob.eStates.eQueued:
                        return SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) != null && SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StartItem(item.coreItem.MetaWebId);
                    case IPostProcessingQueue.CJob.eStates.eDownloaded:
                        return item.ExportDownloadedFile();
                    default:
                        return false;
                }
            // Record items start directly, with no status check or change.
            case CaptureCoreCategory.Record:
                return SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) != null && SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StartItem(item.coreItem.MetaWebId);
            case CaptureCoreCategory.Rerecord:
                // A rerecord resets the item before starting it again.
                item.coreItem.Reset();
                return SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) != null && SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).StartItem(item.coreItem.MetaWebId);
            // Any other category returns false without touching the item.
            default:
                return false;
        }
    }

    internal static unsafe global::ManagedInterfaces.IAdaptiveStreamingJoiner GetAdaptiveStreamingJoiner(
        global::CCaptureCore* @this)
    {
        // Returns whatever object sits in the root at 436, which ConstructCaptureCore fills. There
        // is no null check here, unlike the mediator getters.
        return JoinerRootTarget((JoinerGcRoot*)((byte*)@this + 436));
    }

    internal static unsafe global::IHookEngine* GetHookEngine(
        global::CCaptureCore* @this)
    {
        // Like the ignore-list getter, this returns an address inside the object at offset 464,
        // valid only while the object lives.
        return (global::IHookEngine*)((byte*)@this + 464);
    }

    internal static unsafe global::CaptureCore.IFingerprintService GetFingerprintService(
        global::CCaptureCore* @this)
    {
        // Returns the fingerprint object set at offset 556 during construction.
        return FingerprintRootTarget((FingerprintGcRoot*)((byte*)@this + 556));
    }

    internal static unsafe void ReleaseSharedCount(global::boost.ei* @this)
    {
        ReleaseSharedCount((global::boost.detail.shared_count*)((byte*)@this + 4));
    }

    /// <summary>
    /// Same layout again, with the count 4 bytes past the start.
    /// </summary>
    internal static unsafe void ReleaseSharedCount(global::boost.ej* @this)
    {
        ReleaseSharedCount((global::boost.detail.shared_count*)((byte*)@this + 4));
    }

    internal static unsafe void DownloadAudioLink(
        global::CCaptureCore* @this,
        global::ATL.CStringW* url,
        global::System.Collections.Generic.List<global::MetaWebEx.AlternativeQualityFormat> alternativeQualityFormatList,
        global::MetaWebEx.Tags predefinedTags,
        global::ATL.CStringW* clipUID)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) == null)
        {
            // With no mediator root the download request is dropped silently.
            return;
        }
        global::MetaWebEx.AudioLinkParams linkParams = new global::MetaWebEx.AudioLinkParams();
        linkParams.Url = new string(GetString((global::ATL.CSimpleStringW*)url));
        // AddRange throws ArgumentNullException on a null list, so callers must pass a list, even
        // an empty one.
        linkParams.AlternativeQualityFormatList.AddRange(alternativeQualityFormatList);
        // The params keep their own default tags when none are given.
        if (predefinedTags != null)
        {
            linkParams.PredefinedTags = predefinedTags;
        }
        linkParams.TormeraClipUID = new string(GetString((global::ATL.CSimpleStringW*)clipUID));
        SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).DownloadAudioLink(linkParams);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsWindowIncluded(
        global::CCaptureCore* @this,
        global::HWND__* hwnd)
    {
        // Looks the window up in the handle list at offset 512; ContainsWindow describes its
        // layout.
        return ContainsWindow((CHWndList*)((byte*)@this + 512), hwnd);
    }

    internal static unsafe void ClearCache(
        global::CCaptureCore* @this)
    {
        if (SubsystemMediatorRootValue((SubsystemMediatorGcRoot*)((byte*)@this + 12)) != null)
        {
            SubsystemMediatorRootTarget((SubsystemMediatorGcRoot*)((byte*)@this + 12)).ClearCache();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsActiveTagPollingBroken(
        global::CCaptureCore* @this)
    {
        // Reads the flag from the config object put in the root at 440 during construction. The
        // result is false when that root is empty.
        if (ConfigRootValue((ConfigGcRoot*)((byte*)@this + 440)) != null)
        {
            return ConfigRootTarget((ConfigGcRoot*)((byte*)@this + 440)).ActiveTagPollingBroken;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SoftCast(
        global::CCaptureCore* @this,
        global::MetaWebEx.Item mweItem,
        global::CaptureCore.CaptureCoreTormeraItem item)
    {
        // The property is read through reflection. A missing property leaves a null PropertyInfo,
        // and both that and any exception from the read end in false.
        try
        {
            PropertyInfo property = mweItem.GetType().GetProperty("UrlNeedsResolving");
            // UrlNeedsResolving is stored on the core item before the check below, so it is kept
            // even when the method then returns false.
            item.coreItem.UrlNeedsResolving = (bool)property.GetValue(mweItem);
            // True only for an audio item whose URL still needs resolving and that has no
            // alternative formats.
            if (!mweItem.IsVideo && item.coreItem.UrlNeedsResolving && mweItem.AlternativeQualityFormatList.Count == 0)
            {
                return true;
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    internal static unsafe void OnNewDetectedItem(
        global::CCaptureCore* @this,
        global::CaptureCore.CaptureCoreTormeraItem item)
    {
        // Forwards to the managed item collection at offset 420 with no null check, so that root
        // must still hold the object set in ConstructCaptureCore.
        ItemsRootTarget((ItemsGcRoot*)((byte*)@this + 420)).OnNewDetectedItem(item);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUrlAvailable(
        global::CCaptureCore* @this,
        global::CaptureCore.CaptureCoreTormeraItem item)
    {
        // Video items never count as available, whatever their URL.
        return !string.IsNullOrEmpty(item.coreItem.DownloadUrl) && !item.coreItem.IsVideo;
    }

    internal static unsafe void OnProgressTimeReport(
        global::CCaptureCore* @this,
        int id,
        int elapsedSeconds)
    {
        global::CaptureCore.CaptureCoreTormeraItem item = ItemsRootTarget((ItemsGcRoot*)((byte*)@this + 420)).GetItem(id);
        // An unknown id is ignored here, whereas IsDownloadCancelNeeded treats the same case as a
        // request to cancel.
        if (item != null)
        {
            item.OnProgressTimeReport(elapsedSeconds);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDownloadCancelNeeded(
        global::CCaptureCore* @this,
        int id)
    {
        global::CaptureCore.CaptureCoreTormeraItem item = ItemsRootTarget((ItemsGcRoot*)((byte*)@this + 420)).GetItem(id);
        // An id with no known item asks for cancellation.
        if (item == null)
        {
            return true;
        }
        // Edit mode never cancels. Otherwise cancel only when the user has added no description.
        if (item.coreItem.IsEditMode)
        {
            return false;
        }
        // Example: a known item that is not in edit mode and has a user description gives false,
        // so the download goes on.
        return !item.coreItem.HasUserDescription;
    }

    internal static unsafe void OnStreamingProcessCreated(
        global::CCaptureCore* @this,
        global::MetaWebEx.IMetaWebExListener.StreamingProcessInfo processInfo)
    {
        // Both streaming-process callbacks carry only the process id and main process name over to
        // the CaptureCore type before forwarding.
        global::CaptureCore.StreamingProcessInfo info = ToStreamingProcessInfo(processInfo);
        ItemsRootTarget((ItemsGcRoot*)((byte*)@this + 420)).OnStreamingProcessCreated(info);
    }

    internal static unsafe void OnStreamingProcessDestroyed(
        global::CCaptureCore* @this,
        global::MetaWebEx.IMetaWebExListener.StreamingProcessInfo processInfo)
    {
        global::CaptureCore.StreamingProcessInfo info = ToStreamingProcessInfo(processInfo);
        ItemsRootTarget((ItemsGcRoot*)((byte*)@this + 420)).OnStreamingProcessDestroyed(info);
    }

    internal static unsafe void OnCaptureSuccessfullyFinished(
        global::CCaptureCore* @this)
    {
        // Here @this points 4 bytes into the object. Stepping back 4 reaches the start that the
        // 420 offset is measured from.
        if (ItemsRootTarget((ItemsGcRoot*)((byte*)@this - 4 + 420)).featureStates != null)
        {
            ItemsRootTarget((ItemsGcRoot*)((byte*)@this - 4 + 420)).featureStates.ScreenCaptureFeatureState = global::Capture.FeatureState.Succeeded;
        }
    }

    internal static unsafe void OnCaptureFinished(
        global::CCaptureCore* @this)
    {
        // Same -4 adjustment as in OnCaptureSuccessfullyFinished. With no featureStates nothing is
        // recorded.
        if (ItemsRootTarget((ItemsGcRoot*)((byte*)@this - 4 + 420)).featureStates != null)
        {
            ItemsRootTarget((ItemsGcRoot*)((byte*)@this - 4 + 420)).featureStates.ScreenCaptureFeatureState = global::Capture.FeatureState.Finished;
        }
    }

    internal static unsafe void DisableMiniPlayer2OnFinished(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool timeLimitReached)
    {
        if (ItemsRootTarget((ItemsGcRoot*)((byte*)@this - 4 + 420)).featureStates != null)
        {
            ItemsRootTarget((ItemsGcRoot*)((byte*)@this - 4 + 420)).featureStates.ScreenCaptureFeatureState = global::Capture.FeatureState.Disabled;
        }
        // The state is set to disabled in both cases. Only a reached time limit adds the feature
        // report.
        if (timeLimitReached)
        {
            // The same -4 adjustment gives the full object for the time-limit feature report.
            ShowPreBuyDialogForFeature((global::CCaptureCore*)((byte*)@this - 4), global::ManagedInterfaces.EnumTormeraFeatures.ScreenCaptureTimeLimit);
        }
    }

    internal static unsafe global::MetaWebEx.IAudioCore GetAudioCore(
        global::CCaptureCore* @this)
    {
        // The interface is loaded anew on each call, with no caching.
        MetaWebExInterfaceLoader loader = new MetaWebExInterfaceLoader();
        // Each call builds a new loader, so two calls may return different objects.
        return loader.LoadInterface<global::MetaWebEx.IAudioCore>();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAnyItemNew(
        global::CCaptureCore* @this)
    {
        int newAudioItems = 0;
        int newVideoItems = 0;
        // Items are only counted for enabled features, so new items of a disabled kind are
        // ignored.
        if (IsFeatureEnabled(@this, false))
        {
            newAudioItems = ItemsRootTarget((ItemsGcRoot*)((byte*)@this + 420)).GetAudioItemsStatesInfo().newItems;
        }
        if (IsFeatureEnabled(@this, true))
        {
            newVideoItems = ItemsRootTarget((ItemsGcRoot*)((byte*)@this + 420)).GetVideoItemsStatesInfo().newItems;
        }
        // Example: audio disabled with 3 new audio items and video enabled with 0 new items gives
        // false.
        return newAudioItems > 0 || newVideoItems > 0;
    }

    /// <summary>
    /// Does nothing, so calls have no effect.
    /// </summary>
    internal static unsafe void ApplyNewSettingsInEditMode(
        global::CCaptureCore* @this)
    {
    }

    internal static unsafe void SetCOMediatorManaged(
        global::CCaptureCore* @this,
        global::ManagedInterfaces.ICOMediatorManaged mediator)
    {
        // Sets the mediator that FinalizeCapCoEssentialMode calls. The root at 564 must already
        // have been set up by ConstructCaptureCore.
        AssignMediatorRoot((MediatorGcRoot*)((byte*)@this + 564), mediator);
    }

    internal static unsafe void OnNewItem(
        global::CCaptureCore* @this,
        global::CaptureCore.CaptureCoreTormeraItem item)
    {
        ItemsRootTarget((ItemsGcRoot*)((byte*)@this + 420)).OnNewItem(item);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFeatureEnabled(
        global::CCaptureCore* @this,
        [MarshalAs(UnmanagedType.U1)] bool isVideo)
    {
        if (isVideo)
        {
            // The enabled flags are single bytes: 328 for audio and 329 for video.
            return *((byte*)@this + 329) != 0;
        }
        return *((byte*)@this + 328) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAnyFeatureEnabled(
        global::CCaptureCore* @this)
    {
        return IsFeatureEnabled(@this, false) || IsFeatureEnabled(@this, true);
    }

    /// <summary>
    /// new CCaptureCore: lays out the object and constructs it.
    /// </summary>
    internal static unsafe global::CCaptureCore* NewCaptureCore()
    {
        // A count of 1 with the object's size takes the plain, unaligned path.
        // ConstructCaptureCore then clears every byte before use.
        global::CCaptureCore* @this = (global::CCaptureCore*)AllocateMemory(1u, (uint)sizeof(global::CCaptureCore), false);
        ConstructCaptureCore(@this);
        return @this;
    }

    /// <summary>
    /// delete: destructs the object and releases its memory.
    /// </summary>
    internal static unsafe void DeleteCaptureCore(
        global::CCaptureCore* @this)
    {
        // Destructs first, while the roots can still be read, and only then releases the memory.
        // Each NewCaptureCore result should end here exactly once.
        DestructCaptureCore(@this);
        @delete(@this);
    }

    internal static unsafe void ConstructCaptureCore(
        global::CCaptureCore* @this)
    {
        // Pointers, flags and kept values start cleared; both features start enabled and the kept
        // video volume starts at 50, the value StopFeature resets it to.
        for (int i = 0; i < sizeof(global::CCaptureCore); i++)
        {
            *((byte*)@this + i) = 0;
        }
        *((byte*)@this + 328) = 1;
        *((byte*)@this + 329) = 1;
        *(int*)((byte*)@this + 332) = 50;
        // Every root slot is set up here before any of the Assign calls below, which work on slots
        // already set up.
        InitSubsystemMediatorRoot((SubsystemMediatorGcRoot*)((byte*)@this + 12));
        InitSessionFolderManagerRoot((SessionFolderManagerGcRoot*)((byte*)@this + 236));
        InitFeatureLimitsRoot((FeatureLimitsGcRoot*)((byte*)@this + 248));
        InitPlaybackDeviceProviderRoot((PlaybackDeviceProviderGcRoot*)((byte*)@this + 408));
        InitDriverCheckerRoot((DriverCheckerGcRoot*)((byte*)@this + 412));
        InitAsyncerRoot((AsyncerGcRoot*)((byte*)@this + 416));
        InitItemsRoot((ItemsGcRoot*)((byte*)@this + 420));
        InitPostProcessingRoot((PostProcessingGcRoot*)((byte*)@this + 424));
        InitFeaturesValidatorRoot((FeaturesValidatorGcRoot*)((byte*)@this + 428));
        InitLicenseManagerRoot((LicenseManagerGcRoot*)((byte*)@this + 432));
        InitJoinerRoot((JoinerGcRoot*)((byte*)@this + 436));
        InitConfigRoot((ConfigGcRoot*)((byte*)@this + 440));
        ConstructString((global::ATL.CStringW*)((byte*)@this + 444), string.Empty);
        InitSiteHintRoot((SiteHintGcRoot*)((byte*)@this + 452));
        InitFingerprintRoot((FingerprintGcRoot*)((byte*)@this + 556));
        InitTagsRoot((TagsGcRoot*)((byte*)@this + 560));
        InitMediatorRoot((MediatorGcRoot*)((byte*)@this + 564));

        // Offsets 424, 428 and 432 are filled later by InitializeCaptureCore, and 564 by
        // SetCOMediatorManaged. Offsets 452 and 560 get no object here.
        AssignFeatureLimitsRoot((FeatureLimitsGcRoot*)((byte*)@this + 248), new global::CaptureCore.FeatureLimits());
        AssignSessionFolderManagerRoot((SessionFolderManagerGcRoot*)((byte*)@this + 236), new global::CaptureCore.SessionFolderManager());
        AssignItemsRoot((ItemsGcRoot*)((byte*)@this + 420), new global::CaptureCore.CaptureCoreManaged());
        AssignConfigRoot((ConfigGcRoot*)((byte*)@this + 440), new MetaWebExConfigManaged());
        AssignJoinerRoot((JoinerGcRoot*)((byte*)@this + 436), new global::CaptureCore.AdaptiveStreamingJoinerManaged());
        AssignFingerprintRoot((FingerprintGcRoot*)((byte*)@this + 556), new global::CaptureCore.FingerprintServiceManaged());
        AssignPlaybackDeviceProviderRoot((PlaybackDeviceProviderGcRoot*)((byte*)@this + 408), new PlaybackDeviceProvider());
        AssignDriverCheckerRoot((DriverCheckerGcRoot*)((byte*)@this + 412), new DriverChecker());
        AssignAsyncerRoot((AsyncerGcRoot*)((byte*)@this + 416), new CaptureCoreAsyncer(@this));
        // The mediator stays null when the engine cannot be loaded; every engine call checks it.
        MetaWebExInterfaceLoader loader = new MetaWebExInterfaceLoader();
        AssignSubsystemMediatorRoot((SubsystemMediatorGcRoot*)((byte*)@this + 12), loader.LoadInterface<global::MetaWebEx.ISubsystemMediator>());
    }

    internal static unsafe void DestructCaptureCore(
        global::CCaptureCore* @this)
    {
        // Roots are freed in exactly the reverse of their setup order, with the string at 444
        // destroyed in its own place. The plain byte fields need no cleanup.
        FreeMediatorRoot((MediatorGcRoot*)((byte*)@this + 564));
        FreeTagsRoot((TagsGcRoot*)((byte*)@this + 560));
        FreeFingerprintRoot((FingerprintGcRoot*)((byte*)@this + 556));
        FreeSiteHintRoot((SiteHintGcRoot*)((byte*)@this + 452));
        DestroyString((global::ATL.CStringW*)((byte*)@this + 444));
        FreeConfigRoot((ConfigGcRoot*)((byte*)@this + 440));
        FreeJoinerRoot((JoinerGcRoot*)((byte*)@this + 436));
        FreeLicenseManagerRoot((LicenseManagerGcRoot*)((byte*)@this + 432));
        FreeFeaturesValidatorRoot((FeaturesValidatorGcRoot*)((byte*)@this + 428));
        FreePostProcessingRoot((PostProcessingGcRoot*)((byte*)@this + 424));
        FreeItemsRoot((ItemsGcRoot*)((byte*)@this + 420));
        FreeAsyncerRoot((AsyncerGcRoot*)((byte*)@this + 416));
        FreeDriverCheckerRoot((DriverCheckerGcRoot*)((byte*)@this + 412));
        FreePlaybackDeviceProviderRoot((PlaybackDeviceProviderGcRoot*)((byte*)@this + 408));
        FreeFeatureLimitsRoot((FeatureLimitsGcRoot*)((byte*)@this + 248));
        FreeSessionFolderManagerRoot((SessionFolderManagerGcRoot*)((byte*)@this + 236));
        FreeSubsystemMediatorRoot((SubsystemMediatorGcRoot*)((byte*)@this + 12));
    }

    /// <summary>
    /// Global mute and volume of the recording, shared by all capture cores.
    /// </summary>
    private static bool g_isGloballyMuted = false;

    /// <summary>
    /// Starts at 50, the same default used for the kept per-feature volume and for reads with no
    /// feature.
    /// </summary>
    private static int g_globalVolumeLevel = 50;

    internal static void SetGloballyMuted([MarshalAs(UnmanagedType.U1)] bool value)
    {
        g_isGloballyMuted = value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsGloballyMuted()
    {
        return g_isGloballyMuted;
    }

    internal static void SetGlobalVolumeLevel(int value)
    {
        g_globalVolumeLevel = value;
    }

    internal static int GetGlobalVolumeLevel()
    {
        return g_globalVolumeLevel;
    }

    /// <summary>
    /// The auto-record settings are DWORD values under this key; a missing value is off.
    /// </summary>
    internal const string CaptureSettingsKey = @"HKEY_CURRENT_USER\Software\Tormera\CaptureCore";

    private static bool IsSettingOn(string name)
    {
        // Example: a DWORD of 1 or 2 counts as on. A 0, a missing value or a non-DWORD value such
        // as a string counts as off.
        return Registry.GetValue(CaptureSettingsKey, name, 0) is int value && value != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsAutoRecordRadioOn()
    {
        return IsSettingOn("AutoRecordRadio");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsAutoRecordMusicAudioOn()
    {
        return IsSettingOn("AutoRecordMusicAudio");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsAutoRecordVideoOn()
    {
        return IsSettingOn("AutoRecordVideo");
    }

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool IsWow64Process(IntPtr process, [MarshalAs(UnmanagedType.Bool)] out bool wow64Process);

    /// <summary>
    /// A 32-bit capture core cannot hook a browser that runs as a 64-bit process. A process that
    /// ends or cannot be opened meanwhile does not count.
    /// </summary>
    private static bool Is64BitProcessRunning(string processName)
    {
        foreach (Process process in Process.GetProcessesByName(processName))
        {
            try
            {
                // The first process that reports it is not running under WOW64 ends the search
                // with true. A failed call moves on to the next process.
                if (IsWow64Process(process.Handle, out bool wow64Process) && !wow64Process)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsChrome64BitRunning()
    {
        // The name is passed without an extension, as Process.GetProcessesByName expects.
        return Is64BitProcessRunning("chrome");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFirefox64BitRunning()
    {
        return Is64BitProcessRunning("firefox");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInternetExplorer64BitRunning()
    {
        return Is64BitProcessRunning("iexplore");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOpera64BitRunning()
    {
        return Is64BitProcessRunning("opera");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainsWindow(
        global::CHWndList* list,
        global::HWND__* hwnd)
    {
        // The count comes first, then the handles as 32-bit values.
        int count = *(int*)list;
        for (int i = 0; i < count; i++)
        {
            // The handle is compared through its value cast to int. Example: a list of {2, 0x100,
            // 0x200} holds two handles, and hwnd 0x200 matches at i = 1.
            if (*((int*)list + 1 + i) == (int)(long)hwnd)
            {
                return true;
            }
        }
        return false;
    }

    internal static global::CaptureCore.StreamingProcessInfo ToStreamingProcessInfo(
        global::MetaWebEx.IMetaWebExListener.StreamingProcessInfo processInfo)
    {
        global::CaptureCore.StreamingProcessInfo info = new global::CaptureCore.StreamingProcessInfo();
        info.ProcessId = processInfo.ProcessId;
        info.MainProcessName = processInfo.MainProcessName;
        // Only these two values are carried over into the new object.
        return info;
    }
}
