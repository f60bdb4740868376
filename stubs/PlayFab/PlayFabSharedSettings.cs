// Stand-in for PlayFabSharedSettings (the SDK's settings asset, global namespace): the title id,
// set from the asset's data.
using UnityEngine;

public class PlayFabSharedSettings : ScriptableObject
{
	public string TitleId;
}
