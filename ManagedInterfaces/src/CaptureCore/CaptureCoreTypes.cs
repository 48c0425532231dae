/*
 * Declares an empty item base, an empty interface and adaptive-stream join outcomes.
 */
namespace CaptureCore
{
	public class CaptureCoreTormeraItemBase
	{
	}

	public enum AdaptiveStreamingJoinResult
	{
		NotFinished,
		Succeeded,
		Failed,
		Stopped,
	};

	public interface ICaptureCoreManaged
	{
	}
}
