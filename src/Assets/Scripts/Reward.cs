using System;

/**
 * 一条CDK奖励，由 JsonUtility 写成 JSON
 */
[Serializable]
public class Reward
{
	/// <summary>
	/// Every field is a string, so even -1 is written in the JSON as a string.
	/// </summary>
	public string rewardid;//CDK
	public string objectid;//玩家ID
	public string itemid;//物品-数量，以+相连
	public string rewardcount;//可领次数，-1 为不限
	public string endtime;//截止日期
}
