using System;
using Plugin;
using Resto.Front.Api;

namespace Example
{
	/// <summary>
	/// Does the terminal's part: sets the plug-in context, loads the plug-in and unloads it on Enter.
	/// Arguments: terminal name, restaurant name, department code.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			PluginContext.Log = new ConsoleLog();
			PluginContext.Operations = new Host(args[0], args[1], args[2]);

			var plugin = new EntryPoint();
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

		private sealed class Host : IOperationService, ITerminal, IRestaurant
		{
			private readonly string _terminalName;
			private readonly string _restaurantName;

			public Host(string terminalName, string restaurantName, string departmentCode)
			{
				_terminalName = terminalName;
				_restaurantName = restaurantName;
				DepartmentCode = departmentCode;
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

			string ITerminal.Name => _terminalName;

			string IRestaurant.Name => _restaurantName;

			public string DepartmentCode { get; }
		}
	}
}
