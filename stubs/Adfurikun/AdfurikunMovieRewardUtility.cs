// Stands in for the Adfurikun SDK's reward video utility. No network: after
// initializeMovieReward a video is ready (OK); playMovieReward reports PLAYING then FINISHED,
// or ERROR when nothing is ready. Each report is SendMessage("MovieRewardCallback", list) to
// the source object, the list holding { (int)status, transaction id, message }.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility
{
	/// <summary>the statuses the game reads back; NONE (0) is "nothing ready yet".</summary>
	public enum ADF_MovieStatus
	{
		ADF_MOVIESTATUS_NONE = 0,
		ADF_MOVIESTATUS_OK,
		ADF_MOVIESTATUS_NG,
		ADF_MOVIESTATUS_PLAYING,
		ADF_MOVIESTATUS_FINISHED,
		ADF_MOVIESTATUS_ERROR,
	}

	public static readonly AdfurikunMovieRewardUtility instance = new AdfurikunMovieRewardUtility();

	GameObject srcObject;
	bool ready;
	int played;

	public void setMovieRewardSrcObject(GameObject obj)
	{
		srcObject = obj;
	}

	public void initializeMovieReward()
	{
		ready = true;
		Report(ADF_MovieStatus.ADF_MOVIESTATUS_OK, "");
	}

	public void playMovieReward()
	{
		if (!ready)
		{
			ServiceTrace.Add("Adfurikun reward video not ready");
			Report(ADF_MovieStatus.ADF_MOVIESTATUS_ERROR, "not ready");
			return;
		}
		played++;
		ServiceTrace.Add("Adfurikun reward video " + played + " played");
		Report(ADF_MovieStatus.ADF_MOVIESTATUS_PLAYING, "");
		Report(ADF_MovieStatus.ADF_MOVIESTATUS_FINISHED, "");
	}

	void Report(ADF_MovieStatus status, string message)
	{
		if (srcObject == null) return;
		srcObject.SendMessage("MovieRewardCallback", new ArrayList { (int)status, "stub-" + played, message });
	}
}
