// Stand-in for UnityEngine.SystemInfo (the engine's view of the device): a stable device id made
// from this machine, its model and operating system; render textures are supported.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static partial class SystemInfo
	{
		private static string s_deviceUniqueIdentifier;

		/// <summary>40 hex digits, the same on every run on this machine for this user.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_deviceUniqueIdentifier == null)
				{
					using (SHA1 sha = SHA1.Create())
					{
						byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
						StringBuilder text = new StringBuilder(40);
						foreach (byte b in hash)
							text.Append(b.ToString("x2"));
						s_deviceUniqueIdentifier = text.ToString();
					}
				}
				return s_deviceUniqueIdentifier;
			}
		}

		public static string deviceModel { get { return "PC"; } }

		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }

		public static bool supportsRenderTextures { get { return true; } }
	}
}
