using UnityEngine;

// 월드맵 던전, 길드전에서 함께 싸우는 유저 팀의 깃발
public class TeamFlag : MonoBehaviour
{
    public UISprite portrait;
    public UILabel nickname;
    public UILabel teamIndex;

    public void Init(UserData user, int index)
    {
        portrait.spriteName = user.GetPortrait();
        nickname.text = user.GetNickName();
        // index is zero-based and the label is one-based, so 0 displays "1".
        teamIndex.text = (index + 1).ToString();
    }
}
