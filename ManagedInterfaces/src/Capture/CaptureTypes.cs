namespace Capture
{
	public class RecordingQualityProfile
	{
	}

	public class RecordingSpeed
	{
	}

	/// <summary>
	/// State of a capture feature, such as the screen capture, as the capture core reports it.
	/// </summary>
	public enum FeatureState
	{
		Succeeded,
		Finished,
		Disabled,
	};
}
