/*
 * Declares an empty post-processing interface and a job class without members.
 */
namespace PostProcessing
{
	public interface IPostProcessing
	{
	}

	public class PPQJob
	{
	}
}
