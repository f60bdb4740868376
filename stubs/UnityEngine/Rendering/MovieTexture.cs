// Stand-in for UnityEngine.MovieTexture (the engine's video texture): its length in seconds (0 for
// the blank movies of the stand-in; a movie's JSON asset may give one) and whether it is playing;
// no frame is decoded.
namespace UnityEngine
{
	public sealed partial class MovieTexture : Texture
	{
		private bool m_isPlaying;

		public float duration { get; private set; }

		public bool isPlaying { get { return m_isPlaying; } }

		public void Play() { m_isPlaying = true; }

		public void Pause() { m_isPlaying = false; }

		public void Stop() { m_isPlaying = false; }
	}
}
