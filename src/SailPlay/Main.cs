/*
 * Writes the SailPlay integration's start, with its project, version and environment, and its stop
 * to Serilog's static logger.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlay
{
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            // Serilog fills the named holes by position, so the arguments follow the template's
            // order (name, version, type) rather than the method's parameter order.
            Log.Information("SailPlay integration starts: project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                projectName, releaseVersion, releaseType);
        }

        public static void Stop()
        {
            Log.Information("SailPlay integration stops");
        }
    }
}
