/*
 * Managed class implementing the MetaWebEx IProxyRetriever interface, created through a
 * parameterless constructor.
 */
using System.Diagnostics.Contracts;
using System.ServiceModel;
using MetaWebEx;

internal class ProxyRetrieverManaged : MetaWebEx.IProxyRetriever
{
    public ProxyRetrieverManaged()
    {
    }
}
