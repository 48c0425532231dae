/*
 * Options dialog host that takes its pages through initPages, is shown with a business logic
 * handler, and can be told that a page requires a restart.
 */
using System.Collections.Generic;
using System.Windows;
using CaptureCore;


namespace ManagedInterfaces
{
	public interface ITormeraOptionsDialog
	{
		bool showDialog(ITormeraOptionsBusinessLogic bl);
		void initPages(IEnumerable<IOptionsPage> pages);
		void restartRequiredFromOptionsPage();
	}
}
