// Stand-in for Behavior Designer's built-in shared variable types that src/ uses but does not
// define itself (SharedInt, SharedBool, SharedTransform); SharedFloat, SharedVector2 and
// SharedVector3 are src/'s own files.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	[Serializable]
	public class SharedInt : SharedVariable<int>
	{
	}

	[Serializable]
	public class SharedBool : SharedVariable<bool>
	{
	}

	[Serializable]
	public class SharedTransform : SharedVariable<Transform>
	{
	}
}
