/*
 * Tests worlds of background elements that are revealed by correct swipes, how far each world has
 * progressed, and the way that progress is saved in PlayerPrefs and restored on the next run.
 * Further tests cover completing a world to unlock another, the world selection screen with its
 * diamond unlock, and each of ten world scripts. Each test drives the game through GameRun
 * commands of the form "click Object method args" and "wait seconds", then checks scene objects
 * and prefs. Worlds can be seeded before startup through the savedPrefs callback, which
 * allWorldsAt uses to unlock all ten worlds at chosen progress.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// GameObject.Find returns null for absent or inactive objects, so this throws unless the named
	/// text is active.
	/// </summary>
	static string text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	static void set(string key, int value) { PlayerPrefs.SetInt(key, value); }

	/// <summary>
	/// Elements are children named bg{world}_{index}; Transform.Find also returns inactive
	/// children, which lets tests read activeSelf.
	/// </summary>
	static Transform canvas { get { return GameObject.Find("BGCanvas").transform; } }

	[Fact]
	public void EveryTenCorrectMovesRevealTheNextElementAndTheCountIsSaved()
	{
		using (GameRun game = new GameRun())
		{
			game.PlayTutorial();
			// Five matching swipes after the tutorial still reveal nothing; the sixth reveals
			// bg1_0.
			for (int i = 0; i < 5; i++)
				game.SwipeMatching();
			Assert.Equal(0, Scenes.background.getCurrentLevelsUnlockedForBG());
			game.SwipeMatching();
			Assert.Equal(1, Scenes.background.getCurrentLevelsUnlockedForBG());
			Assert.True(canvas.Find("bg1_0").gameObject.activeSelf);
			game.GiveUp();
			// Giving up saves the revealed count per world, and LASTGAME holds world and count as
			// "1,1".
			Assert.Equal(1, PlayerPrefs.GetInt("PROGRESSION_BG1"));
			Assert.Equal("1,1", PlayerPrefs.GetString("LASTGAME"));
			Assert.Equal("You unlocked 1 new element!", text("numberOfElementsUnlocked"));
			Assert.Equal("2%", text("progressText"));
		}
		// freshSave false keeps the prefs from the first run, so exactly the one revealed element
		// is restored.
		using (GameRun game = new GameRun(freshSave: false))
		{
			Assert.Equal(1, Scenes.background.getCurrentLevelsUnlockedForBG());
			Assert.True(canvas.Find("bg1_0").gameObject.activeSelf);
			Assert.False(canvas.Find("bg1_1").gameObject.activeSelf);
		}
		// The level file's 0.5 per element holds with a decimal comma too: 11 moves at 2 elements.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			// Seeded at two revealed elements, the tutorial plus seven swipes must reach the third
			// under the comma culture.
			using (GameRun game = new GameRun(savedPrefs: () => { set("bglaunch", 1); PlayerPrefs.SetString("LASTGAME", "1,2"); }))
			{
				game.PlayTutorial();
				for (int i = 0; i < 7; i++)
					game.SwipeMatching();
				Assert.Equal(3, Scenes.background.getCurrentLevelsUnlockedForBG());
			}
		}
		finally
		{
			// Restored in finally so a failing assertion cannot leave later tests running under
			// de-DE.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void RevealingTheLastElementCompletesTheWorldAndExploreOpensTheNext()
	{
		// LASTGAME "1,54" restores 54 revealed elements of world 1 at startup, before any play.
		using (GameRun game = new GameRun(savedPrefs: () => { set("bglaunch", 1); set("ModePopUpShown", 1); PlayerPrefs.SetString("LASTGAME", "1,54"); }))
		{
			Assert.Equal(54, Scenes.background.getCurrentLevelsUnlockedForBG());
			Assert.Null(GameObject.Find("currBGCompletePanel"));
			game.PlayTutorial();
			// Swipes until every element of world 1 is shown; the completion panel is checked only
			// after giving up.
			while (Scenes.background.getCurrentLevelsUnlockedForBG() < CONSTANTS._SIZEBG1)
				game.SwipeMatching();
			game.GiveUp();
			Assert.NotNull(GameObject.Find("currBGCompletePanel"));
			Assert.Equal(1, PlayerPrefs.GetInt("CompletedBg1"));
			// Completing world 1 unlocks world 3, which the completion message names as Goa.
			Assert.Equal(1, PlayerPrefs.GetInt("isBG3Unlocked"));
			Assert.Contains("report achievement achievement_go_unlocked", game.Output);
			Assert.Contains("report achievement achievement_sf_all_rainbows", game.Output);
			Assert.Equal("You discovered all of San Francisco! \n Start exploring Goa.", text("currentBGCompleteMsg"));
			// Explore switches to world 3 and resumes play; the wait lets the transition finish
			// first.
			game.Run("click BackgroundManager click_Explore", "wait 4");
			Assert.Equal(3, Scenes.background.getCurrentBG());
			Assert.Equal("Goa", text("levelTitle"));
			// Finding bg3_83 shows Goa's element list was built on the canvas.
			Assert.NotNull(canvas.Find("bg3_83"));
			Assert.Equal(sceneManagerScript.GAMESTATE.PLAY, Scenes.sceneManager.getState());
		}
	}

	[Fact]
	public void WorldSelectionSwitchesUnlockedWorldsAndSellsLockedOnes()
	{
		using (GameRun game = new GameRun(savedPrefs: () => set("ModePopUpShown", 1)))
		{
			// Opening world select shows the level panel and keeps the unlock panel hidden; world
			// 1 reads 0% without a lock, world 3 is locked.
			game.Run("click UIManager click_LevelSelect false", "wait 0.1");
			Assert.False(Scenes.ui.levelSelectAnimation.GetBool("isLevelPanelHidden"));
			Assert.True(Scenes.ui.unlockPanelAnimator.GetBool("isUnlockPanelHidden"));
			Assert.Equal("0%", text("txt_percent1"));
			Assert.False(GameObject.Find("img_lock1") != null);
			Assert.NotNull(GameObject.Find("img_lock3"));
			game.Run("click UIManager click_selectBackground 1", "wait 0.1");
			Assert.True(Scenes.ui.levelSelectAnimation.GetBool("isLevelPanelHidden"));
			Assert.False(Scenes.ui.unlockPanelAnimator.GetBool("isUnlockPanelHidden"));
			game.PlayTutorial();
			game.GiveUp();
			game.Run("click UIManager click_LevelSelect false", "wait 0.1");
			Assert.False(Scenes.ui.levelSelectAnimation.GetBool("isLevelPanelHidden"));
			// setName and setDiamonds fill the unlock prompt before locked world 3 is selected.
			game.Run("click UIManager setName Goa", "click UIManager setDiamonds 3", "click UIManager click_selectBackground 3");
			Assert.Equal("Explore 100% of San Francisco to unlock Goa", text("txt_exploreText"));
			Assert.Equal("x 3", text("txt_requiredDiamonds"));
			// Confirming unlocks Goa and switches to it, so bg1 elements are replaced by bg3 ones.
			game.Run("click UIManager click_yes", "wait 3");
			Assert.Equal(2, PlayerPrefs.GetInt("LIVES"));
			Assert.Equal(3, Scenes.background.getCurrentBG());
			Assert.Equal("Goa", text("levelTitle"));
			Assert.NotNull(canvas.Find("bg3_0"));
			Assert.Null(canvas.Find("bg1_0"));
			// Ten diamonds are more than this save holds, so the prompt redirects to the shop
			// instead of unlocking.
			game.Run("click UIManager setName Patagonia", "click UIManager setDiamonds 10", "click UIManager click_selectBackground 4", "click UIManager click_yes");
			Assert.Equal("You need more diamonds to unlock Patagonia", text("txt_redirectPrompt"));
			game.Run("click UIManager click_yesRedirect");
			Assert.True(Scenes.ui.canvas_Shop.gameObject.activeSelf);
			// Backing out of both prompts and reselecting world 1 switches back to it.
			game.Run("click UIManager click_noRedirect", "click UIManager click_no", "click UIManager click_selectBackground 1", "wait 3");
			Assert.Equal(1, Scenes.background.getCurrentBG());
			// The flag chooses between the two fonts, checked by the font name on the title.
			game.Run("click UIManager setFontForAllText true");
			Assert.Equal("got_font", GameObject.Find("levelTitle").GetComponent<Text>().font.name);
			game.Run("click UIManager setFontForAllText false");
			Assert.Equal("normal_font", GameObject.Find("levelTitle").GetComponent<Text>().font.name);
		}
	}

	/// <summary>
	/// Element counts indexed by world number; index 0 is unused so that sizes[n] belongs to world
	/// n.
	/// </summary>
	static readonly int[] sizes = { 0, CONSTANTS._SIZEBG1, CONSTANTS._SIZEBG2, CONSTANTS._SIZEBG3, CONSTANTS._SIZEBG4, CONSTANTS._SIZEBG5,
		CONSTANTS._SIZEBG6, CONSTANTS._SIZEBG7, CONSTANTS._SIZEBG8, CONSTANTS._SIZEBG9, CONSTANTS._SIZEBG10 };

	/// <summary>
	/// progress maps a world number to its saved element count; LASTGAME resumes world 1 at
	/// progress(1) so it agrees with PROGRESSION_BG1.
	/// </summary>
	static GameRun allWorldsAt(System.Func<int, int> progress)
	{
		return new GameRun(savedPrefs: () => {
			set("ModePopUpShown", 1);
			set("bglaunch", 1);
			PlayerPrefs.SetString("LASTGAME", "1," + progress(1));
			for (int n = 1; n <= 10; n++) { set("isBG" + n + "Unlocked", 1); set("PROGRESSION_BG" + n, progress(n)); }
		});
	}

	/// <summary>
	/// Joins position, rotation and scale, so a change in any of them gives a different string.
	/// </summary>
	static string pose(Transform t) { return t.position + " " + t.eulerAngles + " " + t.localScale; }

	[Fact]
	public void EveryWorldScriptLoadsItsElementsRevealsThemInPlayAndAnimatesThem()
	{
		// With every world at two elements, bg{n}_0 and bg{n}_1 start visible and bg{n}_2 is the
		// next to reveal.
		using (GameRun game = allWorldsAt(n => 2))
		{
			for (int n = 1; n <= 10; n++)
			{
				game.Run("click UIManager click_selectBackground " + n, "wait 2", "click UIManager click_Play", "wait 3");
				// The last index, sizes[n] - 1, existing shows the whole element list was loaded.
				Assert.NotNull(canvas.Find("bg" + n + "_" + (sizes[n] - 1)));
				Assert.Equal(sizes[n], CONSTANTS._CURRENTBGSIZE);
				Assert.True(canvas.Find("bg" + n + "_1").gameObject.activeSelf);
				Image revealed = canvas.Find("bg" + n + "_2").GetComponent<Image>();
				while (!revealed.gameObject.activeSelf)
					game.SwipeMatching();
				game.Run("wait 1");
				// After a second the revealed element must have faded fully in.
				Assert.True(revealed.color.a >= 1);
				game.GiveUp();
				// killPanel closes the score panel so the next world can be selected.
				game.Run("click HighScoreCanvas killPanel", "wait 1");
			}
		}
		// Two elements short of complete, this pass requires at least one element's pose to change
		// within a second.
		using (GameRun game = allWorldsAt(n => sizes[n] - 2))
		{
			for (int n = 1; n <= 10; n++)
			{
				game.Run("click UIManager click_selectBackground " + n, "wait 2");
				Transform[] elements = Enumerable.Range(0, sizes[n]).Select(i => canvas.Find("bg" + n + "_" + i)).ToArray();
				string[] before = elements.Select(pose).ToArray();
				game.Run("wait 1");
				Assert.Contains(Enumerable.Range(0, sizes[n]), i => pose(elements[i]) != before[i]);
			}
		}
	}
}
