// Stand-in for Behavior Designer's TaskCategoryAttribute (the editor's grouping of a task class);
// it only holds the category name.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class TaskCategoryAttribute : Attribute
	{
		private readonly string m_category;

		public TaskCategoryAttribute(string category) { m_category = category; }

		public string Category { get { return m_category; } }
	}
}
