using System;

namespace UnityCustom.Localization
{
	/// <summary>
	/// One text of a texts container, stored at the index its id has in the ids order.
	/// </summary>
	[Serializable]
	public struct StringInfo
	{
		public string m_string;
	}
}
