/*
 * Starts and stops the module around the shared cancellation source: Run pushes it onto the
 * caller's stack so it is disposed with the other subscriptions, and Stop cancels it.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlayPlugin
{
	public static class Plugin
	{
		public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
		{
			subscriptions.Push(PluginContext.Running);
			Log.Information("{ProjectName:l} {ReleaseVersion:l} ({ReleaseType:l}) started", projectName, releaseVersion, releaseType);
		}

		public static void Stop()
		{
			PluginContext.Running.Cancel();
			Log.Information("Module stopped");
		}
	}
}
