/*
 * Switches scenes by loading each main scene additively and unloading the previous one, while a
 * footer scene loaded once in Start stays resident. Overlay scenes added through AddScene are
 * tracked in addedSceneList and are all unloaded at the start of every LoadScene. The class name
 * matches Unity's own SceneManager, so engine calls are fully qualified.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour
{
    private static SceneManager Instance;

    private List<string> addedSceneList = new List<string>();
    private string currentScene;
    public string firstScene;
    public string footerScene;
    
    void Awake()
    {
        // Turns off Unity's default debug logger for the whole app.
        UnityEngine.Debug.logger.logEnabled = false;
        Instance = this;            
    }

    void Start()
    {
        // The footer is loaded outside the added list, so it stays for every later transition.
        UnityEngine.SceneManagement.SceneManager.LoadScene(footerScene, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        LoadScene(firstScene);
    }

    public static void LoadScene(string nextScene)
    {
        LoadScene(nextScene, false);
    }

    public static void LoadScene(string nextScene, bool force)
    {
        // A copy is walked, as UnloadScene removes from the list.
        new List<string>(Instance.addedSceneList).ForEach((addedScene) => UnloadScene(addedScene));

        // The overlays are already unloaded at this point, even when the same scene is requested
        // and the method returns early.
        if (!force && nextScene.Equals(Instance.currentScene))
        {
            return;
        }

        Instance.StartCoroutine(Instance.LoadSceneCoroutine(nextScene));
    }
    
    private IEnumerator LoadSceneCoroutine(string nextScene)
    {
        // Null only on the first load, when nothing but the footer is present.
        if (currentScene != null)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(currentScene);
            System.GC.Collect();

            // Waits for Unity to release assets the unloaded scene left unreferenced.
            yield return Resources.UnloadUnusedAssets();
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene(nextScene, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        
        // Set before the load finishes, so another LoadScene for the same name while waiting
        // returns early.
        currentScene = nextScene;

        var activeScene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(currentScene);

        // An additive load finishes on a later frame, and SetActiveScene needs the scene to be
        // loaded.
        yield return new WaitUntil(() => activeScene.isLoaded);

        UnityEngine.SceneManagement.SceneManager.SetActiveScene(activeScene);

    }

    public static void AddScene(string addScene)
    {
        // A name already in the list is ignored, so each overlay is loaded only once.
        if (!Instance.addedSceneList.Contains(addScene))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(addScene, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            Instance.addedSceneList.Add(addScene);
        }
    }

    public static void UnloadScene(string unloadScene)
    {
        // Only names added through AddScene are unloaded; the current scene and the footer are
        // ignored here.
        if (Instance.addedSceneList.Contains(unloadScene))
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(unloadScene);
            Instance.addedSceneList.Remove(unloadScene);
        }
    }    
}
