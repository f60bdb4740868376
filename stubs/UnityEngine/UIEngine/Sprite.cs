// Stand-in for UnityEngine.Sprite (the engine's 2D image cut from a texture): a blank image; the
// texture, rect and pivot it is made from are not kept (nothing reads them).
namespace UnityEngine
{
	public sealed partial class Sprite : Object
	{
		private Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}
}
