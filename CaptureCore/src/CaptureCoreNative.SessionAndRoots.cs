using System;
using System.Runtime.InteropServices;

internal static partial class CaptureCoreNative
{
    static unsafe fp* SubsystemMediatorRoot(CCaptureCore* p)
    {
        // Each accessor returns a field of the native capture object at a fixed byte offset. The
        // offsets must match the native class layout exactly, or reads and writes land in the
        // wrong field.
        return (fp*)((byte*)p + 12);
    }

    static unsafe fl* SessionFolderManagerRoot(CCaptureCore* p)
    {
        return (fl*)((byte*)p + 236);
    }

    static unsafe fk* FeatureLimitsRoot(CCaptureCore* p)
    {
        return (fk*)((byte*)p + 248);
    }

    static unsafe ATL.ak* LastRecordAttributePath(CCaptureCore* p)
    {
        return (ATL.ak*)((byte*)p + 444);
    }

    static unsafe byte* CancelDownloadFlag(CCaptureCore* p)
    {
        // A one-byte flag; zero means clear. It sits right after the four-byte path at 444.
        return (byte*)p + 448;
    }

    static unsafe byte* EngineProFlag(CCaptureCore* p)
    {
        // A one-byte flag, next to the cancel flag. Any non-zero value stops
        // ShowPreBuyDialogForFeature from showing anything.
        return (byte*)p + 449;
    }

    static unsafe et* SiteHintRoot(CCaptureCore* p)
    {
        return (et*)((byte*)p + 452);
    }

    static unsafe er* SessionTagVideoTitlesRoot(CCaptureCore* p)
    {
        return (er*)((byte*)p + 560);
    }

    internal static unsafe void SetSessionTags(CCaptureCore* p, ATL.ag* artist, ATL.ag* album, int year, ATL.ag* genre, int trackNumber, [MarshalAs(UnmanagedType.U1)] bool autoIncrementTrackNumber)
    {
        // With no mediator the tags are silently dropped. The same guard applies to
        // SetSessionTagsActive and to both Get...Feature methods, which return null.
        if (SubsystemMediatorRootValue(SubsystemMediatorRoot(p)) != null)
        {
            // A new SessionTags object is built on every call, so fields not passed here are not
            // carried over from an earlier call.
            MetaWebEx.SessionTags tags = new MetaWebEx.SessionTags();
            tags.Artist = new string(GetString((ATL.ak*)artist));
            tags.Album = new string(GetString((ATL.ak*)album));
            tags.Year = year;
            tags.Genre = new string(GetString((ATL.ak*)genre));
            tags.TrackNumber = trackNumber;
            tags.AutoIncrementTrackNumber = autoIncrementTrackNumber;
            ((MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).StreamRecorderWithTaggingFeature).SetSessionTags(tags);
        }
    }

    internal static unsafe void SetVideoSessionTags(CCaptureCore* p, ATL.ag* episode, ATL.ag* series, int year, ATL.ag* tvNetworkName, ATL.ag* description, ATL.ag* source)
    {
        // Each call replaces the tags view model with a fresh one, so any field not set below
        // starts at its default. Unlike the audio tags, this does not require a mediator.
        AssignTagsRoot(SessionTagVideoTitlesRoot(p), new ManagedInterfaces.TagsViewModel());
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).Title = new string(GetString((ATL.ak*)episode));
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).TvShow = new string(GetString((ATL.ak*)series));
        // Year is stored as text; for example 2015 becomes "2015". Zero becomes "0", not an empty
        // string.
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).Year = Convert.ToString(year);
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).TvNetworkName = new string(GetString((ATL.ak*)tvNetworkName));
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).Source = new string(GetString((ATL.ak*)source));
        // The description is stored in the Lyrics field.
        TagsRootTarget(SessionTagVideoTitlesRoot(p)).Lyrics = new string(GetString((ATL.ak*)description));
    }

    internal static unsafe void SetSessionTagsActive(CCaptureCore* p, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        if (SubsystemMediatorRootValue(SubsystemMediatorRoot(p)) != null)
        {
            ((MetaWebEx.IStreamRecorderFeature)SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).StreamRecorderWithTaggingFeature).SetSessionTagsActive(value);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShouldFinalizeDownload(CCaptureCore* p, EOperationResult downloadResult, CaptureCore.CaptureCoreTormeraItem item)
    {
        // Finalize on success. Also finalize on cancel, but only when the item asks for it with
        // FinalizeIt. Every other result, including a cancel without FinalizeIt, returns false.
        return (downloadResult == EOperationResult.OperationResult_CompletedSuccessfully || (item.FinalizeIt && downloadResult == EOperationResult.OperationResult_Canceled));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsWow64RestrictionActive(CCaptureCore* p)
    {
        // The restriction check runs only for a WOW64 process on a system before Windows 10.
        // Everywhere else the answer is false without looking for 64-bit browsers.
        if (IsWow64App() && false == isWin10OrLater())
        {
            return AnyWow64RestrictionApplies(p);
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AnyWow64RestrictionApplies(CCaptureCore* p)
    {
        // Any one of the four checks is enough. They short-circuit left to right, so later checks
        // are skipped once one returns true.
        return (IsChrome64BitRunning() || IsFirefox64BitRunning() || IsInternetExplorer64BitRunning() || IsOpera64BitRunning()) ? true : false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAutoRecordable(CCaptureCore* p, CaptureCore.CaptureCoreTormeraItem item)
    {
        // A per-item attribute overrides the category rule. The category is consulted only when
        // the item itself is not marked auto-recordable.
        return (item.mweItem.Attribs.IsAutoRecordable || IsCategoryAutoRecordable(p, item.Category, item.coreItem.IsVideo)) ? true : false;
    }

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
                    // Any other category, and any unknown value, is never auto-recordable.
                    return false;
                }
        }
    }

    internal static unsafe void ShowRecordingLimitHint(CCaptureCore* p, CaptureCore.CaptureCoreTormeraItem item)
    {
        // Radio and any other category fall through with no prompt.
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
                        // The return value is discarded; the call is made only for what
                        // GetDownloadSizeLimit does itself.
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

    internal static unsafe void ShowPreBuyDialogForFeature(CCaptureCore* p, ManagedInterfaces.EnumTormeraFeatures feature)
    {
        // With the pro flag set, nothing is shown and no feature notice is raised.
        if (*EngineProFlag(p) != 0)
        {
            return;
        }
        bool actionBuynowTaken = false;
        // The prompt always uses the remaining-time variant. The feature argument only reaches
        // featureUnavailable, and only after buy-now is chosen.
        Dialog_API.DialogAPI.Instance.ShowPreBuyDialog(Dialog_API.preBuyNowFeatures.preBuyNowFeatures_RemainingTime, out actionBuynowTaken);
        if (actionBuynowTaken)
        {
            // The buy-now context is switched off only while featureUnavailable runs, then
            // switched back on. If featureUnavailable throws, it stays off.
            Dialog_API.DialogAPI.Instance.CanShowBuyNowContext = false;
            Dialog_API.DialogAPI.Instance.featureUnavailable(feature);
            Dialog_API.DialogAPI.Instance.CanShowBuyNowContext = true;
        }
    }

    internal static unsafe void SetSiteHintSourceKey(CCaptureCore* p, ATL.ag* siteHintSourceKey)
    {
        // The capture object is not used. The key goes straight to DestroyString.
        DestroyString(siteHintSourceKey);
    }

    internal static unsafe MetaWebEx.IFeature GetInternetFeature(CCaptureCore* p, [MarshalAs(UnmanagedType.U1)] bool isVideo)
    {
        if (SubsystemMediatorRootValue(SubsystemMediatorRoot(p)) == null)
        {
            return null;
        }
        return isVideo ? SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).InternetVideoFeature : SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).InternetAudioFeature;
    }

    /// <summary>
    /// true selects the continuous recorder, false the tagging recorder.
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
            SubsystemMediatorRootTarget(SubsystemMediatorRoot(p)).InternetVideoFeature.GetHookEngine().GetVideoHook().CaptureSubtitles(bCapture);
        }
    }

    internal static unsafe MetaWebEx.SiteHintBrowser FindSiteHintBrowser(CCaptureCore* p, MetaWebEx.SiteHint siteHint, string mainProcessName)
    {
        MetaWebEx.SiteHintBrowser siteHintBrowser = null;
        // Matching is a case-insensitive substring test of the browser Id inside the process name.
        // For example, Id "Chrome" matches "chrome.exe". The first match in Browsers order wins.
        foreach (MetaWebEx.SiteHintBrowser tempSiteHintBrowser in siteHint.Browsers)
        {
            siteHintBrowser = tempSiteHintBrowser;
            if (mainProcessName.ToLower().Contains(siteHintBrowser.Id.ToLower()))
            {
                return siteHintBrowser;
            }
        }
        // Null comes back when no browser matches or Browsers is empty. A null mainProcessName
        // throws on the first iteration.
        return null;
    }

    internal static unsafe void ResetSession(CCaptureCore* p)
    {
        // The path is emptied first and read afterwards. The session folder manager therefore
        // receives the emptied path, not the previous session's value.
        EmptyString(LastRecordAttributePath(p));
        *CancelDownloadFlag(p) = 0;
        *EngineProFlag(p) = 0;
        SessionFolderManagerRootTarget(SessionFolderManagerRoot(p)).SetSessionInfo(new string(GetString(LastRecordAttributePath(p))), false);
        // These lines clear only the targets. The handles stay allocated, so the slots remain
        // usable by later Assign calls without a fresh Init.
        AssignSiteHintRoot(SiteHintRoot(p), null);
        AssignTagsRoot(SessionTagVideoTitlesRoot(p), null);
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ICOMediatorManaged MediatorRootTarget(eq* p)
    {
        // Each managed root is a four-byte slot holding a GCHandle as a 32-bit integer. Init
        // allocates the handle, Assign only swaps its target, and Free releases it. The slot must
        // come from Init and must not have been freed. After Free it holds zero, and converting a
        // zero IntPtr to a GCHandle throws InvalidOperationException.
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.ICOMediatorManaged)gc.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ICOMediatorManaged MediatorRootValue(eq* p)
    {
        // Same as MediatorRootTarget. Both only read the handle's current target; neither
        // allocates nor frees.
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.ICOMediatorManaged)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe eq* AssignMediatorRoot(eq* p, ManagedInterfaces.ICOMediatorManaged target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        // Replacing the target keeps the same handle, so the integer in the slot stays valid.
        // Assigning null drops the reference but leaves the handle allocated.
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeMediatorRoot(eq* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        // Release the handle before zeroing the slot. Zeroing first would lose the only copy of
        // the handle and leak it.
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe eq* InitMediatorRoot(eq* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.TagsViewModel TagsRootTarget(er* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.TagsViewModel)gc.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.TagsViewModel TagsRootValue(er* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.TagsViewModel)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe er* AssignTagsRoot(er* p, ManagedInterfaces.TagsViewModel target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeTagsRoot(er* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe er* InitTagsRoot(er* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.FingerprintServiceManaged FingerprintRootTarget(es* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.FingerprintServiceManaged)gc.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.FingerprintServiceManaged FingerprintRootValue(es* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.FingerprintServiceManaged)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe es* AssignFingerprintRoot(es* p, CaptureCore.FingerprintServiceManaged target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeFingerprintRoot(es* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe es* InitFingerprintRoot(es* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebEx.SiteHint SiteHintRootTarget(et* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebEx.SiteHint)gc.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebEx.SiteHint SiteHintRootValue(et* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebEx.SiteHint)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe et* AssignSiteHintRoot(et* p, MetaWebEx.SiteHint target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeSiteHintRoot(et* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe et* InitSiteHintRoot(et* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebExConfigManaged ConfigRootTarget(eu* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebExConfigManaged)gc.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebExConfigManaged ConfigRootValue(eu* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebExConfigManaged)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe eu* AssignConfigRoot(eu* p, MetaWebExConfigManaged target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeConfigRoot(eu* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe eu* InitConfigRoot(eu* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.AdaptiveStreamingJoinerManaged JoinerRootTarget(ev* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.AdaptiveStreamingJoinerManaged)gc.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.AdaptiveStreamingJoinerManaged JoinerRootValue(ev* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.AdaptiveStreamingJoinerManaged)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe ev* AssignJoinerRoot(ev* p, CaptureCore.AdaptiveStreamingJoinerManaged target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeJoinerRoot(ev* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe ev* InitJoinerRoot(ev* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ILicenseManager LicenseManagerRootTarget(ew* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.ILicenseManager)gc.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ILicenseManager LicenseManagerRootValue(ew* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.ILicenseManager)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe ew* AssignLicenseManagerRoot(ew* p, ManagedInterfaces.ILicenseManager target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeLicenseManagerRoot(ew* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe ew* InitLicenseManagerRoot(ew* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.IFeaturesValidator FeaturesValidatorRootTarget(ex* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (ManagedInterfaces.IFeaturesValidator)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe ex* AssignFeaturesValidatorRoot(ex* p, ManagedInterfaces.IFeaturesValidator target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeFeaturesValidatorRoot(ex* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe ex* InitFeaturesValidatorRoot(ex* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe PostProcessing.IPostProcessing PostProcessingRootTarget(ey* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (PostProcessing.IPostProcessing)gc.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe PostProcessing.IPostProcessing PostProcessingRootValue(ey* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (PostProcessing.IPostProcessing)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe ey* AssignPostProcessingRoot(ey* p, PostProcessing.IPostProcessing target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreePostProcessingRoot(ey* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe ey* InitPostProcessingRoot(ey* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe PlaybackDeviceProvider PlaybackDeviceProviderRootTarget(ez* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (PlaybackDeviceProvider)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe ez* AssignPlaybackDeviceProviderRoot(ez* p, PlaybackDeviceProvider target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreePlaybackDeviceProviderRoot(ez* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe ez* InitPlaybackDeviceProviderRoot(ez* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe DriverChecker DriverCheckerRootTarget(fa* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (DriverChecker)gc.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe DriverChecker DriverCheckerRootValue(fa* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (DriverChecker)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe fa* AssignDriverCheckerRoot(fa* p, DriverChecker target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeDriverCheckerRoot(fa* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe fa* InitDriverCheckerRoot(fa* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCoreAsyncer AsyncerRootTarget(fb* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCoreAsyncer)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe fb* AssignAsyncerRoot(fb* p, CaptureCoreAsyncer target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeAsyncerRoot(fb* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe fb* InitAsyncerRoot(fb* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebEx.ISubsystemMediator SubsystemMediatorRootTarget(fp* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebEx.ISubsystemMediator)gc.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe MetaWebEx.ISubsystemMediator SubsystemMediatorRootValue(fp* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (MetaWebEx.ISubsystemMediator)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe fp* AssignSubsystemMediatorRoot(fp* p, MetaWebEx.ISubsystemMediator target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeSubsystemMediatorRoot(fp* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe fp* InitSubsystemMediatorRoot(fp* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.FeatureLimits FeatureLimitsRootTarget(fk* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.FeatureLimits)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe fk* AssignFeatureLimitsRoot(fk* p, CaptureCore.FeatureLimits target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeFeatureLimitsRoot(fk* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe fk* InitFeatureLimitsRoot(fk* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.SessionFolderManager SessionFolderManagerRootTarget(fl* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.SessionFolderManager)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe fl* AssignSessionFolderManagerRoot(fl* p, CaptureCore.SessionFolderManager target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeSessionFolderManagerRoot(fl* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe fl* InitSessionFolderManagerRoot(fl* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe CaptureCore.CaptureCoreManaged ItemsRootTarget(fr* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        return (CaptureCore.CaptureCoreManaged)gc.Target;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe fr* AssignItemsRoot(fr* p, CaptureCore.CaptureCoreManaged target)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Target = target;
        return p;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeItemsRoot(fr* p)
    {
        IntPtr gcHandlePtr = new IntPtr(*(int*)p);
        GCHandle gc = (GCHandle)gcHandlePtr;
        gc.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static unsafe fr* InitItemsRoot(fr* p)
    {
        *(int*)p = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return p;
    }
}
