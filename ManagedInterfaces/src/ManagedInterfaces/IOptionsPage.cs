/*
 * Options dialog page built on an unmanaged dialog wrapper, with a type, activation, a close veto
 * with a message, and refresh.
 */
namespace ManagedInterfaces
{
	public interface IOptionsPage : IUnmanagedDialogWrapper
	{
		EMfcOptionsPages getType();
		void setActive(bool value);
		bool pageCannotBeClosed(out string message);
		void refreshPage();
	}
}
