/*
 * Connects a native capture-core object to managed services. Fixed byte offsets from the object's
 * address locate handle slots, two flag bytes and a native string. Per-type Init, Assign, Target
 * or Value, and Free helpers turn each int slot into a GCHandle that keeps one managed object
 * alive. The session methods reach the subsystem mediator through its slot and forward tags,
 * subtitle capture and feature lookups to it; they do nothing or return null when its target is
 * null. Policy helpers decide download finalization, auto-recording per category and the WOW64
 * browser restriction, and show purchase prompts unless the pro flag byte is set.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class CaptureCoreNative
{
    /// <summary>
    /// Each accessor below adds a fixed byte offset to the capture object's address and
    /// reinterprets the result. For an object at address A this one returns A + 12. Nothing is read
    /// here, so the slot must already hold a handle from InitSubsystemMediatorRoot before anything
    /// reads it.
    /// </summary>
    static unsafe SubsystemMediatorGcRoot* SubsystemMediatorRoot(CCaptureCore* p)
    {
        return (SubsystemMediatorGcRoot*)((byte*)p + 12);
    }

    /// <summary>
    /// Offset 236 locates the session folder manager slot. ResetSession reads its target with no
    /// null check, so this slot must hold a live handle with a target set.
    /// </summary>
    static unsafe SessionFolderManagerGcRoot* SessionFolderManagerRoot(CCaptureCore* p)
    {
        return (SessionFolderManagerGcRoot*)((byte*)p + 236);
    }

    /// <summary>
    /// Offset 248 locates the feature limits slot, which ShowRecordingLimitHint reads for music
    /// audio items without a null check.
    /// </summary>
    static unsafe FeatureLimitsGcRoot* FeatureLimitsRoot(CCaptureCore* p)
    {
        return (FeatureLimitsGcRoot*)((byte*)p + 248);
    }

    /// <summary>
    /// Offset 444 holds a native wide string rather than a handle slot. ResetSession empties it and
    /// then passes its now-empty content to the session folder manager.
    /// </summary>
    static unsafe ATL.CSimpleStringW* LastRecordAttributePath(CCaptureCore* p)
    {
        return (ATL.CSimpleStringW*)((byte*)p + 444);
    }

    /// <summary>
    /// The cancel flag is a single byte at offset 448, where any nonzero value counts as set;
    /// ResetSession writes 0 to it.
    /// </summary>
    static unsafe byte* CancelDownloadFlag(CCaptureCore* p)
    {
        return (byte*)p + 448;
    }

    /// <summary>
    /// The pro flag is the byte right after the cancel flag, at offset 449. When it is nonzero,
    /// ShowPreBuyDialogForFeature returns without showing anything; ResetSession clears it back to
    /// 0.
    /// </summary>
    static unsafe byte* EngineProFlag(CCaptureCore* p)
    {
        return (byte*)p + 449;
    }

    /// <summary>
    /// Offset 452 is the site hint handle slot. ResetSession sets its target to null but leaves the
    /// handle allocated.
    /// </summary>
    static unsafe SiteHintGcRoot* SiteHintRoot(CCaptureCore* p)
    {
        return (SiteHintGcRoot*)((byte*)p + 452);
    }

    /// <summary>
    /// Offset 560 holds the video tags handle slot. SetVideoSessionTags replaces its target on
    /// every call, and ResetSession clears it to null.
    /// </summary>
    static unsafe TagsGcRoot* SessionTagVideoTitlesRoot(CCaptureCore* p)
    {
        return (TagsGcRoot*)((byte*)p + 560);
    }

    /// <summary>
    /// Builds a managed tag set from native strings and passes it to the mediator's tagging stream
    /// recorder feature. When the mediator handle's target is null, nothing is built or sent. Each
    /// native string is copied into a new managed string, so the native buffers may change or be
    /// released once this returns.
    /// </summary>
    internal static unsafe void SetSessionTags(CCaptureCore* p, ATL.CStringW* artist, ATL.CStringW* album, int year, ATL.CStringW* genre, int trackNumber, [MarshalAs(UnmanagedType.U1)] bool autoIncrementTrackNumber)
    {
        if (SubsystemMediatorRootValue(SubsystemMediatorRoot(p)) != null)
        {
            MetaWebEx.SessionTags tags = new MetaWebEx.SessionTags();
            // Each CStringW argument is cast to its CSimpleStringW base so that GetString can
            // expose the characters the managed copy is made from.
            tags.Artist = new string(GetString((ATL.CSimpleStringW*)artist));
            tags.Album = new string(GetString((ATL.CSimpleStringW*)album));
            tags.Year = year;
            tags.Genre = new string(GetString((ATL.CSimpleStringW*)genre));
            tags.TrackNumber = trackNumber;
            // The auto-increment flag and track number travel together in the same tag set, so the
            // recorder receives them as one unit.
            tags.AutoIncrementTrackNumber = autoIncrementTrackNumber;
            ((MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).StreamRecorderWithTaggingFeature).SetSessionTags(tags);
        }
    }

    /// <summary>
    /// Assigns a fresh view model to the tags slot on every call, so no field from an earlier call
    /// carries over, and then fills it. Unlike SetSessionTags there is no mediator check; the only
    /// requirement is that the tags slot holds an allocated handle.
    /// </summary>
    internal static unsafe void SetVideoSessionTags(CCaptureCore* p, ATL.CStringW* episode, ATL.CStringW* series, int year, ATL.CStringW* tvNetworkName, ATL.CStringW* description, ATL.CStringW* source)
    {
        AssignTagsRoot(SessionTagVideoTitlesRoot(p), new ManagedInterfaces.TagsViewModel());
        // Every line re-reads the target through the handle, and because the target was just
        // assigned, all of them reach the same new object. Episode goes to Title and series to
        // TvShow.
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).Title = new string(GetString((ATL.CSimpleStringW*)episode));
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).TvShow = new string(GetString((ATL.CSimpleStringW*)series));
        // The year number is stored as text: Convert.ToString(0) gives "0", and a negative year
        // keeps its minus sign.
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).Year = Convert.ToString(year);
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).TvNetworkName = new string(GetString((ATL.CSimpleStringW*)tvNetworkName));
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).Source = new string(GetString((ATL.CSimpleStringW*)source));
        // The description argument is written into the Lyrics field.
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).Lyrics = new string(GetString((ATL.CSimpleStringW*)description));
    }

    /// <summary>
    /// Turns session tagging on or off in the mediator's tagging stream recorder feature. When the
    /// mediator handle's target is null, the value is dropped without error.
    /// </summary>
    internal static unsafe void SetSessionTagsActive(CCaptureCore* p, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        if (SubsystemMediatorRootValue(SubsystemMediatorRoot(p)) != null)
        {
            ((MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).StreamRecorderWithTaggingFeature).SetSessionTagsActive(value);
        }
    }

    /// <summary>
    /// Decides whether a finished download is finalized. Success always finalizes. A canceled
    /// download finalizes only when the item's FinalizeIt is set, and any other result never does.
    /// For example, Canceled with FinalizeIt false yields false, while Canceled with FinalizeIt
    /// true yields true. The capture object is not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShouldFinalizeDownload(CCaptureCore* p, EOperationResult downloadResult, CaptureCore.CaptureCoreTormeraItem item)
    {
        return (downloadResult == EOperationResult.OperationResult_CompletedSuccessfully || (item.FinalizeIt && downloadResult == EOperationResult.OperationResult_Canceled));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsWow64RestrictionActive(CCaptureCore* p)
    {
        // The restriction check runs only for a WOW64 process on a system before Windows 10.
        // Everywhere else the answer is false without looking for 64-bit browsers.
        if (IsWow64App() && !isWin10OrLater())
        {
            // In this case the browser scan's result is the answer.
            return AnyWow64RestrictionApplies(p);
        }
        return false;
    }

    /// <summary>
    /// Checks the 64-bit browsers in a fixed order: Chrome, Firefox, Internet Explorer, Opera. The
    /// || stops at the first true, so the later checks are skipped once one browser is found. The
    /// result is false only when all four checks are false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AnyWow64RestrictionApplies(CCaptureCore* p)
    {
        return IsChrome64BitRunning() || IsFirefox64BitRunning() || IsInternetExplorer64BitRunning() || IsOpera64BitRunning();
    }

    /// <summary>
    /// The item's own attribute wins; when it is set, the category settings are not consulted.
    /// Otherwise the item's category and video flag decide. Example: attribute false, category
    /// Radio, radio auto-record on gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAutoRecordable(CCaptureCore* p, CaptureCore.CaptureCoreTormeraItem item)
    {
        return item.mweItem.Attribs.IsAutoRecordable || IsCategoryAutoRecordable(p, item.Category, item.coreItem.IsVideo);
    }

    /// <summary>
    /// Maps a category to the setting that governs it. Only Music looks at isVideo; Radio, TV and
    /// Podcast each read one fixed setting, and any other category returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCategoryAutoRecordable(CCaptureCore* p, CaptureCoreCategory category, [MarshalAs(UnmanagedType.U1)] bool isVideo)
    {
        switch (category)
        {
            case CaptureCoreCategory.CaptureCoreCategory_Music:
                {
                    // Music video shares the video setting with TV and Podcast, while music audio
                    // has its own. Changing the video setting affects all three.
                    return isVideo ? IsAutoRecordVideoOn() : IsAutoRecordMusicAudioOn();
                }
            case CaptureCoreCategory.CaptureCoreCategory_Radio:
                {
                    return IsAutoRecordRadioOn();
                }
            case CaptureCoreCategory.CaptureCoreCategory_TV:
            case CaptureCoreCategory.CaptureCoreCategory_Podcast:
                {
                    return IsAutoRecordVideoOn();
                }
            default:
                {
                    return false;
                }
        }
    }

    /// <summary>
    /// Chooses the purchase prompt for an item that reached a recording limit. Music video, TV and
    /// Podcast each prompt with their own feature value through ShowPreBuyDialogForFeature, so a
    /// pro engine shows nothing for them. Radio and any other category have no case and do nothing.
    /// </summary>
    internal static unsafe void ShowRecordingLimitHint(CCaptureCore* p, CaptureCore.CaptureCoreTormeraItem item)
    {
        switch (item.Category)
        {
            case CaptureCoreCategory.CaptureCoreCategory_Music:
                {
                    if (item.coreItem.IsVideo)
                    {
                        ShowPreBuyDialogForFeature(p, ManagedInterfaces.EnumTormeraFeatures.TormeraFeature_YouTube);
                    }
                    else
                    {
                        // Music audio takes a different path: it asks the feature limits object
                        // for the download size limit with both flags true, and the pro flag is
                        // not checked here.
                        FeatureLimitsRootTarget(FeatureLimitsRoot(p)).GetDownloadSizeLimit(true, true);
                    }
                    break;
                }
            case CaptureCoreCategory.CaptureCoreCategory_TV:
                {
                    ShowPreBuyDialogForFeature(p, ManagedInterfaces.EnumTormeraFeatures.TormeraFeature_OndemandVideosAddRecordingLimit);
                    break;
                }
            case CaptureCoreCategory.CaptureCoreCategory_Podcast:
                {
                    ShowPreBuyDialogForFeature(p, ManagedInterfaces.EnumTormeraFeatures.TormeraFeature_OndemandAudiosAddRecordingLimit);
                    break;
                }
        }
    }

    /// <summary>
    /// Shows the pre-buy dialog unless the pro flag byte is nonzero. The dialog always opens with
    /// the remaining-time variant. The feature argument is used only when the user takes the
    /// buy-now action, to report that feature as unavailable.
    /// </summary>
    internal static unsafe void ShowPreBuyDialogForFeature(CCaptureCore* p, ManagedInterfaces.EnumTormeraFeatures feature)
    {
        if (*EngineProFlag(p) != 0)
        {
            return;
        }
        bool actionBuynowTaken = false;
        Dialog_API.DialogAPI.Instance.ShowPreBuyDialog(Dialog_API.preBuyNowFeatures.preBuyNowFeatures_RemainingTime, out actionBuynowTaken);
        if (actionBuynowTaken)
        {
            // The buy-now context is switched off while the feature notice runs and then set to
            // true, not restored to whatever value it held before.
            Dialog_API.DialogAPI.Instance.CanShowBuyNowContext = false;
            Dialog_API.DialogAPI.Instance.featureUnavailable(feature);
            Dialog_API.DialogAPI.Instance.CanShowBuyNowContext = true;
        }
    }

    internal static unsafe void SetSiteHintSourceKey(CCaptureCore* p, ATL.CStringW* siteHintSourceKey)
    {
        // The capture object is not used. The key goes straight to DestroyString.
        DestroyString(siteHintSourceKey);
    }

    /// <summary>
    /// Picks the mediator's internet video or audio feature by the isVideo flag. The result is null
    /// when the mediator handle's target is null. The chosen property may itself be null, so a
    /// caller must handle null in both cases.
    /// </summary>
    internal static unsafe MetaWebEx.IFeature GetInternetFeature(CCaptureCore* p, [MarshalAs(UnmanagedType.U1)] bool isVideo)
    {
        if (SubsystemMediatorRootValue(SubsystemMediatorRoot(p)) == null)
        {
            return null;
        }
        return isVideo ? SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).InternetVideoFeature : SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).InternetAudioFeature;
    }

    /// <summary>
    /// Follows the same pattern: isContinuous selects the continuous recorder feature, and
    /// otherwise the tagging feature is returned, the same one SetSessionTags and
    /// SetSessionTagsActive use. The result is null when the mediator is absent.
    /// </summary>
    internal static unsafe MetaWebEx.IFeature GetStreamRecorderFeature(CCaptureCore* p, [MarshalAs(UnmanagedType.U1)] bool isContinuous)
    {
        if (SubsystemMediatorRootValue(SubsystemMediatorRoot(p)) == null)
        {
            return null;
        }
        return isContinuous ? SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).StreamRecorderContinuousFeature : SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).StreamRecorderWithTaggingFeature;
    }

    internal static unsafe void CaptureSubtitles(CCaptureCore* p, [MarshalAs(UnmanagedType.U1)] bool bCapture)
    {
        // Each link of the chain, the mediator first, is checked before the next is used. If any is
        // null, the call does nothing.
        if (SubsystemMediatorRootValue(SubsystemMediatorRoot(p)) != null && (SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).InternetVideoFeature != null) && (SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).InternetVideoFeature.GetHookEngine() != null) && (SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).InternetVideoFeature.GetHookEngine().GetVideoHook() != null))
        {
            // The getters are called again here rather than cached, so the hook chain is walked a
            // second time after the checks.
            SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).InternetVideoFeature.GetHookEngine().GetVideoHook().CaptureSubtitles(bCapture);
        }
    }

    /// <summary>
    /// Matches by a case-insensitive substring test of the process name against each browser id, in
    /// the order the site hint lists them; the first match wins. For example, "Firefox.exe"
    /// lowercases to "firefox.exe", which contains "firefox". If no id matches, or the list is
    /// empty, the result is null.
    /// </summary>
    internal static unsafe MetaWebEx.SiteHintBrowser FindSiteHintBrowser(CCaptureCore* p, MetaWebEx.SiteHint siteHint, string mainProcessName)
    {
        foreach (MetaWebEx.SiteHintBrowser siteHintBrowser in siteHint.Browsers)
        {
            if (mainProcessName.ToLower().Contains(siteHintBrowser.Id.ToLower()))
            {
                return siteHintBrowser;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the capture object to a fresh-session state. Both flags are cleared, the folder
    /// manager is told about the emptied path, and the site hint and video tags targets are set to
    /// null. Those handles stay allocated, so later Assign calls on them work without a new Init.
    /// </summary>
    internal static unsafe void ResetSession(CCaptureCore* p)
    {
        // The path is emptied first and read afterwards. The session folder manager therefore
        // receives the emptied path, not the previous session's value.
        EmptyString(LastRecordAttributePath(p));
        *CancelDownloadFlag(p) = 0;
        *EngineProFlag(p) = 0;
        // There is no null check here, so the session folder manager slot must hold a set target
        // before any reset.
        SessionFolderManagerRootTarget(SessionFolderManagerRoot(p)).SetSessionInfo(new string(GetString(LastRecordAttributePath(p))), false);
        AssignSiteHintRoot(SiteHintRoot(p), null);
        AssignTagsRoot(SessionTagVideoTitlesRoot(p), null);
    }

    /// <summary>
    /// Reads the int stored in a slot, turns it back into a GCHandle and returns its target cast to
    /// the mediator interface. A null target gives null. A zero slot, as FreeMediatorRoot leaves
    /// it, makes the GCHandle conversion throw InvalidOperationException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ICOMediatorManaged MediatorRootTarget(MediatorGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.ICOMediatorManaged)gc.Target;
    }

    /// <summary>
    /// Performs exactly the same read as MediatorRootTarget. Both names return the same object for
    /// the same slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ICOMediatorManaged MediatorRootValue(MediatorGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.ICOMediatorManaged)gc.Target;
    }

    /// <summary>
    /// Replaces the object kept alive by the slot's handle without allocating a new handle, so the
    /// int in the slot stays the same. Passing null lets the previous target be collected while the
    /// handle stays usable. The slot pointer is returned so calls can be chained.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe MediatorGcRoot* AssignMediatorRoot(MediatorGcRoot* p, ManagedInterfaces.ICOMediatorManaged target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Releases the handle and writes 0 into the slot. After this, the slot must go through
    /// InitMediatorRoot again before any Assign, Target or Value call, and a second Free would read
    /// the zero slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeMediatorRoot(MediatorGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// GCHandle.Alloc(null) creates a normal, strong handle with no target yet, and its IntPtr
    /// value is stored in the slot as a 32-bit int. For every slot type, Init comes first; Assign
    /// sets the target, Target and Value read it, and Free ends the handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe MediatorGcRoot* InitMediatorRoot(MediatorGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// The tags slot follows the same Init, Assign, read, Free sequence as the mediator slot.
    /// SetVideoSessionTags reads through this method right after assigning a new view model.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.TagsViewModel TagsRootTarget(TagsGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.TagsViewModel)gc.Target;
    }

    /// <summary>
    /// Performs the same read as TagsRootTarget; a null target yields null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.TagsViewModel TagsRootValue(TagsGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.TagsViewModel)gc.Target;
    }

    /// <summary>
    /// SetVideoSessionTags calls this with a new view model and ResetSession calls it with null,
    /// and both keep the same handle in the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe TagsGcRoot* AssignTagsRoot(TagsGcRoot* p, ManagedInterfaces.TagsViewModel target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// After this the tags slot is zero, so SetVideoSessionTags and ResetSession cannot run on it
    /// until InitTagsRoot runs again.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeTagsRoot(TagsGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the handle the video tags slot must hold before any video tag or reset call.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe TagsGcRoot* InitTagsRoot(TagsGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// The cast assumes the slot's target is a FingerprintServiceManaged or null; any other object
    /// would throw InvalidCastException on read.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.FingerprintServiceManaged FingerprintRootTarget(FingerprintGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.FingerprintServiceManaged)gc.Target;
    }

    /// <summary>
    /// Returns the same object as FingerprintRootTarget for the same slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.FingerprintServiceManaged FingerprintRootValue(FingerprintGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.FingerprintServiceManaged)gc.Target;
    }

    /// <summary>
    /// Swaps the fingerprint service kept alive by the slot; assigning null releases it for
    /// collection while the handle remains.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe FingerprintGcRoot* AssignFingerprintRoot(FingerprintGcRoot* p, CaptureCore.FingerprintServiceManaged target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Zeroes the fingerprint slot after freeing its handle; InitFingerprintRoot is needed before
    /// the next use.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeFingerprintRoot(FingerprintGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Starts the fingerprint slot with a strong handle whose target is null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe FingerprintGcRoot* InitFingerprintRoot(FingerprintGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// Returns the site hint kept in the slot, or null after ResetSession has cleared it.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebEx.SiteHint SiteHintRootTarget(SiteHintGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebEx.SiteHint)gc.Target;
    }

    /// <summary>
    /// Performs the same read as SiteHintRootTarget.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebEx.SiteHint SiteHintRootValue(SiteHintGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebEx.SiteHint)gc.Target;
    }

    /// <summary>
    /// ResetSession calls this with null, which drops the site hint but keeps the slot's handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe SiteHintGcRoot* AssignSiteHintRoot(SiteHintGcRoot* p, MetaWebEx.SiteHint target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Ends the site hint handle. Because the slot is then zero, ResetSession would fail on it
    /// until InitSiteHintRoot runs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeSiteHintRoot(SiteHintGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the site hint slot's handle, which ResetSession requires.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe SiteHintGcRoot* InitSiteHintRoot(SiteHintGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// Returns the configuration object held by the slot, cast to MetaWebExConfigManaged.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebExConfigManaged ConfigRootTarget(ConfigGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebExConfigManaged)gc.Target;
    }

    /// <summary>
    /// Performs the same read as ConfigRootTarget.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebExConfigManaged ConfigRootValue(ConfigGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebExConfigManaged)gc.Target;
    }

    /// <summary>
    /// Changes which configuration object the handle keeps alive; the slot's stored int does not
    /// change.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe ConfigGcRoot* AssignConfigRoot(ConfigGcRoot* p, MetaWebExConfigManaged target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the configuration handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeConfigRoot(ConfigGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Creates the configuration slot's handle with no target.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe ConfigGcRoot* InitConfigRoot(ConfigGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// Returns the stream joiner held by the slot; null until AssignJoinerRoot gives it a target.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.AdaptiveStreamingJoinerManaged JoinerRootTarget(JoinerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.AdaptiveStreamingJoinerManaged)gc.Target;
    }

    /// <summary>
    /// Performs the same read as JoinerRootTarget.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.AdaptiveStreamingJoinerManaged JoinerRootValue(JoinerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.AdaptiveStreamingJoinerManaged)gc.Target;
    }

    /// <summary>
    /// Sets the joiner target on the existing handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe JoinerGcRoot* AssignJoinerRoot(JoinerGcRoot* p, CaptureCore.AdaptiveStreamingJoinerManaged target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the joiner handle; reads after this need a fresh InitJoinerRoot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeJoinerRoot(JoinerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the joiner slot's handle with a null target.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe JoinerGcRoot* InitJoinerRoot(JoinerGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// Returns the license manager held by the slot, cast to ILicenseManager.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ILicenseManager LicenseManagerRootTarget(LicenseManagerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.ILicenseManager)gc.Target;
    }

    /// <summary>
    /// Performs the same read as LicenseManagerRootTarget.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ILicenseManager LicenseManagerRootValue(LicenseManagerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.ILicenseManager)gc.Target;
    }

    /// <summary>
    /// Sets or clears the license manager kept alive by the handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe LicenseManagerGcRoot* AssignLicenseManagerRoot(LicenseManagerGcRoot* p, ManagedInterfaces.ILicenseManager target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the license manager handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeLicenseManagerRoot(LicenseManagerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the license manager slot's handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe LicenseManagerGcRoot* InitLicenseManagerRoot(LicenseManagerGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// This slot has only a Target reader, with no Value form; it returns the validator or null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.IFeaturesValidator FeaturesValidatorRootTarget(FeaturesValidatorGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.IFeaturesValidator)gc.Target;
    }

    /// <summary>
    /// Sets the validator target on the existing handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe FeaturesValidatorGcRoot* AssignFeaturesValidatorRoot(FeaturesValidatorGcRoot* p, ManagedInterfaces.IFeaturesValidator target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the validator handle; the slot reads as zero afterwards.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeFeaturesValidatorRoot(FeaturesValidatorGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the validator slot's handle with no target.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe FeaturesValidatorGcRoot* InitFeaturesValidatorRoot(FeaturesValidatorGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// Returns the post-processing object held by the slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe PostProcessing.IPostProcessing PostProcessingRootTarget(PostProcessingGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (PostProcessing.IPostProcessing)gc.Target;
    }

    /// <summary>
    /// Performs the same read as PostProcessingRootTarget.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe PostProcessing.IPostProcessing PostProcessingRootValue(PostProcessingGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (PostProcessing.IPostProcessing)gc.Target;
    }

    /// <summary>
    /// Sets or clears the post-processing target without changing the stored handle value.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe PostProcessingGcRoot* AssignPostProcessingRoot(PostProcessingGcRoot* p, PostProcessing.IPostProcessing target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the post-processing handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreePostProcessingRoot(PostProcessingGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the post-processing slot's handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe PostProcessingGcRoot* InitPostProcessingRoot(PostProcessingGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// This slot has only a Target reader; it returns the device provider or null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe PlaybackDeviceProvider PlaybackDeviceProviderRootTarget(PlaybackDeviceProviderGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (PlaybackDeviceProvider)gc.Target;
    }

    /// <summary>
    /// Sets the device provider target on the existing handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe PlaybackDeviceProviderGcRoot* AssignPlaybackDeviceProviderRoot(PlaybackDeviceProviderGcRoot* p, PlaybackDeviceProvider target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the device provider handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreePlaybackDeviceProviderRoot(PlaybackDeviceProviderGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the device provider slot's handle with a null target.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe PlaybackDeviceProviderGcRoot* InitPlaybackDeviceProviderRoot(PlaybackDeviceProviderGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// Returns the driver checker held by the slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DriverChecker DriverCheckerRootTarget(DriverCheckerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (DriverChecker)gc.Target;
    }

    /// <summary>
    /// Performs the same read as DriverCheckerRootTarget.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DriverChecker DriverCheckerRootValue(DriverCheckerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (DriverChecker)gc.Target;
    }

    /// <summary>
    /// Sets or clears the driver checker target.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe DriverCheckerGcRoot* AssignDriverCheckerRoot(DriverCheckerGcRoot* p, DriverChecker target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the driver checker handle; InitDriverCheckerRoot is needed before reuse.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeDriverCheckerRoot(DriverCheckerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the driver checker slot's handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe DriverCheckerGcRoot* InitDriverCheckerRoot(DriverCheckerGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// This slot has only a Target reader; it returns the asyncer or null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCoreAsyncer AsyncerRootTarget(AsyncerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCoreAsyncer)gc.Target;
    }

    /// <summary>
    /// Sets the asyncer target on the existing handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe AsyncerGcRoot* AssignAsyncerRoot(AsyncerGcRoot* p, CaptureCoreAsyncer target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the asyncer handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeAsyncerRoot(AsyncerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the asyncer slot's handle with no target.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe AsyncerGcRoot* InitAsyncerRoot(AsyncerGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// The session methods use this method for the actual member access after the null test, so the
    /// handle is read a second time.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebEx.ISubsystemMediator SubsystemMediatorRootTarget(SubsystemMediatorGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebEx.ISubsystemMediator)gc.Target;
    }

    /// <summary>
    /// Serves as the null test in SetSessionTags, SetSessionTagsActive, GetInternetFeature,
    /// GetStreamRecorderFeature and CaptureSubtitles.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebEx.ISubsystemMediator SubsystemMediatorRootValue(SubsystemMediatorGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebEx.ISubsystemMediator)gc.Target;
    }

    /// <summary>
    /// Assigning null here makes each of those session methods do nothing or return null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe SubsystemMediatorGcRoot* AssignSubsystemMediatorRoot(SubsystemMediatorGcRoot* p, MetaWebEx.ISubsystemMediator target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// After this the slot is zero, so even the null test in the session methods cannot read it;
    /// InitSubsystemMediatorRoot must run before they are called again.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeSubsystemMediatorRoot(SubsystemMediatorGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Right after Init the target is null, so the session methods stay inactive until
    /// AssignSubsystemMediatorRoot supplies a mediator.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe SubsystemMediatorGcRoot* InitSubsystemMediatorRoot(SubsystemMediatorGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// ShowRecordingLimitHint reads this without a null check, so a target must be assigned before
    /// a music audio item reaches a limit.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.FeatureLimits FeatureLimitsRootTarget(FeatureLimitsGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.FeatureLimits)gc.Target;
    }

    /// <summary>
    /// Sets the feature limits target on the existing handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe FeatureLimitsGcRoot* AssignFeatureLimitsRoot(FeatureLimitsGcRoot* p, CaptureCore.FeatureLimits target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the feature limits handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeFeatureLimitsRoot(FeatureLimitsGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the feature limits slot's handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe FeatureLimitsGcRoot* InitFeatureLimitsRoot(FeatureLimitsGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// ResetSession depends on this read returning a non-null session folder manager.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.SessionFolderManager SessionFolderManagerRootTarget(SessionFolderManagerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.SessionFolderManager)gc.Target;
    }

    /// <summary>
    /// Sets the session folder manager target, which must be in place before ResetSession runs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe SessionFolderManagerGcRoot* AssignSessionFolderManagerRoot(SessionFolderManagerGcRoot* p, CaptureCore.SessionFolderManager target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the session folder manager handle; ResetSession cannot run afterwards until the slot
    /// is initialized again.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeSessionFolderManagerRoot(SessionFolderManagerGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the session folder manager slot's handle with a null target.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe SessionFolderManagerGcRoot* InitSessionFolderManagerRoot(SessionFolderManagerGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    /// <summary>
    /// Returns the managed items object held by the slot; this slot has only a Target reader.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.CaptureCoreManaged ItemsRootTarget(ItemsGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.CaptureCoreManaged)gc.Target;
    }

    /// <summary>
    /// Sets the items target on the existing handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe ItemsGcRoot* AssignItemsRoot(ItemsGcRoot* p, CaptureCore.CaptureCoreManaged target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    /// <summary>
    /// Frees the items handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeItemsRoot(ItemsGcRoot* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Allocates the items slot's handle with no target, ready for AssignItemsRoot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe ItemsGcRoot* InitItemsRoot(ItemsGcRoot* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }
}
