// Replacement of the sci-fi projectile effect script (ProjectileScript, not available here), written from the game's calls: on a hit it spawns its impact effect facing the impact normal.
using UnityEngine;

public class ProjectileScript : MonoBehaviour
{
	public GameObject impactParticle;
	public float impactLifeTime = 3f;
	public Vector3 impactNormal;

	public void OnHit()
	{
		if (impactParticle == null)
			return;

		GameObject impact = Instantiate(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal));
		Destroy(impact, impactLifeTime);
	}
}
