/*
 * Roles around critical operations. The mediator gets one initiator and one disturber through its
 * setters, starts and finalizes an operation by type, and reports whether one is in progress.
 * Disturbers answer isDisturbing and receive start and end callbacks, and initiators receive
 * onCODisturbed.
 */
namespace ManagedInterfaces
{
	public interface ICODisturberManaged
	{
		bool isDisturbing(CriticalOperationType coType);
		void onCOInitiated(CriticalOperationType coType);
		void onCOFinalized(CriticalOperationType coType);
	}

	public interface ICOInitiatorManaged
	{
		void onCODisturbed();
	}

	public interface ICOMediatorManaged
	{
		void SetInitiator(ICOInitiatorManaged initiator);
		void SetDisturber(ICODisturberManaged disturber);
		bool InitiateCO(CriticalOperationType coType);
		bool FinalizeCO();
		bool AllowDisturbingCO(bool silent);
		bool IsCOInProgress();
		void RegisterDisturber();
		void UnregisterDisturber();
	}
}
