namespace UnityCustom
{
	/// <summary>
	/// How a resource pack is preloaded for the levels listed in its info.
	/// </summary>
	public enum PreloadType
	{
		NONE,
		ASYNC,
		IMMEDIATE,
		PRELOAD_DEPENDENT_RESOURCES_ASYNC
	}
}
