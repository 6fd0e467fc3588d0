/*
 * Writes the SailPlay plugin's start and stop lines through the static Serilog logger. Run reads
 * the terminal and restaurant names from this namespace's PluginContext, so that context must be
 * initialized first.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlayPlugin
{
    public static class Plugin
    {
        /// <summary>
        /// The :l format writes these string values without quotes.
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
            => Log.Information("SailPlay {ProjectName:l} {ReleaseVersion:l} ({ReleaseType:l}) started on terminal {TerminalName:l} of restaurant {RestaurantName:l}",
                projectName, releaseVersion, releaseType, PluginContext.Terminal.Name, PluginContext.Restaurant.Name);

        public static void Stop() => Log.Information("SailPlay plugin stopped.");
    }
}
