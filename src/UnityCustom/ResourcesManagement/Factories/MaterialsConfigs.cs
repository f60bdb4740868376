/*
 * Serializable per-slot settings read by the sprite helpers. A base class holds the enable flag
 * and local transform flags, sprite and tint layers build on it, and a separate variant carries
 * only sprite and tint.
 */
using System;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories
{
    [Serializable]
    public class BaseRendererConfig
    {
        [Header("General")]
        public bool m_enableRenderer;

        [Header("Location")]
        public bool m_changePosition;
        public bool m_changeRotation;

        /// <summary>
        /// Applied as local position and local Euler angles in degrees, only when the matching
        /// change flag is set.
        /// </summary>
        public Vector3 m_position;
        public Vector3 m_rotation;
    }

    [Serializable]
    public class BaseSpriteConfig : BaseRendererConfig
    {

        [Header("Sprite")]
        public bool m_changeSprite;
        public int m_spriteId;
    }

    [Serializable]
    public class TintedSpriteConfig : BaseSpriteConfig
    {

        [Header("Tint")]
        public bool m_changeTint;
        public Color m_tint;
    }

    [Serializable]
    public class ImmobileSpriteConfig
    {
        [Header("Sprite")]
        [Header("General")]
        public bool m_changeSprite;
        public int m_spriteId;


        [Header("Tint")]
        public bool m_changeTint;
        public Color m_tint;
    }
}
