/*
 * Starts and stops the plugin inside the iiko Front host. The constructor configures Serilog,
 * initializes the plugin context and the view session, and then runs the plugin, which receives
 * the shared subscriptions stack. Dispose undoes this in reverse: it stops the plugin, disposes
 * the subscriptions last-in-first-out, shuts down the view session and flushes the logger. The
 * stop, dispose and shutdown steps each catch their own exceptions, so later steps still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry;
using Serilog;
using IikoPlugin = SailPlayPlugin.Plugin;
using IikoPluginContext = SailPlayPlugin.PluginContext;

namespace Plugin
{
	[PluginLicenseModuleId(ModuleId)]
	public sealed class EntryPoint : IFrontPlugin, IDisposable
	{
		private const int ModuleId = Consts.PluginLicenseModuleId;

		/// <summary>
		/// Filled by Run; Dispose pops it, so the latest subscription is released first.
		/// </summary>
		private readonly Stack<IDisposable> subscriptions;

		public EntryPoint()
		{
			subscriptions = new Stack<IDisposable>();
			
			try
			{
				// The logger is configured before Run, so logging during startup reaches the
				// Serilog sinks.
				InitializeComponents();

				ViewSession.Initialize();

				IikoPlugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
			}
			catch (Exception e)
			{
				// The constructor does not rethrow, so the host still gets a plugin instance when
				// startup fails.
				PluginContext.Log.Error(e.Message, e);
			}
		}

		private void InitializeComponents()
		{
			InitializeLogger();

			IikoPluginContext.Initialize();
		}

		private static void InitializeLogger()
		{
			Log.Logger = new LoggerConfiguration()
				.Enrich.WithProperty("ProjectName", Consts.ProjectName)
				.Enrich.WithProperty("SourceName", Consts.SourceName)
				.Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
				.Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
				
				.WriteTo.Sentry(item =>
				{
					item.Dsn = Consts.SentryDsn;
					item.SendDefaultPii = true;
					item.StackTraceMode = StackTraceMode.Enhanced;
					item.MaxBreadcrumbs = 100;
					item.Environment = Consts.ReleaseType;
					item.Release = Consts.ReleaseVersion;
					item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
					// Information and above become breadcrumbs; only Warning and above are sent as
					// Sentry events.
					item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;

					item.DefaultTags.Add("ProjectName", Consts.ProjectName);
					item.DefaultTags.Add("SourceName", Consts.SourceName);
					item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
					item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);

					AddIikoTags(item);
				})
				.WriteTo.IikoSink()
				.CreateLogger();
		}

		private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
		{
			// The host is queried once, during logger setup, so these tags stay fixed for the
			// logger's lifetime.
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
				IikoPlugin.Stop();
			}
			catch (System.Runtime.InteropServices.InvalidComObjectException)
			{
				//this exception related to com ole,
				//impossible find why, so ignore it
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}

			// Pop removes an item before its Dispose runs, so a throwing subscription cannot stall
			// this loop.
			while (subscriptions.Any())
			{
				try
				{
					subscriptions.Pop().Dispose();
				}
				catch (System.Runtime.InteropServices.InvalidComObjectException)
				{
					//this exception related to com ole,
					//impossible find why, so ignore it
				}
				catch (Exception e)
				{
					PluginContext.Log.Error(e.Message, e);
				}
			}

			try
			{
				ViewSession.Shutdown();
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}

			// Serilog is closed here, so the final message goes straight to the host log.
			Log.CloseAndFlush();
			PluginContext.Log.Info("Plugin stopped.");
		}
	}
}
