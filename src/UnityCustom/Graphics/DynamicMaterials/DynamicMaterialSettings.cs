/*
 * Base for per-material animation assets. The manager assigns Material and then calls
 * UpdateMaterial every frame with the frame time, and subclasses write their effect into
 * m_material.
 */
using UnityEngine;

namespace UnityCustom.Graphics.DynamicMaterials
{
	public abstract class DynamicMaterialSettings : ScriptableObject 
	{
		#region parameters

		protected Material m_material;
    
		#endregion

		#region properties

		public Material Material																			{ get{ return m_material; } set{ m_material = value; } }

		#endregion
		
		#region methods
		
		protected void OnDestroy() 
		{
			m_material = null;
		}

		protected void OnDestroyCommon() 
		{
			m_material = null;
		}

		public abstract void UpdateMaterial(float deltaTime);

		#endregion
	}
}
