/*
 * Drives the installer's CiceApp settings, the per-view ViewDependentData names and the
 * InstallerSteps sequence without its dialog. App writes an ini file into a per-test folder and
 * creates the shared ViewDependentData instance from the values it reads back. Steps builds
 * InstallerSteps with a display text for each step and collects every exit reason in exits.
 * TickUntil calls onTimerTick repeatedly, and Serve provides the download from a local
 * HttpListener. The extract folder lies outside the per-test folder, so the tests that unpack
 * delete it themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SoltaTix;
using SoltaTixManaged;
using Xunit;

public class SoltaTixTests : IDisposable
{
    /// <summary>
    /// This fixed path is shared by every test, and Dispose does not remove it.
    /// </summary>
    static readonly string ExtractDir = Path.Combine(Path.GetTempPath(), "Tormera\\TempSFX");
    static readonly string StandIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArchiveStandIn.exe");
    /// <summary>
    /// Each test instance gets a fresh GUID-named folder, so runs do not see each other's files,
    /// and Dispose deletes it recursively.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "soltatix-" + Guid.NewGuid().ToString("N"));
    readonly List<string> languages = new List<string> { "en", "de", "fr" };
    readonly List<ExitReason> exits = new List<ExitReason>();
    HttpListener server;

    public SoltaTixTests() => Directory.CreateDirectory(dir);

    public void Dispose()
    {
        // server stays null in tests that never call Serve.
        server?.Close();
        Directory.Delete(dir, true);
    }

    CiceApp App(string archiveUrl = "http://127.0.0.1:1/none")
    {
        string ini = Path.Combine(dir, "SoltaTix.ini");
        // The default ArchiveUrl is used only by tests that build no steps or that pass
        // skipDownload as true, so it is never fetched.
        File.WriteAllText(ini, "[Setup]\nViewId=2\nProductGeneration=2026\nUpdateAvailableUrl=http://127.0.0.1:1/update\nArchiveUrl=" + archiveUrl + "\n");
        var app = new CiceApp(languages, ini);
        // Creates the shared instance from the view id and generation read back from the ini file,
        // here 2 and 2026.
        ViewDependentData.createInstance(app.getTormeraViewId(), app.getProductGeneration());
        return app;
    }

    InstallerSteps Steps(CiceApp app, bool skipDownload)
    {
        var steps = new InstallerSteps(app, dir, Path.Combine(dir, "SoltaTixArchive.exe"), skipDownload);
        steps.setStepDisplayTextAndProgress(InstallStep.Download, 20, "download");
        steps.setStepDisplayTextAndProgress(InstallStep.UnpackSFXArchive, 30, "unpack");
        steps.setStepDisplayTextAndProgress(InstallStep.ParseMSIFile, 33, "msi");
        // The method group appends every exit the steps report, which lets the tests assert that
        // exactly one exit happened.
        steps.actionCloseGUIAndExitSetup = exits.Add;
        return steps;
    }

    // Ticks as the progress dialog's timer does, until the condition holds or the steps end.
    static void TickUntil(InstallerSteps steps, Func<bool> done)
    {
        // The loop stops after 500 ticks (about 10 s of sleeps), when done returns true, or when
        // onTimerTick returns false. done is checked before each tick, so it sees the state left
        // by the previous tick.
        for (int i = 0; i < 500 && !done() && steps.onTimerTick(); i++) Thread.Sleep(20);
    }

    // Serves the body once, in four parts a little apart, so that the download shows progress.
    string Serve(byte[] body, int status)
    {
        // Binding port 0 lets the OS choose a free port, and the probe is stopped so that
        // HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new HttpListener();
        server.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.Start();
        new Thread(() =>
        {
            // GetContext blocks until the single request arrives, so the body is served once, and
            // the thread is a background thread so it cannot keep the test process alive.
            HttpListenerResponse response = server.GetContext().Response;
            response.StatusCode = status;
            response.ContentLength64 = body.Length;
            // Adding one keeps the part size above zero for bodies under four bytes and gives at
            // most four writes; for example, 10 bytes give parts of 3, 3, 3 and 1.
            int part = body.Length / 4 + 1;
            for (int i = 0; i < body.Length; i += part)
            {
                response.OutputStream.Write(body, i, Math.Min(part, body.Length - i));
                response.OutputStream.Flush();
                // Each 150 ms pause spans several 20 ms ticks, so the steps can report percentages
                // below 100.
                Thread.Sleep(150);
            }
            response.Close();
        }) { IsBackground = true }.Start();
        return $"http://127.0.0.1:{port}/archive";
    }

    [Fact]
    public void ViewDependentDataFollowsTheViewKind()
    {
        var radio = new ViewDependentData(2, "2026");
        // For view 2 the product, shortcut and MSI names are expected to differ from those of view
        // 11, and the install folder ends with the generation.
        Assert.Equal(new[] { "Tormera Radio", "Tormera", "Setup_Tormera.msi" }, new[] { radio.ProductName, radio.ShortcutName, radio.MsiFileName });
        Assert.EndsWith(@"Tormera\Tormera 2026", radio.DefaultInstallFolder);
        var tvPlayer = new ViewDependentData(11, "2026");
        Assert.Equal(new[] { "Tormera Internet TV Player", "Tormera Internet TV Player", "Setup_TVPlayer.msi" }, new[] { tvPlayer.ProductName, tvPlayer.ShortcutName, tvPlayer.MsiFileName });
        Assert.EndsWith(@"Tormera\TVPlayer 2026", tvPlayer.DefaultInstallFolder);
        Assert.Equal("Setup_MusicZoom.msi", new ViewDependentData(9, "2026").MsiFileName);
        Assert.Equal("Brush_installWizard_header_foreground_product_music", new ViewDependentData(8, "2026").ProductName_2_BrushResId);
    }

    [Fact]
    public void CiceAppReadsItsSettingsAndTheUpdateMode()
    {
        CiceApp app = App();
        Assert.Equal(2, app.getTormeraViewId());
        Assert.Equal("Radio", app.getTormeraViewName());
        Assert.Equal("2026", app.getProductGeneration());
        Assert.Equal("http://127.0.0.1:1/update", app.getUpdateAvailableUrl());
        // Each language code is expected to map to its display name, in the order the list was
        // given.
        Assert.Equal(new[] { "en English", "de Deutsch", "fr Français" }, app.getLanguages().Select(l => l.Key + " " + l.Value));
        app.setMainPageData("/opt/Tormera", "de");
        Assert.Equal("de", app.getCurrentLanguage());
        Assert.Equal("/opt/Tormera", app.getInstallDir());
        Assert.False(app.m_bUpdateExistingTormera);
        // setIsUpdate turns on update mode and replaces the install folder and view id set earlier
        // by setMainPageData and the ini file.
        app.setIsUpdate(dir, 11);
        Assert.True(app.m_bUpdateExistingTormera);
        Assert.Equal(11, app.getTormeraViewId());
        Assert.Equal(dir, app.getInstallDir());
    }

    [Fact]
    public void DownloadShowsProgressThenGoesOnToUnpack()
    {
        byte[] archive = File.ReadAllBytes(StandIn);
        InstallerSteps steps = Steps(App(Serve(archive, 200)), false);
        var progress = new List<string>();
        // The additional info is recorded on every tick before the step is checked, so
        // intermediate percentages are captured.
        TickUntil(steps, () => { progress.Add(steps.CurrentStepAdditionalInfo); return steps.CurrentStepInfo == "unpack"; });
        Assert.Contains(progress, p => p.EndsWith("%") && p != "100%");
        Assert.Equal("unpack", steps.CurrentStepInfo);
        // The downloaded file must match the served bytes exactly.
        Assert.Equal(archive, File.ReadAllBytes(Path.Combine(dir, "SoltaTixArchive.exe")));
        steps.cancelInstaller();
        Assert.Equal(ExitReason.Canceled, Assert.Single(exits));
    }

    [Fact]
    public void AFailedDownloadEndsWithCannotDownloadArchive()
    {
        // The 404 status is expected to end the steps with CannotDownloadArchive and leave no
        // archive file behind.
        InstallerSteps steps = Steps(App(Serve(new byte[] { 1 }, 404)), false);
        TickUntil(steps, () => false);
        Assert.Equal(ExitReason.CannotDownloadArchive, Assert.Single(exits));
        Assert.False(File.Exists(Path.Combine(dir, "SoltaTixArchive.exe")));
    }

    [Fact]
    public void WithoutDownloadTheArchiveIsUnpackedAndWaitedFor()
    {
        File.Copy(StandIn, Path.Combine(dir, "SoltaTixArchive.exe"));
        InstallerSteps steps = Steps(App(), true);
        // With skipDownload the first tick goes straight to unpacking, and a second tick stays
        // there without any exit while extraction is still running.
        Assert.True(steps.onTimerTick());
        Assert.Equal("unpack", steps.CurrentStepInfo);
        Assert.True(steps.onTimerTick());
        Assert.Equal("unpack", steps.CurrentStepInfo);
        Assert.Empty(exits);
        TickUntil(steps, () => false);
        // The file name matches view 2's MsiFileName, so the unpack step extracted the MSI for the
        // configured view.
        Assert.True(File.Exists(Path.Combine(ExtractDir, "Setup_Tormera.msi")));
        // The next step reads the MSI through Windows Installer, which this machine lacks.
        Assert.Equal("msi", steps.CurrentStepInfo);
        Assert.Equal(ExitReason.UnknownFailure, Assert.Single(exits));
        // After a completed unpack, cleanup removes the extract folder.
        steps.cleanup();
        Assert.False(Directory.Exists(ExtractDir));
    }

    [Fact]
    public void CancelDuringUnpackKeepsTheExtractFolder()
    {
        File.Copy(StandIn, Path.Combine(dir, "SoltaTixArchive.exe"));
        InstallerSteps steps = Steps(App(), true);
        steps.onTimerTick();
        Assert.True(steps.IsCancelEnabled);
        steps.cancelInstaller();
        Assert.Equal(ExitReason.Canceled, Assert.Single(exits));
        steps.cleanup();
        // Unlike a completed unpack, a cancel leaves the folder in place after cleanup, so the
        // test deletes it at the end.
        Assert.True(Directory.Exists(ExtractDir));
        // The stopped archive would have unpacked the MSI after its one second.
        Thread.Sleep(2000);
        Assert.False(File.Exists(Path.Combine(ExtractDir, "Setup_Tormera.msi")));
        Directory.Delete(ExtractDir, true);
    }
}
