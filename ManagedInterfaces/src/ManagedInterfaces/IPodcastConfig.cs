/*
 * Podcast settings: a read-only folder plus a primary language and an optional secondary language,
 * each given as an ISO code.
 */
namespace ManagedInterfaces
{
	public interface IPodcastConfig
	{
		string PodcastFolder { get; }
		string PrimaryLanguage { get; set; } // ISO-codes
		bool IsSecondaryLanguageActive { get; set; }
		string SecondaryLanguage { get; set; } // ISO-code
	}
}
