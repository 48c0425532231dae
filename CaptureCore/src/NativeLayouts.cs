using System.Runtime.InteropServices;

// The native classes of the capture core as opaque layouts of the 32-bit build: CaptureCoreNative
// reaches their fields by byte offset, so only the size of each layout matters here.

/// <summary>
/// The capture core. Fields by offset: 12 subsystem mediator root, 24 ITormeraManager*, 236 session
/// folder manager root, 241 global mute target flag, 244 listener*, 248 feature limits root, 288
/// essential mode flag, 328/329 audio/video enabled, 330/332 kept video mute and volume, 408
/// playback device provider root, 412 driver checker root, 416 asyncer root, 420 items side root,
/// 424 post processing root, 428 features validator root, 432 license manager root, 436 joiner
/// root, 440 config root, 444 last record attribute path, 448 cancel download flag, 449 engine pro
/// flag, 452 site hint root, 456 URL ignore list, 464 hook engine, 512 window list, 556 fingerprint
/// root, 560 video session tags root, 564 CO mediator root.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 568)]
internal struct CCaptureCore { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ITormeraManager { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ICaptureCoreListener { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct INetSnifferUrlIgnoreList { }

[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct IHookEngine { }

/// <summary>
/// A window count followed by up to ten window handles, each kept as a 32-bit value.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
internal struct CHWndList { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CTormeraSystemDefaultPlaybackDevice { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CTormeraSystemPlaybackDeviceEnabler { }

/// <summary>
/// A formatted ATL string; its layout is that of the string.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CFormatString { }

// Managed roots: each is a four-byte slot holding a GCHandle.
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct AudioCoreGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct MediatorGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TagsGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct FingerprintGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct SiteHintGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ConfigGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct JoinerGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LicenseManagerGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct FeaturesValidatorGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PostProcessingGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PlaybackDeviceProviderGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct DriverCheckerGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct AsyncerGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct FeatureLimitsGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct SessionFolderManagerGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct SubsystemMediatorGcRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ItemsGcRoot { }

internal enum EOperationResult
{
    OperationResult_CompletedSuccessfully,
    OperationResult_Canceled,
}

internal struct IPostProcessingQueue
{
    internal struct CJob
    {
        internal enum eStates
        {
            eNotStarted,
            eQueued,
            eDownloaded,
            eFailed,
            eCancelled,
        }
    }
}

/// <summary>
/// An item's category: the kind of media for auto-recording, or what starting it does.
/// </summary>
internal enum CaptureCoreCategory
{
    CaptureCoreCategory_Music,
    CaptureCoreCategory_Radio,
    CaptureCoreCategory_TV,
    CaptureCoreCategory_Podcast,
    Download,
    Record,
    Rerecord,
}
