/*
 * Declares BaseWish, a class that has no members of its own.
 */
namespace Wishlist
{
	public class BaseWish
	{
	}
}
