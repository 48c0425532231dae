using System.Collections.Generic;

namespace BelsaTra.GarmeRix.CommandMenuFramework
{
    /// <summary>
    /// Decides for which items a CommandMenu appears: an item must pass, and so must the list of
    /// items the menu would act on.
    /// </summary>
    public interface IItemFilter
    {
        bool PassItem(object item);
        bool PassRelatedItems(List<object> items);
    }
}
