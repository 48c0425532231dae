// Stand-ins for the outside native code that the capture core links against (the MSVC runtime,
// ATL, boost and Win32), compiled into CaptureCore: small working replacements of the members that
// the core calls, laid out for the 32-bit build.
using System;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// The base of CStringW, through which its characters are read and emptied; the same layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct CSimpleStringW { }

    /// <summary>
    /// A four-byte slot holding a GCHandle to its pinned, zero-terminated characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct CStringW { }
}

namespace boost
{
    // A pointer followed by its shared count.
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct co { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct eg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ei { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ej { }

    namespace detail
    {
        /// <summary>
        /// A four-byte slot holding a GCHandle to the sp_counted_base of the shared object.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        internal struct shared_count { }

        internal class sp_counted_base
        {
            internal int use_count = 1;
        }
    }
}

namespace std
{
    internal struct cb { }
    internal struct bn { }
    internal struct cd { internal struct _Bxty { } }
    internal struct bz { internal struct _Bxty { } }
}

internal struct HWND__ { }

internal static partial class CaptureCoreNative
{
    /// <summary>
    /// operator new: null when the memory cannot be had.
    /// </summary>
    internal static unsafe void* @new(uint size)
    {
        try
        {
            return (void*)Marshal.AllocHGlobal(new IntPtr(size));
        }
        catch (OutOfMemoryException)
        {
            return null;
        }
    }

    internal static unsafe void @delete(void* memory)
    {
        Marshal.FreeHGlobal(new IntPtr(memory));
    }

    /// <summary>
    /// std::_Throw_bad_array_new_length.
    /// </summary>
    internal static void ThrowBadArrayNewLength()
    {
        throw new OverflowException("bad array new length");
    }

    internal static void _invalid_parameter_noinfo_noreturn()
    {
        throw new InvalidOperationException("invalid parameter");
    }

    internal static unsafe ATL.CStringW* ConstructString(ATL.CStringW* @this, string value)
    {
        char[] chars = (value + "\0").ToCharArray();
        *(int*)@this = GCHandle.ToIntPtr(GCHandle.Alloc(chars, GCHandleType.Pinned)).ToInt32();
        return @this;
    }

    /// <summary>
    /// The string's characters, valid until the string changes or is destroyed.
    /// </summary>
    internal static unsafe char* GetString(ATL.CSimpleStringW* @this)
    {
        return (char*)GCHandle.FromIntPtr(new IntPtr(*(int*)@this)).AddrOfPinnedObject();
    }

    internal static unsafe void DestroyString(ATL.CStringW* @this)
    {
        GCHandle.FromIntPtr(new IntPtr(*(int*)@this)).Free();
        *(int*)@this = 0;
    }

    internal static unsafe void EmptyString(ATL.CSimpleStringW* @this)
    {
        DestroyString((ATL.CStringW*)@this);
        ConstructString((ATL.CStringW*)@this, string.Empty);
    }

    /// <summary>
    /// Releases one use of a shared count; the last one frees the count.
    /// </summary>
    internal static void ReleaseCountedBase(int countHandle)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(countHandle));
        boost.detail.sp_counted_base count = (boost.detail.sp_counted_base)handle.Target;
        if (--count.use_count == 0)
        {
            handle.Free();
        }
    }

    internal static bool IsWow64App()
    {
        return !Environment.Is64BitProcess && Environment.Is64BitOperatingSystem;
    }

    internal static bool isWin10OrLater()
    {
        return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 10;
    }
}
