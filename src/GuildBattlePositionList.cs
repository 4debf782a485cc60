/*
 * A MonoBehaviour whose Start and Update bodies are empty, so it adds no behaviour to its object.
 */
using UnityEngine;

public class GuildBattlePositionList : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
