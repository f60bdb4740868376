using System;
using System.IO;
using LanvaNix.Saves;
using LanvaNix.UI.Menu.MenuPanels;
using UnityCustom.Saves;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Starts the game as the player does and runs its frame loop until the menu shows its home
	/// panel, printing the log (Engine.EchoLog). On the first start of a data folder the menu asks
	/// for a new saved game: the program plays that step as a player would (a name, the team the
	/// panel starts on, picked at random, "new game"); on later starts it loads the first saved
	/// game of the list.
	/// Usage: dotnet run --project example [data folder] [frames]
	/// </summary>
	public static class Program
	{
		private const float FrameTime = 1f / 30f;

		public static int Main(string[] args)
		{
			string dataFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "hockey-player");
			int maxFrames = args.Length > 1 ? int.Parse(args[1]) : 600;

			Engine.EchoLog = true;
			Console.WriteLine("Data folder: " + dataFolder);
			Boot.Start(dataFolder);

			bool home = Engine.RunUntil(() => MenuScene.IsHomePanelDisplayed() || IsDisplayed<NewGamePanel>() || IsDisplayed<LoadGamePanel>(), maxFrames, FrameTime);
			if (!MenuScene.IsHomePanelDisplayed())
			{
				if (IsDisplayed<NewGamePanel>())
					CreateSavedGame(UnityEngine.Object.FindObjectOfType<NewGamePanel>());
				else if (IsDisplayed<LoadGamePanel>())
					LoadFirstSavedGame(UnityEngine.Object.FindObjectOfType<LoadGamePanel>());
				home = Engine.RunUntil(MenuScene.IsHomePanelDisplayed, maxFrames, FrameTime);
			}
			Debug.Log(home ? "Menu: home panel displayed at frame " + Time.frameCount : "Menu: the home panel was not displayed");
			// A few seconds on the home panel: the background movie starts, the daily cup time shows.
			Engine.Run(90, FrameTime);

			int faults = Engine.Log.FindAll(line => line.StartsWith("Exception:") || line.StartsWith("Error:")).Count;
			Console.WriteLine(faults + " fault(s) in the log.");
			return home && faults == 0 ? 0 : 1;
		}

		private static bool IsDisplayed<T>() where T : UnityCustom.CustomUI.BaseCanvas
		{
			T panel = UnityEngine.Object.FindObjectOfType<T>();
			return panel != null && panel.IsDisplayed;
		}

		/// <summary>The player types a name and creates a saved game with the team the panel starts on (a random one).</summary>
		private static void CreateSavedGame(NewGamePanel panel)
		{
			Debug.Log("Player: new game \"Player\" with the team the panel starts on");
			InputField name = Child(panel.transform, "Username").GetComponent<InputField>();
			name.text = "Player";
			name.onEndEdit.Invoke(name.text);
			Child(panel.transform, "NewGameButton").GetComponent<Button>().onClick.Invoke();
		}

		/// <summary>The player picks the first saved game of the list and loads it.</summary>
		private static void LoadFirstSavedGame(LoadGamePanel panel)
		{
			GameSavesManager saves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			Debug.Log("Player: loads the saved game " + saves.GetUserDataSaveObject().SavedGamesIds[0]);
			Child(panel.transform, "SavedGames/Content").GetChild(0).GetComponent<Button>().onClick.Invoke();
			Child(panel.transform, "LoadGameButton").GetComponent<Button>().onClick.Invoke();
		}

		private static Transform Child(Transform parent, string path)
		{
			foreach (string name in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in parent)
					if (child.gameObject.name == name) found = child;
				parent = found;
			}
			return parent;
		}
	}
}
