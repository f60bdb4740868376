/*
 * Variant of LocalizedUIText that appends a fixed serialized suffix after every text written
 * through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityCustom.Localization
{
	public class LocalizedUiTextWithConstantPart : LocalizedUIText
	{
		[SerializeField]
		private string m_constantStringToAdd;

		protected override void SetText(ref string text)
		{
			Text.text = text + m_constantStringToAdd;
		}
	}
}
