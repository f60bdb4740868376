// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture (the engine's images): their size
// and settings are held; there are no pixels.
namespace UnityEngine
{
	public partial class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		protected Texture() { }

		public int width { get { return m_Width; } }

		public int height { get { return m_Height; } }
	}

	public sealed partial class Texture2D : Texture
	{
		private Texture2D() { }

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}
	}

	public partial class RenderTexture : Texture
	{
		private bool m_IsPowerOfTwo;

		private RenderTexture() { }

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
		}

		/// <summary>Asks for a texture of power-of-two size (held only).</summary>
		public bool isPowerOfTwo { get { return m_IsPowerOfTwo; } set { m_IsPowerOfTwo = value; } }
	}
}
