/*
 * Queue of pending impediments held in an observable collection. It is set up with Init, entries
 * are removed by id together with a solved flag, and it can be refreshed.
 */
using System;

namespace PluginsManager
{
    public interface IImpedimentQueueDataModel : IDisposable
    {
        void Init();
        
        MTObservableCollection<IManagedImpediment> impediments { get; }
        
        void RemoveImpediment(int id, bool bSolvedOk);
        void Refresh();
    };
};
