/*
 * Login impediment whose credentials and save flag are write-only, while isRetry can only be read.
 */
using System;

namespace PluginsManager
{
    public interface ILoginImpediment : IManagedImpediment, IDisposable
    {
        string username { set; }
        string password { set; }
        bool isRetry { get; }
        bool shouldSave { set; }
    };
};
