// Stand-in for UnityEngine.UI.Text (the engine's text label): the string, font and rich-text flag
// are held; nothing is drawn.
namespace UnityEngine.UI
{
	public partial class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = "";
		[SerializeField] private Font m_Font;
		[SerializeField] private bool m_RichText = true;

		protected Text() { }

		/// <summary>Never null: setting null holds the empty string.</summary>
		public virtual string text
		{
			get { return m_Text ?? ""; }
			set
			{
				string newText = value ?? "";
				if (m_Text == newText) return;
				m_Text = newText;
				SetVerticesDirty();
			}
		}

		public Font font
		{
			get { return m_Font; }
			set
			{
				if (m_Font == value) return;
				m_Font = value;
				SetAllDirty();
			}
		}

		public bool supportRichText { get { return m_RichText; } set { m_RichText = value; SetVerticesDirty(); } }
	}
}
