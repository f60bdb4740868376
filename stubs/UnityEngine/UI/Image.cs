// Stand-in for UnityEngine.UI.Image (the engine's sprite graphic): the sprite and the fill amount
// are held; nothing is drawn.
namespace UnityEngine.UI
{
	public partial class Image : MaskableGraphic
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private float m_FillAmount = 1f;

		protected Image() { }

		public Sprite sprite
		{
			get { return m_Sprite; }
			set
			{
				if (m_Sprite == value) return;
				m_Sprite = value;
				SetAllDirty();
			}
		}

		/// <summary>How much of a filled image shows, 0 to 1.</summary>
		public float fillAmount
		{
			get { return m_FillAmount; }
			set
			{
				float clamped = Mathf.Clamp01(value);
				if (m_FillAmount == clamped) return;
				m_FillAmount = clamped;
				SetVerticesDirty();
			}
		}
	}
}
