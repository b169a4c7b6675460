/*
 * Accepts build tasks for queuing and returns nothing to the caller.
 */
namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface IEnqueueCiBuildTask
{
	void Enqueue(BuildTask buildTask);
}
