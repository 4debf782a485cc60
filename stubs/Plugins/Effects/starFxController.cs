// Replacement of the starFx result-star effect controller (starFx, not available here), written from the game's calls: shows its stars one after another over game time.
using UnityEngine;

public class starFxController : MonoBehaviour
{
	public GameObject[] starFX = new GameObject[0];
	public float delay = 0.3f;

	int shown = -1;
	float timer;

	public void StartShow()
	{
		for (int i = 0; i < starFX.Length; i++)
			starFX[i].SetActive(false);
		shown = 0;
		timer = 0f;
	}

	void Update()
	{
		if (shown < 0 || shown >= starFX.Length)
			return;

		timer += Time.deltaTime;
		while (shown < starFX.Length && timer >= delay * (shown + 1))
		{
			starFX[shown].SetActive(true);
			shown++;
		}
	}
}
