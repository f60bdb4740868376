/*
 * A ScriptableObject asset that holds the settings for in-app friend invite requests: a default
 * filter list, the message and title as localization string IDs, and optional values for max
 * count, data, object ID and action type. The values are set in the Unity inspector and exposed
 * only through read-only getters.
 */
using System.Collections.Generic;
using UnityCustom.Localization;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks
{
    /// <summary>
    /// This attribute lets designers create the asset from the editor's Assets &gt; Create menu
    /// under the given path.
    /// </summary>
    [CreateAssetMenu(fileName ="FacebookRequestSettings",menuName = "UnityCustom/Social/Social Networks/Facebook/App requests/Facebook Request Settings")]
    public class FacebookRequestSettings : ScriptableObject
    {
        [Header("Filters")]
        [SerializeField]
        private List<string>    m_defaultFilter = null;

        [Header("General")]
        [StringID]
        [SerializeField]
        private int     m_requestMessageID = -1;

        [StringID]
        [SerializeField]
        private int     m_requestTitleId = -1;

        [SerializeField]
        [Header("Optionals")]
        private int     m_requestMax = -1;

        [SerializeField]
        private string  m_requestData = string.Empty;

        [SerializeField]
        private string  m_requestObjectID = string.Empty;

        [SerializeField]
        private string  m_actionTypeString = string.Empty;


        public int      RequestMessageId { get { return m_requestMessageID; } }
        public int      RequestTitleId   { get { return m_requestTitleId; } }
        /// <summary>
        /// This returns the serialized list itself, not a copy, so any change made through it
        /// alters the asset in memory.
        /// </summary>
        public List<string> DefaultFilter     { get { return m_defaultFilter; } }
        public int      RequestMax       { get { return m_requestMax; } }
        public string   RequestData      { get { return m_requestData; } }
        public string   RequestObjectId  { get { return m_requestObjectID; } }
        public string   ActionTypeString { get { return m_actionTypeString; } }


    }
}
