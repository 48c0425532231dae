using System;
using System.IO;
using System.Linq;
using System.Reflection;

/// <summary>
/// Loads the implementations of MetaWebEx interfaces from the engine's assembly, which lies beside
/// CaptureCore.dll.
/// </summary>
internal class MetaWebExInterfaceLoader
{
    internal const string EngineFileName = "MetaWebExEngine.dll";

    /// <summary>
    /// A new instance of the engine's first public class that implements T; null when the engine
    /// or such a class is missing.
    /// </summary>
    public T LoadInterface<T>() where T : class
    {
        string enginePath = Path.Combine(Path.GetDirectoryName(typeof(MetaWebExInterfaceLoader).Assembly.Location), EngineFileName);
        if (!File.Exists(enginePath))
        {
            return null;
        }
        Type type = Assembly.LoadFrom(enginePath).GetExportedTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && typeof(T).IsAssignableFrom(t));
        return type == null ? null : (T)Activator.CreateInstance(type);
    }
}

/// <summary>
/// The core's settings of the MetaWebEx engine.
/// </summary>
internal class MetaWebExConfigManaged
{
    public bool ActiveTagPollingBroken { get; set; }
}

internal class PlaybackDeviceProvider
{
}

internal class DriverChecker
{
}
