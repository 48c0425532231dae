namespace ManagedInterfaces
{
	/// <summary>
	/// The features whose use the features validator checks and limits.
	/// </summary>
	public enum EnumTormeraFeatures
	{
		ScreenCaptureTimeLimit,
		TormeraFeature_YouTube,
		TormeraFeature_OndemandVideosAddRecordingLimit,
		TormeraFeature_OndemandAudiosAddRecordingLimit,
	};
}
