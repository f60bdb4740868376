// Stand-in for Behavior Designer's BehaviorTree component (BehaviorDesigner.Runtime.BehaviorTree):
// a MonoBehaviour that ticks its task tree once per Update. The tree is data: in a prefab's JSON,
//   { "$type": "BehaviorDesigner.Runtime.BehaviorTree", "m_restartWhenComplete": true,
//     "m_variables": [ { "$type": "BehaviorDesigner.Runtime.SharedInt", "m_name": "Count", "mValue": 0 } ],
//     "m_rootTask": { "$type": "BehaviorDesigner.Runtime.Tasks.Selector", "m_abortType": "LowerPriority",
//                     "m_children": [ { "$type": "Some.Task.Class", "m_someSharedFloat": { "mValue": 4 },
//                                       "m_target": { "m_name": "Target" } } ] } }
// A task field holding a shared variable with a name is the tree's variable of that name (declared
// in m_variables, or else made from the first task field that names it); an unnamed or missing one
// is the task's own. The data is a prototype shared by the prefab's clones: each tree runs its own
// copy of the tasks and variables, made when it is first used.
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	public partial class BehaviorTree : MonoBehaviour
	{
		[SerializeField]
		private Task m_rootTask = null;

		[SerializeField]
		private List<SharedVariable> m_variables = new List<SharedVariable>();

		/// <summary>Start ticking as soon as the component is enabled (else on EnableBehavior).</summary>
		[SerializeField]
		private bool m_startWhenEnabled = false;

		/// <summary>Start the tree again when its root task has finished.</summary>
		[SerializeField]
		private bool m_restartWhenComplete = true;

		[NonSerialized] private Task m_runtimeRoot;
		[NonSerialized] private Dictionary<string, SharedVariable> m_runtimeVariables;
		[NonSerialized] private bool m_isRunning;
		[NonSerialized] private bool m_isPaused;
		[NonSerialized] private TaskStatus m_lastStatus = TaskStatus.Inactive;
		[NonSerialized] private HashSet<string> m_missingVariablesReported;

		/// <summary>Starts the tree, or resumes it when it was paused.</summary>
		public void EnableBehavior()
		{
			Build();
			m_isPaused = false;
			m_isRunning = m_runtimeRoot != null;
		}

		/// <summary>Stops the tree: the running tasks end.</summary>
		public void DisableBehavior()
		{
			DisableBehavior(false);
		}

		/// <summary>Stops the tree, or with pause only holds it where it is (EnableBehavior resumes).</summary>
		public void DisableBehavior(bool pause)
		{
			if (!m_isRunning) return;
			if (pause)
			{
				m_isPaused = true;
				return;
			}
			m_isRunning = false;
			m_isPaused = false;
			if (m_runtimeRoot != null)
				m_runtimeRoot.Abort();
		}

		public SharedVariable GetVariable(string name)
		{
			Build();
			SharedVariable variable;
			return name != null && m_runtimeVariables.TryGetValue(name, out variable) ? variable : null;
		}

		public void SetVariableValue(string name, object value)
		{
			SharedVariable variable = GetVariable(name);
			if (variable != null)
			{
				variable.SetValue(value);
				return;
			}
			if (m_missingVariablesReported == null) m_missingVariablesReported = new HashSet<string>();
			if (m_missingVariablesReported.Add(name ?? ""))
				Debug.LogWarning("BehaviorTree of " + this.name + ": no variable named " + name + " in its tree");
		}

		// ---- Engine messages ---------------------------------------------------------------------
		private void OnEnable()
		{
			if (m_startWhenEnabled && !m_isRunning)
				EnableBehavior();
		}

		private void Update()
		{
			if (!m_isRunning || m_isPaused || m_runtimeRoot == null) return;
			m_lastStatus = m_runtimeRoot.Tick();
			if (m_lastStatus != TaskStatus.Running && !m_restartWhenComplete)
				m_isRunning = false;
		}

		// ---- The tree's own copy of the data -------------------------------------------------------
		private void Build()
		{
			if (m_runtimeVariables != null) return;
			m_runtimeVariables = new Dictionary<string, SharedVariable>();
			if (m_variables != null)
				foreach (SharedVariable variable in m_variables)
					if (variable != null && !string.IsNullOrEmpty(variable.Name) && !m_runtimeVariables.ContainsKey(variable.Name))
						m_runtimeVariables.Add(variable.Name, variable.Copy());
			if (m_rootTask == null) return;
			m_runtimeRoot = m_rootTask.Copy(this);
			m_runtimeRoot.Awake();
		}

		/// <summary>The variable a task field of this tree holds: the tree's one for a named variable,
		/// else a copy of its own (a new one of the field's type when the data gave none).</summary>
		internal SharedVariable Bind(SharedVariable prototype, Type fieldType)
		{
			if (prototype == null)
				return fieldType.IsAbstract ? null : (SharedVariable)Activator.CreateInstance(fieldType);
			if (string.IsNullOrEmpty(prototype.Name))
				return prototype.Copy();
			SharedVariable shared;
			if (!m_runtimeVariables.TryGetValue(prototype.Name, out shared))
			{
				shared = prototype.Copy();
				m_runtimeVariables.Add(prototype.Name, shared);
			}
			if (fieldType.IsInstanceOfType(shared))
				return shared;
			Debug.LogWarning("BehaviorTree " + name + ": variable " + prototype.Name + " is a " + shared.GetType().Name + ", not a " + fieldType.Name);
			return prototype.Copy();
		}
	}
}
