// Stands in for the GoodAd SDK's binding. No network: a random full-screen ad is shown and
// closed at once, leaving a trace.
namespace com.revolab.goodad
{
	public static class GoodAdBinding
	{
		public static void showRandom()
		{
			ServiceTrace.Add("GoodAd random full-screen ad shown and closed");
		}
	}
}
