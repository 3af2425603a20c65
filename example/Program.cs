/*
 * Stands in for the Unity host. BuildScene builds the panel, the Bmob and tip objects and the open
 * CDK account before it adds CCDK, so any Awake and the reflected Start find them in place. Main
 * then turns each standard-input line into a field edit, a field read, a button click or a CCDK
 * method call.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using cn.bmob.api;

/**
 * 代替 Unity 宿主：搭好 CCDK 要找的场景，启动它，再从标准输入读运营的输入与点击
 */
public static class Program
{
	//CCDK.cs 的 Start 中写定的 XML 路径；在这台机器上是工作目录下的相对路径，"D:" 只是个文件夹名
	public const string XmlPath = "D:/UnityProject/WildTorrent/Assets/WebPlayerTemplates/XML/CCDK.xml";
	static readonly string[] fields = { "qqAccount", "qqNickname", "gameNickname", "gameID", "rmb", "rmbRate", "goldVip", "gemVip", "ShowCDK", "Log" };
	static readonly string[] buttons = { "SureCDK", "AddCDK", "QueryID" };

	/**
	 * 搭场景、开通CDK账号、建XML目录，再加上 CCDK 并像 Unity 一样调用它的 Start
	 */
	public static CCDK BuildScene()
	{
		GameObject panel = new GameObject("CCDK");
		foreach (string name in fields)
			AddChild(panel, name).AddComponent<InputField>();
		foreach (string name in buttons)
			AddChild(panel, name).AddComponent<Button>();

		GameObject bu = new GameObject("GameObjectBU");
		AddChild(bu, "GameObjectCDK").AddComponent<BmobUnity>();
		new GameObject("HelloBmob").AddComponent<HelloBmob>();

		BmobUnity.OpenAccount("BMOBACCOUNTCDK", "YOUR_CDK_ACCOUNT_PASSWORD");
		Directory.CreateDirectory(Path.GetDirectoryName(XmlPath));
		//XmlDocument.Load 把 "D:/..." 当作 Windows 盘符，在此读的是工作目录下名为 "D:\...\CCDK.xml" 的文件：让它指向同一个XML
		string windowsPath = XmlPath.Replace('/', '\\');
		// Delete does nothing when the file is missing and clears an old link, so
		// CreateSymbolicLink does not fail when the scene is rebuilt.
		File.Delete(windowsPath);
		File.CreateSymbolicLink(windowsPath, Path.GetFullPath(XmlPath));

		CCDK ccdk = panel.AddComponent<CCDK>();
		typeof(CCDK).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ccdk, null);
		return ccdk;
	}

	static GameObject AddChild(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	/**
	 * 每行一个操作：name=value 填输入框，按钮名点击，输入框名打印其内容，CCDK 无参公有方法名调用它
	 */
	public static void Main()
	{
		CCDK ccdk = BuildScene();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
				continue;
			// Only an equal sign after the first character splits the name from the value; "=x" is
			// looked up whole and ends as unknown input.
			int equal = line.IndexOf('=');
			Transform child = ccdk.transform.Find(equal > 0 ? line.Substring(0, equal) : line);
			InputField field = child == null ? null : child.GetComponent<InputField>();
			Button button = child == null ? null : child.GetComponent<Button>();
			// The lookup uses the whole line, so "x=y" never matches a method; the DeclaringType
			// test below turns away inherited names such as GetType, which is declared on object.
			MethodInfo method = typeof(CCDK).GetMethod(line, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
			try
			{
				// A button name followed by "=value" still clicks, since only a field takes the
				// value; a field name alone prints its text.
				if (field != null && equal > 0)
					field.text = line.Substring(equal + 1);
				else if (button != null)
					button.onClick.Invoke();
				else if (field != null)
					Console.WriteLine(line + ": " + field.text);
				else if (method != null && method.DeclaringType == typeof(CCDK))
					method.Invoke(ccdk, null);
				else
					Console.WriteLine("未知的输入: " + line);
			}
			catch (Exception e)
			{
				//像 Unity 一样记下异常，面板继续运行
				Console.WriteLine((e.InnerException ?? e).ToString());
			}
		}
	}
}
