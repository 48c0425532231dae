using System;
using System.Collections.Generic;
using System.Threading;
using BelsaTra.GarmeRix.CommandMenuFramework;
using BelsaTra.Utils;
using DriverManager.Common;
using ManagedInterfaces;
using MetaWebEx;
using PluginsManager;

// Uses each library as a caller would. Profiling (BelsaTra.Utils) is on when BELSATRA_PROFILING is 1.
class Example
{
    static void Main()
    {
        // DriverManager.Common: a driver's state and the exit code a driver tool reports for it.
        var state = CommonConstants.DriverState.INSTALLED;
        var exitCode = state == CommonConstants.DriverState.INSTALLED ? CommonConstants.ToolExitCode.EXIT_CODE_SUCCESS : CommonConstants.ToolExitCode.EXIT_CODE_DRIVER_NOT_FOUND;
        Console.WriteLine($"DriverManager.Common driver {CommonConstants.VIRTUAL_SOUNDCARD_DRIVER_NAME}: {state}, tool exit code {(int)exitCode} ({exitCode})");

        // BelsaTra.Utils: two blocks timed per name, dumped to the log4net logger "Profile".
        log4net.Config.BasicConfigurator.Configure();
        for (int i = 0; i < 3; i++)
        {
            using (new HpcHelperNET("decode")) { Thread.Sleep(20); }
        }
        using (new HpcHelperNET("encode")) { Thread.Sleep(80); }
        Console.WriteLine("BelsaTra.Utils profiling counters, largest total first:");
        HpcHelperNET.DumpHpcs();

        // ManagedInterfaces: the types a caller uses as they are.
        var items = new MTObservableCollection<TagsViewModel>();
        items.CollectionChanged += (s, e) => Console.WriteLine($"ManagedInterfaces collection {e.Action}: {((TagsViewModel)e.NewItems[0]).Title} ({((TagsViewModel)e.NewItems[0]).Year})");
        items.Add(new TagsViewModel { Title = "Evening news", Year = "2026" });
        var listKey = EnumPluginTextKey.ePluginText_StateNotRunning;
        Console.WriteLine($"ManagedInterfaces plugin text {listKey} has the dialog text {(EnumPluginTextKey)((int)listKey + 100)}; view {TormeraViewType.Radio} = {(int)TormeraViewType.Radio}");

        // MetaWebEx: a frame description filled in for a 1280x720 frame of 32 bits per pixel.
        var frame = new VideoFrameDesc { Width = 1280, Height = 720, Bpp = 32 };
        frame.Pitch = frame.Width * frame.Bpp / 8;
        frame.Size = frame.Pitch * frame.Height;
        Console.WriteLine($"MetaWebEx frame {frame.Width}x{frame.Height}, pitch {frame.Pitch}, size {frame.Size} bytes");

        // BelsaTra.GarmeRix: filters decide whether a command menu shows for the selected items.
        IItemFilter single = new SingleItemFilter<string>(), similar = new SimilarItemsFilter<string>();
        foreach (var selection in new[] { new List<object> { "track" }, new List<object> { "track", "track" }, new List<object> { "track", "album" } })
        {
            Console.WriteLine($"BelsaTra.GarmeRix selection [{string.Join(", ", selection)}]: single {single.PassRelatedItems(selection)}, similar {similar.PassRelatedItems(selection)}");
        }
    }
}
