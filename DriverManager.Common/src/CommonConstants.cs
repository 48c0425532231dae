/*
 * Groups shared constants: tool exit codes, startup actions, driver states and types, and a
 * service name for each known driver type.
 */
namespace DriverManager.Common
{
	public static class CommonConstants
	{

		#region Classes

		#region Automation

		/// <summary>
		/// Values are numbered explicitly, so casting to int gives a stable exit code.
		/// </summary>
		public enum ToolExitCode
		{
			EXIT_CODE_SUCCESS		  =  0,
			EXIT_CODE_NEED_REBOOT	  =  1,
			EXIT_CODE_ERROR			  =  2,
			EXIT_CODE_DRIVER_NOT_FOUND  =  3,
		};

		public enum StartupAction
		{
			UNDEFINED,
			INSTALL,
			UNINSTALL,
			CLEAR,
			INSTALL_ALL,
			REINSTALL,
			EXTRACT_ONLY
		};

		#endregion


		#region Driver

		/// <summary>
		/// UNKNOWN is 0, so it is the default of an unset field.
		/// </summary>
		public enum DriverState
		{
			UNKNOWN,
			NOT_INSTALLED,
			UNINSTALLING,
			INSTALLING,
			INSTALLED,
			UPDATE,
			ERROR
		};


		public enum DriverType
		{
			UNKNOWN,
			VIRTUAL_SOUNDCARD,
			VIRTUAL_CD_BURNER,
			NETWORK_RECORDING
		};

		#endregion

		#endregion


		#region Members

		/// <summary>
		/// Each non-UNKNOWN DriverType has one name here.
		/// </summary>
		public const string VIRTUAL_SOUNDCARD_DRIVER_NAME = "tbhsd";
		public const string VIRTUAL_CD_BURNER_DRIVER_NAME = "rsvcdwdr";
		public const string NETWORK_RECORDING_DRIVER_NAME = "RrNetCap";

		#endregion
	}

}
