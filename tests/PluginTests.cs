/*
 * Tests loading and unloading the plug-in through the terminal API's static context, with the test
 * class itself as log, operations service, terminal and restaurant. Every log call becomes one
 * string in _log, so each test compares exact sequences. xUnit builds a new instance for each
 * test, which gives each test an empty list and a freshly assigned context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Plugin.Extensions;
using Resto.Front.Api;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
	/// <summary>
	/// Stands as the terminal's log and operations; one class, since the tests share static state.
	/// </summary>
	public class PluginTests : ILog, IOperationService, ITerminal, IRestaurant
	{
		private readonly List<string> _log = new List<string>();

		public PluginTests()
		{
			PluginContext.Log = this;
			PluginContext.Operations = this;
		}

		[Fact]
		public void LoadLogsThroughTerminalLogAndUnloadStopsInOrder()
		{
			var plugin = new EntryPoint();
			Log.Information("Order {Number} paid", 7);
			plugin.Dispose();

			// A message written through Serilog's static Log is expected to reach the terminal log
			// as Info, between the start line and the two stop lines.
			Assert.Equal(new[]
			{
				$"Info {Consts.ProjectName} {Consts.ReleaseVersion} ({Consts.ReleaseType}) started",
				"Info Order 7 paid",
				"Info Module stopped",
				"Info Plugin stopped.",
			}, _log);
		}

		[Fact]
		public void LoadFailureIsLoggedAndNotThrown()
		{
			// With no operations service, loading fails. The test expects the constructor to catch
			// this and log exactly one error entry, not throw.
			PluginContext.Operations = null;

			new EntryPoint();

			Assert.EndsWith("(NullReferenceException)", Assert.Single(_log));
		}

		[Fact]
		public void UnloadReleasesSubscriptionsLastFirstPastOneThatThrows()
		{
			var plugin = new EntryPoint();
			// The private field is found by its name "subscriptions". If it is renamed, GetField
			// returns null and this line throws.
			var subscriptions = (Stack<IDisposable>)typeof(EntryPoint)
				.GetField("subscriptions", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(plugin);
			var released = new List<int>();
			subscriptions.Push(new Subscription(() => released.Add(1)));
			subscriptions.Push(new Subscription(() => throw new InvalidOperationException("busy")));
			// The stack releases the last entry pushed first: 3, then the throwing one, then 1.
			// The expected [3, 1] shows that release goes on past a failure and logs it.
			subscriptions.Push(new Subscription(() => released.Add(3)));

			plugin.Dispose();

			Assert.Equal(new[] { 3, 1 }, released);
			Assert.Contains("Error busy (InvalidOperationException)", _log);
		}

		[Fact]
		public void IikoSinkMapsLevelsAndRendersWithFormatProvider()
		{
			// de-DE formats 1.5 as "1,5", which shows the sink renders with the given provider.
			var logger = new LoggerConfiguration()
				.MinimumLevel.Verbose()
				.WriteTo.IikoSink(new CultureInfo("de-DE"))
				.CreateLogger();

			logger.Error(new InvalidOperationException(), "Sum {Sum}", 1.5);
			logger.Error("Sum {Sum}", 1.5);
			logger.Information("Sum {Sum}", 1.5);
			logger.Debug("Sum {Sum}", 1.5);

			// The expected mapping is: an error with an exception goes to Error(message,
			// exception), an error without one to Error, Information to Info, and Debug to Warn.
			Assert.Equal(new[]
			{
				"Error Sum 1,5 (InvalidOperationException)",
				"Error Sum 1,5",
				"Info Sum 1,5",
				"Warn Sum 1,5",
			}, _log);
		}

		void ILog.Info(string message)
		{
			_log.Add("Info " + message);
		}

		void ILog.Warn(string message)
		{
			_log.Add("Warn " + message);
		}

		void ILog.Error(string message)
		{
			_log.Add("Error " + message);
		}

		void ILog.Error(string message, Exception exception)
		{
			// Only the exception's type name is recorded, so assertions do not depend on its
			// message or stack trace.
			_log.Add($"Error {message} ({exception.GetType().Name})");
		}

		ITerminal IOperationService.GetHostTerminal()
		{
			return this;
		}

		IRestaurant IOperationService.GetHostRestaurant()
		{
			return this;
		}

		public Guid Id { get; } = Guid.NewGuid();

		string ITerminal.Name => "Till 1";

		string IRestaurant.Name => "Main hall";

		public string DepartmentCode => "D-01";

		/// <summary>
		/// Runs the given action on Dispose, letting tests watch the release order and inject a
		/// release that throws.
		/// </summary>
		private sealed class Subscription : IDisposable
		{
			private readonly Action _release;

			public Subscription(Action release)
			{
				_release = release;
			}

			public void Dispose()
			{
				_release();
			}
		}
	}
}
