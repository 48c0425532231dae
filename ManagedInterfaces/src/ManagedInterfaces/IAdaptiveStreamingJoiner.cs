/*
 * Drives one current join of a capture item: start it, poll progress and readiness, then fetch the
 * result or stop it.
 */
using CaptureCore;

namespace ManagedInterfaces
{
	public interface IAdaptiveStreamingJoiner
	{
		bool startJoin(CaptureCoreTormeraItemBase item);
		void stopCurrentJoin();
		int getJoinProgress();
		bool isCurrentJoinReady();
		AdaptiveStreamingJoinResult getCurrentJoinResult();
	}
}
