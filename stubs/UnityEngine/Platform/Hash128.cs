// Stand-in for UnityEngine.Hash128 (the engine's 128-bit hash): parsed from and written as 32 hex
// digits.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public partial struct Hash128 : IEquatable<Hash128>
	{
		private ulong m_high;
		private ulong m_low;

		private Hash128(ulong high, ulong low)
		{
			m_high = high;
			m_low = low;
		}

		/// <summary>Reads up to 32 hex digits (missing ones are zeros; anything else gives the zero hash).</summary>
		public static Hash128 Parse(string hashString)
		{
			string text = (hashString ?? "").Trim();
			if (text.Length > 32) text = text.Substring(0, 32);
			text = text.PadRight(32, '0');
			ulong high, low;
			if (!ulong.TryParse(text.Substring(0, 16), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out high)
				|| !ulong.TryParse(text.Substring(16), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out low))
				return new Hash128();
			return new Hash128(high, low);
		}

		public override string ToString() { return m_high.ToString("x16") + m_low.ToString("x16"); }

		public bool Equals(Hash128 other) { return m_high == other.m_high && m_low == other.m_low; }

		public override bool Equals(object obj) { return obj is Hash128 && Equals((Hash128)obj); }

		public override int GetHashCode() { return m_high.GetHashCode() ^ m_low.GetHashCode(); }
	}
}
