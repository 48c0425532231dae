/*
 * Settings store for automatic ripping. It returns its nested threshold and radio restriction
 * configs, and exposes scalar options as get/set method pairs or as properties. Options that have
 * only a getter cannot be changed through this interface.
 */
namespace ManagedInterfaces
{
	public interface IAutoRipConfig
	{
		IRippingThresholdConfig getRippingThresholdConfig();

		IRadioStationsRestrictionsCfg getRadioStationsRestrictionsCfg();

		IRadioLeftSideRestrictionConfig getRadioLeftSideRestrictionCfg();

		int getSoftStopTimeOut();

		bool getDontBotherQualityWarning();

		/// <summary>
		/// The server count comes back as a string, unlike the int maximum below.
		/// </summary>
		string getListServersCount();

		int getMaxNrOfServers();
		void setMaxNrOfServers(int n);

		bool getLimitServers();
		void setLimitServers(bool blimit);

		bool getNoLimitAutoRipRipping();
		void setNoLimitAutoRipRipping(bool b);

		int getUserBandwidth();
		void setUserBandwidth(int band);

		bool getLimitBandwidth();
		void setLimitBandwidth(bool v);

		/// <summary>
		/// Bandwidth limits are returned as one string and are read-only here, while the user
		/// bandwidth is an int with a setter.
		/// </summary>
		string getBandwidthLimits();

		bool getDebugShowRipCutSDK();

		bool getDebugDoNotStartPlayStationOnForwardBtn();

		string getAutoRipLocalAppDataFolder();
		int  CurrentSingleStationTab { get; set; }

		bool getNoLimitJob();
		void setNoLimitJob(bool b);

		bool StopStationIfLongSong { get; set; }

		int MaxSongLengthMinutes { get; set; }

		int getSortType();
		void setSortType(int sortType);

        bool getShowOnlyLocalHistoryTracks();
        void setShowOnlyLocalHistoryTracks(bool showOnlyLocalHistoryTracks);
    }
}
