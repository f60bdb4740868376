/*
 * Tracks one breakable mesh of the field. Init shows it and marks it whole, OnPartBroken hides its
 * renderer and marks it broken, and the getters expose the effect and sound ids plus a position
 * for the break effect.
 */
using System;
using UnityEngine;

namespace LanvaNix.Gameplay.GameFields
{
	/// <summary>
	/// Class representing a part of a gamefield that can break in a match.
	/// </summary>
    public class GameFieldBreakablePart : MonoBehaviour
	{
        [SerializeField,Header("Rendering")] private MeshRenderer m_renderer;
        [SerializeField] private int m_breakingFxId;

        [SerializeField, Header("Sound")] private int m_breakingSoundFxId;

        /// <summary>
        /// Runtime only and reset by Init, so a part stays broken until the next Init.
        /// </summary>
        [NonSerialized] private bool m_isBroken;

#region PROPERTIES

        public bool IsBroken
        {
            get { return m_isBroken; }
        }

		/// <summary>
		/// This property and CenterPosition both return the transform's current position, so the
		/// break effect appears at the part's pivot.
		/// </summary>
		public Vector3 BreakingFxPosition
		{
			get{ return transform.position; }
		}

		public Vector3 CenterPosition
		{
			get{ return transform.position; }
		}

        public int BreakingFxId
        {
            get { return m_breakingFxId; }
        }

        public int BreakingSoundFxId
        {
            get { return m_breakingSoundFxId; }
        }

#endregion

#region PUBLIC_METHODS

        public void Init()
        {
            m_isBroken = false;
            m_renderer.enabled = true;
        }
    
        public void OnPartBroken()
        {
            m_isBroken = true;
            m_renderer.enabled = false;
        }

#endregion
    }
}
