// Stands in for the Five SDK's 320x180 ad view with its state, error codes and listener. No
// network: LoadAd loads at once once FiveAd is initialised with loading enabled (else FAILED);
// progress is reported through the FiveAdListener the game sets.
public enum FiveAdState { NOT_LOADED, LOADED, SHOWING, CLOSED, FAILED }

public enum FiveAdErrorCode { NOT_INITIALIZED, LOADING_DISABLED }

public interface FiveAdInterface
{
}

public interface FiveAdListener
{
	void OnFiveAdLoad(FiveAdInterface f);
	void OnFiveAdError(FiveAdInterface f, FiveAdErrorCode errorCode);
	void OnFiveAdClick(FiveAdInterface f);
	void OnFiveAdClose(FiveAdInterface f);
	void OnFiveAdStart(FiveAdInterface f);
	void OnFiveAdPause(FiveAdInterface f);
	void OnFiveAdResume(FiveAdInterface f);
	void OnFiveAdViewThrough(FiveAdInterface f);
	void OnFiveAdReplay(FiveAdInterface f);
}

public class FiveAdW320H180 : FiveAdInterface
{
	readonly string slotId;
	readonly int width;
	FiveAdListener listener;
	FiveAdState state = FiveAdState.NOT_LOADED;

	public FiveAdW320H180(string slotId, int width)
	{
		this.slotId = slotId;
		this.width = width;
	}

	public void SetListener(FiveAdListener listener)
	{
		this.listener = listener;
	}

	public FiveAdState GetState() { return state; }
	public int GetWidth() { return width; }
	public int GetHeight() { return width * 180 / 320; }

	public void LoadAd()
	{
		if (FiveAd.config == null || !FiveAd.loadingEnabled)
		{
			state = FiveAdState.FAILED;
			if (listener != null)
				listener.OnFiveAdError(this, FiveAd.config == null ? FiveAdErrorCode.NOT_INITIALIZED : FiveAdErrorCode.LOADING_DISABLED);
			return;
		}
		state = FiveAdState.LOADED;
		if (listener != null) listener.OnFiveAdLoad(this);
	}

	/// <summary>places the loaded ad at (x, y) in screen pixels and starts it.</summary>
	public void Add(int x, int y)
	{
		if (state != FiveAdState.LOADED) return;
		state = FiveAdState.SHOWING;
		ServiceTrace.Add("Five ad " + slotId + " shown at (" + x + ", " + y + ") size " + GetWidth() + "x" + GetHeight());
		if (listener != null) listener.OnFiveAdStart(this);
	}

	public void Remove()
	{
		if (state != FiveAdState.SHOWING) return;
		state = FiveAdState.CLOSED;
		ServiceTrace.Add("Five ad " + slotId + " removed");
	}
}
