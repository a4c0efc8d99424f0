/*
 * Holds the constants used at startup: the licence module id for the plugin attribute, the logging
 * endpoints, release tags, and names used as log properties and Sentry tags.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;

        public const string SentryDsn = "https://YOUR_SENTRY_KEY@sentry.example/0";
        public const string ElkUrl = "https://logs.example";
        
        public const string ReleaseVersion = "1.6.17";
        public const string ReleaseType = "dev";
        
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "SailPlayPlugin";
    }
}
