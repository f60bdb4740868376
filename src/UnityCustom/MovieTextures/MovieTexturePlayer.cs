using System;
using UnityEngine;

namespace UnityCustom.MovieTextures
{
	/// <summary>
	/// Plays a playlist of movie textures, one after the other, on a renderer's material. A movie
	/// runs for its duration on the game clock, then the next one starts; after the last one the
	/// playlist starts over when it loops, or stops. A movie with no known duration plays until it
	/// is stopped. Init must run before Play.
	/// </summary>
	public class MovieTexturePlayer : MonoBehaviour
	{
		[SerializeField] private MovieTexture[] m_movies = null;
		[SerializeField] private Renderer m_targetRenderer = null;
		[SerializeField] private bool m_loopPlaylist = true;

		[NonSerialized] private int m_currentMovieIdx = -1;
		[NonSerialized] private float m_currentMovieTime = 0f;
		[NonSerialized] private bool m_isPlaying = false;
		[NonSerialized] private bool m_isPaused = false;

		public void Init()
		{
			m_isPlaying = false;
			m_isPaused = false;
			SelectMovie(0);
		}

		public void Play()
		{
			if (m_currentMovieIdx < 0)
				SelectMovie(0);

			m_isPlaying = true;
			m_isPaused = false;

			MovieTexture movie = CurrentMovie;
			if (movie != null)
				movie.Play();
		}

		public void Pause()
		{
			if (!m_isPlaying)
				return;

			m_isPaused = true;

			MovieTexture movie = CurrentMovie;
			if (movie != null)
				movie.Pause();
		}

		public void Resume()
		{
			if (!m_isPlaying || !m_isPaused)
				return;

			m_isPaused = false;

			MovieTexture movie = CurrentMovie;
			if (movie != null)
				movie.Play();
		}

		/// <summary>
		/// Stops the current movie; rewind goes back to the first movie of the playlist.
		/// </summary>
		public void Stop(bool rewind)
		{
			MovieTexture movie = CurrentMovie;
			if (movie != null)
				movie.Stop();

			m_isPlaying = false;
			m_isPaused = false;

			if (rewind)
				SelectMovie(0);
		}

		private void Update()
		{
			if (!m_isPlaying || m_isPaused)
				return;

			MovieTexture movie = CurrentMovie;
			if (movie == null || movie.duration <= 0f)
				return;

			m_currentMovieTime += Time.deltaTime;
			if (m_currentMovieTime < movie.duration)
				return;

			movie.Stop();

			int nextMovieIdx = m_currentMovieIdx + 1;
			if (nextMovieIdx >= m_movies.Length)
			{
				if (!m_loopPlaylist)
				{
					m_isPlaying = false;
					return;
				}
				nextMovieIdx = 0;
			}

			SelectMovie(nextMovieIdx);
			if (CurrentMovie != null)
				CurrentMovie.Play();
		}

		private void SelectMovie(int movieIdx)
		{
			m_currentMovieIdx = movieIdx;
			m_currentMovieTime = 0f;

			MovieTexture movie = CurrentMovie;
			if (movie != null && m_targetRenderer != null && m_targetRenderer.sharedMaterial != null)
				m_targetRenderer.sharedMaterial.mainTexture = movie;
		}

		public bool IsPlaying
		{
			get { return m_isPlaying && !m_isPaused; }
		}

		public int CurrentMovieIdx
		{
			get { return m_currentMovieIdx; }
		}

		private MovieTexture CurrentMovie
		{
			get
			{
				if (m_movies == null || m_currentMovieIdx < 0 || m_currentMovieIdx >= m_movies.Length)
					return null;
				return m_movies[m_currentMovieIdx];
			}
		}
	}
}
