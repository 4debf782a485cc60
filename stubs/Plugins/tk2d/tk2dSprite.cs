// Replacement of 2D Toolkit's sprite, text mesh and sprite collection (tk2d plug-in, not available here), written from the game's calls.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	Color _color = Color.white;
	bool flipX;
	int sortingOrder;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public bool FlipX
	{
		get { return flipX; }
		set { flipX = value; }
	}

	public int SortingOrder
	{
		get { return sortingOrder; }
		set { sortingOrder = value; }
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	string _text = string.Empty;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
