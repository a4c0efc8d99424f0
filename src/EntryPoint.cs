/*
 * Starts and stops the plugin inside the iiko Front host. The constructor configures Serilog,
 * initializes the SailPlay context and view session, then runs the plugin with a shared stack of
 * disposables. Dispose reverses this: it stops the plugin, disposes the stacked items
 * newest-first, shuts down the view session and flushes Serilog. Errors in either phase go to the
 * host log instead of propagating.
 */
using System.Collections.Generic;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry.Serilog;
using Serilog;
using Plugin.Extensions;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Handed to SailPlayPlugin.Plugin.Run; as a stack, anything pushed onto it is disposed
        /// newest-first in Dispose.
        /// </summary>
        private readonly Stack<System.IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<System.IDisposable>();

            // One try covers every step, so an early failure skips the rest (Run never starts if
            // logger setup throws) and is only written to the host log.
            try
            {
                InitializeComponents();

                ViewSession.Initialize();
                SailPlayPlugin.Plugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
            }
            catch (System.Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            // The logger comes first so that the later steps can already log through Serilog.
            InitializeLogger();
            SailPlayPlugin.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // Every event gets project and release properties and goes to three sinks: the HTTP
            // endpoint with no queue size limit, Sentry, and the host log through IikoSink.
            var loggerConfig = new LoggerConfiguration().Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType).WriteTo
                .Http(Consts.ElkUrl, queueLimitBytes: null).WriteTo
                .Sentry(options =>
                {
                    options.Dsn = Consts.SentryDsn;
                    options.SendDefaultPii = true;
                    options.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    options.MaxBreadcrumbs = 100;
                    options.Environment = Consts.ReleaseType;
                    options.Release = Consts.ReleaseVersion;
                    // Information and above become breadcrumbs; only Warning and above are sent to
                    // Sentry as events.
                    options.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    options.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    options.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    options.DefaultTags.Add("SourceName", Consts.SourceName);
                    options.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    options.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                    AddIikoTags(options);
                }).WriteTo.IikoSink();
            
            Serilog.Log.Logger = loggerConfig.CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions options)
        {
            // These tags mark every Sentry event with the host terminal and restaurant.
            var terminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            options.DefaultTags.Add("TerminalName", terminal.Name);
            
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", restaurant.Name);
            options.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                // InvalidComObjectException is ignored here and below; other errors are logged, so
                // shutdown always goes on to the next step.
                SailPlayPlugin.Plugin.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
            }
            catch (System.Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            while (subscriptions.Any())
            {
                // Each disposal has its own try, so one failing subscription does not stop the
                // rest from being popped.
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException)
                {
                }
                catch (System.Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (System.Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Flushes queued events before unloading; the last message uses the host log directly
            // because Serilog is now closed.
            Serilog.Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
