/*
 * Builds redemption codes from a form, keeps each payment as an XML record and uploads every code
 * as encrypted JSON to a Bmob user record. Create reads the form and calls QueryObjectID to load
 * this player's earlier records into the shared records field. It then calls AddYB, which computes
 * the totals, the VIP level and a count, and it builds the code and its reward string. After that,
 * CreateXML appends the record and CreateList re-reads the whole file and passes every entry to
 * CreateCDK, which encrypts the entries and hands them to UpdateServer. CreateALLCDK sends a fixed
 * list down the same CreateCDK path instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using cn.bmob.io;
using System.IO;
using System.Xml;
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.json;
using cn.bmob.response;
using cn.bmob.api;
using cn.bmob.errcode;
using cn.bmob.config;
public class CCDK : MonoBehaviour {

	/* xml处理 */
	private string filePath;
	private int id;//玩家ID
	private int jobID;//玩家职业ID
	private string jobMode;//玩家职业
	private float initForce;//玩家初始动能
	/// <summary>
	/// Filled by Create from QueryObjectID before AddYB sums it. It is null when the XML file does
	/// not exist yet.
	/// </summary>
	private List<Person> records;//该玩家之前的充值记录
	/// <summary>
	/// Used only in Start to prefill the form.
	/// </summary>
	Person sample = new Person();
	/// <summary>
	/// The record being built, replaced by each Create call. CreateXML writes this field, so it
	/// depends on Create having filled it.
	/// </summary>
	Person person = new Person();
	/**
	 * 创建CDK
	 */ 
	public void CreateALLCDK()
	{
		// Each inner list is read by CreateCDK by index: code, player ObjectID (may be empty),
		// items as "id-amount" joined by '+', count "-1", end time.
		List<List<string>> cdklist  = new List<List<string>>();
		cdklist.Add(new List<string>() { "757787713esvip", "757787713e", "6001362-50", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "2018090401", string.Empty, "6001339-5+6001254-10+6001255-10+6001256-10+6001257-10", "-1", "2018-09-08" });
		cdklist.Add(new List<string>() { "be9f937cd9gift", "be9f937cd9", "6001339-15+6001402-5", "-1", "2018-09-08" });
		cdklist.Add(new List<string>() { "b6cbc5139asvip", "b6cbc5139a", "6001339-1135", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "a830126b6bsvip", "a830126b6b", "6001339-46", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "6bb32daa04svip", "6bb32daa04", "6001339-14", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "44928ca520svip", "44928ca520", "6001339-58", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "3539441dcfsvip", "3539441dcf", "6001351-1", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "2d964721aesvip", "2d964721ae", "6001351-1+6001350-1", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "d7c08d752esvip", "d7c08d752e", "6001351-1+6001350-1", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "4e93ac3d49svip", "4e93ac3d49", "6001351-1+6001350-1", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "00e05301b2svip", "00e05301b2", "6001351-1+6001350-1", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "2c8a767e6dsvip", "2c8a767e6d", "6001351-1+6001350-1", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "f2c0c01ed6svip", "f2c0c01ed6", "6001351-1+6001350-1", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "2d16e067d8svip", "2d16e067d8", "6001351-1+6001350-1", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "219f1a8acdsvip", "219f1a8acd", "6001351-1+6001350-1", "-1", "2018-11-04" });
		cdklist.Add(new List<string>() { "f403c4a55evip2", "f403c4a55e", "6001254-2340+6001255-2340+6001256-2340+6001257-2340", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "44928ca520vips", "44928ca520", "6001254-6872+6001255-6872+6001256-6872+6001257-6872", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "ed11e7281dvips", "ed11e7281d", "6001254-4547+6001255-4547+6001256-4547+6001257-4547", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "ed11e7281dvips", "ed11e7281d", "6001254-7114+6001255-7114+6001256-7114+6001257-7114", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "526f1a27davip1", "526f1a27da", "6001234-1+6001339-31+6001362-10+6001287-50+6001286-16", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "42a57bfee1vip1", "42a57bfee1", "6001234-1+6001339-21+6001362-10+6001287-50+6001286-16", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "b6cbc5139avip4", "b6cbc5139a", "6001350-1+6001351-1+6001339-55+6001362-300+6001294-2+6001297-1+6001234-1+6001235-1+6001236-1+6001237-1+6001287-50+6001286-91+6001262-161+6001254-10+6001255-10+6001256-10+6001257-10", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "b6cbc5139avip5", "b6cbc5139a", "6001299-4+6001294-4+6001297-2+6001234-1+6001235-1+6001236-1+6001237-1+6001238-1+6001287-50+6001286-130+6001262-191+6001263-161+6001254-30+6001255-30+6001256-30+6001257-30", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "b6cbc5139avip6", "b6cbc5139a", "6001339-541+6001362-1200+6001294-10+6001299-20+6001297-5+6001234-1+6001235-1+6001236-1+6001237-1+6001238-1+6001287-50+6001286-179+6001262-230+6001263-191+6001254-100+6001255-100+6001256-100+6001257-100", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "b6cbc5139avip7", "b6cbc5139a", "6001294-20+6001297-10+6001240-1+6001241-1+6001242-1+6001237-1+6001238-1+6001287-50+6001286-241+6001262-279+6001263-230+6001254-150+6001255-150+6001256-150+6001257-150", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "b6cbc5139avip8", "b6cbc5139a", "6001294-30+6001297-15+6001234-1+6001235-1+6001236-1+6001237-1+6001238-1+6001287-50+6001286-319+6001262-341+6001263-279+6001254-210+6001255-210+6001256-210+6001257-210+6001389-1+6001388-1+6001390-1+6001391-1", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "b6cbc5139avip9", "b6cbc5139a", "6001350-3+6001351-3+6001339-568+6001362-2400+6001294-46+6001297-23+6001299-15+6001234-1+6001235-1+6001236-1+6001237-1+6001238-1+6001287-50+6001286-416+6001262-419+6001263-341+6001254-280+6001255-280+6001256-280+6001257-280", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "b6cbc5139avip10", "b6cbc5139a", "6001294-60+6001297-30+6001299-20+6001234-1+6001235-1+6001236-1+6001237-1+6001238-1+6001287-50+6001286-539+6001262-516+6001263-419+6001254-360+6001255-360+6001256-360+6001257-360", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "b6cbc5139avip11", "b6cbc5139a", "6001294-78+6001297-39+6001299-25+6001243-1+6001235-1+6001236-1+6001237-1+6001238-1+6001287-50+6001286-668+6001262-639+6001263-516+6001254-450+6001255-450+6001256-450+6001257-450", "-1", "2018-12-08" });
		cdklist.Add(new List<string>() { "dc26534489vip6", "dc26534489", "6001351-1+6001362-180+6001294-10+6001299-5+6001297-5+6001240-1+6001235-1+6001236-1+6001237-1+6001238-1+6001287-50+6001286-179+6001262-230+6001263-191+6001254-100+6001255-100+6001256-100+6001257-100+6001389-1", "-1", "2018-12-08" });
		// UpdateServer sets the account's reward field to this list alone, so whichever of
		// CreateALLCDK and CreateList uploads last decides the stored set.
		CreateCDK(cdklist);
	}
	// Use this for initialization
	void Start () 
	{
		sample.QQAccount = "10000001";
		sample.QQName = "示例昵称";
		sample.GameName = "示例角色";
		sample.ObjectID = "000000";
		sample.rmb = 0;

		transform.Find("qqAccount").GetComponentInChildren<InputField>().text = sample.QQAccount;
		transform.Find("qqNickname").GetComponentInChildren<InputField>().text = sample.QQName;
		transform.Find("gameNickname").GetComponentInChildren<InputField>().text = sample.GameName;
		transform.Find("gameID").GetComponentInChildren<InputField>().text = sample.ObjectID;
		transform.Find("rmb").GetComponentInChildren<InputField>().text = "0";
		// QueryID passes an empty string, so QueryObjectID falls back to the gameID field.
		transform.Find("SureCDK").GetComponent<Button>().onClick.AddListener(ReadXML);
		transform.Find("AddCDK").GetComponent<Button>().onClick.AddListener(Create);
		transform.Find("QueryID").GetComponent<Button>().onClick.AddListener(() => { QueryObjectID(string.Empty); });

		// Absolute path that every XML read and write uses.
		filePath = "D:/UnityProject/WildTorrent/Assets/WebPlayerTemplates/XML/CCDK.xml";
	}

	public void Create()
	{
		InputField textqqAccount = transform.Find("qqAccount").GetComponentInChildren<InputField>();
		InputField textqqNickname = transform.Find("qqNickname").GetComponentInChildren<InputField>();
		InputField textgameNickname = transform.Find("gameNickname").GetComponentInChildren<InputField>();
		InputField textgameID = transform.Find("gameID").GetComponentInChildren<InputField>();
		InputField textrmb = transform.Find("rmb").GetComponentInChildren<InputField>();
		InputField textgoldVip = transform.Find("goldVip").GetComponentInChildren<InputField>();
		InputField textgemVip = transform.Find("gemVip").GetComponentInChildren<InputField>();
		InputField textShowCDK = transform.Find("ShowCDK").GetComponentInChildren<InputField>();
		InputField textLog = transform.Find("Log").GetComponentInChildren<InputField>();

		person = new Person();
		person.QQAccount = textqqAccount.text.Trim();
		person.QQName = textqqNickname.text.Trim();
		person.GameName = textgameNickname.text.Trim();
		person.ObjectID = textgameID.text.Trim();
		// int.Parse throws on an empty or non-numeric amount, which stops Create before anything
		// is saved.
		person.rmb = int.Parse(textrmb.text) * person.rate;
		// TryParse leaves 0 on blank or invalid text, so empty card fields mean no cards.
		int.TryParse(textgoldVip.text, out person.GoldCard);
		int.TryParse(textgemVip.text, out person.GemCard);
		person.content = string.IsNullOrEmpty(textLog.text) ? "无" : textLog.text;
		// Loads this player's history. A null result (no file yet) skips the block below, so
		// oldvip stays 0.
		records = QueryObjectID(person.ObjectID);
		string reward = string.Empty;
		int rewardID = 6001482;
		int oldvip = 0;

		if (records != null && records.Count > 0)
		{
			// Takes the record with the highest RMBCount. The new record continues from it: oldvip
			// is that level + 1, so level rewards start above the one already given. Example:
			// latest vip 2 and RMBCount 3 give oldvip 3 and RMBCount 4.
			var latest = records.OrderByDescending(t => t.RMBCount).ToList()[0];
			oldvip = ++latest.vip;
			person.RMBCount =++ latest.RMBCount; 

		}
		int.TryParse(transform.Find("rmbRate").GetComponentInChildren<InputField>().text, out person.rate);
		// A blank, invalid or zero rate becomes 1, so the products below are not zeroed by it.
		if (person.rate == 0) person.rate = 1;

		// Example: rmb 50 at rate 1 adds 5000 to the VIP score.
		person.vipscore = person.rmb * 100 * person.rate;
		// Keeps the amount before AddYB subtracts card costs from person.rmb.
		int paid = person.rmb;//扣除金卡、钻卡前的充值
		// Must run after records is set. It returns the amount for item 6001339 and writes
		// person.vip.
		int count = AddYB(person);
		bool isreward = false;
		// Adds one item per level from oldvip to the new level inclusive, with ID 6001482 + level
		// and amount 1. Example: oldvip 2 and vip 3 give "6001484-1+6001485-1". With no history,
		// level 0 is included. If the new level is below oldvip, nothing is added and isreward
		// stays false.
		for (int i = oldvip; i <= person.vip; i++)
		{
			isreward = true;
			reward += (rewardID + i) + "-1";
			if (i < person.vip)
				reward += "+";
		}


		// Payment items are added only when something was paid and card costs did not push rmb
		// below zero. The 6001362 amount uses the post-deduction rmb times rate, plus 10 when
		// RMBCount is below 1. Example: 100 paid, one gold card, rate 1, first record: rmb becomes
		// 70, giving "6001362-80".
		if (paid > 0 && person.rmb >= 0)
		{
			// A separator is needed only when level items precede this one.
			if(isreward && reward[reward.Length-1]!='+')
				reward += "+";
			reward += "6001362-" + (((person.RMBCount < 1 ? 10 : 0) + person.rmb * person.rate) + "+6001339-" + count);

		}
		if (person.GoldCard > 0 && person.rmb >= 0)
		{
			// Prefixing '+' only when reward is non-empty keeps the items joined by single '+'
			// with none at the start.
			if (reward.Length > 0 && reward[reward.Length - 1] != '+')
				reward += "+";
			reward += ("6001350-" + person.GoldCard);
		}
		if (person.GemCard > 0 && person.rmb >= 0)
		{
			if (reward.Length > 0 && reward[reward.Length - 1] != '+')
				reward += "+";
			reward += ("6001351-" + person.GemCard);
		}
		person.reward = reward;

		// The code is ObjectID, RMBCount, "VIP", level and post-deduction rmb, upper-cased.
		// Example: "ab12", 4, 3, 70 gives "AB124VIP370". Identical inputs produce the same code.
		string cdkstr = (person.ObjectID + person.RMBCount + "VIP" + person.vip + person.rmb).ToUpperInvariant();

		textShowCDK.text = cdkstr;


		person.cdk = textShowCDK.text;

		// CreateList parses this text back with Convert.ToDateTime to compute the expiry.
		person.time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

		// Order matters: CreateXML appends the new record, then CreateList reads the whole file,
		// including that record, and uploads every code.
		CreateXML();
		CreateList();
		HelloBmob.manager.ShowRollTip("增加成功");
	}

	//生成XML
	void AddNode(Person person, XmlDocument xmlDoc, XmlElement elmNew)
	{
		//账号
		XmlElement eleQQAccount = xmlDoc.CreateElement("QQAccount");
		eleQQAccount.InnerText = person.QQAccount;
		//qq昵称
		XmlElement eleQQName = xmlDoc.CreateElement("QQName");
		eleQQName.InnerText = person.QQName;
		//玩家ID
		XmlElement eleObjectID = xmlDoc.CreateElement("ObjectID");
		eleObjectID.InnerText = person.ObjectID;
		//角色名字
		XmlElement eleGameName = xmlDoc.CreateElement("GameName");
		eleGameName.InnerText = person.GameName;
		//人民币
		XmlElement eleRMB = xmlDoc.CreateElement("RMB");
		eleRMB.InnerText = person.rmb.ToString();
		//充值次数
		XmlElement eleRMBCount = xmlDoc.CreateElement("RMBCount");
		eleRMBCount.InnerText = person.RMBCount.ToString();
		//VIP等级
		XmlElement eleVIP = xmlDoc.CreateElement("VIP");
		eleVIP.InnerText = person.vip.ToString();
		//vip分数
		XmlElement eleVipscore = xmlDoc.CreateElement("VIPScore");
		eleVipscore.InnerText = person.vipscore.ToString();
		//金卡次数
		XmlElement eleGoldCard= xmlDoc.CreateElement("GoldCard");
		eleGoldCard.InnerText = person.GoldCard.ToString();
		//钻卡次数
		XmlElement eleGemCard = xmlDoc.CreateElement("GemCard");
		eleGemCard.InnerText = person.GemCard.ToString();
		//备注
		XmlElement eleContent = xmlDoc.CreateElement("Content");
		eleContent.InnerText = person.content;
		//CDK
		XmlElement eleCDK = xmlDoc.CreateElement("CDK");
		eleCDK.InnerText = person.cdk;
		//CDK奖励内容
		XmlElement eleReward = xmlDoc.CreateElement("Reward");
		eleReward.InnerText = person.reward;
		//RMB倍率
		XmlElement eleRate = xmlDoc.CreateElement("Rate");
		eleRate.InnerText = person.rate.ToString();
		//日期
		XmlElement eleTime = xmlDoc.CreateElement("Time");
		eleTime.InnerText = person.time;
		//添加节点
		elmNew.AppendChild(eleQQAccount);
		elmNew.AppendChild(eleQQName);
		elmNew.AppendChild(eleObjectID);
		elmNew.AppendChild(eleGameName);
		elmNew.AppendChild(eleRMB);
		elmNew.AppendChild(eleRMBCount);
		elmNew.AppendChild(eleVIP);
		elmNew.AppendChild(eleVipscore);
		elmNew.AppendChild(eleGoldCard);
		elmNew.AppendChild(eleGemCard);
		elmNew.AppendChild(eleContent);
		elmNew.AppendChild(eleCDK);
		elmNew.AppendChild(eleReward);
		elmNew.AppendChild(eleRate);
		elmNew.AppendChild(eleTime);
	}

	public void CreateXML()
	{
		// The first record creates the file with its root. Index is "0" because the root has no
		// children yet.
		if (!File.Exists(filePath))
		{
			XmlDocument xmlDoc = new XmlDocument();
			XmlElement root_CharacterTmp = xmlDoc.CreateElement("root_CharacterTmp");
			XmlElement CharacterTmp = xmlDoc.CreateElement("CharacterTmp");
			CharacterTmp.SetAttribute("Index", root_CharacterTmp.ChildNodes.Count.ToString());
			CharacterTmp.SetAttribute("ObjectID", person.ObjectID);
			AddNode(person, xmlDoc, CharacterTmp);
			root_CharacterTmp.AppendChild(CharacterTmp);
			xmlDoc.AppendChild(root_CharacterTmp);
			xmlDoc.Save(filePath);
		}
		else
		{
			// Otherwise the record is appended to the existing root.
			AddXml(person);
		}
	}

	public void ReadXML()
	{
		if (File.Exists(filePath))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(filePath);
			// SelectSingleNode returns null when the root element is missing, so ChildNodes would
			// then throw.
			XmlNodeList elmList = xmlDoc.SelectSingleNode("root_CharacterTmp").ChildNodes;
			string reward = string.Empty;
			foreach (XmlElement elm in elmList)
			{
				//遍历CharacterTmp下所有元素
				foreach (XmlElement elm2 in elm.ChildNodes)
				{
					// Only children named "Json" count. Each is encrypted and followed by
					// "#######".
					if (elm2.Name =="Json")
					{
						reward += EncryptionCode.Encrypt(elm2.InnerText)+ "#######";
					}
				}
			}
		}
	}
	/// <summary>
	/// Rebuilds the full code list from every stored record and uploads it, not just the newest
	/// record.
	/// </summary>
	private void CreateList()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(filePath);
		XmlNodeList elmList = xmlDoc.SelectSingleNode("root_CharacterTmp").ChildNodes;
		List<Person> person_list = new List<Person>();
		foreach (XmlElement elm in elmList)
		{
			Person person = new Person();

			//遍历CharacterTmp下所有元素
			foreach (XmlElement elm2 in elm.ChildNodes)
			{
				// Unknown element names are ignored. The int.Parse cases throw on non-numeric
				// text, which stops the whole upload.
				switch (elm2.Name)
				{
					case "QQAccount":
						person.QQAccount = elm2.InnerText;
						break;
					case "QQName":
						person.QQName = elm2.InnerText;
						break;
					case "GameName":
						person.GameName = elm2.InnerText;
						break;
					case "ObjectID":
						person.ObjectID = elm2.InnerText;
						break;
					case "RMB":
						person.rmb = int.Parse(elm2.InnerText);
						break;
					case "CDK":
						person.cdk = elm2.InnerText;
						break;
					case "GoldCard":
						int.TryParse(elm2.InnerText, out person.GoldCard);
						break;
					case "GemCard":
						int.TryParse(elm2.InnerText, out person.GemCard);
						break;
					case "Time":
						person.time = elm2.InnerText;
						break;
					case "log":
						person.log = elm2.InnerText;
						break;
					case "Content":
						person.content = elm2.InnerText;
						break;
					case "RMBCount":
						person.RMBCount = int.Parse(elm2.InnerText);
						break;
					case "VIPScore":
						person.vipscore = int.Parse(elm2.InnerText);
						break;
					case "Reward":
						person.reward = elm2.InnerText;
						break;
					case "VIP":
						person.vip = int.Parse(elm2.InnerText);
						break;
					case "Rate":
						person.rate = int.Parse(elm2.InnerText);
						break;
				}
			}
			person_list.Add(person);
		}
		List<List<string>> cdklist = new List<List<string>>();
		for (int i = 0; i < person_list.Count; i++)
		{
			var person = person_list[i];
			// Fields follow CreateCDK's index order. The end time is the stored time plus 10
			// minutes; for example, 10:00:00 becomes 10:10:00.
			List<string> items = new List<string>() { person.cdk, person.ObjectID, person.reward, "-1",Convert.ToDateTime(person.time).AddMinutes(10).ToString("yyyy-MM-dd HH:mm:ss")};
			cdklist.Add(items);
		}
		CreateCDK(cdklist);
	}

	void AddXml(Person person)
	{
		if (File.Exists(filePath))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(filePath);
			XmlNode xmlNode = xmlDoc.SelectSingleNode("root_CharacterTmp");
			XmlElement CharacterTmp = xmlDoc.CreateElement("CharacterTmp");
			// Index is the root's current child count, so records appended in order are numbered
			// 0, 1, 2 and so on.
			CharacterTmp.SetAttribute("Index", xmlNode.ChildNodes.Count.ToString());
			CharacterTmp.SetAttribute("ObjectID", person.ObjectID);
			CharacterTmp.SetAttribute("ObjectID", person.ObjectID);
			AddNode(person, xmlDoc, CharacterTmp);
			xmlNode.AppendChild(CharacterTmp);
			xmlDoc.AppendChild(xmlNode);
			xmlDoc.Save(filePath);
		}
	}


	/**
	* 终端令0返回工作
	*/
	public void UpDateXml()
	{
		if (File.Exists(filePath))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(filePath);
			XmlNodeList elmList = xmlDoc.SelectSingleNode("root_CharacterTmp").ChildNodes;
			foreach (XmlElement elm in elmList)
			{
				// Matches only records whose Index is "0", which CreateXML gives the record that
				// created the file. Renaming it to "1000" means a second run finds nothing. Any
				// JobID child under that record is set to "2".
				if (elm.GetAttribute("Index") == "0")
				{
					elm.SetAttribute("Index", "1000");//记录停工
					foreach (XmlElement elms in elm.ChildNodes)
					{
						if (elms.Name == "JobID")
							elms.InnerText = "2";
					}
				}
			}
			xmlDoc.Save(filePath);
			Debug.Log("UpDateXML OK!");
		}
	}

	public List<Person> QueryObjectID(string objectid)
	{
		// An empty argument falls back to the gameID input.
		if (string.IsNullOrEmpty(objectid))
			objectid = transform.Find("gameID").GetComponentInChildren<InputField>().text;
		if (File.Exists(filePath))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(filePath);
			XmlNodeList elmList = xmlDoc.SelectSingleNode("root_CharacterTmp").ChildNodes;
			List<Person> person_list = new List<Person>();
			foreach (XmlElement elm in elmList)
			{
				// Matches on the ObjectID attribute, not the ObjectID child element.
				if (elm.GetAttribute("ObjectID") == objectid)
				{
					Person person = new Person();

					//遍历CharacterTmp下所有元素
					foreach (XmlElement elm2 in elm.ChildNodes)
					{
						switch (elm2.Name)
						{
							case "QQAccount":
								person.QQAccount = elm2.InnerText;
								break;
							case "QQName":
								person.QQName = elm2.InnerText;
								break;
							case "GameName":
								person.GameName = elm2.InnerText;
								break;
							case "ObjectID":
								person.ObjectID = elm2.InnerText;
								break;
							case "RMB":
								person.rmb = int.Parse(elm2.InnerText);
								break;
							case "CDK":
								person.cdk = elm2.InnerText;
								break;
							case "GoldCard":
								int.TryParse(elm2.InnerText, out person.GoldCard);
								break;
							case "GemCard":
								int.TryParse(elm2.InnerText, out person.GemCard);
								break;
							case "Time":
								person.time = elm2.InnerText;
								break;
							case "log":
								person.log = elm2.InnerText;
								break;
							case "Content":
								person.content = elm2.InnerText;
								break;
							case "RMBCount":
								person.RMBCount = int.Parse(elm2.InnerText);
								break;
							case "VIPScore":
								person.vipscore = int.Parse(elm2.InnerText);
								break;
							case "Reward":
								person.reward = elm2.InnerText;
								break;
							case "VIP":
								person.vip = int.Parse(elm2.InnerText);
								break;
							case "Rate":
								person.rate = int.Parse(elm2.InnerText);
								break;
						}

					}
					person_list.Add(person);
				}
			}
			HelloBmob.manager.ShowRollTip("找到" + person_list.Count + "条记录");
			// The list may be empty. Null is returned only when the file is missing, and both
			// cases show a tip.
			return person_list;
		}
		 
		HelloBmob.manager.ShowRollTip("没有该ID的数据");
		return null;
	}

	int AddYB(Person person)
	{
		// The total is the current amount, taken before card deduction, plus the stored rmb of
		// earlier records.
		int rmb = person.rmb;
		if (records != null)
			rmb += records.Sum(t => t.rmb);

		// Tier by total. A total of zero or less keeps 1.1. Above 3000, (rmb-3000)/1000 is integer
		// division, so 3999 gives 2.07 and 4500 gives 2.14.
		float rate = 1.1f;
		if (rmb > 0 && rmb < 100)
			rate = 1.1f;
		else if (rmb >= 100 && rmb < 200)
			rate = 1.2f;
		else if (rmb >= 200 && rmb < 500)
			rate = 1.3f;
		else if (rmb >= 500 && rmb < 1000)
			rate = 1.5f;
		else if (rmb >= 1000 && rmb < 1500)
			rate = 1.7f;
		else if (rmb >= 1500 && rmb < 2000)
			rate = 1.8f;
		else if (rmb >= 2000 && rmb < 2500)
			rate = 1.9f;
		else if (rmb >= 2500 && rmb < 3000)
			rate = 2.0f;
		else if (rmb >= 3000)
			rate = 2.07f+ (rmb-3000)/1000*0.07f;
		// Deducting after the total means the tier and count use the full amount. Each gold card
		// costs 30 and each gem card costs 60.
		if (person.GoldCard > 0)
			person.rmb -= person.GoldCard * 30;
		if (person.GemCard > 0)
			person.rmb -= person.GemCard * 60;
		// Equals total × rate ÷ 2, truncated, plus 1. Example: 150 at 1.2 gives 90 + 1 = 91.
		int count = (int)(rmb * 5000 * rate / 10000.0f) + 1;
		int vipscore = person.vipscore;
		if (records != null)
			vipscore += records.Sum(t => t.vipscore);
		// The level comes from the VIP score summed over this record and all earlier ones.
		CalculationVIP(vipscore, ref person.vip);
		return count;
	}

	/**
	 * 计算VIP等级
	 */
	void CalculationVIP(int vipscore,ref int vip)
	{

			// Scores below 100 or at least 50,000,000 give level 0. Example: 12,000 falls in the
			// 10000–20000 band and gives level 4.
			if (vipscore >= 100 && vipscore < 3000)
				vip = 1;
			else if (vipscore >= 3000 && vipscore < 5000)
				vip = 2;
			else if (vipscore >= 5000 && vipscore < 10000)
				vip = 3;
			else if (vipscore >= 10000 && vipscore < 20000)
				vip = 4;
			else if (vipscore >= 20000 && vipscore < 50000)
				vip = 5;
			else if (vipscore >= 50000 && vipscore < 100000)
				vip = 6;
			else if (vipscore >= 100000 && vipscore < 150000)
				vip = 7;
			else if (vipscore >= 150000 && vipscore < 230000)
				vip = 8;
			else if (vipscore >= 230000 && vipscore < 300000)
				vip = 9;
			else if (vipscore >= 300000 && vipscore < 390000)
				vip = 10;
			else if (vipscore >= 390000 && vipscore < 500000)
				vip = 11;
			else if (vipscore >= 500000 && vipscore < 1000000)
				vip = 12;
			else if (vipscore >= 1000000 && vipscore < 50000000)
				vip = 13;
			else
				vip = 0;
	}

	void UpdateCDK()
	{
		// UpdateUser needs the objectId and sessionToken returned by login, so the update runs
		// inside the login callback.
		BmobUnity bu = GameObject.Find("GameObjectBU").transform.Find("GameObjectCDK").GetComponent<BmobUnity>();

		bu.Login<MyBmobUser>("BMOBACCOUNTCDK", "YOUR_CDK_ACCOUNT_PASSWORD", (resp, exception) =>
		{
			if (exception != null)
			{
				HelloBmob.manager.ShowTip("查询失败, 失败原因为： " + exception.Message, false);
			}
			else
			{
				// Sets the notice field to "A" and saves it on the logged-in account.
				resp.notice = "A";

				bu.UpdateUser(resp.objectId, resp, resp.sessionToken, (updateResp, updateException) =>
				{
					if (updateException != null)
						HelloBmob.manager.ShowTip("保存失败, 失败原因为： " + updateException.Message, false);
					else
						HelloBmob.manager.ShowTip("保存完毕", true);
				});
			}
		});
	}

	/**
	 * 创建CDK
	 */
	public void CreateCDK(List<List<string>> cdklist)
	{
		// Each inner list needs at least five items. An empty list returns without uploading.
		Debug.Log(cdklist.Count);
		if (cdklist.Count < 1)
			return;
		string json = string.Empty;
		string text = string.Empty;
		for (var i = 0; i < cdklist.Count; i++)
		{
			Reward rewardEnity = new Reward();
			rewardEnity.rewardid = cdklist[i][0];
			rewardEnity.objectid = cdklist[i][1];
			rewardEnity.itemid = cdklist[i][2];
			rewardEnity.rewardcount = cdklist[i][3];
			// For entries with count "-1", an objectid longer than 5 and a '-' in itemid, appends
			// the first item's amount, the objectid and "+\n". Example: "A-5+B-2" with "player1"
			// gives "5player1+\n". Entries with an empty objectid are skipped.
			if (rewardEnity.rewardcount == "-1" && rewardEnity.objectid.Length > 5 && rewardEnity.itemid.Contains("-"))
				text += rewardEnity.itemid.Split(new char[] { '-' })[1].Split(new char[] { '+' })[0] + rewardEnity.objectid + "+\n";
			rewardEnity.endtime = cdklist[i][4];
			// Each entry is serialized by JsonUtility and encrypted on its own. Entries are joined
			// by "#######" with no separator after the last one.
			json += EncryptionCode.Encrypt(JsonUtility.ToJson(rewardEnity));
			if (i + 1 < cdklist.Count)
				json += "#######";
		}
		// Places the joined string in a TextEditor and selects all of it.
		TextEditor te = new TextEditor();
		te.text = json;
		te.SelectAll();

		UpdateServer(json);
	}

	private void UpdateServer(string json = null)
	{
		BmobQuery query = new BmobQuery();
		query.WhereEqualTo("username", "BMOBACCOUNTCDK");
		BmobUnity bu = GameObject.Find("GameObjectBU").transform.Find("GameObjectCDK").GetComponent<BmobUnity>();
		// Same login-then-update pattern as UpdateCDK. Failures are reported through QuestionLog
		// with codes 3 and 4.
		bu.Login<MyBmobUser>("BMOBACCOUNTCDK", "YOUR_CDK_ACCOUNT_PASSWORD", (resp, exception) =>
		{
			if (exception != null)
			{
				HelloBmob.manager.QuestionLog(3, "连接超时请重新尝试3");
			}
			else
			{
				// Sets the account's reward field to the whole joined string, so each upload sends
				// the complete set.
				resp.reward = json;
				bu.UpdateUser(resp.objectId, resp, resp.sessionToken, (updateResp, updateException) =>
				{
					if (updateException != null)
						HelloBmob.manager.QuestionLog(4, "连接超时请重新尝试4");
					else
						HelloBmob.manager.ShowTip("生成CDK成功");
				});
			}
		});
	}
}
