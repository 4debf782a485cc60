/*
 * Drives the loading screen: on Start it sets the progress bar to zero and asks LoadSceneManager
 * to load the scene, and UpdateProgress shows a 0–1 fraction as both a fill amount and a
 * rounded-up percentage.
 */
using UnityEngine;

public class BridgeSceneManager : SingletonMono_Destroyable<BridgeSceneManager>, iFadeInOut {
	public UISprite progress;
	public UILabel progressPercentage;
	public UnityEngine.UI.RawImage screen;
	
	void Start() {
		UpdateProgress(0.0f);

		LoadSceneManager.Instance.LoadScene();
	}

	public void UpdateProgress(float progress) {
		this.progress.fillAmount = progress;
		// Rounds up, so 0.423 shows as 43% and 0.001 as 1%.
		progressPercentage.text = string.Format("{0}%", Mathf.CeilToInt(progress*100));
	}

	public void OnComplete(eFadeType fadeType, eFadeEffectType fadeEffectType)
	{
	}
}
