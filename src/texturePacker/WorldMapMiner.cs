/*
 * Animates one miner figure in the mine view. Init stores the miner, mirrors non-expert miners and
 * plays the attack animation. Update replays that animation after a random pause, but only while
 * the mine view is active. ShowMiningGold spawns a gold pop-up over the figure.
 */
using UnityEngine;

public class WorldMapMiner : MonoBehaviour {
	public tk2dSpriteAnimator animator;
	public tk2dSprite unitSprite;

	private WorldMapMinerInfo miner;

	private float sumTime;
	private float delayTime;

	public void Init(WorldMapMinerInfo miner) {
		this.miner = miner;

		if (miner.GetMinerType() != eMinerType.ExpertMinder) {
			SetFlip(true);
		}
		
		PlayAni();
	}

	private void Update() {
		if (GameManager.inited == false) {
			return;
		}

		if (SingletonMono_Destroyable<WorldMap>.Instance.worldMapMineContainer.activeSelf == false) {
			return;
		}

		// A delay of zero means no pause has been chosen yet. Each pause is drawn between 0.6 and
		// 1.1 seconds before the next replay.
		if (delayTime == 0) {
			delayTime = UnityEngine.Random.Range(0.6f, 1.1f);
		}

		if (sumTime < delayTime) {
			sumTime += Time.deltaTime;
		}
		else {
			delayTime = UnityEngine.Random.Range(0.6f, 1.1f);
			sumTime = 0;

			PlayAni();
		}
	}

    private void SetFlip(bool flip)
    {
		unitSprite.FlipX = flip;
	}

	private void PlayAni() {
		string aniName = string.Format("{0}AttackSE", miner.GetUnitAniName());
		animator.Play(aniName);
	}

	public void ShowMiningGold(long amount) {
		if (SingletonMono_Destroyable<WorldMap>.Instance.worldMapMineContainer.activeSelf == false) {
			return;
		}

		WorldMapMine worldMapMine = SingletonMono_Destroyable<WorldMap>.Instance.worldMapMine;
		// Maps the figure's position from the unit camera through screen space into the UI
		// camera's world. This places the gold effect over the figure on the UI layer, with z
		// flattened to 0.
		Vector3 p1 = worldMapMine.unitCamera.WorldToScreenPoint(unitSprite.transform.position);
		p1.z = 0f;

		Vector3 p2 = worldMapMine.uiCamera.ScreenToWorldPoint(p1);
		p2.z = 0f;

		SingletonMono_Destroyable<AssetUpdateEffectManager>.Instance.Show(p2, Sysanex.eAssetType.Gold, amount, 0f,
			SingletonMono_Destroyable<WorldMap>.Instance.mineEffectContainer.transform);
	}
}
