/*
 * Declares an enum without values and six classes without members; none of them holds data or
 * behavior.
 */
namespace ManagedInterfaces
{
	public enum ETypeOfMODraggedFiles_SecondDeviceActivated
	{
	};

	public class TagsMenuActionsState
	{
	}

	public class MoArtistInfo
	{
	}

	public class MoGenreInfo
	{
	}

	public class MoAlbumInfo
	{
	}

	public class MaeCategoryInfo
	{
	}

	public class DuplicateFilesPathsInfo
	{
	}
}
