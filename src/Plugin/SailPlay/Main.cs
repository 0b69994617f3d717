using System;
using System.Collections.Generic;
using Resto.Front.Api;
using Serilog;

namespace Plugin.SailPlay
{
    public static class Main
    {
        private static volatile bool running;

        /// <summary>
        /// Subscribes to the host's order changes; the subscription goes onto the stack so that
        /// EntryPoint.Dispose releases it.
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            running = true;
            subscriptions.Push(Resto.Front.Api.PluginContext.Notifications.OrderChanged.Subscribe(OnOrderChanged));
            Log.Information(
                "Integration runs, project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                projectName,
                releaseVersion,
                releaseType
            );
        }

        /// <summary>
        /// Order changes that arrive before the subscriptions are released are no longer handled.
        /// </summary>
        public static void Stop()
        {
            running = false;
            Log.Information("Integration stopped.");
        }

        private static void OnOrderChanged(EntityChangedEventArgs<IOrder> args)
        {
            if (running)
            {
                Log.Information("Order {OrderNumber}: {EventType}", args.Entity.Number, args.EventType);
            }
        }
    }
}
