/*
 * Get/set pairs for a restriction type string and a column count of the left side view.
 */
namespace ManagedInterfaces
{
	public interface IRadioLeftSideRestrictionConfig
	{
		string getRestrictionType();
		void setRestrictionType(string restrictionType);

		int getColumnView();
		void setColumnView(int colCnt);
	}
}
