/*
 * Compile-time constants shared by the plugin: the license module id, the logging endpoints, and
 * the release, project and source names that EntryPoint uses to tag log output.
 */
namespace Plugin
{
    public static class Consts
    {
        // Лицензирование
        public const int PluginLicenseModuleId = 21016318;

        public const string SentryDsn = "https://SENTRY_KEY@sentry.example/23";
        public const string ElkUrl = "https://elk.example";
        public const string ReleaseVersion = "0.33.4";
        /// <summary>
        /// Also used as the Sentry environment and passed to SailPlay.PluginContext.Initialize.
        /// </summary>
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
