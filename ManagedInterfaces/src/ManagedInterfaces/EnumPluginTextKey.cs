/*
 * Keys for plugin state texts, passed with a language to ILocalPlayerPluginManaged.GetDialogText;
 * main-view keys run from 0 to 9 and dialog keys from 100 to 110.
 */
namespace ManagedInterfaces
{
	public enum EnumPluginTextKey
	{
		ePluginText_StateUnknown = 0,
		ePluginText_StateNotInstalled,
		ePluginText_StateNotRunning,
		ePluginText_StateRunningNoncontrolled,
		ePluginText_StateStarting,
		ePluginText_StateStopping,
		ePluginText_StateRunningControlled,
		ePluginText_StateNotAvailable,
		ePluginText_StateNotAvailableKnownReason,
		ePluginText_StateNotAvailableUnknownReason,

		/// <summary>
		/// Dialog keys restart at 100, so each of the first ten is its main-view key plus 100. For
		/// example, StateStarting is 4 above and 104 here.
		/// </summary>
		ePluginDialogText_StateUnknown = 100,
		ePluginDialogText_StateNotInstalled,
		ePluginDialogText_StateNotRunning,
		ePluginDialogText_StateRunningNoncontrolled,
		ePluginDialogText_StateStarting,
		ePluginDialogText_StateStopping,
		ePluginDialogText_StateRunningControlled,
		ePluginDialogText_StateNotAvailable,
		ePluginDialogText_StateNotAvailableKnownReason,
		ePluginDialogText_StateNotAvailableUnknownReason,
		/// <summary>
		/// Implicitly 110, with no main-view counterpart.
		/// </summary>
		ePluginDialogText_StatePrestopping,
	};
}
