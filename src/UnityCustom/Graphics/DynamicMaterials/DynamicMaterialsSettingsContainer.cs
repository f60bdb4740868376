/*
 * Maps material names to the Resources paths of their settings assets. Each asset is loaded with
 * Resources.Load on its first lookup and cached in its entry for later ones.
 */
using UnityEngine;

namespace UnityCustom.Graphics.DynamicMaterials
{
	public class DynamicMaterialsSettingsContainer : ScriptableObject 
	{
		#region parameters

		[System.Serializable]
		public struct MaterialSettingsInfo
		{
			public string m_materialName;
			public string m_settingsPath;

			/// <summary>
			/// Not serialized, so the cache starts empty whenever the asset is loaded.
			/// </summary>
			[System.NonSerialized]
			public DynamicMaterialSettings m_loadedMaterialSettings;
		}

		[SerializeField]
		private MaterialSettingsInfo[] m_materialSettingsInfo;

		#endregion
		
		#region methods
		
		protected void OnDestroy() 
		{
			if(m_materialSettingsInfo != null)
			{
				m_materialSettingsInfo = null;
			}
		}

		public int GetMaterialsSettingsCnt()
		{
			return m_materialSettingsInfo.Length;
		}

		public DynamicMaterialSettings GetMaterialSettings(Material material)
		{
			if(material == null)
			{
				return null;
			}

			string materialName = material.name;

			// Matching is on the exact material name, and the backward scan means the last
			// matching entry wins. A null result, from no entry or a failed load, makes the
			// manager skip the material, and a failed load is retried on the next lookup.
			for(int i = m_materialSettingsInfo.Length - 1; i > -1; i--)
			{
				if(m_materialSettingsInfo[i].m_materialName == materialName)
				{
					if(m_materialSettingsInfo[i].m_loadedMaterialSettings == null)
					{
						// The settings have not been loaded before
						m_materialSettingsInfo[i].m_loadedMaterialSettings = Resources.Load<DynamicMaterialSettings>(m_materialSettingsInfo[i].m_settingsPath);
					}
					
					return m_materialSettingsInfo[i].m_loadedMaterialSettings;
				}
			}

			return null;
		}

		#endregion
	}
}
