// Stand-in for UnityEngine.WWWForm (the engine's web form builder): the stand-in sends nothing,
// so the fields and files added are not kept.

namespace UnityEngine
{
	public partial class WWWForm
	{
		public void AddField(string fieldName, string value) { }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { }
	}
}
