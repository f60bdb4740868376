/*
 * Component holding an inspector-set Image array, able to copy sprites and colors from another
 * container.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityCustom.CustomUI
{
	public class UiImagesContainer : MonoBehaviour
	{
		[SerializeField]
		private Image[] m_images;

		public Image[] Images
		{
			get { return m_images; }
		}

		public void SetSpritesFrom(UiImagesContainer other)
		{
			// Iterates over this array's length, so other needs at least as many images at
			// matching indices.
			for(int iter = m_images.Length - 1; iter > -1; --iter)
			{
				m_images[iter].sprite = other.m_images[iter].sprite;
				m_images[iter].color = other.m_images[iter].color;
			}
		}
	}
}
