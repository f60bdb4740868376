/*
 * Scrolls one or more texture offsets of the bound material. Each entry accumulates speed times
 * deltaTime, writes either the raw offset or one quantised to step sizes, and wraps each axis back
 * toward the zero-to-one range. UpdateMaterial requires m_material to have been set by the
 * manager.
 */
using UnityEngine;
using System;

namespace UnityCustom.Graphics.DynamicMaterials
{
    public class ScrollingMaterialSettings : DynamicMaterialSettings 
	{
	    #region constants

		private const float C_MAX_SCROLL_COEF = 1f;
	
		#endregion

		#region parameters

		#region inner classes

		[System.Serializable]
	    public class ScrollingMaterialInfo
	    {
			#region parameters

	        public string m_scrollParameterName;
			public Vector2 scrollSpeed;

			// stepping parameters
			public bool m_useSteps;
			/// <summary>
			/// Step size per axis in stepped mode; 0.125 on x gives eight distinct positions per
			/// unit.
			/// </summary>
			public Vector2 m_stepsToUse = new Vector2(0.125f, 1);
	
			/// <summary>
			/// Internal param that keeps track of the last value of this scrolling speed; 
			/// used for realtime changes of this variable and/or additive effects
			/// </summary>
	        [NonSerialized]
			public Vector2 lastScrollOffset;

	        #endregion

	    }

		[SerializeField]
	    private ScrollingMaterialInfo[] m_scrollingMaterialsInfo;

		#endregion

		#endregion

		#region methods
		
		protected void OnDestroy() 
		{
			if(m_scrollingMaterialsInfo != null)
			{
				Array.Clear(m_scrollingMaterialsInfo, 0, m_scrollingMaterialsInfo.Length);
				m_scrollingMaterialsInfo = null;
			}

			OnDestroyCommon();
		}

	    public override void UpdateMaterial(float deltaTime)
	    {
	        for(int i = m_scrollingMaterialsInfo.Length - 1; i > -1; i--)
	        {
				// Calculate the new scroll coef that we want to set to the material
				m_scrollingMaterialsInfo[i].lastScrollOffset += deltaTime * m_scrollingMaterialsInfo[i].scrollSpeed;
			
				if(m_scrollingMaterialsInfo[i].m_useSteps == false)
				{
					// Continuous scrolling
					m_material.SetTextureOffset(m_scrollingMaterialsInfo[i].m_scrollParameterName, m_scrollingMaterialsInfo[i].lastScrollOffset);
				}
				else
				{
					// Stepping
					Vector2 remainedOffset = Utils.FloorVector2(Utils.DivVector2(m_scrollingMaterialsInfo[i].lastScrollOffset, m_scrollingMaterialsInfo[i].m_stepsToUse));
					// Example, if Utils divides and floors per component: an offset of (0.3, 0.5)
					// with steps of (0.125, 1) becomes (2.4, 0.5), floors to (2, 0) and scales
					// back to (0.25, 0).
					remainedOffset.Scale(m_scrollingMaterialsInfo[i].m_stepsToUse);

					m_material.SetTextureOffset(m_scrollingMaterialsInfo[i].m_scrollParameterName, remainedOffset);
				}

				// The wrap runs after the write, so it only affects later frames. Example: x at
				// 0.9 plus 0.4 gives 1.3, which is written, then stored as 0.3.
				if(m_scrollingMaterialsInfo[i].lastScrollOffset.x > C_MAX_SCROLL_COEF)
				{
					m_scrollingMaterialsInfo[i].lastScrollOffset.x -= 1;
				}
				else if(m_scrollingMaterialsInfo[i].lastScrollOffset.x < 0)
				{
					m_scrollingMaterialsInfo[i].lastScrollOffset.x += 1;
				}
			
				if(m_scrollingMaterialsInfo[i].lastScrollOffset.y > C_MAX_SCROLL_COEF)
				{
					m_scrollingMaterialsInfo[i].lastScrollOffset.y -= 1;
				}
				else if(m_scrollingMaterialsInfo[i].lastScrollOffset.y < 0)
				{
					m_scrollingMaterialsInfo[i].lastScrollOffset.y += 1;
				}
	        }
	    }

		#endregion


	}
}
