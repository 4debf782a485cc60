/*
 * Keeps a nickname label over a hero's head by converting the head's world position to a UI
 * position on Init and on every LateUpdate. When hero is null the label hides itself.
 */
using UnityEngine;

// 길드전 대표 영웅 위에 표시되는 유저 닉네임
public class HeroNickname : MonoBehaviour
{
    public UILabel nickname;

    Unit hero;

    public void Init(Unit hero, string nickname)
    {
        this.hero = hero;
        this.nickname.text = nickname;

        UpdatePos();
    }

    /// <summary>
    /// LateUpdate runs after every Update of the frame, so the label follows movement made in that
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        UpdatePos();
    }

    void UpdatePos()
    {
        if (hero == null)
        {
            gameObject.SetActive(false);
            return;
        }

        transform.position = hero.GetHeadPos().ToUIPosFromWorldPos();
    }
}
