// Stand-in for UnityEngine.Font (the engine's font asset): only its name; nothing is drawn.
namespace UnityEngine
{
	public sealed partial class Font : Object
	{
		public Font() { }
	}
}
