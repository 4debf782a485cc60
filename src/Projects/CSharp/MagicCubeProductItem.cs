/*
 * One recipe entry in the cube's list. It keeps its MagicCubeInfo, and when clicked it asks the
 * owning MagicCube to select it; MagicCube then switches this entry's selected frame on and the
 * other entries' frames off.
 */
using UnityEngine;

public class MagicCubeProductItem : MonoBehaviour
{
    public GameObject selectedFrame;
    public UILabel title;

    MagicCube parent;
    MagicCubeInfo info;

    public void Init(MagicCube parent, MagicCubeInfo info)
    {
        this.parent = parent;
        this.info = info;

        this.title.text = info.productTitle;
    }

    public void SetSelected(bool selected)
    {
        this.selectedFrame.SetActive(selected);
    }

    public MagicCubeInfo GetCubeInfo()
    {
        return this.info;
    }

    public void OnClick_SetSelect()
    {
        SoundManager.PlayButtonClick();

        this.parent.SetSelected(this);
    }
}
