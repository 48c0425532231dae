/*
 * Declares two converter interfaces, neither of which has any members.
 */
namespace Converter
{
	public interface IConverterTrackCollectionAdder
	{
	}

	public interface IConverterService
	{
	}
}
