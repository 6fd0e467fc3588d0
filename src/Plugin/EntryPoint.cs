/*
 * Starts and stops the plugin inside the host front application. The constructor configures
 * Serilog, initializes the plugin context and view session, then runs the plugin, which fills a
 * shared subscription stack. Dispose undoes this in reverse order: it stops the plugin, disposes
 * the subscriptions newest first, shuts down the view session and flushes the logger. Failures are
 * logged to the host log, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Serilog;
using Serilog.Events;
using Plugin.Extensions;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// SailPlayPlugin.Plugin.Run fills this stack, so Dispose releases subscriptions in reverse
        /// order of creation.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions = new Stack<IDisposable>();

        public EntryPoint()
        {
            // Startup failures are logged and swallowed, so the host still gets an instance, and
            // Dispose cleans up whatever was pushed before the failure.
            try
            {
                InitializeComponents();

                ViewSession.Initialize();

                SailPlayPlugin.Plugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();

            SailPlayPlugin.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // Every event goes to the HTTP endpoint, to Sentry and to the host log through
            // IikoSink, with the four enrich properties attached.
            Log.Logger = new LoggerConfiguration()
                            .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                            .Enrich.WithProperty("SourceName", Consts.SourceName)
                            .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                            .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                            .WriteTo.Http(Consts.ElkUrl)
                            .WriteTo.Sentry(item =>
                            {
                                item.Dsn = Consts.SentryDsn;
                                item.SendDefaultPii = true;
                                item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                                item.MaxBreadcrumbs = 100;
                                item.Environment = Consts.ReleaseType;
                                item.Release = Consts.ReleaseVersion;
                                // Information and above become Sentry breadcrumbs, but only
                                // Warning and above are sent as Sentry events.
                                item.MinimumBreadcrumbLevel = LogEventLevel.Information;
                                item.MinimumEventLevel = LogEventLevel.Warning;
                                item.DefaultTags.Add(nameof(Consts.ProjectName), Consts.ProjectName);
                                item.DefaultTags.Add(nameof(Consts.SourceName), Consts.SourceName);
                                item.DefaultTags.Add(nameof(Consts.ReleaseVersion), Consts.ReleaseVersion);
                                item.DefaultTags.Add(nameof(Consts.ReleaseType), Consts.ReleaseType);

                                // Queries the host terminal and restaurant, so the host API must
                                // be reachable while the logger is built.
                                AddIikoTags(item);
                            })
                            .WriteTo.IikoSink()
                            .CreateLogger();
        }

        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                // Runs before the subscriptions are disposed. InvalidComObjectException is ignored
                // silently, and other errors are logged.
                SailPlayPlugin.Plugin.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Each subscription is popped before it is disposed, inside its own try. A failing
            // disposal is still removed from the stack, so the loop ends and the rest still run.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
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

            // Flushes buffered sinks, so the final message goes straight to the host log.
            Log.CloseAndFlush();

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
