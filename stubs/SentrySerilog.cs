// Stand-in for Sentry's Serilog sink, which no registry here serves: it hands events on to the served Sentry SDK.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
	public class SentrySerilogOptions : SentryOptions
	{
		public LogEventLevel MinimumBreadcrumbLevel { get; set; }
		public LogEventLevel MinimumEventLevel { get; set; }
	}
}

namespace Serilog
{
	public static class SentrySinkExtensions
	{
		public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configure)
		{
			var options = new SentrySerilogOptions();
			configure(options);
			return loggerConfiguration.Sink(new SentrySink(options, SentrySdk.Init(options)));
		}

		private sealed class SentrySink : ILogEventSink, IDisposable
		{
			private readonly SentrySerilogOptions _options;
			private readonly IDisposable _sdk;

			public SentrySink(SentrySerilogOptions options, IDisposable sdk)
			{
				_options = options;
				_sdk = sdk;
			}

			public void Emit(LogEvent logEvent)
			{
				// This stub sends only the exception, so the rendered message is lost; Sentry's
				// own sink sends one event carrying both message and exception.
				if (logEvent.Level >= _options.MinimumEventLevel && logEvent.Exception != null)
					SentrySdk.CaptureException(logEvent.Exception);
				else if (logEvent.Level >= _options.MinimumEventLevel)
					SentrySdk.CaptureMessage(logEvent.RenderMessage(), (SentryLevel)Math.Max(0, (int)logEvent.Level - 1));
				else if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
					SentrySdk.AddBreadcrumb(logEvent.RenderMessage());
			}

			public void Dispose()
			{
				_sdk.Dispose();
			}
		}
	}
}
