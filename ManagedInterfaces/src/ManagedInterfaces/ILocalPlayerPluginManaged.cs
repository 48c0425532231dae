/*
 * Managed face of one local player plugin. A single state listener is set or removed. State is
 * read as an enum or as localized text for the main view or the settings dialog. Recording profile
 * and speed are chosen from the lists it returns, and Connect and Disconnect manage the link.
 */
using System;
using System.Collections.Generic;

namespace ManagedInterfaces
{
	public interface ILocalPlayerPluginManaged
	{
		void SetListener(ILocalPlayerPluginStateListener cb);
		void RemoveListener();

		EnumPluginState GetCurrentState();
		String GetCurrentStateAsText(String language);		  // state as displayed in main gui
		String GetCurrentStateAsDialogText(String language);  // state as displayed in setting dialog
		String GetDialogText(EnumPluginTextKey key, String language);

		bool IsAutoload { get; set; }		
		Capture.RecordingQualityProfile RecordingQualityProfile { get; set; }
		Capture.RecordingSpeed RecordingSpeed { get; set; }
		List<Capture.RecordingQualityProfile> GetRecordingQualityProfiles();
		List<Capture.RecordingSpeed> GetRecordingSpeeds();

		void Connect();
		void Disconnect();

		String GetName();
		uint   GetPluginId();
	};
}
