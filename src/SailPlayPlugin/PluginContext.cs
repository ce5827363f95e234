/*
 * Holds the module's shared cancellation source, null until Initialize creates one.
 */
using System.Threading;

namespace SailPlayPlugin
{
	public static class PluginContext
	{
		public static CancellationTokenSource Running { get; private set; }

		public static void Initialize()
		{
			Running = new CancellationTokenSource();
		}
	}
}
