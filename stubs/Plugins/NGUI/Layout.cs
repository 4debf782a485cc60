// Stand-in for NGUI's UIGrid, UIScrollView and SpringPanel (Tasharen's NGUI plug-in, not available here), written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf)
				list.Add(child);
		}
		return list;
	}

	// The index-th child the grid lays out (the transform's own child where the grid holds fewer).
	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		// Past the grid's laid-out children this falls back to transform.GetChild, which throws
		// beyond childCount, unlike NGUI, which returns null.
		return index < list.Count ? list[index] : transform.GetChild(index);
	}

	// Lays the children out in cells from the grid's origin, rightwards and downwards, maxPerLine to a line (0: one line).
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int cell = maxPerLine > 0 ? i % maxPerLine : i;
			int column = arrangement == Arrangement.Horizontal ? cell : line;
			int row = arrangement == Arrangement.Horizontal ? line : cell;

			Transform child = list[i];
			child.localPosition = new Vector3(cellWidth * column, -cellHeight * row, child.localPosition.z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
}

// Lets a widget drag the scroll view it belongs to.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

// Moves its panel towards target a little each frame, shifting the clip offset the other way so the same content stays in view; stops on arrival.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
		if ((target - after).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.clipOffset = new Vector2(panel.clipOffset.x - (after.x - before.x), panel.clipOffset.y - (after.y - before.y));
	}
}
