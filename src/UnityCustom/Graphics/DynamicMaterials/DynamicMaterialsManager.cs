/*
 * Keeps the list of materials to animate and ticks their settings every frame. Materials arrive
 * through TryRegisterMaterial. On first use it sizes the list from the settings container, then
 * skips materials that are already listed or have no settings entry, and binds the found settings
 * asset to the material. Update calls UpdateMaterial on each registered settings object with the
 * frame's deltaTime.
 */
using UnityEngine;

namespace UnityCustom.Graphics.DynamicMaterials
{
	public class DynamicMaterialsManager : Singleton<DynamicMaterialsManager> 
	{
		#region inner classes

		/// <summary>
		/// Pairs a registered material with the settings asset that animates it. Duplicate checks
		/// compare m_material by reference.
		/// </summary>
		public struct DynamicMaterialInfo
		{
		    #region properties
			
			public Material m_material;
		    public DynamicMaterialSettings m_settings;
		    
			#endregion

		    #region class methods
		
		    public DynamicMaterialInfo(Material material, DynamicMaterialSettings settings)
		    {
				m_material = material;
		        m_settings = settings;
		    }
		
		    #endregion
		}

		#endregion

		#region parameters

		[SerializeField]
		private DynamicMaterialsSettingsContainer m_dynamicSettingsContainer;

		/// <summary>
		/// Capacity equals the number of settings entries; only the first m_registeredMaterialsCnt
		/// slots are filled.
		/// </summary>
		private DynamicMaterialInfo[] m_registeredMaterials;

		private int m_registeredMaterialsCnt;

		#endregion
		

		#region methods
		
		protected void OnDestroy() 
		{
			m_dynamicSettingsContainer = null;

			if(m_registeredMaterials != null)
			{
				m_registeredMaterials = null;
			}
		}

		private void Init()
		{
			if(m_dynamicSettingsContainer != null)
			{
				m_registeredMaterials = new DynamicMaterialInfo[m_dynamicSettingsContainer.GetMaterialsSettingsCnt()];
				m_registeredMaterialsCnt = 0;
			}
		}

		public void TryRegisterMaterial(Material material)
		{
			if(m_registeredMaterials == null)
			{
				// Lazy setup, so registrations that come before any Update still get storage.
				Init();
			}

			if(IsMaterialsAlreadyRegistered(material))
			{
				return;
			}

			RegisterMaterial(material);
		}

		private bool IsMaterialsAlreadyRegistered(Material material)
		{
			for(int i = 0; i < m_registeredMaterialsCnt; i++)
			{
				if(m_registeredMaterials[i].m_material == material)
				{
					return true;
				}
			}

			return false;
		}

		private void RegisterMaterial(Material material)
		{
			DynamicMaterialSettings settingsForMaterial = m_dynamicSettingsContainer.GetMaterialSettings(material);

			if(settingsForMaterial == null)
			{
				return;
			}

			for(int i = 0; i < m_registeredMaterialsCnt; i++)
			{
				if(m_registeredMaterials[i].m_settings == settingsForMaterial)
				{
					return;
				}
			}

			m_registeredMaterials[m_registeredMaterialsCnt] = new DynamicMaterialInfo(material, settingsForMaterial);
			// The settings asset receives the material so its UpdateMaterial has something to
			// write to.
			settingsForMaterial.Material = material;

			m_registeredMaterialsCnt++;
		}

		private void Update()
		{
			// Stays null until a registration runs Init with a container assigned.
			if(m_registeredMaterials == null)
			{
				return;
			}

			float deltaTime = Time.deltaTime;

			for(int i = 0; i < m_registeredMaterialsCnt; i++)
			{
				m_registeredMaterials[i].m_settings.UpdateMaterial(deltaTime);
			}
		}
		
		#endregion
	}
}
