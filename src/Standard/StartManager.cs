/*
 * Runs the start screen. Start turns off the touch box, clears the progress bar and launches
 * coInit. coInit initializes the core managers in order, then updates the progress display each
 * frame until PoolingManager finishes loading, and only then shows the touch prompt and enables
 * the box. Escape toggles the quit popup, and the start click loads the game scene.
 */
using Sysanex;
using UnityEngine;

public class StartManager : MonoBehaviour
{ 
    public UILabel      touch;
    public UISprite     progress;
    public UILabel      progressPercentage;

    public BoxCollider  touchBox;

    public void Start()
    {
        touchBox.enabled = false;

        progress.fillAmount = 0.0f;

        PoolingManager.passPooling = false;

        StartCoroutine(coInit());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            SoundManager.PlayButtonClick();

            // Escape closes a system popup that is already open; otherwise it opens the quit
            // prompt.
            if (SystemPopupManager.isShow == true)
            {
                SingletonMono_Destroyable<SystemPopupManager>.Instance.Close();
            }
            else
            {
                SingletonMono_Destroyable<SystemPopupManager>.Instance.Show(eSystemPopupType.GameQuit);
            }
        }
    }

    System.Collections.IEnumerator coInit()
    {
        GameOption.Init();

        SingletonMono_Destroyable<SoundManager>.Instance.Init();

        SingletonMono<MsgManager>.Instance.Init();

        Singleton<GPGSManager>.Instance.Init();

        DataManager.CheckPrefabVersion();
        Singleton<Locale>.Instance.Init();
        SingletonMono<PoolingManager>.Instance.Init();
        
        SingletonMono_Destroyable<SystemPopupManager>.Instance.Init();

        // Yields one frame per loop so the bar animates while pooling loads in the background.
        while (SingletonMono<PoolingManager>.Instance.finishedLoading == false)
        {
            progress.fillAmount = SingletonMono<PoolingManager>.Instance.progress;
            // E.g. progress 0.423 gives CeilToInt(42.3) = 43, shown as "43%".
            progressPercentage.text = string.Format("{0}%", Mathf.CeilToInt(SingletonMono<PoolingManager>.Instance.progress * 100.0f));
            yield return null;
        }

        touch.gameObject.SetActive(true);
        touchBox.enabled = true;
    }

    public void OnClick_Start()
    {
        SoundManager.PlayButtonClick();
        LoadSceneManager.LoadSceneByBridge(eSCENE.Game);
    }
}
