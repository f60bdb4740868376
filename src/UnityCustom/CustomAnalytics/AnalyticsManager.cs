/*
 * Sends custom Unity Analytics events through static methods, either by name alone or with a
 * parameter dictionary. The mute-change helpers fill one shared static dictionary returned by
 * CachedEventsParameters, which is emptied on every access, so each helper starts from an empty
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace UnityCustom.CustomAnalytics
{
    public class AnalyticsManager : MonoBehaviour
    {
        // Avoid gc by chaching past event parameters dictionnaries
        [System.NonSerialized] protected static Dictionary<string, object> s_cachedEventsParameters;
        
        #region INIT
        public void Init()
        {
        }
        #endregion

        #region SEND EVENTS
        /// <summary>
        /// Sends a custom event without parameters
        /// </summary>
        public static void SendEvent(string eventName)
        {
            Analytics.CustomEvent(eventName);
        }

        /// <summary>
        /// Sends an event with specified parameters
        /// </summary>
        /// <param name="eventName">The name of the event</param>
        /// <param name="parameters">The parameters of the event</param>
        public static void SendEvent(string eventName, IDictionary<string, object> parameters)
        {
            Analytics.CustomEvent(eventName, parameters);
        }
        #endregion

        public static void OnSoundFxMute(bool isMute)
        {
            // Reusing the static dictionary avoids allocating one per event. It must be fully used
            // before the next CachedEventsParameters access, because that access clears it.
            Dictionary<string, object> parameters = CachedEventsParameters;
            parameters.Add("isMute", isMute);
            SendEvent("Sound mute changed", parameters);
        }

        public static void OnMusicMute(bool isMute)
        {
            Dictionary<string, object> parameters = CachedEventsParameters;
            parameters.Add("isMute", isMute);
            SendEvent("Music mute changed", parameters);
        }

        #region GETTERS
        protected static Dictionary<string, object> CachedEventsParameters
        {
            get
            {
                // The dictionary is created lazily on first access and emptied on each later one.
                if(s_cachedEventsParameters == null)
                {
                    s_cachedEventsParameters = new Dictionary<string, object>();
                }
                else
                {
                    s_cachedEventsParameters.Clear();
                }

                return s_cachedEventsParameters;
            }
        }
        #endregion
    }
}
