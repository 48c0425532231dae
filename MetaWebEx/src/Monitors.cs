/*
 * Declares four monitor or manager interfaces, each paired with a factory whose single method
 * creates it. The created interfaces have no members here, so callers can only obtain them through
 * a factory and hold them.
 */
namespace MetaWebEx
{
    public interface IBrowsersUrlsMonitor
    {
    }

    public interface IBrowsersUrlsMonitorFactory
    {
        IBrowsersUrlsMonitor CreateBrowsersUrlsMonitor();
    }

    public interface IOpenedSourcesMonitor
    {
    }

    public interface IOpenedSourcesMonitorFactory
    {
        IOpenedSourcesMonitor CreateOpenedSourcesMonitor();
    }

    public interface IUrlListRecorder
    {
    }

    public interface IUrlListRecorderFactory
    {
        IUrlListRecorder CreateUrlListRecorder();
    }

    public interface IDisplayResolutionManager
    {
    }

    public interface IDisplayResolutionManagerFactory
    {
        IDisplayResolutionManager CreateDisplayResolutionManager();
    }
}
