/*
 * Loading popup that merges two sources into one 0 to 1 value, shown as the scrollbar size and as
 * a rounded percentage. One source is an AsyncOperation, weighted by
 * m_sceneLoadingProgressionPercent. The other is misc progress reported by callers, which fills
 * the remaining share. Displaying the canvas marks it DontDestroyOnLoad so it survives the scene
 * change. Hiding it destroys it after a real-time delay, unless the delay is negative.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityCustom.Navigation;

namespace UnityCustom.CustomUI
{
	public class AsyncOperationsLoadingCanvas : LoadingCanvas
	{
		[SerializeField][Header("Scene loading")] private Scrollbar m_loadingProgressionScrollbar = null;
		[SerializeField] private Text m_progressionText = null;
		[SerializeField] private float m_sceneLoadingProgressionPercent = 1f;

		[SerializeField][Header("Destroying"), Tooltip("< 0 => don't destroy, else it is the delay before destroying the gameobject after it is hidden")] private float m_destroyDelay = 3f;

		[NonSerialized] private AsyncOperation m_asyncOperation = null;
		/// <summary>
		/// Ensures one hide after one display starts at most one destroy coroutine.
		/// </summary>
		[NonSerialized] private bool m_wasDisplayed = false;

		[NonSerialized] private float m_miscLoadingProgression = 0f;
		[NonSerialized] private float m_lastTotalProgression = 0f;

		public void PrepareToDisplay(AsyncOperation loadingOperation)
		{
			m_asyncOperation = loadingOperation;
		}

		protected override void OnDisplay(int displayType)
		{
			base.OnDisplay(displayType);

			// Keeps the loading screen alive while the scene it is tracking replaces the current
			// one.
			DontDestroyOnLoad(gameObject);

			m_wasDisplayed = true;

			// Resets misc progress on each display, so earlier additions don't carry over.
			m_miscLoadingProgression = 0f;
			m_lastTotalProgression = 0f;
			UpdateProgressionUi(0f);
		}

		protected override void OnHide(int hideType)
		{
			base.OnHide(hideType);

			if(m_wasDisplayed && (m_destroyDelay >= 0f))
			{
				m_wasDisplayed = false;

				StartCoroutine(DestroyDelayed());
			}
		}

		private IEnumerator DestroyDelayed()
		{
			// Real-time wait, so a zero time scale does not stall the destroy.
			yield return new WaitForSecondsRealtime(m_destroyDelay);

			Destroy(gameObject);
		}

		private void Update()
		{
			// For example, a share of 0.8, misc 0.5 and operation progress 0.45 give 0.5 × 0.2 +
			// 0.45 × 0.8 = 0.46, shown as "46".
			float totalProgression = m_miscLoadingProgression * (1f - m_sceneLoadingProgressionPercent);

			if(m_asyncOperation != null)
			{
				// A finished operation counts for its full share, because progress can stop at 0.9
				// while scene activation is held.
				if(m_asyncOperation.isDone)
				{
					totalProgression += m_sceneLoadingProgressionPercent;
				}
				else
				{
					totalProgression += (m_asyncOperation.progress * m_sceneLoadingProgressionPercent);
				}
			}

			// Updates the UI only when the value changed.
			if(totalProgression != m_lastTotalProgression)
			{
				UpdateProgressionUi(totalProgression);

				m_lastTotalProgression = totalProgression;
			}
		}

		private void UpdateProgressionUi(float newProgression)
		{
			if(m_loadingProgressionScrollbar != null)
			{
				m_loadingProgressionScrollbar.size = newProgression;
			}

			if(m_progressionText != null)
			{
				m_progressionText.text = Mathf.RoundToInt(newProgression * 100f).ToString();
			}
		}

		public void IncreaseMiscProgression(float progressionToAdd)
		{
			// Added without clamping, so callers must keep the total at or below 1 for the bar to
			// stay in range.
			m_miscLoadingProgression += progressionToAdd;
		}

		public override bool MustAddToNavigationList()
		{
			return false;
		}

		public override bool CanHideOnBack()
		{
			return false;
		}

		public override bool IsPopup()
		{
			return true;
		}

		public AsyncOperation AsyncOperation
		{
			get
			{
				return m_asyncOperation;
			}
			set
			{
				m_asyncOperation = value;
			}
		}
	}
}
