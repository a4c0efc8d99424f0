using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlayPlugin
{
    public static class Plugin
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            PluginContext.Logger.Information("Plugin started: {ProjectName:l} {ReleaseType:l} {ReleaseVersion:l}",
                projectName, releaseType, releaseVersion);
            subscriptions.Push(new Session(PluginContext.Logger));
        }

        public static void Stop()
        {
            PluginContext.Logger.Information("Plugin stopping");
            // The context ends with the plugin; the next start makes it anew.
            PluginContext.Logger = null;
        }

        /// <summary>
        /// What Run starts; EntryPoint releases it after Stop.
        /// </summary>
        private sealed class Session : IDisposable
        {
            private readonly ILogger logger;

            public Session(ILogger logger)
            {
                this.logger = logger;
            }

            public void Dispose() => logger.Information("Plugin session released");
        }
    }
}
