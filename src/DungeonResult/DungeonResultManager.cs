/*
 * Controls the result screen. Start fills the header, exp, dropped treasures, equipment and coins
 * from ParameterManager, then steps the NextDialog enumerator by hand. Each yield in NextDialog
 * pauses on an open dialog, and the dialogs' buttons call OnPressNextDialog to resume it. This
 * shows evolutions, the magic loupe offer, a one-time review prompt and rare equipment in that
 * order, one at a time. A static Instance lets the dialogs reach the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace DungeonResult
{
	public class DungeonResultManager : MonoBehaviour
	{
        /// <summary>
        /// Set in Awake; the dialogs call whichever instance woke last.
        /// </summary>
        public static DungeonResultManager Instance;

        //成功か失敗の切り替え
        public GameObject clearObject;
        public GameObject gameOverObject;
        public Text[] titleTexts;
        public GameObject[] questIconObjects;
        public Image[] questIconImages;
        public GameObject[] unitIconObjects;
        public Image[] unitIconImages;
        public Text[] expTexts;

        public RectTransform listContent;
        public EquipItem equipItemPrefab;

        public GameObject coinObject;
        public Text coinNumText;

        public GameObject treasureItemPrefab;
        
        public DialogEvolution dialogEvolution;
        public DialogTreasure dialogTreasure;
        public DialogItemGet dialogItemGet;
        public Dialog dialogReview;

		/// <summary>
		/// Advanced with MoveNext, not run as a Unity coroutine, so the dialog objects it yields
		/// only mark the pause and are not used by anything.
		/// </summary>
		IEnumerator dialogEnumerator;

		public DungeonResultTutorial tutorialPrefab;
		public RectTransform tutorialRoot;

		DungeonResultTutorial tutorial;

		public string reviewUrlIOS;
		public string reviewUrlAndroid;
		public string reviewMail;

		public AudioClip seEvolution;
		public AudioClip seItemGet;
		public AudioClip seTreasure;

		void Awake()
		{
			Instance = this;

			if(ParameterManager.IsTutorial) {
				tutorial = Instantiate(tutorialPrefab);
				tutorial.transform.SetParent(tutorialRoot, false);
			}
		}

		// Use this for initialization
		void Start()
		{
            clearObject.SetActive(ParameterManager.IsClear);
            gameOverObject.SetActive(!ParameterManager.IsClear);

            foreach(var text in titleTexts) {
                text.text = DungeonHeaderManager.GetCurrentDungeonSet().dungeon_set_name;
            }

            // Category 2 shows unit icons instead of quest icons. Both kinds use the header's icon
            // image.
            if(DungeonHeaderManager.GetCurrentDungeonSet().dungeon_set_category == 2) {
                foreach(var obj in questIconObjects) obj.SetActive(false);
                foreach(var obj in unitIconObjects) obj.SetActive(true);

                foreach(var image in unitIconImages)
                    image.sprite = DungeonHeaderManager.GetCurrentDungeonSet().main_header.dungeon_icon_img;
            } else {
                foreach(var obj in questIconObjects) obj.SetActive(true);
                foreach(var obj in unitIconObjects) obj.SetActive(false);
                foreach(var image in questIconImages)
                    image.sprite = DungeonHeaderManager.GetCurrentDungeonSet().main_header.dungeon_icon_img;
            }
            

            foreach(var text in expTexts) {
                text.text = ParameterManager.Exp.ToString("N0");
            }

            //宝箱
            ParameterManager.DropTreasureList.ForEach(data => {
                var item = GameObject.Instantiate(treasureItemPrefab);
                item.transform.SetParent(listContent, false);
            });

			//装備獲得
			ParameterManager.DropEquipList.ForEach(data => {
				var item = GameObject.Instantiate(equipItemPrefab);
				item.transform.SetParent(listContent, false);

				item.Initialize(data);
			});

			// Hides the coin row when no coins dropped; the text is set either way.
			coinObject.SetActive(ParameterManager.DropCoin > 0);
			coinNumText.text = ParameterManager.DropCoin.ToString("N0");

			dialogEnumerator = NextDialog();
			// Runs NextDialog to its first yield, so the first dialog is open before any button
			// press. If there is nothing to show, the sequence finishes here.
			dialogEnumerator.MoveNext();

			// マイページに戻った時に広告を表示する
            ParameterManager.FromDungeonResult = true;
        }

		public void OnPressNext()
		{
            SoundManager.PlayPressSE();
            SceneBase.MainSceneBase.LoadScene("01_MyPage");
        }

        public void OnPressNextDialog()
        {
            // Once NextDialog has finished, further calls return false and change nothing.
            dialogEnumerator.MoveNext();
        }

        public IEnumerator NextDialog()
        {
            if(ParameterManager.EvoDatas != null && ParameterManager.EvoDatas.Length > 0) {
				dialogEvolution.Open();

                // The same dialog stays open. Each evolution replaces its contents and waits for
                // one press.
                foreach(var evoData in ParameterManager.EvoDatas) {
                    SoundManager.PlaySE(seEvolution);
                    
			        dialogEvolution.SetEvolutionData(evoData);

			        yield return dialogEvolution;
			    }

				dialogEvolution.Close();
            }

			// Shown only outside the tutorial, when treasures dropped, and when Random.value is at
			// most showDialogMagicLoupeRate. For example, a rate of 0.3 shows it on about three
			// results in ten.
			if(ParameterManager.DropTreasureList != null && ParameterManager.DropTreasureList.Count > 0 && !ParameterManager.IsTutorial && Random.value <= EquipManager.Instance.showDialogMagicLoupeRate) {
				dialogTreasure.Open();

				SoundManager.PlaySE(seTreasure);

				yield return dialogTreasure;

				dialogTreasure.Close();
			}

			if(ParameterManager.DropEquipList != null) {
				// Rank 2 and above counts as rare. The query is deferred, so it is evaluated again
				// by Count and by the loop.
				var rareDrops = ParameterManager.DropEquipList.Where(d => d.baseData.equip_rank >= 2);
				if(rareDrops.Count() > 0) {
					// The review prompt appears at most once. It is marked as shown as soon as it
					// opens, before any press.
					if (!EquipManager.IsShowedReview())
					{
						dialogReview.Open();

						SoundManager.PlayOpenSE();

						EquipManager.ShowedReview();

						yield return dialogReview;

						dialogReview.Close();
					}

					dialogItemGet.Open();

					foreach(var equipData in rareDrops) {
						SoundManager.PlaySE(seItemGet);

						dialogItemGet.SetEquipData(equipData);

						yield return dialogItemGet;
					}

					dialogItemGet.Close();
				}
			}
        }

        /// <summary>
        /// Opens reviewUrlAndroid whatever the platform, then resumes the dialog sequence.
        /// </summary>
        public void OnPressReview()
        {
            
            Application.OpenURL(reviewUrlAndroid);
            OnPressNextDialog();
        }

        public void OnPressReviewIgnore()
        {
            SoundManager.PlayCancelSE();

            OnPressNextDialog();
        }

        public void OnPressReviewMail()
        {
            Application.OpenURL("mailto:" + reviewMail);
            OnPressNextDialog();
        }
    }
}
