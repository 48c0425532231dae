using System;
using System.Collections.Generic;
using System.Threading;
using BelsaTra.GarmeRix.CommandMenuFramework;
using BelsaTra.Utils;
using DriverManager.Common;
using ManagedInterfaces;
using MetaWebEx;
using PluginsManager;

// Uses each library as a caller would. Profiling (004) is on when BELSATRA_PROFILING is 1.
class Example
{
    static void Main()
    {
        // 003: a driver's state and the exit code a driver tool reports for it.
        var state = CommonConstants.DriverState.INSTALLED;
        var exitCode = state == CommonConstants.DriverState.INSTALLED ? CommonConstants.ToolExitCode.EXIT_CODE_SUCCESS : CommonConstants.ToolExitCode.EXIT_CODE_DRIVER_NOT_FOUND;
        Console.WriteLine($"003 driver {CommonConstants.VIRTUAL_SOUNDCARD_DRIVER_NAME}: {state}, tool exit code {(int)exitCode} ({exitCode})");

        // 004: two blocks timed per name, dumped to the log4net logger "Profile".
        log4net.Config.BasicConfigurator.Configure();
        for (int i = 0; i < 3; i++)
        {
            using (new HpcHelperNET("decode")) { Thread.Sleep(20); }
        }
        using (new HpcHelperNET("encode")) { Thread.Sleep(80); }
        Console.WriteLine("004 profiling counters, largest total first:");
        HpcHelperNET.DumpHpcs();

        // 005: the types a caller uses as they are.
        var items = new MTObservableCollection<TagsViewModel>();
        items.CollectionChanged += (s, e) => Console.WriteLine($"005 collection {e.Action}: {((TagsViewModel)e.NewItems[0]).Title} ({((TagsViewModel)e.NewItems[0]).Year})");
        items.Add(new TagsViewModel { Title = "Evening news", Year = "2026" });
        var listKey = EnumPluginTextKey.ePluginText_StateNotRunning;
        Console.WriteLine($"005 plugin text {listKey} has the dialog text {(EnumPluginTextKey)((int)listKey + 100)}; view {TormeraViewType.Radio} = {(int)TormeraViewType.Radio}");

        // 006: a frame description filled in for a 1280x720 frame of 32 bits per pixel.
        var frame = new VideoFrameDesc { Width = 1280, Height = 720, Bpp = 32 };
        frame.Pitch = frame.Width * frame.Bpp / 8;
        frame.Size = frame.Pitch * frame.Height;
        Console.WriteLine($"006 frame {frame.Width}x{frame.Height}, pitch {frame.Pitch}, size {frame.Size} bytes");

        // 007: filters decide whether a command menu shows for the selected items.
        IItemFilter single = new SingleItemFilter<string>(), similar = new SimilarItemsFilter<string>();
        foreach (var selection in new[] { new List<object> { "track" }, new List<object> { "track", "track" }, new List<object> { "track", "album" } })
        {
            Console.WriteLine($"007 selection [{string.Join(", ", selection)}]: single {single.PassRelatedItems(selection)}, similar {similar.PassRelatedItems(selection)}");
        }
    }
}
