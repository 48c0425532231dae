namespace ManagedInterfaces
{
	/// <summary>
	/// The product views; the setup program (SoltaTix) keeps the same kinds and values.
	/// </summary>
	public enum TormeraViewType
	{
		Undefined = -1,
		TormeraOne = 0,
		Radio = 2,
		Movie = 5,
		TormeraStandard = 6,
		Music = 8,
		Universe = 9,
		MusicRecorder = 10,
		TVPlayer = 11,
		TVRecorder = 12,
		PelmerelTVRecorder = 13
	};
}
