/*
 * Its public fields, with the inherited objectId and sessionToken, make up the user JSON when it
 * is serialized.
 */
using cn.bmob.io;

/**
 * CDK 账号的用户数据：公告与加密的CDK列表
 */
public class MyBmobUser : BmobUser
{
	public string notice;
	public string reward;
}
