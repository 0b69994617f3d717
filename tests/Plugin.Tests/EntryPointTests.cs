/*
 * Each test builds a FrontHost, which puts itself behind PluginContext's static services, then
 * creates an EntryPoint and checks the host's log lines or the Sentry events that follow. The host
 * has to exist first, because the plug-in reaches those services while it is being constructed, as
 * the failed-start test shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

// The host's API is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests
{
    public class EntryPointTests
    {
        private static FrontHost Host(bool withOperations = true)
        {
            // The null terminals group is why the last test expects a null TerminalsGroupName tag.
            return new FrontHost(new Terminal { Name = "Bar 1" }, null, new Restaurant { Name = "Central" }, withOperations);
        }

        [Fact]
        public void StartReportsOrderChangesAndStop()
        {
            var host = Host();
            var plugin = new EntryPoint();
            host.ChangeOrder(12, EntityEventType.Updated);
            plugin.Dispose();
            // This change comes after Dispose, so order 13 must not reach the log.
            host.ChangeOrder(13, EntityEventType.Updated);

            Assert.Contains("Warn Start project:\"iiko-sailplay\", version:\"10.13.33\", env:\"dev\"", host.Lines);
            Assert.Contains("Info Order 12: Updated", host.Lines);
            Assert.DoesNotContain(host.Lines, line => line.Contains("Order 13"));
            Assert.Equal("Info Plugin stopped.", host.Lines.Last());
        }

        [Fact]
        public void FailedStartIsWrittenToHostLog()
        {
            var host = Host(withOperations: false);

            // Construction must not throw, and the failure must end up as exactly one Error line.
            new EntryPoint();

            Assert.StartsWith("Error ", Assert.Single(host.Lines));
        }

        [Fact]
        public void HostLogSinkMapsLevels()
        {
            var host = Host();
            var plugin = new EntryPoint();
            // Drops the start-up lines so that Take(5) compares only the lines written below.
            host.Lines.Clear();

            Log.Error(new InvalidOperationException(), "failed");
            Log.Error("error");
            Log.Information("info");
            Log.Warning("warning");
            // The host log has no fatal level, so Fatal must come out as Error.
            Log.Fatal(new InvalidOperationException(), "fatal");
            plugin.Dispose();

            Assert.Equal(
                new[] { "Error failed InvalidOperationException", "Error error", "Info info", "Warn warning", "Error fatal InvalidOperationException" },
                host.Lines.Take(5));
        }

        [Fact]
        public void WarningBecomesSentryEventWithHostTags()
        {
            var host = Host();
            var plugin = new EntryPoint();
            var events = new List<SentryEvent>();
            // The processor records each event and then returns null, which drops it, so the test
            // sends nothing to Sentry.
            SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e =>
            {
                events.Add(e);
                return null;
            }));

            host.ChangeOrder(12, EntityEventType.Updated);
            Log.Warning("warning");
            plugin.Dispose();

            SentryEvent sent = Assert.Single(events);
            Assert.Equal("warning", sent.Message.Formatted);
            // The Information line for order 12 arrives only as a breadcrumb on the warning's
            // event, since just one event is captured.
            Assert.Contains(sent.Breadcrumbs, b => b.Message == "Order 12: Updated");
            Assert.Equal("Bar 1", sent.Tags["TerminalName"]);
            Assert.Equal("Central", sent.Tags["RestaurantName"]);
            Assert.Null(sent.Tags["TerminalsGroupName"]);
        }
    }
}
