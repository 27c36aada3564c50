/*
 * Blocks the caller until an async delegate finishes. The delegate starts on the thread-pool
 * scheduler, so its awaits don't resume on the blocked caller's context, and GetResult rethrows
 * its exception unwrapped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

public static class SyncTaskRunner
{
	private static readonly TaskFactory taskFactory;

	static SyncTaskRunner()
	{
		SyncTaskRunner.taskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
	}

	public static TResult RunSync<TResult>(Func<Task<TResult>> func)
	{
		return SyncTaskRunner.taskFactory.StartNew<Task<TResult>>(func).Unwrap<TResult>().GetAwaiter().GetResult();
	}

	public static void RunSync(Func<Task> func)
	{
		SyncTaskRunner.taskFactory.StartNew<Task>(func).Unwrap().GetAwaiter().GetResult();
	}
}
