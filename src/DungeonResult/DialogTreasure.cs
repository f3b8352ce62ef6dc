/*
 * Offers a reward video for one magic loupe. The callback moves the dialog sequence on whatever
 * the result, and grants the loupe only on success.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DungeonResult
{
	public class DialogTreasure : Dialog
	{
		public void OnPressShowAD()
		{
			//マジックルーペ+1
			ADManager.PlayRewardVideo((bool _result, string _error) => {
				if(_result) {
					EquipManager.IncreaseMagicLoupe(1);
				}

				DungeonResultManager.Instance.OnPressNextDialog();
			});
		}

		public void OnPressCancel()
		{
			DungeonResultManager.Instance.OnPressNextDialog();
		}
	}
}
