using System.Threading;

namespace SailPlayPlugin
{
	public static class PluginContext
	{
		/// <summary>
		/// The module's lifetime: cancelled by Plugin.Stop, disposed with the subscriptions.
		/// </summary>
		public static CancellationTokenSource Running { get; private set; }

		public static void Initialize()
		{
			Running = new CancellationTokenSource();
		}
	}
}
