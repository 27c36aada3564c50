using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Common.Log;

/// <summary>
/// Logs the errors no code caught: of the process, of the UI dispatcher and of unobserved tasks.
/// </summary>
internal static class UnhandledErrorHandler
{
    public static void Handle(object sender, UnhandledExceptionEventArgs e)
    {
        LogHelper.Error("UnhandledException", e.ExceptionObject as Exception);
    }

    public static void Handle(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        LogHelper.Error("DispatcherUnhandledException", e.Exception);
    }

    public static void Handle(object sender, UnobservedTaskExceptionEventArgs e)
    {
        LogHelper.Error("UnobservedTaskException", e.Exception);
    }
}
