// Stand-in for UnityEngine.WWWForm (the engine's web form builder): the fields and files added are
// held; the stand-in sends nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		private readonly List<KeyValuePair<string, byte[]>> m_files = new List<KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value)
		{
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			m_files.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
		}
	}
}
