namespace ManagedInterfaces
{
	/// <summary>
	/// Each state has the value of its list text key in EnumPluginTextKey.
	/// </summary>
	public enum EnumPluginState
	{
		ePluginState_Unknown = 0,
		ePluginState_NotInstalled,
		ePluginState_NotRunning,
		ePluginState_RunningNoncontrolled,
		ePluginState_Starting,
		ePluginState_Stopping,
		ePluginState_RunningControlled,
		ePluginState_NotAvailable,
		ePluginState_NotAvailableKnownReason,
		ePluginState_NotAvailableUnknownReason,
	};
}
