/*
 * Declares three item-related classes, none of which has any members.
 */
namespace TormeraItems
{
	public class RippedFileData
	{
	}

	public class TormeraItemData
	{
	}

	public class MoFileInfo
	{
	}
}
