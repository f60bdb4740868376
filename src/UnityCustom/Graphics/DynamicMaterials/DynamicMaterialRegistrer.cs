/*
 * On Start, hands every shared material of the assigned renderer to the DynamicMaterialsManager
 * singleton for animation, and does nothing without a renderer or manager. Because shared
 * materials are used, every renderer using them sees the effect.
 */
using UnityEngine;

namespace UnityCustom.Graphics.DynamicMaterials
{
	public class DynamicMaterialRegistrer : MonoBehaviour 
	{
		#region parameters

		[SerializeField]
		private Renderer m_renderer;

		#endregion

		#region methods
		
		protected void OnDestroy() 
		{
			m_renderer = null;
		}

		private void Start()
		{
			if(m_renderer == null)
			{
				return;
			}

			DynamicMaterialsManager dynamicMaterialsManager = Singleton<DynamicMaterialsManager>.Instance;

			if(dynamicMaterialsManager != null)
			{
				Material[] materials = m_renderer.sharedMaterials;
				
				if(materials != null)
				{
					for(int i = materials.Length - 1; i > -1; i--)
					{
						dynamicMaterialsManager.TryRegisterMaterial(materials[i]);
					}
				}
			}
		}

		#endregion
	}
}
