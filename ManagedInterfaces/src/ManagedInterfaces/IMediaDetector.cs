/*
 * Takes raw device change message parameters and reports media inserted into or removed from a
 * drive letter to its added listeners.
 */
using System;

namespace ManagedInterfaces
{
	public interface IMediaDetector
	{
		void deviceChanged(IntPtr wParam, IntPtr lParam);

		void addListener(IMediaDetectorListener listener);
		void removeListener(IMediaDetectorListener listener);
	}

	public interface IMediaDetectorListener
	{
		void onMediaInserted(string driveLetter, string volumeName);
		void onMediaRemoved(string driveLetter);
	}
}
