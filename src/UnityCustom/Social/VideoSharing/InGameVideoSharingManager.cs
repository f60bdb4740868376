using System;
using System.Collections;
using System.Collections.Generic;
using UnityCustom.Saves;
using UnityEngine;

namespace UnityCustom.Social.VideoSharing
{
	/// <summary>
	/// Records the game screen during play and shares the last recording. The player turns the
	/// feature on or off in the options (saved with the game options); recording only runs while it
	/// is on and the device's recorder is available. A recording starts anew at each StartRecording,
	/// is paused with the game and is kept once stopped, so it can still be shared from the pause or
	/// end screens. A share hands the recording and its metadata over and answers on later frames,
	/// first that the share started, then that it completed.
	/// </summary>
	public class InGameVideoSharingManager : Singleton<InGameVideoSharingManager>
	{
		public enum RecordingState
		{
			IDLE,
			RECORDING,
			PAUSED,
			STOPPED,
		}

		/// <summary>
		/// A recording handed over by Share: its length in seconds and the metadata given with it.
		/// </summary>
		public class SharedVideo
		{
			public float Duration { get; private set; }
			public Dictionary<string, object> Metadata { get; private set; }

			public SharedVideo(float duration, Dictionary<string, object> metadata)
			{
				Duration = duration;
				Metadata = metadata;
			}
		}

		/// <summary>
		/// Whether the device's screen recorder is available.
		/// </summary>
		[SerializeField]
		private bool m_isRecordingSupported = true;

		[NonSerialized] private bool m_isInitialized = false;
		[NonSerialized] private bool m_useVideoSharing = false;
		[NonSerialized] private RecordingState m_recordingState = RecordingState.IDLE;
		[NonSerialized] private float m_recordedDuration = 0f;
		[NonSerialized] private float m_segmentStartTime = 0f;
		[NonSerialized] private bool m_isSharing = false;
		[NonSerialized] private List<SharedVideo> m_sharedVideos = new List<SharedVideo>();

		/// <summary>
		/// Reads the saved option once; later calls do nothing.
		/// </summary>
		public void TryInit()
		{
			if (m_isInitialized)
				return;

			IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;
			m_useVideoSharing = gameSavesManager != null && gameSavesManager.IsUsingVideoSharing();
			m_isInitialized = true;
		}

		public bool IsRecordingSupported()
		{
			return m_isRecordingSupported;
		}

		/// <summary>
		/// Turning the feature off drops a running recording.
		/// </summary>
		public bool UseVideoSharing
		{
			get { return m_useVideoSharing; }
			set
			{
				m_useVideoSharing = value;
				if (!value)
					DropRecording();
			}
		}

		public void StartRecording()
		{
			if (!m_useVideoSharing || !IsRecordingSupported())
				return;

			m_recordedDuration = 0f;
			m_segmentStartTime = Time.unscaledTime;
			m_recordingState = RecordingState.RECORDING;
		}

		public void StopRecording()
		{
			if (m_recordingState == RecordingState.RECORDING)
				m_recordedDuration += Time.unscaledTime - m_segmentStartTime;

			if (m_recordingState == RecordingState.RECORDING || m_recordingState == RecordingState.PAUSED)
				m_recordingState = RecordingState.STOPPED;
		}

		public void PauseRecording()
		{
			if (m_recordingState != RecordingState.RECORDING)
				return;

			m_recordedDuration += Time.unscaledTime - m_segmentStartTime;
			m_recordingState = RecordingState.PAUSED;
		}

		public void ResumeRecording()
		{
			if (m_recordingState != RecordingState.PAUSED)
				return;

			m_segmentStartTime = Time.unscaledTime;
			m_recordingState = RecordingState.RECORDING;
		}

		public void StartOrResumeRecording()
		{
			if (m_recordingState == RecordingState.PAUSED)
				ResumeRecording();
			else if (m_recordingState != RecordingState.RECORDING)
				StartRecording();
		}

		/// <summary>
		/// False when there is nothing to share (no recording, the feature off or a share already
		/// running). A recording still running is shared as far as it went and goes on.
		/// </summary>
		public bool Share(Action<bool> onShareStarted, Action<bool> onShareCompleted, Dictionary<string, object> metadata)
		{
			if (!m_useVideoSharing || !IsRecordingSupported() || m_isSharing)
				return false;

			float duration = RecordedDuration;
			if (m_recordingState == RecordingState.IDLE || duration <= 0f)
				return false;

			m_isSharing = true;
			StartCoroutine(ShareRecording(new SharedVideo(duration, metadata), onShareStarted, onShareCompleted));
			return true;
		}

		private IEnumerator ShareRecording(SharedVideo video, Action<bool> onShareStarted, Action<bool> onShareCompleted)
		{
			yield return null;
			if (onShareStarted != null)
				onShareStarted(true);

			yield return null;
			m_sharedVideos.Add(video);
			m_isSharing = false;
			if (onShareCompleted != null)
				onShareCompleted(true);
		}

		/// <summary>
		/// Shows the recorder's settings; the host has no screen of its own for them, so the request
		/// is only noted.
		/// </summary>
		public void DisplayVideoShareSettings()
		{
			Debug.Log("Video sharing settings displayed");
		}

		private void DropRecording()
		{
			m_recordingState = RecordingState.IDLE;
			m_recordedDuration = 0f;
		}

		private void OnDestroy()
		{
			OnDestroySingleton();
		}

		public RecordingState CurrentRecordingState
		{
			get { return m_recordingState; }
		}

		/// <summary>
		/// Seconds recorded so far, the running part included.
		/// </summary>
		public float RecordedDuration
		{
			get
			{
				if (m_recordingState == RecordingState.RECORDING)
					return m_recordedDuration + Time.unscaledTime - m_segmentStartTime;
				return m_recordedDuration;
			}
		}

		public IList<SharedVideo> SharedVideos
		{
			get { return m_sharedVideos.AsReadOnly(); }
		}
	}
}
