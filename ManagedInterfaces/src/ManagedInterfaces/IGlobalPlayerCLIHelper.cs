/*
 * Player and embedded browser helper. It plays or tests a TV station URL; IsTestDone is polled and
 * its out flag read once the test ends. It also drives scroll browsers identified by id: loading
 * pages, scrolling, zoom and border color, plus actions queued to run after size, position or
 * creation changes.
 */
using System;
using System.Windows;

namespace ManagedInterfaces
{
	public interface IGlobalPlayerCLIHelper
	{
		bool PlayTV(String stationURL, bool isFlash, String stationName, Int32Rect? playScrollInfo, bool bZoomedIn);
		bool TestTV(String stationURL);
		bool IsTestDone(out bool isWMV);
		void CancelTest();
		bool ShowPageInScrollBrowser(String browserID, String url);
		int GetScrollMax(String browserID);
		void ActionAfterBrowserScrollSizeChange(String browserID, Action action);
		void ActionAfterBrowserScrollPositionChange(String browserID, Action action);
		void ActionAfterBrowserCreationFinished(String browserID, Action action);
		void ScrollToY(String browserID, int Y);
		void SetGUIZoom(String browserID, int zoom);
		int GetScrollPos(String browserID);
		void SetExtraBorderColor(String browserID, int red, int green, int blue);

	}
}
