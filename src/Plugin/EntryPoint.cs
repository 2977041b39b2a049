/*
 * Front plugin entry point. The constructor builds a global Serilog logger that writes to Sentry
 * and to the iiko log, initializes the SailPlay context and ViewSession, then runs SailPlay.Main,
 * which receives a stack to collect subscriptions. Startup failures are logged and swallowed.
 * Dispose undoes this in reverse: it stops Main, disposes the subscriptions last-in-first-out,
 * shuts down ViewSession and flushes the logger. Each teardown step has its own handler, so one
 * failure does not stop the later steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Organization;
using Sentry;
using Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// A stack makes Dispose release subscriptions in the reverse of the order they were
        /// pushed.
        /// </summary>
        readonly Stack<IDisposable> _subscriptions;

        public EntryPoint()
        {
            _subscriptions = new Stack<IDisposable>();
            // If any step throws, the rest are skipped and the error is only logged, so the
            // constructor itself never throws.
            try
            {
                this.InitializeComponents();
                ViewSession.Initialize();
                SailPlay.Main.Run(_subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
                PluginContext.Log.Info($"Start project:{Consts.ProjectName}, version:{Consts.ReleaseVersion}, env:{Consts.ReleaseType}");
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlay.PluginContext.Initialize(Consts.ReleaseType);
        }

        private static void InitializeLogger()
        {
            // This assigns the static Serilog logger, so every Log call in the process goes to
            // both the Sentry sink and IikoSink.
            Log.Logger = new LoggerConfiguration()
                         .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                         .Enrich.WithProperty("SourceName", Consts.SourceName)
                         .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                         .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                         .WriteTo.Sentry(options =>
                         {
                             options.Dsn = Consts.SentryDsn;
                             options.SendDefaultPii = true;
                             options.StackTraceMode = StackTraceMode.Enhanced;
                             options.MaxBreadcrumbs = 200;
                             options.Environment = Consts.ReleaseType;
                             options.Release = Consts.ReleaseVersion;
                             options.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                             // Information and above become breadcrumbs; only Warning and above
                             // are sent to Sentry as events.
                             options.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                             AddIikoTags(options);
                         }).WriteTo.IikoSink()
                         .CreateLogger();
        }

        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions options)
        {
            // The null-conditionals mean that when a host lookup returns null, its tags are added
            // with null values instead of throwing.
            var terminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", terminal?.Id.ToString());
            options.DefaultTags.Add("TerminalName", terminal?.Name);
            var terminalsGroup = PluginContext.Operations.GetHostTerminalsGroup();
            options.DefaultTags.Add("TerminalsGroupId", terminalsGroup?.Id.ToString());
            options.DefaultTags.Add("TerminalsGroupName", terminalsGroup?.Name);
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", restaurant?.Name);
            options.DefaultTags.Add("DepartmentCode", restaurant?.DepartmentCode);
            options.DefaultTags.Add("CompanyName", restaurant?.CompanyName);
            options.DefaultTags.Add("DepartmentId", restaurant?.DepartmentId.ToString());
        }

        public void Dispose()
        {
            try
            {
                // Stop runs before the subscriptions are disposed, and a failure here does not
                // prevent that disposal.
                SailPlay.Main.Stop();
            }

            catch (InvalidComObjectException)
            {
            }

            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Each pop is wrapped separately, so one failing Dispose still lets the remaining
            // entries be released, and the loop ends once the stack is empty.
            while (_subscriptions.Any())
            {
                try
                {
                    _subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            Log.CloseAndFlush();
            // This call goes to PluginContext.Log directly rather than through Serilog, so it is
            // still written after CloseAndFlush.
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
