// Stand-in for UnityEngine.MovieTexture (the engine's video texture): its length in seconds (0 for
// the blank movies of the stand-in; a movie's JSON asset may give one); no frame is decoded, so
// playing, pausing and stopping change nothing.
namespace UnityEngine
{
	public sealed partial class MovieTexture : Texture
	{
		public float duration { get; private set; }

		public void Play() { }

		public void Pause() { }

		public void Stop() { }
	}
}
