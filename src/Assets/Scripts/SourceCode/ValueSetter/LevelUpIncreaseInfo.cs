/// <summary>
/// 레벨업으로 증가하는 능력치들의 증가값
/// </summary>
public class LevelUpIncreaseInfo {
	/// <summary>
	/// Pairs a level-up stat type with its float maxValue, and holds data only.
	/// </summary>
	public eLevelUpIncreaseType increaseType;
	public float maxValue;
}
