/*
 * Finds the first AlramIcon in alramList whose type matches the requested one and turns its new
 * marker on; any later matches are left as they are.
 */
using UnityEngine;

public class AlramManager : SingletonMono_Destroyable<AlramManager> {
	public AlramIcon[] alramList;

	public void SetShowNew(eAlramType alramType)
	{
		for (int i = 0; i < this.alramList.Length; i++)
		{
			AlramIcon alramIcon = this.alramList[i];
			if (alramIcon.GetAlramType() == alramType)
			{
				alramIcon.SetNewShow(true);
				break;
			}
		}
	}
}
