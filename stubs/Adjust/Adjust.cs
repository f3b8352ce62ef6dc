// Stands in for the Adjust Unity SDK (com.adjust.sdk): Adjust.trackEvent with its AdjustEvent, and
// the AdjustConfig the SDK's IAdjust interface names. No network: a tracked event is a trace line.
namespace com.adjust.sdk
{
	public static class Adjust
	{
		public static void trackEvent(AdjustEvent adjustEvent)
		{
			ServiceTrace.Add("Adjust: event " + adjustEvent.eventToken);
		}
	}

	public class AdjustEvent
	{
		public readonly string eventToken;

		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}
	}

	public class AdjustConfig
	{
	}
}
