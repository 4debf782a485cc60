// Replacement of the MagicalFX effect scripts (MagicalFX, not available here), written from the game's calls: a camera that shakes around its rest position, a shake trigger and a spawner along a direction.
using UnityEngine;

namespace MagicalFX
{
	/// <summary>
	/// Moves the transform's local position randomly around positionTemp for the duration, with the
	/// offset shrinking as time runs out. FX_ShakeCamera shakes the first FX_Camera it finds.
	/// FX_SpawnDirection spawns Number timed copies stepping further along Direction.
	/// </summary>
	public class FX_Camera : MonoBehaviour
	{
		public Vector3 positionTemp;

		Vector3 power;
		float duration;
		float remaining;

		public void Shake(Vector3 power, float duration)
		{
			this.power = power;
			this.duration = duration;
			remaining = duration;
		}

		void Update()
		{
			if (remaining <= 0f)
				return;

			remaining -= Time.deltaTime;
			if (remaining <= 0f)
			{
				transform.localPosition = positionTemp;
				return;
			}
			float fade = remaining / duration;
			transform.localPosition = positionTemp + new Vector3(Random.Range(-power.x, power.x), Random.Range(-power.y, power.y), Random.Range(-power.z, power.z)) * fade;
		}
	}

	public class FX_ShakeCamera : MonoBehaviour
	{
		public Vector3 Power = new Vector3(0.1f, 0.1f, 0f);
		public float Duration = 0.3f;

		public void DoShake()
		{
			FX_Camera fxCamera = FindObjectOfType<FX_Camera>();
			if (fxCamera != null)
				fxCamera.Shake(Power, Duration);
		}
	}

	public class FX_SpawnDirection : MonoBehaviour
	{
		public GameObject FXSpawn;
		public int Number = 10;
		public float Frequent = 0.1f;
		public float Size = 1f;
		public float LifeTime = 1f;
		public Vector3 Direction = Vector3.forward;
		public Unit attacker;
		public long damage;

		int counter;
		float timer;

		public void DoReset()
		{
			counter = 0;
			timer = 0f;
		}

		void Update()
		{
			if (FXSpawn == null || counter >= Number)
				return;

			timer += Time.deltaTime;
			while (timer >= Frequent && counter < Number)
			{
				timer -= Frequent;
				counter++;
				GameObject spawned = Instantiate(FXSpawn, transform.position + Direction.normalized * Size * counter, transform.rotation);
				Destroy(spawned, LifeTime);
			}
		}
	}
}
