/*
 * Post-processing job states; StateIdle is 0 and so is the default.
 */
namespace PostProcessing
{
	public enum JobStateType
	{
		StateIdle = 0,
		StateActive = 1,
		StateFailed = 2,
		StateFinished = 3
	};
}
