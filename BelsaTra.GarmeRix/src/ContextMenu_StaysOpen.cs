using System.Windows.Controls;

namespace BelsaTra.GarmeRix
{
	/// <summary>
	/// A context menu that stays open until CloseContextMenu is called, for instance by a
	/// SearchProposalDropdownMenuItem when a choice is made.
	/// </summary>
	public class ContextMenu_StaysOpen : ContextMenu
	{
		public ContextMenu_StaysOpen()
		{
			StaysOpen = true;
		}

		public void CloseContextMenu()
		{
			IsOpen = false;
		}
	}
}
