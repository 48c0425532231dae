/*
 * Base impediment with a requester and an id; Processed reports whether it was solved.
 */
using System;

namespace PluginsManager
{
    public interface IManagedImpediment : IDisposable
    {
        string requester { get; }

        int id { get; }
        void Processed(bool bSolvedOk);
    };

};
