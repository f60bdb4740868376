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
		public static implicit operator SharedInt(int value) { return new SharedInt { mValue = value }; }
	}

	[Serializable]
	public class SharedBool : SharedVariable<bool>
	{
		public static implicit operator SharedBool(bool value) { return new SharedBool { mValue = value }; }
	}

	[Serializable]
	public class SharedTransform : SharedVariable<Transform>
	{
		public static implicit operator SharedTransform(Transform value) { return new SharedTransform { mValue = value }; }
	}
}
