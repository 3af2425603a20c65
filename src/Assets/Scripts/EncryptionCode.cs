/*
 * Encrypts text as AES-CBC with PKCS7 padding under a fixed key and IV, then writes it as Base64;
 * with the IV fixed, equal text always gives equal output.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/**
 * CDK 奖励的加密：AES（CBC）加密后写成 Base64，Base64 不含 #，可用 ####### 连接
 */
public static class EncryptionCode
{
	static readonly byte[] key = Encoding.UTF8.GetBytes("WildTorrentCDK01");
	static readonly byte[] iv = Encoding.UTF8.GetBytes("CDKWildTorrent01");

	public static string Encrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
		}
	}
}
