namespace ManagedInterfaces
{
	/// <summary>
	/// Passed to ITormeraOptionsDialog.showDialog as the handler for loading and confirming the
	/// dialog.
	/// </summary>
	public interface ITormeraOptionsBusinessLogic
	{
		void onLoaded();
		void onOK(bool askForRestart);
	}
}
