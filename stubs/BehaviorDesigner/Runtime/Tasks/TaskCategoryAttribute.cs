// Stand-in for Behavior Designer's TaskCategoryAttribute (the editor's grouping of a task class);
// it only marks the class.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class TaskCategoryAttribute : Attribute
	{
		public TaskCategoryAttribute(string category) { }
	}
}
