// Stand-in for Behavior Designer's task base classes (BehaviorDesigner.Runtime.Tasks.Task, Action,
// Conditional and TaskStatus): the virtuals the AI tasks override (OnAwake, OnStart, OnUpdate,
// OnEnd), GetComponent on the tree's object, and the plain running of one task per tick that the
// stand-in's BehaviorTree drives. A task described in data is a prototype; every tree runs its own
// copy (see BehaviorTree).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus
	{
		Inactive,
		Failure,
		Success,
		Running
	}

	[Serializable]
	public class Task
	{
		[NonSerialized] internal BehaviorTree m_owner;
		/// <summary>Started (OnStart sent) and not yet ended.</summary>
		[NonSerialized] internal bool m_isRunning;
		/// <summary>What the task returned last since its parent started (Inactive: not run yet).</summary>
		[NonSerialized] internal TaskStatus m_status = TaskStatus.Inactive;

		public virtual void OnAwake() { }

		public virtual void OnStart() { }

		public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }

		public virtual void OnEnd() { }

		public T GetComponent<T>() { return m_owner.GetComponent<T>(); }

		// ---- Running, as the tree does it ----------------------------------------------------------
		/// <summary>One tick: OnStart when not running yet, OnUpdate, and OnEnd once it is done.</summary>
		internal TaskStatus Tick()
		{
			if (!m_isRunning)
			{
				m_isRunning = true;
				OnStart();
			}
			TaskStatus status = OnUpdate();
			m_status = status;
			if (status != TaskStatus.Running)
			{
				m_isRunning = false;
				OnEnd();
			}
			return status;
		}

		/// <summary>Stops a running task before it is done (its running children first).</summary>
		internal virtual void Abort()
		{
			if (!m_isRunning) return;
			m_isRunning = false;
			OnEnd();
		}

		internal virtual void Awake()
		{
			OnAwake();
		}

		// ---- The tree's own copy of a prototype ----------------------------------------------------
		/// <summary>A new task of the same class (its initializers run) with the serialized fields of
		/// this one: child tasks copied too, shared variables bound to the tree's.</summary>
		internal Task Copy(BehaviorTree owner)
		{
			Type type = GetType();
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			Task copy = ctor != null ? (Task)ctor.Invoke(null) : (Task)MemberwiseClone();
			copy.m_owner = owner;
			copy.m_isRunning = false;
			copy.m_status = TaskStatus.Inactive;
			foreach (FieldInfo field in SerializedFieldsOf(type))
				field.SetValue(copy, CopyValue(field.GetValue(this), field.FieldType, owner));
			return copy;
		}

		private static object CopyValue(object value, Type fieldType, BehaviorTree owner)
		{
			Task task = value as Task;
			if (task != null) return task.Copy(owner);
			if (typeof(SharedVariable).IsAssignableFrom(fieldType))
				return owner.Bind((SharedVariable)value, fieldType);
			if (value is IList && IsTaskList(fieldType))
			{
				IList source = (IList)value;
				IList list = fieldType.IsArray
					? (IList)Array.CreateInstance(fieldType.GetElementType(), source.Count)
					: (IList)Activator.CreateInstance(fieldType);
				for (int i = 0; i < source.Count; i++)
				{
					object item = source[i] == null ? null : ((Task)source[i]).Copy(owner);
					if (fieldType.IsArray) list[i] = item; else list.Add(item);
				}
				return list;
			}
			return value;
		}

		private static bool IsTaskList(Type type)
		{
			if (type.IsArray) return typeof(Task).IsAssignableFrom(type.GetElementType());
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
				&& typeof(Task).IsAssignableFrom(type.GetGenericArguments()[0]);
		}

		/// <summary>The fields the data sets: public or [SerializeField], not [NonSerialized].</summary>
		internal static IEnumerable<FieldInfo> SerializedFieldsOf(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
		}
	}

	/// <summary>A leaf that acts on the game.</summary>
	[Serializable]
	public class Action : Task
	{
	}

	/// <summary>A leaf that checks a condition: Success or Failure.</summary>
	[Serializable]
	public class Conditional : Task
	{
	}
}
