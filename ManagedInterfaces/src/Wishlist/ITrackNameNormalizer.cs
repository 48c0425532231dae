/*
 * Returns a normalized track title given the artist and the raw title.
 */
using System;


namespace Wishlist
{

	public interface ITrackNameNormalizer
	{
		string NormalizeTrackTitle(String artist, String title);
	}
}
