namespace ManagedInterfaces
{
	/// <summary>
	/// Tags of a recorded file, as they are shown and edited.
	/// </summary>
	public class TagsViewModel
	{
		public string Title { get; set; }
		public string TvShow { get; set; }
		public string Year { get; set; }
		public string TvNetworkName { get; set; }
		public string Source { get; set; }
		public string Lyrics { get; set; }
	}
}
