/*
 * Dialog that shows one evolution at a time. DungeonResultManager calls SetEvolutionData for each
 * entry, and the next button resumes the manager's dialog sequence.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DungeonResult
{
	public class DialogEvolution : Dialog
	{
		private EvolutionData evoData;

		public Text evoMessageText;
		public Image evoUnitImage;

		public void SetEvolutionData(EvolutionData evoData)
		{
			this.evoData = evoData;

			evoMessageText.text = evoData.prevName + "は\n" + evoData.nextName + "に進化した！";
			evoUnitImage.sprite = evoData.nextImage;
		}

		public void OnPressNext()
		{
			DungeonResultManager.Instance.OnPressNextDialog();
		}
	}
}
