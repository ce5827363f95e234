/*
 * Runs the plug-in as a console program. It first fills the static context that the plug-in reads
 * with a console log and a host built from the command-line arguments, then creates the plug-in,
 * and unloads it by disposing it once a line is read.
 */
using System;
using Plugin;
using Resto.Front.Api;

namespace Example
{
	/// <summary>
	/// Does the terminal's part. Arguments: terminal name, restaurant name, department code.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			PluginContext.Log = new ConsoleLog();
			// Host reads the arguments only when a name or code is asked for, so fewer than three
			// arguments fail at that read with IndexOutOfRangeException, not here.
			PluginContext.Operations = new Host(args);

			var plugin = new EntryPoint();
			// Blocks until Enter is pressed or input ends.
			Console.ReadLine();
			plugin.Dispose();
		}

		private sealed class ConsoleLog : ILog
		{
			public void Info(string message)
			{
				Console.WriteLine("Info " + message);
			}

			public void Warn(string message)
			{
				Console.WriteLine("Warn " + message);
			}

			public void Error(string message)
			{
				Console.WriteLine("Error " + message);
			}

			public void Error(string message, Exception exception)
			{
				Console.WriteLine("Error " + message + " " + exception);
			}
		}

		/// <summary>
		/// One object serves as operations service, terminal and restaurant. The two Name
		/// properties are explicit interface members, so the terminal name maps to the first
		/// argument and the restaurant name to the second.
		/// </summary>
		private sealed class Host : IOperationService, ITerminal, IRestaurant
		{
			private readonly string[] _args;

			public Host(string[] args)
			{
				_args = args;
			}

			public ITerminal GetHostTerminal()
			{
				return this;
			}

			public IRestaurant GetHostRestaurant()
			{
				return this;
			}

			public Guid Id { get; } = Guid.NewGuid();

			string ITerminal.Name => _args[0];

			string IRestaurant.Name => _args[1];

			public string DepartmentCode => _args[2];
		}
	}
}
