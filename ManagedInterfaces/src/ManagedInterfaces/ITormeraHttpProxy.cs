/*
 * A standard IWebProxy that also returns its proxy setting as one string.
 */
using System.Net;

namespace ManagedInterfaces
{
	public interface ITormeraHttpProxy : IWebProxy
	{
		string getHttpProxyValue();
	}
}
