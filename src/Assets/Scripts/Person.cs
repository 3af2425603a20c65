/**
 * 玩家的一条充值记录
 * 用字段而非属性，因为 CCDK 以 out/ref 传递其中几项
 */
public class Person
{
	public string QQAccount;//QQ账号
	public string QQName;//QQ昵称
	public string GameName;//角色名字
	public string ObjectID;//玩家ID
	public string content;//备注
	public string cdk;//CDK
	public string reward;//CDK奖励内容
	public string time;//日期
	public string log;
	public int rmb;//人民币
	/// <summary>
	/// A default of 1 keeps the VIP score at rmb*100 when no rate is entered.
	/// </summary>
	public int rate = 1;//RMB倍率，1 为不加倍
	public int GoldCard;//金卡次数
	public int GemCard;//钻卡次数
	public int RMBCount;//充值次数
	public int vip;//VIP等级
	public int vipscore;//VIP分数
}
