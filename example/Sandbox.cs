// Builds the "_Sandbox" scene as Unity would load it: its objects, inactive, with every field the scene fills,
// then activates it so that Awake and Start run. Art is blank placeholders: the plain UI references are filled by
// reflection with objects named after their fields.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Load is the only public entry; the builders it calls share prefabs, so every template they make
/// ends up under the same inactive root.
/// </summary>
public static class Sandbox {
	// Fields the scripts set at run time start empty.
	static readonly string[] runtimeFields = { "bestTarget", "currentPlatform", "_character", "previous", "trail", "screenshot" };
	/// <summary>
	/// Replaced on each Load. It is kept inactive so the templates under it do not wake until they
	/// are instantiated.
	/// </summary>
	static Transform prefabs;

	public static void Load() {
		Engine.Reset();
		// Any level load rebuilds the whole scene by running Load again.
		Engine.onLoadLevel = level => Load();
		UIContainer.ClearContainerStack();
		var scene = new GameObject("_Sandbox").transform;
		// Built inactive so that no Awake runs before every field is filled; the SetActive(true)
		// at the end wakes everything at once, as a scene load would.
		scene.gameObject.SetActive(false);
		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		Add<LocM>(scene, "LocM");
		Add<SprocketInputModule>(scene, "SprocketInputModule");
		var gm = Add<GM>(scene, "GM");
		// Filled immediately because BuildUI later moves gm.bestScoreRoot, gm.bestScore and
		// gm.shareText into the canvas, so they must already exist.
		Fill(gm);
		var sm = Add<SM>(scene, "SM");
		sm.sfxSource = sm.gameObject.AddComponent<AudioSource>();
		// One clip per SFXType value, in Enum.GetValues order; SM.PlaySFX indexes this array by
		// (int)type.
		sm.clips = Enum.GetValues(typeof(SFXType)).Cast<SFXType>().Select(t => new AudioClip(t.ToString())).ToArray();
		var music = Fill(Add<MusicM>(scene, "MusicM"));
		// Fill gave layers three AudioSources named layers0 to layers2, and each one gets its own
		// clip here.
		for (int i = 0; i < music.layers.Length; i++) music.layers[i].clip = new AudioClip("MusicLayer" + i);
		Add<AchievementManager>(scene, "AchievementManager");
		Add<Purchaser>(scene, "Purchaser");
		Add<AdManager>(scene, "AdManager");
		var cam = Add<Camera>(scene, "Main Camera");
		cam.backgroundColor = new Color(0.2f, 0.6f, 0.9f);
		BuildThemes(Add<TM>(scene, "TM"));
		BuildLevel(Add<PlatformController>(scene, "PlatformController"), cam);
		BuildUI(Add<UICanvasScaler>(scene, "Canvas").transform, gm);
		scene.gameObject.SetActive(true);
	}

	static void BuildThemes(TM tm) {
		foreach (var (type, key) in new[] { (ThemeTypes.Default, "THEME_DEFAULT"), (ThemeTypes.Crate, "THEME_CRATE"), (ThemeTypes.Springtime, "THEME_SPRINGTIME") }) {
			var theme = Add<TileTheme>(tm.transform, "Theme_" + type);
			theme.themType = type;
			theme.themeName = key;
			Fill(theme);
			tm.themeItems.Add(theme);
		}
		foreach (var (skin, name) in new[] { (PlayerSkin.Default, "DIGBY"), (PlayerSkin.Robot, "ROBO DIGBY"), (PlayerSkin.Ninja, "NINJA DIGBY") }) {
			var c = Add<Character>(prefabs, "Character_" + skin);
			c.skinType = skin;
			c.skinName = name;
			// Set before Fill runs so Fill finds these fields filled; otherwise it would create
			// separate placeholder child objects for them.
			c._transform = c.transform;
			c._rigidBody = c.gameObject.AddComponent<Rigidbody>();
			var box = c.gameObject.AddComponent<BoxCollider>();
			// A 0.8 by 1 by 0.8 box raised by 0.5, so its bottom sits at the object's origin.
			box.size = new Vector3(0.8f, 1f, 0.8f);
			box.center = new Vector3(0, 0.5f, 0);
			// Assigned before Fill(c), so Fill keeps this preview rather than making a new one.
			c.skinPreview = Add<SkinPreview>(prefabs, "SkinPreview_" + skin);
			c.skinPreview.skinType = skin;
			Fill(c.skinPreview);
			Fill(c);
			tm.players.Add(c);
		}
		foreach (var (type, key) in new[] { (TrailType.Default, "TRAIL_DEFAULT"), (TrailType.Fire, "TRAIL_FIRE"), (TrailType.Sparkle, "TRAIL_SPARKLE") }) {
			var trail = type == TrailType.Sparkle ? Add<PlayerTrail_LineRenderer>(prefabs, "Trail_" + type) : Add<PlayerTrail>(prefabs, "Trail_" + type);
			trail.trailType = type;
			trail.preview = Add<TrailPreview>(prefabs, "TrailPreview_" + type);
			trail.preview.trailType = type;
			trail.preview.trailNameKey = key;
			Fill(trail.preview);
			Fill(trail);
			tm.playerTrails.Add(trail);
		}
		tm.crossPromoItem = new[] { new CrossPromoItem {
			Themes = new[] { ThemeTypes.Springtime }, Characters = new[] { PlayerSkin.Ninja },
			gameIcon = new Sprite { name = "DigbyForeverIcon" }, storeAndroid = "https://play.google.com/store/apps/details?id=com.example.digbyforever"
		} };
		Fill(tm);
	}

	static void BuildLevel(PlatformController pc, Camera cam) {
		pc.cam = cam;
		pc.camTransform = cam.transform;
		pc.rootTransform = Add<Transform>(pc.transform, "Level");
		pc.basePlatformC = MakePlatform(pc.rootTransform, "BasePlatform");
		pc.basePlatformC._collider.size = new Vector3(9f, 1f, 1f);
		pc.basePlatform = pc.basePlatformC.transform;
		// Placed at y -6; currentHeight below is set to -5, one unit above it.
		pc.basePlatform.localPosition = new Vector3(0, -6f, 0);
		pc.platformPrefab = MakePlatform(prefabs, "Platform");
		pc.coinPrefab = MakeCoin("Coin");
		pc.coinPrefabSpecial = MakeCoin("CoinSpecial");
		pc.scoreTargets.Add(Add<Transform>(pc.transform, "ScoreTarget"));
		pc.currentHeight = -5f;
		Fill(pc);
		// Fill has already created scoreTrigger and, through recursion, its display; the display
		// starts hidden.
		Hide(pc.scoreTrigger.display);
	}

	static Platform MakePlatform(Transform parent, string name) {
		var p = Add<Platform>(parent, name);
		p._transform = p.transform;
		p._rigidbody = p.gameObject.AddComponent<Rigidbody>();
		// Kinematic, so only script moves the platforms, never physics.
		p._rigidbody.isKinematic = true;
		p._collider = p.gameObject.AddComponent<BoxCollider>();
		Fill(p);
		return p;
	}

	static Coin MakeCoin(string name) {
		var c = Add<Coin>(prefabs, name);
		c.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		// A trigger collider, so Coin.OnTriggerEnter fires on contact instead of a collision. The
		// kinematic body keeps the coin still.
		c.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		Add<Transform>(c.transform, "Visual");
		return c;
	}

	static void BuildUI(Transform canvas, GM gm) {
		// The canvas already carries the UICanvasScaler that Add put there.
		Fill(canvas.GetComponent<UICanvasScaler>());
		Fill(Add<UIBlocker>(canvas, "UIBlocker"));
		Put(canvas, gm.bestScoreRoot);
		Put(gm.bestScoreRoot, gm.bestScore);
		Hide(gm.bestScoreRoot);

		var pre = Add<Panel_PreGame>(canvas, "Panel_PreGame");
		// Fill makes each panel part as a child of the panel; the Put calls then rebuild the
		// nesting the panel expects.
		Fill(pre);
		Put(pre.root, pre.canvasMain);
		Put(pre.canvasMain, pre.canvasLogo, pre.canvasMenu, pre.canvasShop, pre.canvasUpsell, pre.canvas_PlusCoins);
		Put(pre.canvasLogo, pre.logoRect);
		Put(pre.canvasMenu, pre.menuButtons, pre.shareButton, pre.shareButtonBounce, pre.customiseAnimators, pre.bestScore);
		Put(pre.canvasShop, pre.shopRoot, pre.desc_Coins_Small, pre.desc_Coins_Medium, pre.desc_Coins_Large);
		Put(pre.canvas_PlusCoins, pre.info_PlusCoins);
		Hide(pre.shopRoot, pre.upsellRoot, pre.canvas_PlusCoins);
		// Placeholder starts every CanvasGroup at alpha 0, which Host.Show treats as hidden, so
		// the main group is raised here.
		pre.canvasMain.alpha = 1f;
		var menu = pre.canvasMenu.transform;
		Fill(Add<UICurrentCoinDisplay>(menu, "MenuCoins"));
		Fill(pre.shareButtonBounce.AddComponent<UIBounce>());
		var flash = Add<UIFancyFlash>(menu, "FancyFlash");
		Fill(flash);
		// Overrides whatever container Placeholder gave itemKey, pointing it at the pre-game
		// panel.
		flash.itemKey.container = pre;
		foreach (Type piece in new[] { typeof(UIDigbyRandomAnimator), typeof(UISpriteAnimator), typeof(UISpriteRandomAnimator), typeof(UIStartBurst),
			typeof(UIFancyFade), typeof(UIPlatformIcon), typeof(UINotification), typeof(UIReplaykitRecordIcon) }) {
			// Each listed type gets its own child object under the menu and is then filled.
			Component c = Fill((Component)Add<Transform>(menu, piece.Name).gameObject.AddComponent(piece));
			if (c is UINotification n) Put(n.root, n.number);
		}

		var score = Add<Panel_Score>(canvas, "Panel_Score");
		score.markerPrefab = MakeMarker(prefabs, "Marker");
		// Both markers are set before Fill(score), so Fill keeps them. The template goes under the
		// inactive prefabs root; the player's marker goes under the panel itself.
		score.markerPlayer = MakeMarker(score.transform, "MarkerPlayer");
		Fill(score);
		Put(score._canvas, score._score, score._coins);
		Hide(score.dblJumpMessage);
		var runCoins = score._coins.gameObject.AddComponent<UICurrentCoinDisplay>();
		// Pointed at _coins before Fill runs, so Fill does not create a separate label for it.
		runCoins.coinLabel = score._coins;
		Fill(runCoins);

		var cu = Add<Panel_Customisation>(canvas, "Panel_Customisation");
		cu.themePreviewPrefab = Fill(Add<ThemePreview>(prefabs, "ThemePreview"));
		cu.randomThemePreviewPrefab = Fill(Add<ThemePreview>(prefabs, "ThemePreview_Random"));
		// Fill does not touch enum or string fields, so setting them after Fill is safe.
		cu.randomThemePreviewPrefab.themeType = ThemeTypes.Random;
		cu.randomSkinPrefab = Fill(Add<SkinPreview>(prefabs, "SkinPreview_Random"));
		cu.randomSkinPrefab.skinType = PlayerSkin.Random;
		cu.randomTrailPrefab = Fill(Add<TrailPreview>(prefabs, "TrailPreview_Random"));
		cu.randomTrailPrefab.trailType = TrailType.Random;
		cu.randomTrailPrefab.trailNameKey = "RANDOM";
		Fill(cu);
		Put(cu.previewRoot, cu.themePreviewRoot, cu.playerPreviewRoot, cu.trailPreviewRoot);
		Put(cu._root, cu._mainCanvasGroup, cu.themeNameText, cu.selectThemeButton, cu.buyThemeButton, cu.currentTheme, cu.newTheme,
			cu.playerNameText, cu.selectSkinButton, cu.buySkinButton, cu.currentSkinButton, cu.newCharacter,
			cu.trailNameText, cu.selectTrailButton, cu.buyTrailButton, cu.currentTrailButton, cu.newTrail, cu.storeButton);
		// Raised from the placeholder's alpha 0; the panel still stays hidden through _root and
		// previewRoot until it shows.
		cu._mainCanvasGroup.alpha = 1f;
		Hide(cu._root, cu.previewRoot);

		var settings = Add<Panel_Settings>(canvas, "Panel_Settings");
		settings.settingsButtonPrefab = Fill(Add<UISettingsButton>(prefabs, "SettingsButton"));
		Fill(settings);
		Put(settings._root, settings._mainCanvasGroup);
		Put(settings._mainCanvasGroup, settings.versionText, settings.settingsButtonParent);
		foreach (var type in new[] { UIAudioSlider.SoundType.Music, UIAudioSlider.SoundType.SFX }) {
			var slider = Add<UIAudioSlider>(settings._mainCanvasGroup.transform, "Slider_" + type);
			slider.soundType = type;
			Fill(slider);
		}
		Hide(settings._root);

		var language = Add<Panel_Language>(canvas, "Panel_Language");
		Fill(language);
		Put(language._root, language._mainCanvasGroup);
		// One key per LanguageCode name, in declaration order, each with an Image and the language
		// panel as its container; this replaces the array Fill made.
		language.languageButtons = Enum.GetNames(typeof(LanguageCode)).Select(code => {
			var key = Add<UIKey>(language._mainCanvasGroup.transform, "Button_" + code);
			key.gameObject.AddComponent<Image>();
			key.container = language;
			return key;
		}).ToArray();
		Hide(language._root);

		var pause = Add<Panel_Pause>(canvas, "Panel_Pause");
		Fill(pause);
		Put(pause._root, pause.resumeRect, pause.buttonQuit, pause.screenshotImage);
		Put(pause._countdownRoot, pause.countdownText);
		Hide(pause._root, pause._countdownRoot);

		var share = Add<Panel_Share>(canvas, "Panel_Share");
		Fill(share);
		Put(share.root, share.share, share.progressText, gm.shareText);
		Hide(share.root);

		var rate = Add<Panel_RateUs>(canvas, "Panel_RateUs");
		Fill(rate);
		Put(rate._root, rate._canvasGroup);
		Hide(rate._root);

		var more = Add<Panel_MoreGames>(canvas, "Panel_MoreGames");
		Fill(more);
		Put(more._root, more.content, more.contentCanvas, more.iconOutfolded, more.iconCubemen, more.iconDigbyJump);
		Hide(more._root);

		var replay = Add<Panel_ReplayKit>(canvas, "Panel_ReplayKit");
		Fill(replay);
		Put(replay._root, replay.content, replay.contentCanvas, replay.modeButtonText, replay.modeDescText, replay.micButtonText, replay.statusText);
		Fill(Add<Panel_ReplayKit_ButtonController>(replay._root.transform, "ButtonController"));
		Hide(replay._root);

		var confirm = Add<Panel_ConfirmPrompt>(canvas, "Panel_ConfirmPrompt");
		Fill(confirm);
		Put(confirm.root, confirm.question, confirm.yes, confirm.no);
		Hide(confirm.root);

		var credits = Add<Panel_Credits>(canvas, "Panel_Credits");
		Fill(credits);
		var thanks = Add<LocalizationLabel>(credits._root.transform, "CreditsText");
		// Gets its own Text so the label has a target to write into.
		thanks.targetLabel = thanks.gameObject.AddComponent<Text>();
		thanks.stringID = "CREDITS";
		Hide(credits._root);
	}

	static UIBestMarker MakeMarker(Transform parent, string name) {
		var marker = Fill(Add<UIBestMarker>(parent, name));
		Put(marker.bestRect, marker.bestLabel);
		// Replaces the bestCanvas Fill made with a group on the marker's own object; at alpha 0 it
		// hides the marker.
		marker.bestCanvas = marker.gameObject.AddComponent<CanvasGroup>();
		marker.bestCanvas.alpha = 0f;
		return marker;
	}

	// A new object under parent with the component T (a Transform is the object's own).
	static T Add<T>(Transform parent, string name) where T : Component {
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		// A Transform cannot be added with AddComponent, because every object already has one, so
		// the object's own transform is returned. SetParent with false keeps the local position at
		// zero.
		return typeof(Transform).IsAssignableFrom(typeof(T)) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	// Fills the owner's empty public references with placeholders named after the fields (arrays get three).
	static T Fill<T>(T owner) where T : Component {
		// Walks declared public instance fields from the runtime type up to, but not including,
		// MonoBehaviour. The owner must therefore derive from MonoBehaviour, or the walk runs past
		// object and fails.
		for (Type t = owner.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				if (runtimeFields.Contains(f.Name)) continue;
				Type e = f.FieldType.GetElementType();
				// Arrays of Unity objects that are null or empty get three placeholders named
				// after the field with 0, 1 and 2 added. Arrays that already have entries are
				// kept.
				if (f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(e) && (f.GetValue(owner) as Array)?.Length is null or 0) {
					var array = Array.CreateInstance(e, 3);
					for (int i = 0; i < 3; i++) array.SetValue(Placeholder(owner, e, f.Name + i), i);
					f.SetValue(owner, array);
				} else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && f.GetValue(owner) == null) {
					f.SetValue(owner, Placeholder(owner, f.FieldType, f.Name));
				}
			}
		}
		return owner;
	}

	/// <summary>
	/// Sprites and materials are made free-standing. Every other type gets a new object under the
	/// owner, named after the field.
	/// </summary>
	static object Placeholder(Component owner, Type type, string name) {
		if (type == typeof(Sprite)) return new Sprite { name = name };
		if (type == typeof(Material)) return new Material(name);
		var go = new GameObject(name);
		go.transform.SetParent(owner.transform, false);
		if (type == typeof(GameObject)) return go;
		if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
		if (typeof(LocalizationLabel).IsAssignableFrom(type)) go.AddComponent<Text>();
		if (typeof(UIKey).IsAssignableFrom(type)) go.AddComponent<Image>();
		var c = go.AddComponent(type);
		// Each CanvasGroup placeholder starts hidden and not interactive, so a builder must raise
		// it explicitly to make it show.
		if (c is CanvasGroup g) {
			g.alpha = 0f;
			g.interactable = g.blocksRaycasts = false;
		}
		if (c is LocalizationLabel label) label.targetLabel = go.GetComponent<Text>();
		if (c is UIKey key) key.container = owner as UIContainer;
		// Placeholder behaviours are filled in turn, so nested references are built depth-first.
		if (c is MonoBehaviour) Fill(c);
		return c;
	}

	// Moves the children (objects, components or arrays of them) under parent.
	static void Put(object parent, params object[] children) {
		// Arrays are flattened so one call can move all their elements; each child keeps its local
		// transform.
		foreach (object child in children.SelectMany(c => c is Array a ? a.Cast<object>() : new[] { c })) {
			Of(child).SetParent(Of(parent), false);
		}
	}

	static void Hide(params object[] items) {
		foreach (object item in items) Of(item).gameObject.SetActive(false);
	}

	/// <summary>
	/// Accepts a Transform, a GameObject or any Component; any other object fails the cast.
	/// </summary>
	static Transform Of(object o) { return o as Transform ?? (o as GameObject)?.transform ?? ((Component)o).transform; }
}
