/*
 * Drives rewarded videos through the Heyzap SDK and turns its display events into one result for
 * each request. TryShowVideoAd stores the caller's delegate and shows the incentivized ad.
 * AdDisplayListenerCallback mutes sound, freezes Time.timeScale and notifies AdsManager on "show",
 * then restores them on "hide". The completion and hide events can arrive in either order, so
 * FINISHED is sent only once both have been seen, tracked with m_lastVideoWasSuccess and
 * m_lastVideoWasHidden. A once-a-second coroutine started from Init reports FAILED for a request
 * that never began showing in time, and OnVideoCompleted clears the delegate so a new request can
 * be made.
 */
using System;
using System.Collections;
using UnityCustom.Sounds;
using UnityEngine;
using Heyzap;

namespace UnityCustom.Ads
{
    [CreateAssetMenu(fileName = "heyzapAdsSettings", menuName = "UnityCustom/Ads/Heyzap ads settings")]
    public class HeyzapAdsSettings : AdsPluginSettings
    {
        #region PUBLIC VARIABLES
        [Header("General")]
        [SerializeField] private string m_publisherId;
        [SerializeField] private bool m_fetchAtStart = true;
        /// <summary>
        /// Seconds a show request may wait for the "show" event before the periodic check reports
        /// FAILED.
        /// </summary>
        [SerializeField] private float m_adRequestTimeValidity = 60;
        #endregion

        #region PRIVATE VARIABLES
        /// <summary>
        /// Time.time when Show was last called; it starts the timeout window.
        /// </summary>
        [NonSerialized] private float m_lastAdRequestTime;
        /// <summary>
        /// These three values are captured on "show" so that "hide" undoes only what the ad itself
        /// changed.
        /// </summary>
        [NonSerialized] private bool m_wasMusicMuted;
        [NonSerialized] private bool m_wasSoundFxMuted;
        [NonSerialized] private float m_formerTimeScale;

        // Sequence of steps for displaying a vid :

        // - start the ad fetching
        // - show ad : prepare the attributes to know what's the result of the video
        // - the video is shown
        // - (if the video is a success, sets m_lastVideoWasSuccess) the video is hidden (!= completed, that can happen if the cross is clicked before) so we can resume
        // - true video result is sent (if the video was success, and hidden so we can send)

        [NonSerialized] private bool m_lastVideoWasSuccess;// First event sent on video completion
        [NonSerialized] private bool m_lastVideoWasHidden;// Second event sent on video completion, this is the event on which we know that the game is back on and useable, we can send the true event
        /// <summary>
        /// Set on "show"; once it is true, the timeout check no longer applies to this request.
        /// </summary>
        [NonSerialized] private bool m_wasAdshown;

        [NonSerialized] private Action m_onVideoAdStarted;// Called when a video ad has begun to display, might be called multiple time if the ad is replayed for examples or if for example, heyzap retries to display an ad
        #endregion

        public override void OnEnable() { }
        public override void OnDisable() { }

        #region INIT
        public override void Init(AdsManager adsManager)
        {
            // When the platform's settings disable the plugin, nothing is started and m_isSupported
            // stays false.
            if(!UsePlugin())
            {
                return;
            }

            base.Init(adsManager);

            m_isSupported = true;

            #region INIT INTERFACE
            try
            {
                // An exception from Start is logged, and the rest of Init still runs.
                HeyzapAds.Start(m_publisherId, 0);
            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);
            }
            #endregion

            // Every result and state change below is driven by this listener, so it is registered
            // before any fetch.
            HZIncentivizedAd.SetDisplayListener(AdDisplayListenerCallback);

            if (m_fetchAtStart)
            {
                FetchVideoAd();
            }
            
            // The coroutine runs on the AdsManager MonoBehaviour, because a ScriptableObject has
            // no StartCoroutine. It loops until that object's coroutines are stopped, which
            // AdsManager.OnDestroy does.
            adsManager.StartCoroutine(CheckAdValidatyRoutine());

            // Kept so that "show" can notify the manager's start listeners.
            m_onVideoAdStarted = adsManager.OnVideoAdStarted;
        }

        private IEnumerator CheckAdValidatyRoutine()
        {
            // One WaitForSeconds is reused each loop. It waits in scaled time, so the checks stall
            // while Time.timeScale is 0.
            WaitForSeconds timer = new WaitForSeconds(1);
            while(true)
            {
                yield return timer;
                CheckAdRequestValidity();
            }
        }

        public override void CheckAdRequestValidity()
        {
            // A request is stale when it is pending, has not shown, and more than
            // m_adRequestTimeValidity seconds have passed. Example: a request at 100 s with a
            // validity of 60 is reported FAILED at the first check after 160 s.
            if(m_lastVideoFinishedDelegate != null && !m_wasAdshown && Time.time - m_lastAdRequestTime > m_adRequestTimeValidity)
            {
                m_lastVideoFinishedDelegate(AdShowResult.FAILED);
                // Clearing the delegate lets the next TryShowVideoAd go through.
                OnVideoCompleted();
            }
        }
        #endregion

        #region AVAILABILITY
        public override bool IsVideoAdAvailable(int adZoneIdx = 0)
        {
            // The zone index is ignored; only the single incentivized ad is queried.
            return HZIncentivizedAd.IsAvailable();
        }
        #endregion

        public override void FetchVideoAd()
        {
            HZIncentivizedAd.Fetch();
        }

        public override bool TryShowVideoAd(OnVideoEndDelegate videoEndDelegate, int adZoneIdx = 0)
        {
            // A stored delegate means a request is still pending, so a second request fails at
            // once instead of replacing the first callback.
            if (m_lastVideoFinishedDelegate != null)
            {
                if (videoEndDelegate != null)
                {
                    videoEndDelegate(AdShowResult.FAILED);
                }
                return false;
            }

            if (HZIncentivizedAd.IsAvailable())
            {
                // The flags are reset before Show so this request starts with no show, hide or
                // completion seen.
                m_lastVideoWasSuccess = false;
                m_lastVideoWasHidden = false;
                m_wasAdshown = false;
                m_lastVideoFinishedDelegate = videoEndDelegate;
                HZIncentivizedAd.Show();
                m_lastAdRequestTime = Time.time;
                return true;
            }

            if (videoEndDelegate != null)
            {
                videoEndDelegate(AdShowResult.FAILED);
            }
            return false;
        }

        #region AD DISPLAY LISTENING
        private void AdDisplayListenerCallback(string adState, string adTag)
        {
            if (adState.Equals("show")) 
            {
                // Called when a video ad has started to show

                SoundMixingManager soundMixingManager = Singleton<SoundMixingManager>.Instance;
                // Sound and time scale are changed only when a SoundMixingManager instance exists;
                // otherwise only the start listener runs and the ad is marked shown. A repeated
                // "show" for the same request keeps the values saved by the first one.
                if(soundMixingManager != null && !m_wasAdshown)
                {
                    m_wasSoundFxMuted = soundMixingManager.IsSoundFxMute;
                    if(!m_wasSoundFxMuted)
                    {
                        soundMixingManager.OnSoundFxMute(true);
                    }

                    m_wasMusicMuted = soundMixingManager.IsMusicMute;
                    if (!m_wasMusicMuted)
                    {
                        soundMixingManager.OnMusicMute(true);
                    }

                    m_formerTimeScale = Time.timeScale;
                    // The former scale is recorded so "hide" can restore it; a scale that was
                    // already 0 is left alone and is not restored later.
                    if(m_formerTimeScale != 0)
                    {
                        Time.timeScale = 0;
                    }
                }

                if(m_onVideoAdStarted != null)
                {
                    m_onVideoAdStarted();
                }

                m_wasAdshown = true;
            }

            if (adState.Equals("hide")) 
            {
                // Called when a video ad has been dismissed.

                SoundMixingManager soundMixingManager = Singleton<SoundMixingManager>.Instance;
                if (soundMixingManager != null)
                {
                    // Only channels that were unmuted before the ad are unmuted again, so a mute
                    // the player chose survives the ad.
                    if (!m_wasSoundFxMuted)
                    {
                        soundMixingManager.OnSoundFxMute(false);
                    }

                    if (!m_wasMusicMuted)
                    {
                        soundMixingManager.OnMusicMute(false);
                    }
                }

                if (m_formerTimeScale != 0)
                {
                    Time.timeScale = m_formerTimeScale;
                }

                // Trace of the two orders: hide then complete sets m_lastVideoWasHidden here, and
                // FINISHED is sent when "incentivized_result_complete" arrives; complete then hide
                // sets m_lastVideoWasSuccess first, and FINISHED is sent here.
                if (m_lastVideoFinishedDelegate != null)
                {
                    if(!m_lastVideoWasSuccess)
                    {
                        // If the video wasn't a success, we block here 
                        // hide event were sent before completed event
                        // (completed = the person has clicked on the cross to end the video or we got the "incentivised_result_complete" notification)
                        m_lastVideoWasHidden = true;
                    }
                    else
                    {
                        // the video was really a success, we send the true end event
                        m_lastVideoFinishedDelegate(AdShowResult.FINISHED);
                        OnVideoCompleted();
                    }
                }
            }

            if (adState.Equals("click")) 
            {
                // Called when the user has clicked on a video ad
            }

            if (adState.Equals("failed")) 
            {
                // A pending caller gets FAILED; with no pending request, the handler only clears
                // the already empty delegate.
                if (m_lastVideoFinishedDelegate != null)
                {
                    m_lastVideoFinishedDelegate(AdShowResult.FAILED);
                }

                OnVideoCompleted();

                // Called when there is no video ad available
            }

            if (adState.Equals("available")) 
            {
                // Called when a video ad is loaded
            }

            if (adState.Equals("fetch_failed"))
            {
                // Handled like "failed": a pending caller is told FAILED and the request ends.
                if (m_lastVideoFinishedDelegate != null)
                {
                    m_lastVideoFinishedDelegate(AdShowResult.FAILED);
                }

                OnVideoCompleted();

                // Called when there is no video ad available
            }

            if (adState.Equals("incentivized_result_complete")) 
            {
                // Called when a video ad has been watched in its entirety

                if (m_lastVideoFinishedDelegate != null)
                {
                    if (!m_lastVideoWasHidden)
                    {
                        // If the video wasn't hidden yet, we set a flag allowing to invoke the right method once
                        // the video is hidden and the game is resumed
                        m_lastVideoWasSuccess = true;
                    }
                    else
                    {
                        // the ad is hidden so we can successfuly invoke the event
                        m_lastVideoFinishedDelegate(AdShowResult.FINISHED);
                        OnVideoCompleted();
                    }
                }
            }

            if (adState.Equals("incentivized_result_incomplete")) 
            {
                // Called when a video ad has only been partially completed

                if (m_lastVideoFinishedDelegate != null)
                {
                    m_lastVideoFinishedDelegate(AdShowResult.SKIPPED);// Aka a fail, but an ad was watched shortly
                }

                // The request ends here without waiting for "hide"; sound and time are still
                // restored separately when "hide" arrives.
                OnVideoCompleted();
            }
        }
        #endregion

        private void OnVideoCompleted()
        {
            // Only the delegate is cleared; the progress flags are reset by the next
            // TryShowVideoAd.
            m_lastVideoFinishedDelegate = null;
        }
    }
}
