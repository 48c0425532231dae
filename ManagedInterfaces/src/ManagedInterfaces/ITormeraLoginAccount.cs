namespace ManagedInterfaces
{
	public interface ITormeraLoginAccount
	{
		string Username { get; } // the email or fake email

		string AuthenticationHeader { get; }

		string BaseUrl { get; }

		string EditAccountUrl { get; }

		string Password { get; }

		bool IsAnonymous { get; }
	}

	/// <summary>
	/// ITormeraLogin extends this, so every login implementation is also an account provider.
	/// </summary>
	public interface ITormeraLoginAccountProvider
	{
		ITormeraLoginAccount getCurrentAccount();
	}
}
