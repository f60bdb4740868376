// Stand-in for UnityEngine.GUIText (the engine's legacy on-screen text): the string and its
// material are held; nothing is drawn.
namespace UnityEngine
{
	public sealed partial class GUIText : Behaviour
	{
		[SerializeField] private string m_Text = "";
		[SerializeField] private Material m_Material;

		public string text { get { return m_Text; } set { m_Text = value; } }

		/// <summary>The text's own material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (m_Material == null) m_Material = new Material((Shader)null);
				return m_Material;
			}
			set { m_Material = value; }
		}
	}
}
