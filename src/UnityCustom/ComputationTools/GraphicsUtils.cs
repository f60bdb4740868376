using UnityEngine;

namespace UnityCustom.ComputationTools
{
	public static class GraphicsUtils
	{
		/// <summary>
		/// True when the world position projects inside the camera's view and lies in front of it.
		/// </summary>
		public static bool IsPositionInCamera(Camera camera, Vector3 position)
		{
			Vector3 viewportPos = camera.WorldToViewportPoint(position);
			return viewportPos.z > 0f && viewportPos.x >= 0f && viewportPos.x <= 1f && viewportPos.y >= 0f && viewportPos.y <= 1f;
		}
	}
}
