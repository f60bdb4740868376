/*
 * Abstract component contract: take an array of money values, then display or hide.
 */
using UnityEngine;

namespace UnityCustom.CustomUI
{
	public abstract class IMoneyUiPart : MonoBehaviour
	{
		public abstract void UpdateMoney(float[] moneyToDisplay);
		public abstract void Display();
		public abstract void Hide();
	}
}
