using UnityEngine;

namespace UnityCustom.CustomUtils
{
	public static class WebUtils
	{
		/// <summary>
		/// Opens the link in the device's browser or store application.
		/// </summary>
		public static void OpenURL(string url)
		{
			Application.OpenURL(url);
		}
	}
}
