/*
 * Starts and stops a plugin for the iiko Front API host. The constructor builds a Serilog logger
 * that writes to Sentry and to the host log, initializes the SailPlay plugin context and the view
 * session, and then starts Main with a shared stack of subscriptions. Dispose undoes this in
 * reverse. It stops Main, disposes whatever is on the stack from newest to oldest, shuts down the
 * view session, and finally flushes the logger. Failures in either phase are written to the host
 * log and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Plugin.SailPlay;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Organization;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        public EntryPoint()
        {
            // Created before the try block so that Dispose can still drain the stack when startup
            // throws part-way through.
            subscriptions = new Stack<IDisposable>();

            try
            {
                // The logger is set up first so that later steps can log; building it also queries
                // the host for the terminal, group and restaurant used as Sentry tags.
                InitializeComponents();
                ViewSession.Initialize();
                Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
                // Logged at Warning so it reaches Sentry's MinimumEventLevel and is sent as an
                // event rather than kept only as a breadcrumb.
                Log.Warning(
                    "Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName,
                    Consts.ReleaseVersion,
                    Consts.ReleaseType
                );
            }
            catch (Exception e)
            {
                // Uses the host log directly because the failure may have happened before the
                // Serilog logger existed.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        #region Private members

        /// <summary>
        /// Объект подписки
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // Replaces the static Serilog logger, so every Log call in the plugin goes through
            // both sinks configured here.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(
                    options =>
                    {
                        options.Dsn = Consts.SentryDsn;
                        options.SendDefaultPii = true;
                        options.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                        options.MaxBreadcrumbs = 200;
                        options.Environment = Consts.ReleaseType;
                        options.Release = Consts.ReleaseVersion;
                        // Information-level events are kept as breadcrumbs attached to later
                        // Sentry events; only Warning and above are sent to Sentry as events
                        // themselves.
                        options.MinimumBreadcrumbLevel = LogEventLevel.Information;
                        options.MinimumEventLevel = LogEventLevel.Warning;
                        AddIikoTags(options);
                    })
                .WriteTo.IikoSink()
                .CreateLogger();
        }


        private static void AddIikoTags(SentrySerilogOptions options)
        {
            // Any of the host objects may be null; the null-conditional operator then stores a
            // null tag value instead of throwing.
            ITerminal hostTerminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", hostTerminal?.Id.ToString());
            options.DefaultTags.Add("TerminalName", hostTerminal?.Name);

            ITerminalsGroup hostTerminalsGroup = PluginContext.Operations.GetHostTerminalsGroup();
            options.DefaultTags.Add("TerminalsGroupId", hostTerminalsGroup?.Id.ToString());
            options.DefaultTags.Add("TerminalsGroupName", hostTerminalsGroup?.Name);

            IRestaurant hostRestaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", hostRestaurant?.Name);
            options.DefaultTags.Add("DepartmentCode", hostRestaurant?.DepartmentCode);
            options.DefaultTags.Add("CompanyName", hostRestaurant?.CompanyName);
            options.DefaultTags.Add("DepartmentId", hostRestaurant?.DepartmentId.ToString());
        }

        #endregion

        #region Члены IDisposable

        public void Dispose()
        {
            try
            {
                // Main is stopped before its subscriptions are disposed. An
                // InvalidComObjectException is ignored without logging, and any other failure is
                // logged while shutdown continues.
                Main.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Отпишемся от всего, от чего должны
            while (subscriptions.Any())
            {
                // Pop runs before Dispose, so a subscription that throws is still removed and the
                // loop always ends.
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                // Runs after all subscriptions are gone, mirroring the constructor, where the view
                // session was initialized before Main.Run.
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Flushes pending Sentry and host events and resets the static logger, which is why
            // the final message goes straight to the host log.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }

        #endregion
    }
}
