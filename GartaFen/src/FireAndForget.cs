/*
 * Runs a delegate on a thread-pool thread without giving the caller anything to wait on, and logs
 * any exception the delegate throws instead of letting it reach the caller. Each overload covers
 * one delegate shape, Action or Func with zero to five arguments, and all follow the same pattern:
 * queue the call with Task.Run, await it, and on failure log a formatted message naming the
 * delegate. There is no shared state and no required call order.
 */
using System;
using System.Threading.Tasks;
using Common.Log;

public static class FireAndForget
{
    /// <summary>
    /// Because the method is async void, it returns to its caller at the await, so the caller
    /// cannot observe completion or failure; the only trace of a failure is the log entry.
    /// </summary>
    public static async void RunAction(Action action)
    {
        try
        {
            // Awaiting inside the try is what makes an exception thrown by the delegate resurface
            // here so the catch can log it; without the await the fault would stay on a task
            // nobody observes.
            await Task.Run(() => { action(); });
        }
        catch (Exception ex)
        {
            // The message fills the delegate's ToString() into a format string from
            // StringResources.zs, and the exception itself is passed along so its details reach
            // the log.
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), action.ToString()), ex);
        }
    }

    /// <summary>
    /// The lambda captures the arguments when this method is called; for a reference type the
    /// delegate gets the same object, so changes the caller makes before the pool thread runs are
    /// visible to it.
    /// </summary>
    public static async void RunAction1<T>(Action<T> action, T arg0)
    {
        try
        {
            await Task.Run(() => { action(arg0); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), action.ToString()), ex);
        }
    }

    public static async void RunAction2<T, U>(Action<T, U> action, T arg0, U arg1)
    {
        try
        {
            await Task.Run(() => { action(arg0, arg1); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), action.ToString()), ex);
        }
    }

    public static async void RunAction3<T, U, V>(Action<T, U, V> action, T arg0, U arg1, V arg2)
    {
        try
        {
            await Task.Run(() => { action(arg0, arg1, arg2); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), action.ToString()), ex);
        }
    }

    public static async void RunAction4<T, U, V, W>(Action<T, U, V, W> action, T arg0, U arg1, V arg2, W arg3)
    {
        try
        {
            await Task.Run(() => { action(arg0, arg1, arg2, arg3); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), action.ToString()), ex);
        }
    }

    public static async void RunAction5<T, U, V, W, X>(Action<T, U, V, W, X> action, T arg0, U arg1, V arg2, W arg3, X arg4)
    {
        try
        {
            await Task.Run(() => { action(arg0, arg1, arg2, arg3, arg4); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), action.ToString()), ex);
        }
    }

    /// <summary>
    /// Same pattern as RunAction, but for a delegate that returns a value.
    /// </summary>
    public static async void RunFunc<Result>(Func<Result> function)
    {
        try
        {
            // The returned value is discarded; only the side effects and any exception matter.
            await Task.Run(() => { function(); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), function.ToString()), ex);
        }
    }

    public static async void RunFunc1<T, Result>(Func<T, Result> function, T arg0)
    {
        try
        {
            await Task.Run(() => { function(arg0); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), function.ToString()), ex);
        }
    }

    public static async void RunFunc2<T, U, Result>(Func<T, U, Result> function, T arg0, U arg1)
    {
        try
        {
            await Task.Run(() => { function(arg0, arg1); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), function.ToString()), ex);
        }
    }

    public static async void RunFunc3<T, U, V, Result>(Func<T, U, V, Result> function, T arg0, U arg1, V arg2)
    {
        try
        {
            await Task.Run(() => { function(arg0, arg1, arg2); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), function.ToString()), ex);
        }
    }

    public static async void RunFunc4<T, U, V, W, Result>(Func<T, U, V, W, Result> function, T arg0, U arg1, V arg2, W arg3)
    {
        try
        {
            await Task.Run(() => { function(arg0, arg1, arg2, arg3); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), function.ToString()), ex);
        }
    }

    /// <summary>
    /// The five arguments are passed to function in the same order they were given, arg0 through
    /// arg4.
    /// </summary>
    public static async void RunFunc5<T, U, V, W, X, Result>(Func<T, U, V, W, X, Result> function, T arg0, U arg1, V arg2, W arg3, X arg4)
    {
        try
        {
            await Task.Run(() => { function(arg0, arg1, arg2, arg3, arg4); });
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format(StringResources.zs(-1863655352), function.ToString()), ex);
        }
    }
}
