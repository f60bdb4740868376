using UnityCustom.CustomUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The player's view of the screen, shared by the test classes: panels on screen, their parts, taps.</summary>
	internal static class Panels
	{
		/// <summary>Fails on the first exception or error in the log.</summary>
		public static void AssertNoFault()
		{
			string fault = Engine.Log.Find(line => line.StartsWith("Exception:") || line.StartsWith("Error:"));
			Assert.True(fault == null, fault);
		}

		/// <summary>The panel of that type on screen, or null.</summary>
		public static T Displayed<T>() where T : BaseCanvas
		{
			T panel = UnityEngine.Object.FindObjectOfType<T>();
			return panel != null && panel.IsDisplayed ? panel : null;
		}

		/// <summary>Runs frames of the given duration (at most 300) until the panel of that type is on screen, and returns it.</summary>
		public static T RunUntilDisplayed<T>(float frameSeconds) where T : BaseCanvas
		{
			Assert.True(Engine.RunUntil(() => Displayed<T>() != null, 300, frameSeconds), typeof(T).Name + " was not displayed; first fault: " + Engine.Log.Find(line => line.StartsWith("Exception:") || line.StartsWith("Error:")));
			return Displayed<T>();
		}

		/// <summary>The descendant at that path of names ("A/B/C"); fails if a name is not found.</summary>
		public static Transform Child(Component parent, string path)
		{
			Transform current = parent.transform;
			foreach (string name in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in current)
					if (child.gameObject.name == name) found = child;
				Assert.True(found != null, "no child " + path + " under " + parent.gameObject.name + " (no " + name + " under " + current.gameObject.name + ")");
				current = found;
			}
			return current;
		}

		public static string TextOf(Component parent, string path)
		{
			return Child(parent, path).GetComponent<Text>().text;
		}

		/// <summary>The player taps a button of a panel.</summary>
		public static void Tap(Component panel, string buttonPath)
		{
			Child(panel, buttonPath).GetComponent<Button>().onClick.Invoke();
		}
	}
}
