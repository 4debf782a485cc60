/*
 * Fades either a full-screen NGUI sprite or a SpriteRenderer between transparent and opaque, then
 * tells the iFadeInOut caller through OnComplete. InitFade chooses which renderer is used and sets
 * the starting alpha. DoFadeOut and DoFadeIn either jump straight to the end alpha or run coFade.
 * Each start stops any running fade first, so only one coroutine drives the alpha. A fade-out goes
 * from 0 to 1 and a fade-in from 1 to 0.
 */
using System.Collections;
using UnityEngine;

public class FadeInOut : MonoBehaviour {
	public UISprite		screenFade;
	public SpriteRenderer	meshFade;
	public float		fadeTime = 0.5f;

	private eFadeType		fadeType;
	private eFadeEffectType	fadeEffectType;
	private iFadeInOut		caller;
	private IEnumerator		ieFade;

	/// <summary>
	/// fadeEffectType is set only here, so later fades keep using the renderer chosen by the last
	/// InitFade.
	/// </summary>
	public void InitFade(eFadeType fadeType, eFadeEffectType fadeEffectType) {
		Stop();

		this.fadeType = fadeType;
		this.fadeEffectType = fadeEffectType;

		SetAlpha(fadeType == eFadeType.FadeOut ? 0f : 1f);
	}

	public void DoFadeOut(iFadeInOut caller, bool immediately) {
		StartFade(caller, eFadeType.FadeOut, immediately);
	}

	public void DoFadeIn(iFadeInOut caller) {
		StartFade(caller, eFadeType.FadeIn, false);
	}

	public void Stop() {
		if (ieFade != null) {
			StopCoroutine(ieFade);
			ieFade = null;
		}
	}

	private void StartFade(iFadeInOut caller, eFadeType fadeType, bool immediately) {
		Stop();

		this.caller = caller;
		this.fadeType = fadeType;

		if (immediately) {
			SetAlpha(fadeType == eFadeType.FadeOut ? 1f : 0f);
			caller.OnComplete(fadeType, fadeEffectType);
			return;
		}

		ieFade = coFade();
		StartCoroutine(ieFade);
	}

	IEnumerator coFade() {
		float from = fadeType == eFadeType.FadeOut ? 0f : 1f;
		float to = 1f - from;
		float sumTime = 0f;

		SetAlpha(from);

		while (sumTime < fadeTime) {
			yield return null;
			// The clamp makes the last step land exactly on fadeTime, so the final alpha equals to
			// and the loop ends; with fadeTime 0.5, sumTime 0.48 and a 0.05 frame, sumTime becomes
			// 0.5, not 0.53.
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0f, fadeTime);
			SetAlpha(Mathf.Lerp(from, to, sumTime / fadeTime));
		}

		ieFade = null;
		caller.OnComplete(fadeType, fadeEffectType);
	}

	private void SetAlpha(float alpha) {
		if (fadeEffectType == eFadeEffectType.Screen) {
			Color color = screenFade.color;
			color.a = alpha;
			screenFade.color = color;
			// The overlay object is switched off once alpha reaches 0, so a finished fade-in
			// leaves nothing active.
			screenFade.gameObject.SetActive(alpha > 0f);
		}
		else {
			Color color = meshFade.color;
			color.a = alpha;
			meshFade.color = color;
			meshFade.gameObject.SetActive(alpha > 0f);
		}
	}
}
