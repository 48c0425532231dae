/*
 * Account login by user name and password or through Facebook, with sign-out under a parent window
 * handle and access to the last saved credentials. TormeraAccountChanged carries the account and a
 * flag.
 */
using System;
using System.Windows;

namespace ManagedInterfaces
{
	/// <summary>
	/// None is 0, so an unset value means no error message type.
	/// </summary>
	public enum LoginErrorMessageType { None, InvalidPassword, WrongUserOrPassword, SessionCreationError };

	public interface ITormeraLogin : ITormeraLoginAccountProvider
	{
		event Action<ITormeraLoginAccount, bool> TormeraAccountChanged;
		void openSignUpFacebookDialog();
		bool logIn(string username, string password, LoginErrorMessageType errorMessageType);
		void firstLogin();
		bool tryLoginWithFacebook(string title, Window parentWindow);
		bool disconnectFb();
		void signOut(IntPtr parentHwnd);
		bool isValidUsername(string username);
		void getLastLoginAndPassword(out string username, out string password);
	}
}
