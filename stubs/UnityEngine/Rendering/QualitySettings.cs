// Stand-in for UnityEngine.QualitySettings (the engine's quality levels): the level names (the
// engine's defaults unless the host sets the project's) and the current level.
namespace UnityEngine
{
	public static partial class QualitySettings
	{
		private static string[] s_names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		private static int s_level = 3;

		/// <summary>The quality levels' names; the host may set the project's own.</summary>
		public static string[] names
		{
			get { return (string[])s_names.Clone(); }
			set
			{
				s_names = value != null && value.Length > 0 ? (string[])value.Clone() : new[] { "Default" };
				s_level = Mathf.Clamp(s_level, 0, s_names.Length - 1);
			}
		}

		public static int GetQualityLevel() { return s_level; }

		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }

		/// <summary>An index outside the levels is ignored, as in the engine.</summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			if (index >= 0 && index < s_names.Length)
				s_level = index;
		}
	}
}
