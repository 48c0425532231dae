/*
 * Monitor with one listener, started and stopped explicitly, that hands the listener the list of
 * source keys when state changes.
 */
using System.Collections.Generic;

namespace ManagedInterfaces
{
	public interface IOpenedSourcesMonitorListenerCS
	{
		void OnStateChanged(List<string> SourceKeys);
	};

	public interface IOpenedSourcesMonitorCS
	{
		void Start();
		void Stop();
		void SetListener(IOpenedSourcesMonitorListenerCS listener);
	};
}
