/*
 * Plain data record pairing a user number and nickname with one hero's info.
 */
using UnityEngine;



public class GuildBattleHeroInfo {
	public int userNo;
	public string nickname;
	public UserCharacterInfo hero;
}
