/*
 * Single hook that a component runs to initialize or refresh its data on its own thread.
 */
namespace ManagedInterfaces
{
    public interface IComponentThreadSafeOperations
    {
        void InitOrUpdateComponentDataOnMyThread();
    }
}
