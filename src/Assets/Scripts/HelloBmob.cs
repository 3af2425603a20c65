/*
 * Sends tips to the console through Debug.Log, tagged by kind; manager holds the instance whose
 * Awake ran last and stays null until one has run.
 */
using UnityEngine;

/**
 * 提示管理，醒来时设为 manager；在这个宿主里提示都写到控制台
 */
public class HelloBmob : MonoBehaviour
{
	public static HelloBmob manager;

	void Awake()
	{
		manager = this;
	}

	/**
	 * 滚动提示
	 */
	public void ShowRollTip(string tip)
	{
		Debug.Log("[滚动提示] " + tip);
	}

	/**
	 * 弹出提示，success 为 false 时是失败提示
	 */
	public void ShowTip(string tip, bool success = true)
	{
		Debug.Log((success ? "[提示] " : "[失败] ") + tip);
	}

	/**
	 * 问题提示，带问题编号
	 */
	public void QuestionLog(int code, string tip)
	{
		Debug.Log("[问题 " + code + "] " + tip);
	}
}
