/*
 * Empty MonoBehaviour component that declares no fields, methods or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Common.MoneyUI
{
	public class TicketsUI : MonoBehaviour
	{

	}
}
