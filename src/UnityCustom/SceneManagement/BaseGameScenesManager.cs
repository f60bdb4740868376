using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityCustom.SceneManagement
{
	/// <summary>
	/// Loads the menu and game scenes by build index and tells which scene is live. A load goes
	/// through the empty scene when one is set: the empty scene replaces the current one first, so
	/// the old scene is gone before the new one is built, and the new scene is activated once the
	/// empty one is live. Only one load runs at a time.
	/// </summary>
	public class BaseGameScenesManager : MonoBehaviour
	{
		[Header("Scenes build indexes")]
		[Tooltip("< 0 => scenes are loaded directly, else the scene shown between two scenes")]
		[SerializeField] private int m_emptySceneIdx = -1;
		[SerializeField] private int m_menuSceneIdx = 0;
		[SerializeField] private int m_gameSceneIdx = 1;

		/// <summary>
		/// The load of the target scene (menu or game) last requested; null before the first one.
		/// </summary>
		[NonSerialized] private AsyncOperation m_currentAsyncLoadingOperation;

		private void OnDestroy()
		{
			StopAllCoroutines();
		}

		#region Loading
		/// <summary>
		/// False while another scene is loading. The callback gets the load of the game scene as
		/// soon as it is started.
		/// </summary>
		public bool TryLoadGameScene(Action<AsyncOperation> onLoadingStarted)
		{
			return TryLoadScene(m_gameSceneIdx, onLoadingStarted);
		}

		public bool TryLoadMenuScene(Action<AsyncOperation> onLoadingStarted)
		{
			return TryLoadScene(m_menuSceneIdx, onLoadingStarted);
		}

		private bool TryLoadScene(int sceneIdx, Action<AsyncOperation> onLoadingStarted)
		{
			if(IsLoadingScene())
			{
				return false;
			}

			if(m_emptySceneIdx > -1)
			{
				// The target scene is held until the empty scene is live, so the current scene is
				// unloaded before the target is built.
				AsyncOperation emptySceneLoading = SceneManager.LoadSceneAsync(m_emptySceneIdx);
				m_currentAsyncLoadingOperation = SceneManager.LoadSceneAsync(sceneIdx);
				m_currentAsyncLoadingOperation.allowSceneActivation = false;
				StartCoroutine(ActivateSceneAfterEmptyScene(emptySceneLoading, m_currentAsyncLoadingOperation));
			}
			else
			{
				m_currentAsyncLoadingOperation = SceneManager.LoadSceneAsync(sceneIdx);
			}

			if(onLoadingStarted != null)
			{
				onLoadingStarted(m_currentAsyncLoadingOperation);
			}
			return true;
		}

		private IEnumerator ActivateSceneAfterEmptyScene(AsyncOperation emptySceneLoading, AsyncOperation sceneLoading)
		{
			while(!emptySceneLoading.isDone)
			{
				yield return null;
			}

			// The old scene's objects are gone: its memory is freed before the new scene is built.
			System.GC.Collect();

			sceneLoading.allowSceneActivation = true;
		}
		#endregion

		#region Live scene
		/// <summary>
		/// True from a load request until its scene is live.
		/// </summary>
		public bool IsLoadingScene()
		{
			return m_currentAsyncLoadingOperation != null && !m_currentAsyncLoadingOperation.isDone;
		}

		public bool IsEmptyScene()
		{
			return m_emptySceneIdx > -1 && GetCurrentSceneIdx() == m_emptySceneIdx;
		}

		public bool IsMenuScene()
		{
			return GetCurrentSceneIdx() == m_menuSceneIdx;
		}

		public bool IsGameScene()
		{
			return GetCurrentSceneIdx() == m_gameSceneIdx;
		}

		public int GetCurrentSceneIdx()
		{
			return SceneManager.GetActiveScene().buildIndex;
		}

		/// <summary>
		/// The id of the game scene, by which the resources to preload for it are chosen.
		/// </summary>
		public int GetGameSceneId()
		{
			return m_gameSceneIdx;
		}

		public AsyncOperation CurrentAsyncLoadingOperation
		{
			get { return m_currentAsyncLoadingOperation; }
		}
		#endregion
	}
}
