/*
 * Checks what a first launch leaves behind once the splash has faded: saved prefs, the mode popup,
 * the world title and backgrounds. It also checks that mistyped console commands are reported
 * while the run goes on. Both tests rely on GameRun, which starts the game on a fresh save folder
 * and, unless told otherwise, waits three seconds.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchFadesInTheSplashThenOpensTheGameWithItsModePopUp()
	{
		using (GameRun game = new GameRun())
		{
			Assert.Equal(sceneManagerScript.GAMESTATE.OPENINGSCENE, Scenes.sceneManager.getState());
			Assert.Equal(1, PlayerPrefs.GetInt("launchCount"));
			Assert.Equal(CONSTANTS._INITIALDIAMONDS, PlayerPrefs.GetInt("LIVES"));
			Assert.NotEqual(0f, Scenes.walls.wallArray[0].transform.eulerAngles.z);
			Assert.Equal(1, PlayerPrefs.GetInt("soundEnabled"));
			Assert.NotNull(GameObject.Find("ThroneUpdateCanvas(Clone)"));
			// The click sound plays muted because the mode popup has not been dismissed yet;
			// dismissing it unmutes the audio.
			Assert.Contains("MasterAudio: (muted) play ButtonClick", game.Run("click UIManager click_Shop", "click UIManager click_Close"));
			Assert.Equal("San Francisco", GameObject.Find("levelTitle").GetComponent<UnityEngine.UI.Text>().text);
			Transform canvas = GameObject.Find("BGCanvas").transform;
			Assert.NotNull(canvas.Find("bg1_54"));
			Assert.False(canvas.Find("bg1_0").gameObject.activeSelf);
			Assert.Equal("Unlock 55 elements to complete this world.", GameObject.Find("numberOfElementsUnlocked").GetComponent<UnityEngine.UI.Text>().text);
		}
	}

	[Fact]
	public void TypedMistakesAreReportedAndTheProgramGoesOnAndSavesAtQuit()
	{
		// Running show before any wait reaches the game before its scene has loaded.
		using (GameRun game = new GameRun(firstCommand: "show"))
		{
			Assert.Contains("the game scene is not loaded yet", game.Output);
			string said = game.Run("wait 3", "swipe", "swipe sideways", "click UIManager", "wait abc", "texts",
				"click UIManager buttonScaleDownAnim nosuch", "click UIManager click_LevelSelect maybe", "show");
			// Five of the bad commands print the usage text. The two clicks with an unexpected
			// extra argument get as far as SendMessage and fail there.
			Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(said, "commands: wait S").Count);
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(said, "SendMessage .* failed").Count);
			Assert.Contains("state=OPENINGSCENE", said);
			Assert.Contains("Metrics saved.", game.Run("quit"));
		}
	}
}
