/*
 * Kinds of limit a feature can carry, from undefined at 0 to enabled at 8.
 */
namespace ManagedInterfaces
{
	public enum FeatureLimitationType
	{
		undefined = 0,
		invisible = 1,
		advertised = 2,
		excluded = 3,
		limited = 4,
		timelimit = 5,
		sizelimit = 6,
		licOnDem = 7,
		enabled = 8,
	};
}
