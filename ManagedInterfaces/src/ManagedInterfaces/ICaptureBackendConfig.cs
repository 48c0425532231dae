/*
 * Read-only update settings: whether updates are enabled, and the update URL.
 */
namespace ManagedInterfaces
{
	public interface ICaptureBackendConfig
	{
		bool UpdateEnabled { get; }
		string UpdateUrl { get; }
	}
}
