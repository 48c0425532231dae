/*
 * Phone platform of the user; Unknown is 0 and so is the default.
 */
namespace ManagedInterfaces
{
	public enum UserPhoneType
	{
		Unknown = 0,
		iPhone = 1,
		Android = 2,
		NoneOther = 3,
	};
}
