/*
 * Sets up a Serilog logger with two file sinks and routes each message by its level and a LogType
 * property. Trace calls log at Verbose with the TRACE tag and reach only the first file. Error
 * calls log at Error with the ERROR tag and reach only the second file, which accepts Error and
 * above. Until InitLogger runs, the logger is null and every call is dropped.
 */
using Serilog;
using Serilog.Events;
using System;
using System.IO;

namespace GarbeVik.Helpers
{
    public static class LogHelper
    {
        private static ILogger logger;

        public static void Error(string message, Exception ex = null)
        {
            logger?
              .ForContext("LogType", "ERROR")
              .Error(ex, message);
        }

        public static void Trace(params string[] messages)
        {
            logger?
              .ForContext("LogType", "TRACE")
              .Verbose(string.Join(Environment.NewLine, messages));
        }

        public static void Trace(Object obj, params string[] messages)
        {
            logger?
            .ForContext("LogType", "TRACE")
            .Verbose($"{string.Join(Environment.NewLine, messages ?? Array.Empty<string>())}{obj.ToString()}");
        }

        public static void InitLogger(string appLogsPath)
        {
            // The folder has to exist before the file sinks open their paths.
            Directory.CreateDirectory(appLogsPath);

            logger = new LoggerConfiguration()
                .MinimumLevel.Verbose()
                .WriteTo.Logger(lc => lc
                    .Filter.ByIncludingOnly(e => e.Level == LogEventLevel.Verbose && e.Properties.ContainsKey("LogType") && e.Properties["LogType"].ToString().Contains("TRACE"))
                    .WriteTo.Async(a =>
                        a.File(
                            FileWithDate(appLogsPath, "PGLC"),
                            rollingInterval: RollingInterval.Infinite,
                            outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                            fileSizeLimitBytes: 1024L * 1024L * 1024L,
                            retainedFileCountLimit: 31,
                            rollOnFileSizeLimit: false,
                            shared: true
                        )
                    )
                )
                .WriteTo.Async(a =>
                    a.File(
                        FileWithDate(appLogsPath, "PGLC_Ex"),
                        restrictedToMinimumLevel: LogEventLevel.Error,
                        rollingInterval: RollingInterval.Infinite,
                        outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                        fileSizeLimitBytes: 1024L * 1024L * 1024L,
                        retainedFileCountLimit: 31,
                        rollOnFileSizeLimit: false,
                        shared: true
                    )
                )
            .CreateLogger();
        }

        /// <summary>
        /// The date is fixed when InitLogger builds the sinks, so a session keeps writing to the
        /// file named for the day it started; the infinite rolling interval adds no date of its
        /// own.
        /// </summary>
        private static string FileWithDate(string logDir, string name)
            => Path.Combine(logDir, $"{DateTime.Now:yyyyMMdd}_{name}.txt");
    }
}
