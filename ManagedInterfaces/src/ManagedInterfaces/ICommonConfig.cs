/*
 * General application settings, one per region. Most are read-only getters. The legal warning
 * flags, the first-run flag and the data file version are read-write properties, and the pin
 * warning flag and the login password have get/set method pairs.
 */
namespace ManagedInterfaces
{
	public interface ICommonConfig
	{
		#region ActiveTempFolder
		string getTempFolder();
		#endregion

		#region SyncDeviceData
		string getLocalSyncDataPath();
		#endregion

		#region DebugShowUnfilteredWishlist
		bool getDebugShowUnfilteredWishlistState();
		#endregion

		#region ValidateServerCertificate
		bool getValidateServerCertificate();
		#endregion

		#region PinCategoriesWarningMessage
		bool getShowPinCategoriesWarningMessage();
		void setShowPinCategoriesWarningMessage(bool b);
		#endregion

		#region LoginPassword
		/// <summary>
		/// The password is passed and returned as a plain string.
		/// </summary>
		string getLoginPassword();
		void setLoginPassword(string value);
		#endregion

		#region Forced main wnd min height
		int getForcedMainWndMinHeight();
		#endregion
		
		#region New Artist Browser Images
		bool getArtistBrowserImagesEnhancedLook();
		#endregion

		#region Legal warning search music
		bool ShowLegalWarning_SearchMusicRecord { get; set; }
		#endregion

		#region Legal warning music wishes
		bool ShowLegalWarning_MusicWishes { get; set; }
		#endregion

		#region Legal warning save music
		bool ShowLegalWarning_SaveMusic { get; set; }
		#endregion

		#region Indicator if first run of newer version than before
		bool IsFirstRunOfCurrentMajorVersion { get; set; }
		#endregion

		#region MU related
		int MusicUniverseDataFileVersion { get; set; }
		#endregion
	}
}
