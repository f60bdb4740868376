using UnityEngine;
using System.Collections.Generic;

namespace UnityCustom.Quality.DebugQuality
{
    /// <summary>
    /// Config de qualite du build en cours
    /// 
    /// cette classe est simplement utilisee comme wrapper vers le
    /// vrai config applique au build
    /// 
    /// cette classe permet de savoir a chaque instant quel parametre
    /// de qualite est applique au build
    /// 
    /// il est imperatif de l'appeler coté manager de qualite, c'est les seuls
    /// a qui on donne acces en ecriture pour eviter tout accident
    /// </summary>
    public class DebugQualityConfig
    {
        /// <summary>
        /// Nom du settings utilise,
        /// </summary>
        private string m_unityQualitySettingsName;

        /// <summary>
        /// Idx du unity settings, utilise pour le changement de qualite
        /// </summary>
        private int m_unityQualitySettingsIdx;

        /// <summary>
        /// Liste des variants de ressources utilise
        /// </summary>
        private List<string> m_usedVariants;



        /// <summary>
        /// Hauteur max de texture
        /// </summary>
        private int m_maxResolution = -1;

        
        /// <summary>
        /// Shadows stay on until a quality manager turns them off.
        /// </summary>
        private bool m_useShadows = true;



        public void SetQualitySettings(int settingsIdx)
        {
            //on enregistre l'idx dans l'array des settings de qualite disponibles dans le build
            m_unityQualitySettingsIdx = settingsIdx;

            //on enregistre le nom du settings
            m_unityQualitySettingsName = UnityEngine.QualitySettings.names[settingsIdx];
        }






        public int MaxResolution
        {
            get { return m_maxResolution; }
            set { m_maxResolution = value; }
        }

        public string UnityQualitySettingsName
        {
            get { return m_unityQualitySettingsName; }
        }

        public int UnityQualitySettingsIdx
        {
            get { return m_unityQualitySettingsIdx; }
        }

        public List<string> UsedVariants
        {
            get
            {
                // Created lazily, so callers always get a non-null list.
                if (m_usedVariants == null)
                {
                    m_usedVariants = new List<string>();
                }
                return m_usedVariants;
            }
        }

        public bool UseShadows
        {
            get { return m_useShadows; }
            set { m_useShadows = value; }
        }
    }
}
