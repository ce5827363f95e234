// Stand-in for the view-session library: no registry serves it, and its windows are WPF, which these machines lack.
namespace Awesome.Iiko.ViewSession
{
	public static class ViewSession
	{
		public static void Initialize()
		{
		}

		public static void Shutdown()
		{
		}
	}
}
