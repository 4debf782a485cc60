using UnityEngine;

/// <summary>
/// A class, not a struct, so every holder of a reference shares edits.
/// </summary>
public class StatAddInfo
{
	public Sysanex.eStatType statType; //!< 스탯종류
	public eStatValueType statValueType; //!< 스탯 데이터 타입
	public eStatValueCalcType statValueCalcType; //!< 스탯계산방식
	public long statLongValue; //!< 스탯값(long)
	public float statFloatValue; //!< 스탯값(float)
	
};
