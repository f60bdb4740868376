using LanvaNix.GameManagement.Money;
using UnityCustom.CustomUI;
using UnityCustom.UI.MenuUI;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Common.MoneyUI
{
	/// <summary>
	/// Holds no members.
	/// </summary>
	public class MoneyUI : MonoBehaviour
	{

	}
}
