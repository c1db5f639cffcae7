/*
 * Registers a builder for each scene with Engine, and Launch boots on the save folder and opens
 * the splash scene. Each builder resets the built list, creates its objects through make, and
 * wires the fields and prefabs the scripts expect. Once the game scene's objects exist,
 * fillUnassigned gives every still-null serialized field a placeholder, and a few objects are then
 * reparented or hidden. The static fields expose the game scene's main scripts to other code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes as the editor would have saved them: the objects the scripts look
/// up by name, the fields a scene holds, and the prefabs the scripts load. The example and the
/// tests load these same scenes.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These five are set only by buildGame, so they stay null while only the splash scene has
	/// loaded; Commands.show checks sceneManager for exactly that.
	/// </summary>
	public static sceneManagerScript sceneManager;
	public static blobScript blob;
	public static wallScript walls;
	public static backgroundManagerScriptNoLock background;
	public static UIScript ui;

	/// <summary>
	/// Each builder replaces this list before its first make, and make appends every object to it,
	/// placeholders included, so make only works inside a builder.
	/// </summary>
	static List<GameObject> built;

	public static void Register()
	{
		// The level text is read once, at registration, and captured by the game builder, so every
		// load of oGame builds from the same text; a missing file throws from Launch.
		string level = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "level.xml"));
		Engine.RegisterScene("splash", buildSplash);
		Engine.RegisterScene("oGame", () => buildGame(level));
	}

	/// <summary>A new run of the program on the save folder, starting at the splash scene.</summary>
	public static void Launch(string saveFolder)
	{
		Engine.Boot(saveFolder);
		Register();
		// The splash scene is loaded by the name it was registered under just above, so Register
		// has to run first.
		Engine.LoadScene("splash");
	}

	static GameObject make(string name, Transform parent, params Type[] types)
	{
		// Every object gets a RectTransform as its first component, ahead of the requested types.
		List<Type> all = new List<Type>(types);
		all.Insert(0, typeof(RectTransform));
		GameObject go = new GameObject(name, all.ToArray());
		// The tag is set only when a Text is among the requested types, so a Text added later to
		// the object gets no tag.
		if (go.GetComponent<Text>() != null)
			go.tag = "textUI";
		if (parent != null)
			go.transform.SetParent(parent, false);
		built.Add(go);
		return go;
	}

	static T add<T>(string name, Transform parent = null) where T : Component
	{
		return make(name, parent, typeof(T)).GetComponent<T>();
	}

	static void buildSplash()
	{
		built = new List<GameObject>();
		add<Image>("elririo_image");
		add<SplashScene>("SplashScene").fadeFactor = 0.02f;
	}

	static void buildGame(string level)
	{
		built = new List<GameObject>();
		make("MusicManager", null, typeof(musicManager));
		make("FlurryManager", null, typeof(FlurryAnalyticsManager), typeof(OneSignalPushManager));
		make("AdmobManager", null, typeof(crossPlatformAdmobController));

		walls = add<wallScript>("Wall");
		walls.wallPrefab = Engine.MakePrefab(make("wall", null, typeof(Renderer), typeof(Collider2D)));
		walls.wallPrefab.transform.localScale = new Vector3(0.4f, 6f, 1f);

		GameObject sm = make("SceneManager", null, typeof(sceneManagerScript), typeof(PlayerMetricsScript));
		sceneManager = sm.GetComponent<sceneManagerScript>();
		sceneManager.levelFile = new TextAsset(level);

		GameObject blobObject = make("BLOB", null, typeof(Renderer), typeof(Rigidbody2D), typeof(Collider2D), typeof(blobScript));
		blobObject.transform.localScale = Vector3.zero;
		blob = blobObject.GetComponent<blobScript>();
		blob.tutArrow = Engine.MakePrefab(make("tutArrow", null, typeof(Renderer)));
		blob.tutHand = Engine.MakePrefab(make("tutHand", null, typeof(Renderer)));
		blob.wallTemp = make("wallTemp", null);
		// This is the point _RADIUS out along the x axis, (4, 0, 0), the walls' distance from the
		// centre.
		blob.wallTemp.transform.position = new Vector3(CONSTANTS._RADIUS, 0, 0);

		make("Main Camera", null, typeof(Camera), typeof(cameraScript));
		make("BGCanvas", null, typeof(Canvas));
		background = add<backgroundManagerScriptNoLock>("BackgroundManager");
		background.snowParticle = add<ParticleSystem>("snowParticle", background.transform);
		background.snowParticle.gameObject.AddComponent<particleSort>();
		GameObject trail = make("trailAnimation", null, typeof(ParticleSystem), typeof(particleLayerSortingScript));
		trail.GetComponent<particleLayerSortingScript>().particleSystem = trail.GetComponent<ParticleSystem>();

		GameObject unlockPanel = make("UnlockedElementsPanel", null, typeof(Image), typeof(Animator), typeof(progressBarScript));
		Animator unlockAnimator = unlockPanel.GetComponent<Animator>();
		// One Animator is shared by this panel's progressBarScript and, below, by UIScript and
		// levelSelectorScript.
		unlockPanel.GetComponent<progressBarScript>().unlockPanelAnimator = unlockAnimator;

		GameObject uiManager = make("UIManager", null, typeof(UIScript), typeof(plusOneAnim), typeof(levelSelectorScript), typeof(NativePlatformScript));
		ui = uiManager.GetComponent<UIScript>();
		plusOneAnim plus = uiManager.GetComponent<plusOneAnim>();
		levelSelectorScript levels = uiManager.GetComponent<levelSelectorScript>();
		GameObject guiText = Engine.MakePrefab(make("guiTextPrefab", null, typeof(GUIText)));
		ui.guiTextPrefab = plus.guiTextPrefab = guiText;

		ui.canvas_Play = add<Canvas>("canvas_Play", uiManager.transform);
		ui.btn_Play = add<Button>("btn_Play", ui.canvas_Play.transform);
		ui.btn_Play.gameObject.tag = "MainPlayButton";
		ui.canvas_Score = add<Canvas>("canvas_Score", uiManager.transform);
		ui.lbl_Score = add<Text>("lbl_Score", ui.canvas_Score.transform);
		ui.canvas_Shop = levels.canvas_Shop = add<Canvas>("canvas_Shop", uiManager.transform);
		ui.shopAnimator = levels.shopAnimator = ui.canvas_Shop.gameObject.AddComponent<Animator>();
		// The shop starts marked hidden; with ShopHideClip added at the end of the build, the
		// canvas switches itself off on its first Update.
		ui.shopAnimator.SetBool("isShopHidden", true);
		ui.requestRemoveAds = background.requestRemoveAds = add<Image>("requestRemoveAds", uiManager.transform);
		ui.requestRemoveAds.gameObject.SetActive(false);
		ui.unlockPanelAnimator = levels.unlockPanelAnimator = unlockAnimator;
		ui.pnl_Progress = levels.pnl_Progress = unlockPanel.GetComponent<Image>();

		GameObject levelSelect = make("pnl_LevelSelect", uiManager.transform, typeof(Image), typeof(Animator));
		ui.pnl_LevelSelect = levels.pnl_LevelSelect = levelSelect.GetComponent<Image>();
		ui.levelSelectAnimation = levels.levelSelectAnimation = levelSelect.GetComponent<Animator>();
		levels.NormalWorldsPanel = make("NormalWorldsPanel", levelSelect.transform, typeof(Image), typeof(CanvasGroup)).GetComponent<Image>();
		levels.GoTWorldsPanel = make("GoTWorldsPanel", levelSelect.transform, typeof(Image), typeof(CanvasGroup)).GetComponent<Image>();
		// Worlds 1 to 5 go under NormalWorldsPanel and 6 to 10 under GoTWorldsPanel, giving
		// txt_percent1 to txt_percent10 and img_lock1 to img_lock10.
		for (int i = 1; i <= 10; i++)
		{
			Transform panel = (i <= 5 ? levels.NormalWorldsPanel : levels.GoTWorldsPanel).transform;
			add<Text>("txt_percent" + i, panel);
			add<Image>("img_lock" + i, panel);
		}
		levels.musicCredits = make("musicCredits", uiManager.transform);
		add<Underline>("txt_musicCredits", levels.musicCredits.transform).GetComponent<Text>().text = "Music by Velmar";

		ui.HighScoreCanvas = make("HighScoreCanvas", null, typeof(Canvas), typeof(CanvasGroup), typeof(HighScoreSharingPopUp)).GetComponent<Canvas>();
		ui.userProgressTopBarScript = add<UserProgessTopBar>("UserProgressTopBar");
		make("UserProgressBar", null, typeof(CanvasGroup), typeof(UserProgressBar));

		StatsScript stats = make("statsCanvas", null, typeof(CanvasGroup), typeof(StatsScript)).GetComponent<StatsScript>();
		stats.barGraphArray = new Image[5];
		for (int i = 0; i < 5; i++)
		{
			stats.barGraphArray[i] = make("bar" + i, stats.transform, typeof(Image), typeof(GradienHandlerScript)).GetComponent<Image>();
			GradienHandlerScript handler = stats.barGraphArray[i].GetComponent<GradienHandlerScript>();
			handler.score = add<Text>("score", stats.barGraphArray[i].transform);
			// Each bar's gradient runs red, yellow, green, so a value of 0.5 evaluates to yellow.
			handler.gradient = new Gradient { colors = new Color[] { Color.red, Color.yellow, Color.green } };
		}

		make("smallDiamond", null, typeof(Image), typeof(bonusDiamondAnim));
		make("DebugCanvas", null, typeof(DebugCanvas));
		make("FPSText", null, typeof(Text), typeof(HUDFPS));
		make("Plane", null, typeof(Renderer), typeof(PlaneAnimation)).transform.position = new Vector3(7, 2, 0);
		make("SpaceComet", null, typeof(spaceCometAnimation)).transform.position = new Vector3(9, 3, 0);
		make("BlinkingStar", null, typeof(blinkAnimationController));
		make("TestObject", null, typeof(TestScript));

		GameObject modePopUp = make("ThroneUpdateCanvas", null, typeof(CanvasGroup), typeof(SelectModeScript));
		// This object is both part of the scene and registered as the prefab of the same name.
		Engine.RegisterPrefab("ThroneUpdateCanvas", modePopUp);

		// The fill runs over a snapshot, because make appends the new placeholders to built while
		// the loop runs; they are not filled in turn. The reparenting below needs fields that this
		// fill creates, so it must come after.
		foreach (GameObject go in built.ToArray())
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				fillUnassigned(mb);
		// Each label of the lose dialog sits on its button, and shows only with it.
		ui.lbl_RequiredDiamondsText.transform.SetParent(ui.btn_ContinueDiamond.transform, false);
		ui.lbl_ContinueText.transform.SetParent(ui.btn_Continue.transform, false);
		ui.lbl_GiveUpText.transform.SetParent(ui.btn_GiveUp.transform, false);
		ui.HighScoreCanvas.gameObject.SetActive(false);
		// The message moves under its panel, so hiding the panel hides the message too.
		background.currentBGCompleteMsg.transform.SetParent(background.currBGCompletePanel.transform, false);
		background.currBGCompletePanel.gameObject.SetActive(false);
		ui.canvas_Shop.gameObject.AddComponent<ShopHideClip>();
	}

	/// <summary>The effect of the shop's hide clip: once it has played, the shop canvas is gone.</summary>
	class ShopHideClip : MonoBehaviour
	{
		void Update()
		{
			// Once it has switched its own object off, this Update no longer runs, so showing the
			// shop again depends on other code.
			if (GetComponent<Animator>().GetBool("isShopHidden"))
				gameObject.SetActive(false);
		}
	}

	/// <summary>An unassigned field of a script gets a placeholder: a child named after the field.</summary>
	static void fillUnassigned(MonoBehaviour script)
	{
		// The loop climbs the script's base types for as long as they are declared in the game's
		// own assembly, the one holding UIScript, so engine base classes add no fields;
		// DeclaredOnly visits each field only once.
		for (Type t = script.GetType(); t.Assembly == typeof(UIScript).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Only the fields Unity would serialize, public ones or private ones marked
				// SerializeField, are considered, and a field that already holds a value is kept.
				if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(script) != null)
					continue;
				Type ft = f.FieldType;
				// Only component types from the engine's own assembly become a child object named
				// after the field that carries that component. Fields typed as one of the game's
				// scripts, and types not handled below, such as strings or arrays, stay null.
				if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(Component).Assembly)
					f.SetValue(script, make(f.Name, script.transform, ft).GetComponent(ft));
				else if (ft == typeof(GameObject))
					f.SetValue(script, make(f.Name, script.transform));
				else if (ft == typeof(Sprite))
					f.SetValue(script, new Sprite { name = f.Name });
				else if (ft == typeof(Font))
					f.SetValue(script, new Font { name = f.Name });
				else if (ft == typeof(Gradient))
					f.SetValue(script, new Gradient());
			}
	}
}
