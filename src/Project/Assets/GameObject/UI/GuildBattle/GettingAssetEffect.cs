/*
 * Plays a burst of asset icons that fly into the matching asset display, then credits the amount.
 * StartAni resets the child pieces, then starts coDoAni. coDoAni scatters the pieces, flies them
 * to the icon, updates the asset through DataManager and returns the object to its pool. Sounds
 * play only for Silver.
 */
using System.Collections;
using System.Collections.Generic;
using Sysanex;
using UnityEngine;

public class GettingAssetEffect : MonoBehaviour {
	public AnimationCurve[] animationCurve;
	public eAssetType assetType;
	
	private PoolingObjectInfo poi;
	private bool inited = false;
	/// <summary>
	/// Holds each child's layout position, captured on the first StartAni. Later runs restore these
	/// positions because the previous animation left the children at the icon.
	/// </summary>
	private List<Vector3> initPos = new List<Vector3>();
	
	private List<GameObject> goldList = new List<GameObject>();
	private List<Vector3> goldStartPos = new List<Vector3>();
	
	public void StartAni (PoolingObjectInfo poi, eAssetType assetType, long amount) {
		this.poi = poi;
		
		goldList.Clear();
		goldStartPos.Clear();
		
		this.assetType = assetType;
		int count = 0;
		Vector3 temp = Vector3.zero;
		foreach (Transform child in transform) {
			if (inited == false) {
				initPos.Add(child.gameObject.transform.localPosition);
			} else {
				child.gameObject.transform.localPosition = initPos[count];
			}
			
			child.GetComponent<UISprite>().atlas = Util.GetAssetAtlas(assetType);
			child.GetComponent<UISprite>().spriteName = Util.GetAssetSprite(assetType);
			goldList.Add(child.gameObject);
			temp = child.gameObject.transform.localPosition;
			temp.z = 0;
			goldStartPos.Add(temp);
			// Each piece starts hidden at the centre, and coDoAni later tweens it out to its entry
			// in goldStartPos.
			child.gameObject.transform.localPosition = Vector3.zero;
			child.gameObject.SetActive(false);
			count++;
		}
		
		inited = true;
		
		StartCoroutine(coDoAni(assetType, amount));
	}
	
	void PlaySound (string sound) {
		if (assetType != eAssetType.Silver) {
			return;
		}
		SoundManager.Instance.PlaySound(sound);
	}
	
	private IEnumerator coDoAni (eAssetType assetType, long amount) {
		yield return null;
		
		string sound = "gold2";
		PlaySound(sound);
		yield return new WaitForSeconds(0.1f);
		PlaySound(sound);

		int objectCount = goldList.Count;
		// Non-silver assets animate only the first three children, so at least three are needed.
		if (assetType != eAssetType.Silver) {
			objectCount = 3;
		}
		
		for (int i = 0; i < objectCount; i++) {
			goldList[i].SetActive(true);
			TweenPosition tpos = TweenPosition.Begin(goldList[i], 0.2f, goldStartPos[i]);
			tpos.animationCurve = animationCurve[Random.Range(0, animationCurve.Length)];
		}
		
		yield return new WaitForSeconds(0.3f);
		
		for (int i = 0; i < objectCount; i++) {
			Vector3 pos = goldList[i].transform.localPosition;
			pos.z = 0;
			goldList[i].transform.localPosition = pos;
		}
		
		Vector3 destPos = Vector3.zero;
		AssetItem assetItem = AssetUI.Instance.GetAssetItem(assetType);
		if (assetItem != null) {
			// The icon's world position is converted into this object's local space because the
			// tweens move localPosition.
			destPos = transform.InverseTransformPoint(assetItem.GetIconPos());
	
			for (int i = 0; i < objectCount; i++) {
				TweenPosition tpos = TweenPosition.Begin(goldList[i], 0.7f, destPos);
				tpos.animationCurve = animationCurve[Random.Range(0, animationCurve.Length)];
			}
			
			for (int i = 0; i < 2; i++) {
				yield return new WaitForSeconds(0.08f);
				PlaySound(sound);
			}
			
			// The sound loop already used 0.16s, so after this wait the 0.7s flight tweens have
			// ended before the asset is credited and the pieces are hidden.
			yield return new WaitForSeconds(0.7f);
			
			DataManager.Instance.UpdateAsset(assetType, amount);
	
			for (int i = 0; i < objectCount; i++) {
				goldList[i].SetActive(false);
			}
		} else {
			// With no asset icon to fly to, the amount is still credited, just without the flight.
			DataManager.Instance.UpdateAsset(assetType, amount);
		}
		
		// Sends this effect back to the pool using the info passed to StartAni.
		PoolingManager.Instance.ReturnInPooling(poi);
	}
}
