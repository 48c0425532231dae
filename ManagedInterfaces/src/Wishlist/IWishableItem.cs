/*
 * An item's wished flag can be read and set, and it returns its wish. WishOperation names adding
 * (0) or removing (1).
 */
namespace Wishlist
{
	public enum WishOperation
	{
		AddToCurrentWishlist = 0,
		RemoveFromCurrentWishlist = 1
	};

	public interface IWishableItem
	{
		bool isWished();
		void setWished(bool wished);

        BaseWish getWishItem();
    }
}
