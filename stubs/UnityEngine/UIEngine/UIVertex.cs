// Stand-in for UnityEngine.UIVertex (one vertex of a UI mesh): plain data.
namespace UnityEngine
{
	public partial struct UIVertex
	{
		public Vector3 position;
		public Color32 color;

		public static UIVertex simpleVert
		{
			get
			{
				UIVertex v = new UIVertex();
				v.position = Vector3.zero;
				v.color = new Color32(255, 255, 255, 255);
				return v;
			}
		}
	}
}
