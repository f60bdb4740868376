// Stand-in for UnityEngine.SocialPlatforms.ILocalUser (the signed-in player of the engine's social
// API, Game Center on iOS): only what src/ calls.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }

		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}
}
