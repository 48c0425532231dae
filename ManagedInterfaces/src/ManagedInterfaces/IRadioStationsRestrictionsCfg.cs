/*
 * Radio station filters as get/set pairs for two modes, browsing and mass ripping. Each mode has
 * an enable flag and a minimum bitrate for each of MP3, AAC and WMA, plus a song detection rate
 * and a complete-songs flag. View mode, multi-stream filter and blacklist display settings are
 * also kept.
 */
namespace ManagedInterfaces
{
	public interface IRadioStationsRestrictionsCfg
	{
		#region AdvancedSettingsType
		int getCurrentSettingsView();
		void setCurrentSettingsView(int settings);
		#endregion

		#region RadioSettingsSimpleMode
		int getRadioSettingsSimpleMode();
		void setRadioSettingsSimpleMode(int value);
		#endregion

		#region RadioMinMP3BitRate
		/// <summary>
		/// The getters are listed in MP3, AAC, WMA order, but the setters in MP3, WMA, AAC order,
		/// so match members by name, not by position.
		/// </summary>
		int getMinMP3BrowseBitrate();
		int getMinAACBrowseBitrate();
		int getMinWMABrowseBitrate();
		void setMinMP3BrowseBitrate(int bitrate);
		void setMinWMABrowseBitrate(int bitrate);
		void setMinAACBrowseBitrate(int bitrate);
		#endregion        

		#region EnableMP3RadioBrowse
		bool getEnableMP3Browse();
		bool getEnableWMABrowse();
		bool getEnableAACBrowse();
		void setEnableMP3Browse(bool b);
		void setEnableWMABrowse(bool b);
		void setEnableAACBrowse(bool b);
		#endregion

		#region RadioMinMP3MassRippingBitrate
		/// <summary>
		/// Mass ripping counterparts of the browse bitrates, with their own getter and setter per
		/// format and the same mixed order.
		/// </summary>
		int getMinMP3MassRippingBitrate();
		int getMinAACMassRippingBitrate();
		int getMinWMAMassRippingBitrate();
		void setMinMP3MassRippingBitrate(int bitrate);
		void setMinWMAMassRippingBitrate(int bitrate);
		void setMinAACMassRippingBitrate(int bitrate);
		#endregion

		#region EnableMP3RadioMassRipping
		/// <summary>
		/// Enable flags per format for mass ripping, separate from the browse flags above.
		/// </summary>
		bool getEnableMP3MassRipping();
		bool getEnableWMAMassRipping();
		bool getEnableAACMassRipping();
		void setEnableMP3MassRipping(bool b);
		void setEnableWMAMassRipping(bool b);
		void setEnableAACMassRipping(bool b);
		#endregion

		#region RadioShowMultiStreamsFilter
		int getShowMultiStreamsFilter();
		void setShowMultiStreamsFilter(int multi);
		#endregion

		#region SongDetectionRate
		/// <summary>
		/// Browse and mass ripping detection rates are separate int settings, as are the
		/// complete-songs flags below.
		/// </summary>
		int getBrowsingSongDetectionRate();
		void setBrowsingSongDetectionRate(int rate);

		int getMassRippingSongDetectionRate();
		void setMassRippingSongDetectionRate(int rate);
		#endregion

		#region RecordabilityStationsCompleteSongs
		bool getBrowsingRecordabilityStationsCompleteSongs();
		void setBrowsingRecordabilityStationsCompleteSongs(bool b);

		bool getMassRippingRecordabilityStationsCompleteSongs();
		void setMassRippingRecordabilityStationsCompleteSongs(bool b);
		#endregion

		#region ShowBlackListedStations
		/// <summary>
		/// Here the setter is listed before the getter, unlike in the other regions.
		/// </summary>
		void setShowBlackListedStations(bool b);
		bool getShowBlackListedStations();
		#endregion
	}
}
