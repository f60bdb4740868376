/*
 * Static helpers forward custom events to Unity Analytics, and mute toggles are reported through
 * one shared parameter dictionary. Each read of CachedEventsParameters clears and returns that
 * same instance, so a dictionary obtained earlier is emptied by the next read. Parameters must
 * therefore be added and sent before another event asks for the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace UnityCustom.CustomAnalytics
{
    public class AnalyticsManager : MonoBehaviour
    {
        [System.NonSerialized]
        protected static Dictionary<string, object> s_cachedEventsParameters;

        public void Init()
        {
        }

        
        public static void SendEvent(string eventName)
        {
            Analytics.CustomEvent(eventName);
        }
        public static void SendEvent(string eventName, IDictionary<string, object> parameters)
        {
            Analytics.CustomEvent(eventName, parameters);
        }


        public static void OnSoundFxMute(bool isMute)
        {
            Dictionary<string, object> eventParams = CachedEventsParameters;

            eventParams.Add("isMute", isMute);

            SendEvent("Sound mute changed", eventParams);
        }
        public static void OnMusicMute(bool isMute)
        {
            Dictionary<string, object> eventParams = CachedEventsParameters;

            eventParams.Add("isMute", isMute);

            SendEvent("Music mute changed", eventParams);
        }


        protected static Dictionary<string, object> CachedEventsParameters
        {
            get
            {
                // The dictionary is created lazily on first use; later reads reuse and clear it,
                // which avoids allocating a new dictionary per event.
                if (s_cachedEventsParameters == null) { s_cachedEventsParameters = new Dictionary<string, object>(); }
                else { s_cachedEventsParameters.Clear(); }

                return s_cachedEventsParameters;
            }
        }

    }
}
