using UnityEngine;

namespace UnityCustom
{
  /// <summary>
  /// Asset holding one sprite, so a pack can load the sprite as a standalone resource.
  /// </summary>
  public class SpriteResourceHolder : ScriptableObject
  {
    [SerializeField]
    private Sprite m_sprite;

    public Sprite Sprite
    {
      get { return m_sprite; }
    }
  }
}
