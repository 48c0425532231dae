namespace GarmeRix
{
	/// <summary>
	/// What a SearchProposalDropdownMenuItem's template paints its submenu arrow with.
	/// </summary>
	public class BrushAdorner
	{
	}
}
