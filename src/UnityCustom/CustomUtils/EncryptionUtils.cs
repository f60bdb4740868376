/*
 * Encrypts a string with DES and returns Base64, or reverses that. The one-argument overloads use
 * the class's fixed key and IV. Text becomes bytes through UTF-16 (Encoding.Unicode), so
 * decryption needs the same encoding, key and IV to return the original string.
 */
using System.Security.Cryptography;
using System.Text;
using System;

namespace UnityCustom.CustomUtils
{
	public static class EncryptionUtils
	{
		static private byte[] s_key = { 1, 2, 3, 4, 5, 6, 7, 8 };
		static private byte[] s_iv =  { 8, 7, 6, 5, 4, 3, 2, 1 };
		
		public static string SimpleCrypt(string text, byte[] key, byte[] iv)
		{
			SymmetricAlgorithm des = DES.Create();
			ICryptoTransform encryptor = des.CreateEncryptor(key, iv);
			byte[] bytes = Encoding.Unicode.GetBytes(text);
			byte[] encrypted = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
			return Convert.ToBase64String(encrypted);
		}

		public static string SimpleCrypt(string text)
		{
			return SimpleCrypt(text, s_key, s_iv);
		}
		
		public static string SimpleDecrypt(string text, byte[] key, byte[] iv)
		{
			SymmetricAlgorithm des = DES.Create();
			ICryptoTransform decryptor = des.CreateDecryptor(key, iv);
			// Input that is not valid Base64 throws a FormatException here.
			byte[] bytes = Convert.FromBase64String(text);
			byte[] decrypted = decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
			return Encoding.Unicode.GetString(decrypted);
		}
		
		public static string SimpleDecrypt(string text)
		{
			return SimpleDecrypt(text, s_key, s_iv);
		}
	}
}
