/*
 * Each test builds a fresh scene in its constructor, changes panel fields with Field, presses
 * buttons with Click, and checks three outputs: the XML records through Records, the CDK list the
 * Bmob stub last saved through Uploaded, and the captured console text. The working directory must
 * change before BuildScene, since the XML path and its link are relative to it. The console is
 * redirected first so the build's own output is caught. Static stub state lasts across tests:
 * BuildScene reopens the account each time, and earlier scenes stay in GameObject's list behind
 * the newest one.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using cn.bmob.api;
using Xunit;

/**
 * 经由示例搭的场景驱动 CCDK：填输入框、点按钮，从 XML 与控制台读结果
 * 每个测试一个临时工作目录；工作目录与控制台是全进程的，所以测试都放在这一个类里，依次运行
 */
public class PanelTests : IDisposable
{
	/// <summary>
	/// Captured before the constructor moves into the temporary folder, so Dispose can step back
	/// here before it deletes that folder.
	/// </summary>
	string oldDirectory = Directory.GetCurrentDirectory();
	string directory = Path.Combine(Path.GetTempPath(), "ccdk-" + Guid.NewGuid().ToString("N"));
	TextWriter oldOut = Console.Out;
	StringWriter output = new StringWriter();
	CCDK ccdk;

	public PanelTests()
	{
		Directory.CreateDirectory(directory);
		Directory.SetCurrentDirectory(directory);
		Console.SetOut(output);
		ccdk = Program.BuildScene();
	}

	public void Dispose()
	{
		Console.SetOut(oldOut);
		Directory.SetCurrentDirectory(oldDirectory);
		Directory.Delete(directory, true);
	}

	InputField Field(string name)
	{
		// Throws NullReferenceException for a name that is not a direct child of the panel.
		return ccdk.transform.Find(name).GetComponentInChildren<InputField>();
	}

	void Click(string name)
	{
		ccdk.transform.Find(name).GetComponent<Button>().onClick.Invoke();
	}

	void AddCDK(string gameID, string rmb)
	{
		Field("gameID").text = gameID;
		Field("rmb").text = rmb;
		Click("AddCDK");
	}

	XElement[] Records()
	{
		return XDocument.Load(Program.XmlPath).Root.Elements("CharacterTmp").ToArray();
	}

	//Bmob 替身最后一次保存的CDK列表
	string[] Uploaded()
	{
		const string saved = "Bmob BMOBACCOUNTCDK 已保存: ";
		// Last throws when nothing has been saved yet; a trailing carriage return from Windows
		// line ends is JSON whitespace, so Parse still accepts the line.
		string line = output.ToString().Split('\n').Last(t => t.StartsWith(saved));
		string reward = JsonDocument.Parse(line.Substring(saved.Length)).RootElement.GetProperty("reward").GetString();
		return reward.Split("#######");
	}

	[Fact]
	public void StartPrefillsFieldsAndWiresQueryID()
	{
		Assert.Equal("10000001", Field("qqAccount").text);
		Assert.Equal("示例昵称", Field("qqNickname").text);
		Assert.Equal("示例角色", Field("gameNickname").text);
		Assert.Equal("000000", Field("gameID").text);
		Assert.Equal("0", Field("rmb").text);

		Click("QueryID");
		Assert.Contains("没有该ID的数据", output.ToString());
	}

	[Fact]
	public void AddCDKSavesRecordShowsCDKAndUploadsEncryptedList()
	{
		AddCDK("123456", "150");

		XElement record = Assert.Single(Records());
		Assert.Equal("0", record.Attribute("Index").Value);
		Assert.Equal("123456", record.Attribute("ObjectID").Value);
		// VIPScore is rmb times 100, so 150 gives 15000, which falls in level 4.
		Assert.Equal("15000", record.Element("VIPScore").Value);
		Assert.Equal("4", record.Element("VIP").Value);
		//VIP 0 到 4 的奖励，首充加 10 元宝，150 在 100 到 200 的倍率 1.2：150*5000*1.2/10000+1 = 91
		string reward = "6001482-1+6001483-1+6001484-1+6001485-1+6001486-1+6001362-160+6001339-91";
		Assert.Equal(reward, record.Element("Reward").Value);
		// The first record gets Index 0, and its CDK joins the gameID, the recharge count, "VIP",
		// the level and the amount: 123456, 0, VIP, 4, 150.
		Assert.Equal("1234560VIP4150", Field("ShowCDK").text);
		Assert.Equal("1234560VIP4150", record.Element("CDK").Value);

		Reward entry = new Reward();
		entry.rewardid = "1234560VIP4150";
		entry.objectid = "123456";
		entry.itemid = reward;
		entry.rewardcount = "-1";
		// The expiry is the record's time plus ten minutes; the list holds just this entry, and
		// the fixed IV makes the expected cipher text reproducible.
		entry.endtime = DateTime.Parse(record.Element("Time").Value).AddMinutes(10).ToString("yyyy-MM-dd HH:mm:ss");
		Assert.Equal(new[] { EncryptionCode.Encrypt(JsonUtility.ToJson(entry)) }, Uploaded());
		Assert.Contains("生成CDK成功", output.ToString());
		Assert.Contains("增加成功", output.ToString());
	}

	[Fact]
	public void QueryIDCountsTheRecordsOfOneGameID()
	{
		AddCDK("111111", "10");
		AddCDK("222222", "10");
		AddCDK("111111", "10");
		Field("gameID").text = "111111";
		// Cleared so the check sees only the query's own message, not text left by the adds.
		output.GetStringBuilder().Clear();

		Click("QueryID");
		Assert.Contains("找到2条记录", output.ToString());
	}

	[Fact]
	public void SureCDKReadsTheFile()
	{
		AddCDK("123456", "10");
		string saved = File.ReadAllText(Program.XmlPath);

		Click("SureCDK");
		Assert.Equal(saved, File.ReadAllText(Program.XmlPath));

		// An unclosed root element makes the load throw, and the stub UnityEvent lets the
		// XmlException out of the click.
		File.WriteAllText(Program.XmlPath, "<root_CharacterTmp>");
		Assert.Throws<XmlException>(() => Click("SureCDK"));
	}

	[Fact]
	public void CreateALLCDKUploadsTheBuiltInList()
	{
		ccdk.CreateALLCDK();

		string[] uploaded = Uploaded();
		//CCDK.cs 内置 31 条
		Assert.Equal(31, uploaded.Length);
		Reward first = new Reward();
		first.rewardid = "757787713esvip";
		first.objectid = "757787713e";
		first.itemid = "6001362-50";
		first.rewardcount = "-1";
		first.endtime = "2018-11-04";
		// Equal plain entries give equal cipher text, so the first built-in entry can be checked
		// by encrypting it again.
		Assert.Equal(EncryptionCode.Encrypt(JsonUtility.ToJson(first)), uploaded[0]);
	}

	[Fact]
	public void UpDateXmlSetsIndex0To1000()
	{
		AddCDK("123456", "10");
		AddCDK("654321", "10");

		ccdk.UpDateXml();
		// The first record's Index 0 becomes 1000, while the second keeps 1.
		Assert.Equal(new[] { "1000", "1" }, Records().Select(t => t.Attribute("Index").Value));
	}

	[Theory]
	[InlineData("0", "0")]
	[InlineData("1", "1")]
	[InlineData("29", "1")]
	[InlineData("30", "2")]
	[InlineData("50", "3")]
	[InlineData("100", "4")]
	[InlineData("200", "5")]
	[InlineData("500", "6")]
	[InlineData("1000", "7")]
	[InlineData("1500", "8")]
	[InlineData("2300", "9")]
	[InlineData("3000", "10")]
	[InlineData("3900", "11")]
	[InlineData("9999", "12")]
	[InlineData("10000", "13")]
	[InlineData("500000", "0")]
	public void VipLevelFollowsTheVipScore(string rmb, string vip)
	{
		//VIP分数 = rmb*100
		AddCDK("123456", rmb);
		// With only one record, index 0 is that record; for example, 30 rmb gives a score of 3000
		// and level 2, while 500000 gives 50,000,000, which maps to 0.
		Assert.Equal(vip, Records()[0].Element("VIP").Value);
	}

	[Theory]
	[InlineData("50", "28")]//1.1：27.5
	[InlineData("100", "61")]//1.2：60
	[InlineData("151", "91")]//1.2：90.6
	[InlineData("301", "196")]//1.3：195.65
	[InlineData("501", "376")]//1.5：375.75
	[InlineData("1001", "851")]//1.7：850.85
	[InlineData("1501", "1351")]//1.8：1350.9
	[InlineData("2001", "1901")]//1.9：1900.95
	[InlineData("2501", "2502")]//2.0：2501
	[InlineData("5500", "6078")]//2.07+2*0.07：6077.5
	[InlineData("100000", "443000")]//2.07+97*0.07：442999.97
	public void CountOf6001339FollowsTheRateBands(string rmb, string count)
	{
		// The count is rmb*5000*rate/10000, as in each row's note, rounded down plus one: 50 at
		// 1.1 gives 27.5, so 28.
		AddCDK("123456", rmb);
		Assert.EndsWith("+6001339-" + count, Records()[0].Element("Reward").Value);
	}

	[Fact]
	public void SecondRechargeCountsUpAndRewardsFromTheOldLevelWithoutBonus()
	{
		AddCDK("123456", "50");
		//分数 5000：VIP 3，首充 10+50
		Assert.Equal("6001482-1+6001483-1+6001484-1+6001485-1+6001362-60+6001339-28", Records()[0].Element("Reward").Value);

		AddCDK("123456", "151");
		XElement second = Records()[1];
		// RMBCount counts the earlier recharges of this ID, so the second record holds 1, and its
		// CDK carries that 1 after the ID.
		Assert.Equal("1", second.Element("RMBCount").Value);
		//分数 5000+15100：VIP 5，从旧等级 3 之后给起；合计 201 元按 1.3：130.65
		Assert.Equal("5", second.Element("VIP").Value);
		// Items from 6001482 upward follow the VIP levels, so moving from level 3 to 5 adds
		// 6001486 and 6001487; 6001362 is the plain 151, without the first-recharge 10.
		Assert.Equal("6001486-1+6001487-1+6001362-151+6001339-131", second.Element("Reward").Value);
		Assert.Equal("1234561VIP5151", second.Element("CDK").Value);

		//再充 0 元：奖励为空，列表照样上传
		AddCDK("123456", "0");
		Assert.Equal("", Records()[2].Element("Reward").Value);
		Assert.Equal(3, Uploaded().Length);

		//没有升级时，金卡也要用 + 接在元宝之后
		Field("goldVip").text = "1";
		AddCDK("123456", "30");
		Assert.Equal("6001362-0+6001339-151+6001350-1", Records()[3].Element("Reward").Value);
	}

	[Theory]
	[InlineData("20", "1", "0", null)]
	[InlineData("30", "1", "0", "6001350-1")]
	[InlineData("90", "1", "0", "6001350-1")]
	[InlineData("50", "0", "1", null)]
	[InlineData("60", "0", "1", "6001351-1")]
	[InlineData("150", "0", "1", "6001351-1")]
	public void CardsAreGivenOnlyFrom30And60RMB(string rmb, string gold, string gem, string card)
	{
		// Card fields only take effect from 30 rmb for gold and from 60 for gem, and a card that
		// is given comes last, after 6001339.
		Field("goldVip").text = gold;
		Field("gemVip").text = gem;
		AddCDK("123456", rmb);

		string reward = Records()[0].Element("Reward").Value;
		if (card == null)
			Assert.DoesNotMatch("600135[01]", reward);
		else
			Assert.Matches("\\+6001362-[0-9]+\\+6001339-[0-9]+\\+" + card + "$", reward);
	}

	[Theory]
	[InlineData("", "", "无", "1", "5000", "6001362-60")]
	[InlineData("老玩家", "2", "老玩家", "2", "10000", "6001362-110")]
	public void EmptyLogAndRateFallBack(string log, string rate, string content, string savedRate, string vipscore, string yb)
	{
		Field("Log").text = log;
		Field("rmbRate").text = rate;
		AddCDK("123456", "50");

		XElement record = Records()[0];
		Assert.Equal(content, record.Element("Content").Value);
		Assert.Equal(savedRate, record.Element("Rate").Value);
		Assert.Equal(vipscore, record.Element("VIPScore").Value);
		// An empty rate falls back to 1; a rate of 2 doubles the score to 10000 and raises the
		// amount behind 6001362 to 10 plus 100.
		Assert.Contains(yb + "+", record.Element("Reward").Value);
	}

	[Fact]
	public void WrongAccountPasswordUploadsNothing()
	{
		// Reopening replaces the account with another password, so the panel's login fails while
		// the XML record is still written.
		BmobUnity.OpenAccount("BMOBACCOUNTCDK", "another password");
		AddCDK("123456", "10");

		Assert.Single(Records());
		Assert.Contains("[问题 3] 连接超时请重新尝试3", output.ToString());
		Assert.DoesNotContain("已保存", output.ToString());
	}
}
