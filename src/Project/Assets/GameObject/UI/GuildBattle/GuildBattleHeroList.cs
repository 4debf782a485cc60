/*
 * A MonoBehaviour whose Start and Update callbacks are both empty.
 */
using UnityEngine;

public class GuildBattleHeroList : MonoBehaviour {

	private void Start () {
	}
	
	private void Update () {
	}
}
