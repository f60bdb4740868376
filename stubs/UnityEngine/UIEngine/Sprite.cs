// Stand-in for UnityEngine.Sprite (the engine's 2D image cut from a texture): the texture, rect
// and pivot it was made from are held.
namespace UnityEngine
{
	public sealed partial class Sprite : Object
	{
		private Texture2D m_Texture;
		private Rect m_Rect;
		private Vector2 m_Pivot;

		private Sprite() { }

		public Texture2D texture { get { return m_Texture; } }

		public Rect rect { get { return m_Rect; } }

		/// <summary>The pivot in pixels from the rect's corner.</summary>
		public Vector2 pivot { get { return m_Pivot; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.m_Texture = texture;
			sprite.m_Rect = rect;
			sprite.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			return sprite;
		}
	}
}
