/*
 * Front of the music organizer. It takes dropped file paths into its tab or onto a second device,
 * reports unsaved tags, and gives tag menu state and runs tag menu actions per location. It also
 * switches tabs, devices and skin, and answers collection queries: artists, genres, albums,
 * categories and tracks filtered by a string, best duplicates, duplicate file info and clip UID
 * lookups.
 */
using System;
using System.Collections.Generic;

using TormeraItems;


namespace ManagedInterfaces
{
	public enum MovieNameQuality
	{
		/// <summary>
		/// Declared in ascending order, so the values run from 0 for NoMovie to 3 for
		/// MoviePerfectName, and numeric comparison orders them.
		/// </summary>
		NoMovie, MovieNoName, MovieGoodName, MoviePerfectName
	};

	public enum TagsMenuActions
	{
		/// <summary>
		/// Values follow declaration order, from SwitchEditMode at 0 to RescanContent at 8.
		/// </summary>
		SwitchEditMode, SaveCurrent, ResetCurrent, SaveAll, ResetAll, TagsFromInternet, Anywhere, CleanDuplicates, RescanContent
	};

	public enum MoFunctionsLocation
	{
		MoTab, PlaylistTab, Miniplay, ItemDisplay
	};

	public interface IMusicOrganizerManaged
	{
		bool isOwnCollectionEmpty();
		bool hasUnsavedTags();
		void setTab(TormeraTabViews tab);
		void onActiveTabStateChanged();
		void DropToMOTab(bool toMusicTab, String[] dragFilePaths);
		/// <summary>
		/// Reports how dragged paths are classified while a second device is active;
		/// Drop_SecondDeviceActivated takes the same paths plus a copy flag.
		/// </summary>
		ETypeOfMODraggedFiles_SecondDeviceActivated GetTypeOfDraggedFiles_SecondDeviceActivated(string[] dragFilePaths);
		void Drop_SecondDeviceActivated(string[] dragFilePaths, bool copyToSecondDevice);
		bool SecondDeviceIsEjected();
		void LoadSkin();
		void setActiveDevice( char drive );
		TagsMenuActionsState getTagsMenuActionsState(MoFunctionsLocation location);
		/// <summary>
		/// parameter defaults to null, so actions that need no argument can be passed alone.
		/// </summary>
		void onTagsMenuAction(TagsMenuActions action, object parameter = null);
		IEnumerable<string> getMusicCollectionGenresList();

		List<string> getMusicArtists();
		List<MoArtistInfo> getMusicArtistsInfo(string filter, bool musicOnly);
		List<MoGenreInfo> getGenresInfo(string filter, bool musicOnly);
		List<MoAlbumInfo> getAlbumsInfo(string filter, bool musicOnly);
		List<MaeCategoryInfo> getMaeCategoriesInfo(string filter);

		List<MoFileInfo> getTracks(string filter, bool musicTracks);
		MoFileInfo getBestDuplicate(string artist, string title, bool isVideo);
		bool setReviewedFlag(string path, bool value);
		bool cutTrack(string path);
		bool setMovieTags(string uid, TagsViewModel tags);
		void getDuplicateFilesInfo(DuplicateFilesPathsInfo filePaths);
		bool hasFileWithClipUID(string clipUID);
	}
}
