/*
 * Shows the ready skills of several units in one shared grid. It keeps a list of created skill
 * items per unit, so one unit's entries can be replaced without touching the others. ResetUI drops
 * every unit's entries at once.
 */
using System.Collections.Generic;
using UnityEngine;

// 전투 중인 아군 영웅들의 준비된 스킬 목록
public class SkillUI : MonoBehaviour
{
    public UIGrid grid;

    Dictionary<Unit, List<GameObject>> readySkillItemList = new Dictionary<Unit, List<GameObject>>();

    public void UpdateReadySkillList(Unit unit)
    {
        List<GameObject> itemList;
        // A unit seen before has its old items destroyed and its list reused, while a new unit
        // gets an empty list.
        if (readySkillItemList.TryGetValue(unit, out itemList))
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                Destroy(itemList[i]);
            }
            itemList.Clear();
        }
        else
        {
            itemList = new List<GameObject>();
            readySkillItemList.Add(unit, itemList);
        }

        for (int i = 0; i < unit.readySkillList.Count; i++)
        {
            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "SkillItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = Vector3.zero;

            go.GetComponent<SkillItem>().Init(unit.readySkillList[i]);
            itemList.Add(go);
        }

        // Repositions the whole grid, so the items of all units are laid out together.
        grid.Reposition();
    }

    public void ResetUI()
    {
        readySkillItemList.Clear();
        Util.DestroyChild(grid.gameObject, true);
    }
}
