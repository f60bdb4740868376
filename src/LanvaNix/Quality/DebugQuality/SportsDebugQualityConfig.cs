/*
 * Extends the debug quality configuration with a reflective surface resolution, 512 by default,
 * exposed through a read-write property.
 */
using UnityCustom.Quality.DebugQuality;

namespace LanvaNix.Quality.DebugQuality
{
	public class SportsDebugQualityConfig : DebugQualityConfig
	{
		private int m_reflectiveSurfaceResolution = 512;

		public int ReflectiveSurfaceResolution
		{
			get {
				return m_reflectiveSurfaceResolution;
			}
			set {
				m_reflectiveSurfaceResolution = value;
			}
		}
	}
}
