/*
 * Read-only ripping thresholds: a unit time and bad and good limits, each with a relative variant.
 */
namespace ManagedInterfaces
{
	public interface IRippingThresholdConfig
	{
		int UnitTime { get; }
		int UnitTimeRel { get; }
		int BadLimit { get; }
		int GoodLimit { get; }
		int BadLimitThresholdRel { get; }
		int GoodLimitThresholdRel { get; }
	}
}
