/*
 * One row of a selection list: it keeps an index and a value, passes clicks to its parent through
 * iSelectUIItem.SetSelect, and shows selection through the frame's alpha.
 */
using UnityEngine;

public class SelectUIItem : MonoBehaviour
{
    public UILabel title;
	public UISprite frame;

    private int index;
    private iSelectUIItem parent;

    private bool selected;
    private int value;

    public void Init(iSelectUIItem parent, int index, string title, int value, int frameWidth)
    {
        this.parent = parent;
        this.index = index;
        this.title.text = title;

        this.value = value;

		this.frame.width = frameWidth;
    }

    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();

        parent.SetSelect(this);
    }

    public void SetSelect(bool select)
    {
        selected = select;

        if (select)
        {
            // Selected rows use alpha 168/255, about 0.66; unselected rows use 61/255, about 0.24.
            frame.color = new Color(1f, 1f, 1f, 168f / 255f);
        }
        else
        {
            frame.color = new Color(1f, 1f, 1f, 61f / 255f);
        }

        // The color is copied into the UIButton's default color, so the button returns to this
        // shade after hover or press instead of an older one.
        frame.GetComponent<UIButton>().defaultColor = frame.color;
    }

    public bool IsSelected()
    {
        return selected;
    }

    public int GetIndex()
    {
        return index;
    }

    public int GetValue()
    {
        return value;
    }
}
