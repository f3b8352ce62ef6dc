/*
 * Opens the Kantei dialog on start and unloads its own added scene when that dialog reports
 * closing.
 */
namespace Kantei
{
	using UnityEngine;

    public class KanteiManager : MonoBehaviour
	{
        public DialogKantei dialogKantei;

        // Use this for initialization
        void Start()
        {
            this.dialogKantei.Open();
            this.dialogKantei.AddCallback(OnCloseDialog);
        }

        public void OnCloseDialog()
        {
            SceneBase.MainSceneBase.UnloadScene("12_Kantei");
        }
    }
}
