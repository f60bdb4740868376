// Stand-in for UnityEngine.AudioClip (the engine's sound asset): a name and a length in seconds
// (0 for the blank clips of the stand-in; a clip's JSON asset may give one); nothing is heard.
namespace UnityEngine
{
	public sealed partial class AudioClip : Object
	{
		public float length { get; private set; }
	}
}
