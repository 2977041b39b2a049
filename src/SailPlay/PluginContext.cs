/*
 * Logs to Serilog's static logger the environment the SailPlay context was initialized for.
 */
using Serilog;

namespace SailPlay
{
    public static class PluginContext
    {
        public static void Initialize(string environment)
        {
            Log.Information("SailPlay context initialized for env:{Environment}", environment);
        }
    }
}
