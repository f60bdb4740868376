namespace LanvaNix.UI.Common.CharacterFurniture
{
	#region Namespaces.

	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityCustom.CustomUI;
	using DatabaseManagement;

	#endregion

	/// <summary>
	/// One purchase option button. It forwards its configured purchase id to whichever handler the
	/// owning canvas has assigned.
	/// </summary>
	public class CharacterFurniturePurchasePart : MonoBehaviour
	{
		#region Fields.

		/// <summary>
		/// The id indexes the purchase settings held by the licence or stamina manager. The canvas
		/// reads it to look up price and description.
		/// </summary>
		[SerializeField]
		[Header ("General")]
		private int m_purchaseId;
		[SerializeField]
		[Header ("UI")]
		private Text m_purchaseDescText;
		[SerializeField]
		private Text m_purchasePriceText;
		[SerializeField]
		private Button m_button;
		[NonSerialized]
		private Action<int> m_onPurchaseButtonCliked;
		#endregion

		#region Properties.
		/// <summary>
		/// Gets the purchase identifier.
		/// </summary>
		/// <value>The purchase identifier.</value>
		public int PurchaseId
		{
			get
			{
				return m_purchaseId;
			}
		}

		/// <summary>
		/// Gets or sets the on purchase button cliked.
		/// </summary>
		/// <value>The on purchase button cliked.</value>
		public Action<int> OnPurchaseButtonCliked
		{
			get
			{
				return m_onPurchaseButtonCliked;
			}

			set
			{
				m_onPurchaseButtonCliked = value;
			}
		}
		#endregion

		#region API.
		/// <summary>
		/// Sets the purchase description.
		/// </summary>
		/// <param name="desc">Desc.</param>
		public void SetPurchaseDescription (string desc)
		{
			// The description text is not null-checked, unlike the price text, so it must always
			// be assigned.
			m_purchaseDescText.text = desc;
		}

		/// <summary>
		/// Tries to set the prie text.
		/// </summary>
		/// <param name="price">Price.</param>
		public void TrySetPrice (int price)
		{
			// The price text is optional, so options without a price label are allowed.
			if (m_purchasePriceText != null)
			{
				m_purchasePriceText.text = price.ToString ();
			}
		}
		#endregion

		#region Utils.
		/// <summary>
		/// Raises the purchase button clicked event.
		/// </summary>
		public void OnPurchaseButtonClicked ()
		{
			// Clicks before the canvas assigns a handler are ignored.
			if (m_onPurchaseButtonCliked != null)
			{
				m_onPurchaseButtonCliked.Invoke (m_purchaseId);
			}
		}
		#endregion
	}
}
