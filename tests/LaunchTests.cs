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
			Assert.EndsWith("MasterAudio: mute everything", game.Output.Substring(0, game.Output.IndexOf("No saved data")).Trim());
			Assert.Equal("San Francisco", GameObject.Find("levelTitle").GetComponent<UnityEngine.UI.Text>().text);
			Transform canvas = GameObject.Find("BGCanvas").transform;
			Assert.NotNull(canvas.Find("bg1_54"));
			Assert.False(canvas.Find("bg1_0").gameObject.activeSelf);
			Assert.Equal("Unlock 55 elements to complete this world.", GameObject.Find("numberOfElementsUnlocked").GetComponent<UnityEngine.UI.Text>().text);
		}
	}
}
