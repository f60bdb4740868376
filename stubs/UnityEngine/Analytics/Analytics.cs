// Stand-in for UnityEngine.Analytics.Analytics and AnalyticsResult (the engine's analytics
// service): nothing is sent; each custom event is kept, with a copy of its parameters, in
// SentEvents for a test to read.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
		InvalidData
	}

	public static partial class Analytics
	{
		public class SentEvent
		{
			public SentEvent(string name, Dictionary<string, object> parameters)
			{
				Name = name;
				Parameters = parameters;
			}

			public string Name { get; private set; }

			public Dictionary<string, object> Parameters { get; private set; }

			public override string ToString() { return Name + " (" + Parameters.Count + " parameters)"; }
		}

		/// <summary>Every custom event, in the order sent.</summary>
		public static readonly List<SentEvent> SentEvents = new List<SentEvent>();

		public static AnalyticsResult CustomEvent(string customEventName)
		{
			return CustomEvent(customEventName, null);
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (string.IsNullOrEmpty(customEventName))
				return AnalyticsResult.InvalidData;
			SentEvents.Add(new SentEvent(customEventName, eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>()));
			return AnalyticsResult.Ok;
		}
	}
}
