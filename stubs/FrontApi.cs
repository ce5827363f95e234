// Stand-in for the terminal's plug-in API: the terminal is a host program, not rebuilt here, so only what the plug-in calls.
using System;

namespace Resto.Front.Api
{
	public interface IFrontPlugin
	{
	}

	public interface ILog
	{
		void Info(string message);
		void Warn(string message);
		void Error(string message);
		void Error(string message, Exception exception);
	}

	public interface IOperationService
	{
		ITerminal GetHostTerminal();
		IRestaurant GetHostRestaurant();
	}

	public interface ITerminal
	{
		Guid Id { get; }
		string Name { get; }
	}

	public interface IRestaurant
	{
		string Name { get; }
		string DepartmentCode { get; }
	}

	/// <summary>
	/// Set by the host before it creates a plug-in.
	/// </summary>
	public static class PluginContext
	{
		public static ILog Log { get; set; }
		public static IOperationService Operations { get; set; }
	}
}

namespace Resto.Front.Api.Attributes
{
	/// <summary>
	/// Names the licence module that the terminal checks before it loads the plug-in.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PluginLicenseModuleIdAttribute : Attribute
	{
		public PluginLicenseModuleIdAttribute(int moduleId)
		{
		}
	}
}
