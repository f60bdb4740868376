/*
 * Loading popup that tracks a scene load, given as an AsyncOperation, plus extra work reported
 * through IncreaseMiscProgression. It shows the combined progress as a scrollbar fill and a
 * whole-number percentage. OnDisplay keeps the object alive across scene loads and resets
 * progress, Update recomputes progress each frame, and OnHide schedules the object's destruction.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using UnityCustom.Sounds.UISounds;

namespace UnityCustom.CustomUI
{
	public class AsyncOperationsLoadingCanvas : LoadingCanvas
	{
		[Header("Scene loading")]
		[SerializeField] private Scrollbar	m_loadingProgressionScrollbar	= null;
		[SerializeField] private Text		m_progressionText				= null;
		/// <summary>
		/// Share of the bar given to the scene operation, expected in 0..1; the rest goes to misc
		/// progress. With the default of 1, misc progress has no effect.
		/// </summary>
		[SerializeField] private float		m_sceneLoadingProgressionPercent = 1f;

		[Header("Destroying")]
		[Tooltip("< 0 => don't destroy, else it is the delay before destroying the gameobject after it is hidden")]
		[SerializeField] private float	m_destroyDelay = 3f;
		
		[NonSerialized] private AsyncOperation	m_asyncOperation;
		[NonSerialized] private bool			m_wasDisplayed;
		[NonSerialized] private float			m_miscLoadingProgression; // other stuff which must be loaded, etc.
		[NonSerialized] private float			m_lastTotalProgression;

		public AsyncOperation AsyncOperation { get { return m_asyncOperation; } set { m_asyncOperation = value; } }

		public void PrepareToDisplay(AsyncOperation loadingOperation)
		{
			m_asyncOperation = loadingOperation;
		}

		protected override void OnDisplay(int displayType)
		{
			base.OnDisplay(displayType);

			// The popup must survive the scene load it reports on.
			DontDestroyOnLoad(gameObject);
			m_wasDisplayed = true;
			m_miscLoadingProgression = 0f;
			m_lastTotalProgression = 0f;
			UpdateProgressionUi(0f);
		}

		protected override void OnHide(int hideType)
		{
			base.OnHide(hideType);
			
			// m_wasDisplayed limits each display to one destroy coroutine, even if OnHide runs
			// twice.
			if(m_wasDisplayed && m_destroyDelay >= 0f)
			{
				m_wasDisplayed = false;
				StartCoroutine(DestroyDelayed());
			}
		}

		IEnumerator DestroyDelayed()
		{
			// Real-time wait, so a paused Time.timeScale does not delay destruction.
			yield return new WaitForSecondsRealtime(m_destroyDelay);
			Destroy(gameObject);
		}

		private void Update()
		{
			// Example: weight 0.8, misc 0.5 and operation progress 0.5 give 0.5*0.2 + 0.5*0.8 =
			// 0.5; once isDone, the scene part counts as the full 0.8.
			float totalProgression = m_miscLoadingProgression * (1f - m_sceneLoadingProgressionPercent);
			if(m_asyncOperation != null)
			{
				if(m_asyncOperation.isDone)
				{
					totalProgression += m_sceneLoadingProgressionPercent;
				}
				else
				{
					totalProgression += (m_asyncOperation.progress * m_sceneLoadingProgressionPercent);
				}
			}

			// The UI is only touched when the value changes.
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
				// Shows 0..100 without a percent sign.
				m_progressionText.text = Mathf.RoundToInt(newProgression * 100).ToString();
			}
		}

		public void IncreaseMiscProgression(float progressionToAdd)
		{
			// Accumulates without clamping; it is reset to 0 each time the popup is displayed.
			m_miscLoadingProgression += progressionToAdd;
		}
		public override bool MustAddToNavigationList() { return false; }
		public override bool CanHideOnBack() { return false; }
		public override bool IsPopup() { return true; }
	}
}
