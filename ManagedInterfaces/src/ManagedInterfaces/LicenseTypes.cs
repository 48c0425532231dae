/*
 * Declares three license classes without members and two enums without values.
 */
namespace ManagedInterfaces
{
	public class LicenseEditDialogParams
	{
	}

	public class LicenseData
	{
	}

	public class LicenseDetailedInfo
	{
	}

	public enum TormeraProductId
	{
	};

	public enum TormeraRegistrationType
	{
	};
}
