// Bmob 云服务及其 Unity SDK 的简易替身，并非 Bmob 本身：账号与用户数据只存在内存里，由宿主开通账号
using System;
using System.Collections.Generic;
using UnityEngine;
using cn.bmob.exception;
using cn.bmob.io;

namespace cn.bmob.http { }
namespace cn.bmob.json { }
namespace cn.bmob.response { }
namespace cn.bmob.errcode { }
namespace cn.bmob.config { }

namespace cn.bmob.exception
{
	public class BmobException : Exception
	{
		public BmobException(string message) : base(message)
		{
		}
	}
}

namespace cn.bmob.io
{
	public delegate void BmobCallback<T>(T resp, BmobException exception);

	public class BmobUser
	{
		public string objectId;
		public string sessionToken;
	}

	public class BmobQuery
	{
		Dictionary<string, object> where = new Dictionary<string, object>();

		public void WhereEqualTo(string key, object value)
		{
			where[key] = value;
		}
	}
}

namespace cn.bmob.api
{
	public class BmobUnity : MonoBehaviour
	{
		class Account
		{
			public string password;
			public string objectId = Guid.NewGuid().ToString("N").Substring(0, 10);
			public string sessionToken;
			public string data = "{}";//用户字段的 JSON
		}

		static Dictionary<string, Account> accounts = new Dictionary<string, Account>();

		/**
		 * 开通（或重开）账号，如同服务的主人在后台所做
		 */
		public static void OpenAccount(string username, string password)
		{
			accounts[username] = new Account { password = password };
		}

		/// <summary>
		/// The callback runs before Login returns, unlike the Bmob SDK, whose login is a network
		/// request that answers later.
		/// </summary>
		public void Login<T>(string username, string password, BmobCallback<T> callback) where T : BmobUser, new()
		{
			Account account;
			if (!accounts.TryGetValue(username, out account) || account.password != password)
			{
				callback(null, new BmobException("username or password incorrect."));
				return;
			}
			account.sessionToken = Guid.NewGuid().ToString("N");
			T user = new T();
			user.objectId = account.objectId;
			user.sessionToken = account.sessionToken;
			callback(user, null);
		}

		public void UpdateUser(string objectId, BmobUser user, string sessionToken, BmobCallback<BmobUser> callback)
		{
			foreach (KeyValuePair<string, Account> pair in accounts)
			{
				Account account = pair.Value;
				if (account.objectId == objectId && account.sessionToken != null && account.sessionToken == sessionToken)
				{
					account.data = JsonUtility.ToJson(user);
					Debug.Log("Bmob " + pair.Key + " 已保存: " + account.data);
					callback(user, null);
					return;
				}
			}
			callback(null, new BmobException("invalid session token."));
		}
	}
}
