// Stand-in for UnityEngine.ColorUtility (the engine's colour to HTML hex helpers): only what src/ calls.
namespace UnityEngine
{
	public static partial class ColorUtility
	{
		/// <summary>"RRGGBBAA" in upper-case hex, no leading '#'.</summary>
		public static string ToHtmlStringRGBA(Color color)
		{
			Color32 c = color;
			return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
		}
	}
}
