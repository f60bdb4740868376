/*
 * Holds the tunable values for invitation parts in one asset: passive-part state indices for
 * locked and validated steps, the opacity of locked steps, and the text placeholder.
 */
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.FacebookInvitationsUi
{
	[CreateAssetMenu(fileName = "facebookInvitationPartUiSettings", menuName = "LanvaNix/UI/Facebook invitations Parts/Facebook Invitation Part Ui Settings")]
	public class FacebookInvitationPartUiSettings : ScriptableObject
	{
		#region Ui
		[SerializeField]
		[Header("Validation state")]
		private int m_lockedStateIdx = 0;


		/// <summary>
		/// Alpha applied to a locked part's CanvasGroup; validated and current steps always use 1.
		/// </summary>
		[SerializeField]
		[Header("Opacity")]
		private float m_disabledOpacity = 0.3f;


		[Header("Text")]
		[SerializeField]
		private string m_characterToReplace = "$";

		[SerializeField]
		private int m_validatedStateIdx = 1;
		#endregion

		#region Props
		public float DisabledOpacity { get { return m_disabledOpacity; } }

		public string CharacterToReplace { get { return m_characterToReplace; } }


		public int LockedStateIdx { get { return m_lockedStateIdx; } }

		public int ValidatedStateIdx { get { return m_validatedStateIdx; } }
		#endregion
	}
}
