/*
 * Switches scenes through an intermediate scene named "Bridge". The static call records the
 * current target as the previous scene, unloads unused assets, stores the new target and loads
 * Bridge. LoadScene then loads the stored target asynchronously while a device activity indicator
 * runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneManager : SingletonMono<LoadSceneManager> {
    [HideInInspector]
    public Sysanex.eSCENE sceneToLoad;
    [HideInInspector]
    public Sysanex.eSCENE prevLoadScene;

    public static void LoadSceneByBridge(Sysanex.eSCENE scene) {
        Instance.prevLoadScene = Instance.sceneToLoad;
        Resources.UnloadUnusedAssets();
        Instance.sceneToLoad = scene;
        SceneManager.LoadScene("Bridge");
    }

    public void LoadScene() {
        StartCoroutine(coLoadScene());
    }

    IEnumerator coLoadScene() {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();

        yield return null;

        // The target scene is looked up by its enum member's name.
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneToLoad.ToString());

        async.priority = 0;
        while (!async.isDone) {
            // Progress is scaled into the range 0 to 0.8, so a raw 0.5 is reported as 0.4.
            BridgeSceneManager.Instance.UpdateProgress(Mathf.Clamp(async.progress * 0.8f, 0.0f, 0.8f));

            yield return null;
        }

        Handheld.StopActivityIndicator();
    }
}
