/*
 * Handles the title screen: it logs an Adjust event on load, counts taps on the character toward
 * an achievement, routes the start button by tutorial progress, and can clear the asset cache.
 */
using com.adjust.sdk;
using UnityEngine;


namespace GameTitle
{
    public class GameTitleManager : MonoBehaviour
    {
        public Animator animator;

        public AudioClip seMokou;

        public void Awake()
        {
            var adjustEvent = new AdjustEvent("ADJUST_EVENT_TOKEN");
            Adjust.trackEvent(adjustEvent);
        }

        public void OnPressCharlotte()
        {
            animator.SetTrigger("Tap");

            AchievementData data = AchievementManager.GetTitleTouchAchievement();
            // Taps are counted only while the achievement is uncleared; the second check plays the
            // sound effect just on the tap that clears it.
            if (!AchievementManager.IsCleared(data))
            {
                AchievementManager.IncreaseTitleTouchCount(1);

                if (AchievementManager.IsCleared(data))
                {
                    SoundManager.PlaySE(seMokou);
                }
            }
        }

        public void OnPressStart()
        {
            SoundManager.PlayPressSE();
            // During the tutorial the download scene is skipped: the player goes to the tutorial
            // dungeon, or to My Page once that dungeon is done.
            if (ParameterManager.IsTutorial)
            {
                if(TutorialManager.IsDungeonEnd)
                {
					SceneBase.MainSceneBase.LoadScene("01_MyPage");
                }
                else
                {
                    DungeonHeaderManager.SetCurrentDungeonSet(TutorialManager.TutorialDungeonSet);
                    SceneBase.MainSceneBase.LoadScene("14_Event");
                }
            }
            else
            {
                SceneBase.MainSceneBase.LoadScene("00_DataDownload");
            }
        }

        public void OnPressCleanCache()
        {
            Caching.CleanCache();
            AssetBundles.AssetBundleManager.RemoveManifestAssetBundle();
        }
    }
}
