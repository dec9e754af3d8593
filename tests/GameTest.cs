using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine with the start's scenes and assets registered and its first
/// scene loaded, and drives the game as the start does: scenes, frames, presses, clicks and taps.
/// </summary>
public abstract class GameTest
{
	protected GameTest() => Launch();

	/// <summary>A new launch as the start makes it: the saved game in memory, or read from saveFolder.</summary>
	protected static void Launch(string saveFolder = null)
	{
		Host.Reset(saveFolder);
		Host.Echo = false;
		Scenes.Register();
		Host.LoadScene("FirstScene");
	}

	protected static GameObject Find(string path)
	{
		GameObject found = GameObject.Find(path);
		Assert.True(found != null, "no active object " + path);
		return found;
	}

	protected static string Text(string path) => Find(path).GetComponent<UnityEngine.UI.Text>().text;
	protected static void Click(string path) => Host.Click(Find(path));
	protected static bool Logged(string line) => Host.Log.Any(l => l.Contains(line));
	protected static T One<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

	/// <summary>The menu, then its Start button: GameLevel1 counts down behind the guide.</summary>
	protected static void StartFirstLevel()
	{
		Host.LoadScene("MenuScene");
		Click("Start");
		Host.RunFrames(1);
		Assert.Equal("GameLevel1", Host.SceneName);
	}

	/// <summary>From the menu to a running GameLevel1: the guide closed and the countdown over.</summary>
	protected static void PlayFirstLevel()
	{
		StartFirstLevel();
		Host.RunSeconds(1);
		Click("HowtoPlayBox/Close");
		Host.RunSeconds(3);
		Assert.Equal(GameStates.INGAME, One<GameController>().GetCurrentState());
	}
}
