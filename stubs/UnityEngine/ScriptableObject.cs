// Stand-in for UnityEngine.ScriptableObject (the engine's data asset): created by CreateInstance
// or loaded by the Resources stand-in, it receives Awake and OnEnable as in the engine.
namespace UnityEngine
{
	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T instance = (T)SerializedFields.NewInstance(typeof(T));
			SerializedFields.FillNulls(instance);
			Engine.Awaken(instance);
			return instance;
		}
	}

	public static partial class Engine
	{
		/// <summary>An asset that has just been created or loaded gets Awake and OnEnable.</summary>
		internal static void Awaken(ScriptableObject asset)
		{
			Send(asset, "Awake");
			Send(asset, "OnEnable");
		}
	}
}
