/*
 * Remembers dialogs by class id plus caption and text, keeping a popup hint display count and an
 * already-displayed flag for each. The don't-show checkbox value is set by class id alone.
 */
namespace ManagedInterfaces
{
	public interface IDialogClassesConfig
	{
		void SetDontShowCheckboxValue(int dialogClass, bool newValue);

		int GetDialogClassPopupHintDisplayCount(int dialogClass, string caption, string text);
		void SetDialogClassPopupHintDisplayCount(int dialogClass, string caption, string text, int displayCount);

		bool IsDialogClassAlreadyDisplayed(int dialogClass, string caption, string text);
		void SetDialogClassAlreadyDisplayed(int dialogClass, string caption, string text, bool alreadyDisplayed);
	}
}
