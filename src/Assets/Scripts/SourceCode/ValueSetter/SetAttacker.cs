/*
 * Component that only holds an attacking Unit and a long damage value, with no methods of its own.
 */
using UnityEngine;

public class SetAttacker : MonoBehaviour {
	public Unit attacker;
	public long damage;	
}
